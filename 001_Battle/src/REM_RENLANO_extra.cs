/*
 * Turns JSON response strings into typed result objects, with classes for the home page counters,
 * friends, gacha, guilds and matching. Each Init(string) parses the text into a LitJson JsonData
 * tree with JsonMapper.ToObject. It hands that tree to the base-class Init(JsonData) and stops at
 * once if that returns false. Only when isProcessSuccess() then holds does it read the payload
 * under the REM_TYPESTRING_DATA key, either as ints or by passing sub-trees to data and struct
 * constructors. Most classes return bool from Init, but the guild classes return void, so their
 * callers see a failure only as fields still at their defaults.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Holds three counters and the banner data from one response; the ints stay 0 and the banner stays
/// null until Init succeeds.
/// </summary>
public class REM_RENLANO_main_extension_getmaypageinfo : REM_RENLANO_Base {
	public int friend_count;
	public int present_count;
	public int receivable_quest_count;
	public REM_DATA_rotating_banner rotating_banner;

	public REM_RENLANO_main_extension_getmaypageinfo () {
	}

	/// <summary>
	/// Returns false only when the base Init rejects the parsed tree. A response whose process did
	/// not succeed still returns true with the fields untouched, so callers must check
	/// isProcessSuccess() as well as this result.
	/// </summary>
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (!Init (RESTdata)) {
			return false;
		}
		if (isProcessSuccess ()) {
			// The explicit (int) casts need integer JSON values under these keys; LitJson throws
			// InvalidCastException for any other JSON type instead of yielding 0.
			friend_count = (int)RESTdata [REM_TYPESTRING_DATA] ["friend_count"];
			present_count = (int)RESTdata [REM_TYPESTRING_DATA] ["present_count"];
			receivable_quest_count = (int)RESTdata [REM_TYPESTRING_DATA] ["receivable_quest_count"];
			// The whole rotating_banner sub-tree goes to the banner constructor, which decides how
			// to read it.
			rotating_banner = new REM_DATA_rotating_banner (RESTdata [REM_TYPESTRING_DATA] ["rotating_banner"]);
		}
		return true;
	}
}

/// <summary>
/// Wraps the single other_user object from the payload; _friendCharacterData stays null if the call
/// did not succeed.
/// </summary>
public class REM_RENLANO_main_friend_character_data : REM_RENLANO_Base {
	public REM_STRUCT_other_user _friendCharacterData;

	public REM_RENLANO_main_friend_character_data(){
	}

	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (!Init (RESTdata)) {
			return false;
		}
		if (isProcessSuccess ()) {
			// other_user is one level below the data node, so the struct never sees the rest of
			// the payload.
			_friendCharacterData = new REM_STRUCT_other_user (RESTdata [REM_TYPESTRING_DATA]["other_user"]);
		}
		return true;
	}

} // REM_RENLANO_main_friend_character_data

/// <summary>
/// Unlike most classes here, this one gives its data type the whole payload node rather than one
/// key inside it.
/// </summary>
public class REM_RENLANO_main_friend_common : REM_RENLANO_Base {
	public REM_DATA_friendcommon _friendCommonData;

	public REM_RENLANO_main_friend_common(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (!Init (RESTdata)) {
			return false;
		}
		if (isProcessSuccess ()) {
			// The entire REM_TYPESTRING_DATA node is passed, so any key the constructor needs must
			// sit directly under it.
			_friendCommonData = new REM_DATA_friendcommon (RESTdata [REM_TYPESTRING_DATA]);
		}
		return true;
	}
	
	
} // REM_RENLANO_main_friend_common

public class REM_RENLANO_main_friend_list : REM_RENLANO_Base {

	/// <summary>
	/// Built from the payload key friendlist, which is not the same as the field name.
	/// </summary>
	public REM_DATA_friend_user_list friend_user_list;
	/// <summary>
	/// Copied as a raw integer; no meaning is applied to its value here.
	/// </summary>
	public int				is_maintenance;
	
	public REM_RENLANO_main_friend_list(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		// Compares with false explicitly but behaves exactly like the negated checks in the
		// sibling classes.
		if (false == Init (RESTdata)) {
			return false;
		}
		if (isProcessSuccess ()) {
			friend_user_list = new REM_DATA_friend_user_list(RESTdata[REM_TYPESTRING_DATA]["friendlist"]);
			is_maintenance = (int)RESTdata[REM_TYPESTRING_DATA]["is_maintenance"];
		}
		return true;
	}
}

/// <summary>
/// The message structure of main/gacha/getlist.
/// </summary>
 
public class REM_RENLANO_main_gacha_getlist : REM_RENLANO_Base {
	/// <summary>
	/// Filled from the tab_list node, not from a key named gacha_list.
	/// </summary>
	public REM_DATA_gacha_list gacha_list;
	
	public REM_RENLANO_main_gacha_getlist(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if( ! Init (RESTdata) ){
			return false;
		}
		if( isProcessSuccess() ){
			// If the call did not succeed, gacha_list keeps whatever value it had before, which is
			// null for a fresh instance.
			gacha_list = new REM_DATA_gacha_list (RESTdata[REM_TYPESTRING_DATA]["tab_list"]);
		}
		return true;
	}
}


public class REM_RENLANO_main_gacha_gettutoriallist : REM_RENLANO_Base {
	/// <summary>
	/// Read as a plain int from finish_gacha_flag; this class does not turn it into a bool.
	/// </summary>
	public int finish_gacha_flag;
	public REM_DATA_gacha_list gacha_list;
	
	public REM_RENLANO_main_gacha_gettutoriallist(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) {
			return false;
		}
		
		if( isProcessSuccess() ){
			finish_gacha_flag = (int)RESTdata[REM_TYPESTRING_DATA]["finish_gacha_flag"];
			// Shares the tab_list parse with the non-tutorial gacha list, so both responses yield
			// the same REM_DATA_gacha_list shape.
			gacha_list = new REM_DATA_gacha_list (RESTdata[REM_TYPESTRING_DATA]["tab_list"]);
		}
		return true;
	}
}


/// <summary>
/// Carries the units from a gacha request plus three coin balances read from the same response.
/// </summary>
public class REM_RENLANO_main_gacha_request : REM_RENLANO_Base {
	public REM_DATA_gacha_get_unit_list gacha_get_unit_list;
	public int hasCoins;
	public int hasPaidCoins;
	public int hasFreeCoins;
	
	
	public REM_RENLANO_main_gacha_request(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) {
			return false;
		}
		if( isProcessSuccess() ){
			// The units come from the get_unit node, not a key matching the field name.
			gacha_get_unit_list = new REM_DATA_gacha_get_unit_list(RESTdata[REM_TYPESTRING_DATA]["get_unit"]);
			// All three balances are read from the nested diamond_info object; each is copied as
			// sent, and no one value is worked out from the others.
			hasCoins = (int)RESTdata[REM_TYPESTRING_DATA]["diamond_info"]["hasCoins"];
			hasPaidCoins = (int)RESTdata[REM_TYPESTRING_DATA]["diamond_info"]["hasPaidCoins"];
			hasFreeCoins = (int)RESTdata[REM_TYPESTRING_DATA]["diamond_info"]["hasFreeCoins"];
		}
		return true;
	}
}



/// <summary>
/// The message structure of main/gacha/requesttutorial.
/// </summary>
 
public class REM_RENLANO_main_gacha_requesttutorial : REM_RENLANO_Base {
	/// <summary>
	/// Like the plain gacha request, but without the coin balances and with a directory object
	/// added.
	/// </summary>
	public REM_DATA_gacha_get_unit_list gacha_get_unit_list;
	public REM_DATA_DIRECTORY directory;
	
	
	public REM_RENLANO_main_gacha_requesttutorial(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) {
			return false;
		}
		if( isProcessSuccess() ){
			gacha_get_unit_list = new REM_DATA_gacha_get_unit_list(RESTdata[REM_TYPESTRING_DATA]["get_unit"]);
			// The directory is built from the directory_list node.
			directory = new REM_DATA_DIRECTORY( RESTdata[REM_TYPESTRING_DATA]["directory_list"]);
		}
		return true;
	}
}

/// <summary>
/// The message structure of main/guild/applyguild.
/// </summary>

public class REM_RENLANO_main_guild_applyguild : REM_RENLANO_Base 
{
	/// <summary>
	/// Selects how much of the payload is parsed: 0 reads nothing further, 1 adds my_guild_info,
	/// and any other value, including negatives, adds member_list as well.
	/// </summary>
	public int state;
	/// <summary>
	/// Read alongside state on every successful parse, whatever the state turns out to be.
	/// </summary>
	public int position;
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_applyguild()
	{
	}
	
	/// <summary>
	/// Returns void, so a rejected or unsuccessful response can only be told apart by state,
	/// my_guild_info and member_list staying at their previous values.
	/// </summary>
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			state = (int)RESTdata[REM_TYPESTRING_DATA]["state"];
			position = (int)RESTdata[REM_TYPESTRING_DATA]["position"];
			// Example: with state 0 both my_guild_info and member_list stay null on a fresh
			// object; with state 1 only member_list stays null; with state 2 both are filled.
			if (state != 0) 
			{
				my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
				if (state != 1) 
				{
					// A new list is made on each successful parse, so entries are never appended
					// to an older list.
					member_list = new List<REM_STRUCT_guild_member>();
					// Count is read again and the member_list node looked up again on every pass.
					// An empty JSON array gives an empty list, not null, unlike the null left for
					// states 0 and 1.
					for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
					{
						// Members are wrapped and added in array order, so member_list keeps the
						// order the server sent.
						REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
						member_list.Add(dat);
					}

				}	
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/appointsubmaster.
/// </summary>

public class REM_RENLANO_main_guild_appointsubmaster : REM_RENLANO_Base 
{
	/// <summary>
	/// Parses member_list unconditionally on success, with no state field gating it.
	/// </summary>
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_appointsubmaster()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// An empty member_list array yields an empty list; a missing key is not handled here.
			member_list = new List<REM_STRUCT_guild_member>();
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
				member_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/changeguilddescription.
/// </summary>

public class REM_RENLANO_main_guild_changeguilddescription : REM_RENLANO_Base 
{
	public int state;
	public int position;
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_changeguilddescription()
	{
		
	}
	
	/// <summary>
	/// The parameter is named RESTmessage0 here but is used exactly as RESTmessage is in the
	/// sibling classes.
	/// </summary>
	public void Init(string RESTmessage0)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage0);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// Uses the same state gating as the applyguild response: 0 stops after position, 1
			// adds my_guild_info, and others also add member_list.
			state = (int)RESTdata[REM_TYPESTRING_DATA]["state"];
			position = (int)RESTdata[REM_TYPESTRING_DATA]["position"];
			if (state != 0) 
			{
				my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
				if (state != 1) 
				{
					member_list = new List<REM_STRUCT_guild_member>();
					for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
					{
						REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
						member_list.Add(dat);
					}
					
				}	
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/changeguildname.
/// </summary>

public class REM_RENLANO_main_guild_changeguildname : REM_RENLANO_Base 
{
	public int state;
	public int position;
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_changeguildname()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// Same gating by state as the other guild responses that carry my_guild_info and
			// member_list.
			state = (int)RESTdata[REM_TYPESTRING_DATA]["state"];
			position = (int)RESTdata[REM_TYPESTRING_DATA]["position"];
			if (state != 0) 
			{
				my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
				// For state 1, member_list is left as it was, null on a fresh object, so readers
				// must check for null before iterating.
				if (state != 1) 
				{
					member_list = new List<REM_STRUCT_guild_member>();
					for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
					{
						REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
						member_list.Add(dat);
					}
					
				}	
			}
			
		}
		
	}

}

/// <summary>
/// The message structure of main/guild/changeguildpermissionsystem.
/// </summary>

public class REM_RENLANO_main_guild_changeguildpermissionsystem : REM_RENLANO_Base 
{
	public int state;
	public int position;
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_changeguildpermissionsystem()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// Same state-driven parse again; changing the thresholds here would not change the
			// other guild classes, which each repeat the logic.
			state = (int)RESTdata[REM_TYPESTRING_DATA]["state"];
			position = (int)RESTdata[REM_TYPESTRING_DATA]["position"];
			if (state != 0) 
			{
				my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
				if (state != 1) 
				{
					member_list = new List<REM_STRUCT_guild_member>();
					for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
					{
						REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
						member_list.Add(dat);
					}
					
				}	
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/changeguildpolicy.
/// </summary>

public class REM_RENLANO_main_guild_changeguildpolicy : REM_RENLANO_Base 
{
	public int state;
	public int position;
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_changeguildpolicy()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// Same state-driven parse as the other guild responses; position is read even when
			// state is 0.
			state = (int)RESTdata[REM_TYPESTRING_DATA]["state"];
			position = (int)RESTdata[REM_TYPESTRING_DATA]["position"];
			if (state != 0) 
			{
				my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
				if (state != 1) 
				{
					member_list = new List<REM_STRUCT_guild_member>();
					for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
					{
						REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
						member_list.Add(dat);
					}
					
				}	
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/changemaster.
/// </summary>

public class REM_RENLANO_main_guild_changemaster : REM_RENLANO_Base 
{
	public int state;
	public int position;
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_changemaster()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// Same state-driven parse; a caller reading my_guild_info must first confirm that
			// state is non-zero.
			state = (int)RESTdata[REM_TYPESTRING_DATA]["state"];
			position = (int)RESTdata[REM_TYPESTRING_DATA]["position"];
			if (state != 0) 
			{
				my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
				if (state != 1) 
				{
					member_list = new List<REM_STRUCT_guild_member>();
					for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
					{
						REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
						member_list.Add(dat);
					}
					
				}	
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/createguild.
/// </summary>

public class REM_RENLANO_main_guild_createguild : REM_RENLANO_Base 
{
	
	/// <summary>
	/// Unlike the state-gated guild responses, this one always expects both my_guild_info and
	/// member_list when the call succeeds.
	/// </summary>
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_createguild()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// There is no state or position here; both nodes are read straight away.
			my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
			member_list = new List<REM_STRUCT_guild_member>();
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
				member_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/disbandguild.
/// </summary>

public class REM_RENLANO_main_guild_disbandguild : REM_RENLANO_Base
{
	public REM_RENLANO_main_guild_disbandguild()
	{
	}
	
	/// <summary>
	/// Only runs the base parse; a successful response fills no fields in this class.
	/// </summary>
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		// The success branch is empty, so success and failure leave this object in the same state
		// apart from whatever the base Init records.
		if (isProcessSuccess()) 
		{
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/dischargemember.
/// </summary>

public class REM_RENLANO_main_guild_dischargemember : REM_RENLANO_Base 
{
	/// <summary>
	/// Replaced with a freshly parsed list after a successful call.
	/// </summary>
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_dischargemember()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// The list is rebuilt from scratch, so members that are no longer present do not
			// linger from an earlier parse.
			member_list = new List<REM_STRUCT_guild_member>();
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
				member_list.Add(dat);
			}
			
		}
		
	}
}


/// <summary>
/// Parses the same member_list shape as the appoint and discharge responses.
/// </summary>
public class REM_RENLANO_main_guild_dismisssubmaster : REM_RENLANO_Base 
{
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_dismisssubmaster()
	{
		
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// An empty array gives an empty but non-null list after success.
			member_list = new List<REM_STRUCT_guild_member>();
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
				member_list.Add(dat);
			}
			
		}
		
	}

}

/// <summary>
/// The message structure of main/guild/getappliedmemberlist.
/// </summary>

public class REM_RENLANO_main_guild_getappliedmemberlist : REM_RENLANO_Base 
{
    /// <summary>
    /// Built from the applied_member_list key but uses the same member struct as the regular member
    /// lists.
    /// </summary>
    public List<REM_STRUCT_guild_member> applied_member_list;

    public REM_RENLANO_main_guild_getappliedmemberlist()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
            applied_member_list = new List<REM_STRUCT_guild_member>();
            // Both the Count and each element come from the applied_member_list node.
            for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["applied_member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["applied_member_list"][i]);
                applied_member_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/getchatmessage.
/// </summary>

public class REM_RENLANO_main_guild_getchatmessage : REM_RENLANO_Base 
{
	/// <summary>
	/// Holds chat entries in the order the server sent them.
	/// </summary>
	public List<REM_STRUCT_guild_chat_message> chat_message_list;
	
	public REM_RENLANO_main_guild_getchatmessage()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			chat_message_list = new List<REM_STRUCT_guild_chat_message>();
			// Each array element goes whole to the chat message constructor; this class reads none
			// of its fields itself.
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["chat_message_list"].Count;i++)
			{
				REM_STRUCT_guild_chat_message dat = new REM_STRUCT_guild_chat_message(RESTdata[REM_TYPESTRING_DATA]["chat_message_list"][i]);
				chat_message_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/getguildmemberlist.
/// </summary>

public class REM_RENLANO_main_guild_getguildmemberlist : REM_RENLANO_Base 
{
	/// <summary>
	/// Reads only member_list, with no state or guild info around it.
	/// </summary>
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_getguildmemberlist()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			member_list = new List<REM_STRUCT_guild_member>();
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
				member_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/gethistorylog.
/// </summary>

public class REM_RENLANO_main_guild_gethistorylog : REM_RENLANO_Base 
{
    /// <summary>
    /// History and PvP log responses share REM_STRUCT_guild_log as their element type.
    /// </summary>
    public List<REM_STRUCT_guild_log> history_log_list;

    public REM_RENLANO_main_guild_gethistorylog()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
            history_log_list = new List<REM_STRUCT_guild_log>();
            // A fresh list is built on each successful parse; an empty array gives an empty list.
            for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["history_log_list"].Count;i++)
			{
				REM_STRUCT_guild_log dat = new REM_STRUCT_guild_log(RESTdata[REM_TYPESTRING_DATA]["history_log_list"][i]);
                history_log_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/getmyguild.
/// </summary>

public class REM_RENLANO_main_guild_getmyguild : REM_RENLANO_Base 
{
	/// <summary>
	/// Same fields and state gating as the other guild responses built on state and position.
	/// </summary>
	public int state;
	public int position;
	public REM_STRUCT_guild_my_info my_guild_info;
	public List<REM_STRUCT_guild_member> member_list;
	
	public REM_RENLANO_main_guild_getmyguild()
	{
		
	}
	
	/// <summary>
	/// Takes RESTmessage0 as its parameter, used the same way as RESTmessage elsewhere.
	/// </summary>
	public void Init(string RESTmessage0)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage0);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			state = (int)RESTdata[REM_TYPESTRING_DATA]["state"];
			position = (int)RESTdata[REM_TYPESTRING_DATA]["position"];
			// State 0 stops here, leaving my_guild_info and member_list null on a fresh object.
			if (state != 0) 
			{
				my_guild_info = new REM_STRUCT_guild_my_info(RESTdata[REM_TYPESTRING_DATA]["my_guild_info"]);
				if (state != 1) 
				{
					member_list = new List<REM_STRUCT_guild_member>();
					for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["member_list"].Count;i++)
					{
						REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["member_list"][i]);
						member_list.Add(dat);
					}
					
				}	
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/getpvplog.
/// </summary>

public class REM_RENLANO_main_guild_getpvplog : REM_RENLANO_Base 
{
    /// <summary>
    /// Filled from pvp_log_list using the same log struct as the history log.
    /// </summary>
    public List<REM_STRUCT_guild_log> pvp_log_list;

	
	public REM_RENLANO_main_guild_getpvplog()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
            pvp_log_list = new List<REM_STRUCT_guild_log>();
            // Count is re-read from the pvp_log_list node on every pass of the loop.
            for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["pvp_log_list"].Count;i++)
			{
				REM_STRUCT_guild_log dat = new REM_STRUCT_guild_log(RESTdata[REM_TYPESTRING_DATA]["pvp_log_list"][i]);
                pvp_log_list.Add(dat);
			}
			
		}
		
	}
	
}

/// <summary>
/// The message structure of main/guild/invitecharacter.
/// </summary>
public class REM_RENLANO_main_guild_invitecharacter : REM_RENLANO_Base 
{
	
	
	public REM_RENLANO_main_guild_invitecharacter()
	{
	}
	
	/// <summary>
	/// Parses the response only for the base Init; no fields are kept.
	/// </summary>
	public void Init(string RESTmessage)
	{
		
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/leaveguild.
/// </summary>

public class REM_RENLANO_main_guild_leaveguild : REM_RENLANO_Base
{
	public REM_RENLANO_main_guild_leaveguild()
	{
	}
	
	/// <summary>
	/// Only the base parse runs, and nothing is read from the payload.
	/// </summary>
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/permitapplication.
/// </summary>

public class REM_RENLANO_main_guild_permitapplication : REM_RENLANO_Base 
{
    /// <summary>
    /// After a permit, the response carries the remaining applied members in applied_member_list.
    /// </summary>
    public List<REM_STRUCT_guild_member> applied_member_list;

	
	public REM_RENLANO_main_guild_permitapplication()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
            // The list is replaced, not merged, so it mirrors only this response.
            applied_member_list = new List<REM_STRUCT_guild_member>();
            for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["applied_member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["applied_member_list"][i]);
                applied_member_list.Add(dat);
			}
			
		}
		
	}
}


/// <summary>
/// The message structure of main/guild/rejectapplication.
/// </summary>

public class REM_RENLANO_main_guild_rejectapplication : REM_RENLANO_Base 
{

    /// <summary>
    /// Same applied_member_list shape as the permit response.
    /// </summary>
    public List<REM_STRUCT_guild_member> applied_member_list;

    public REM_RENLANO_main_guild_rejectapplication()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
            // Rebuilt from scratch on success and left unchanged otherwise.
            applied_member_list = new List<REM_STRUCT_guild_member>();
            for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["applied_member_list"].Count;i++)
			{
				REM_STRUCT_guild_member dat = new REM_STRUCT_guild_member(RESTdata[REM_TYPESTRING_DATA]["applied_member_list"][i]);
                applied_member_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/searchguild.
/// </summary>

public class REM_RENLANO_main_guild_searchguild : REM_RENLANO_Base 
{
	/// <summary>
	/// Each entry is a REM_STRUCT_guild_info, a different struct from the one used for
	/// my_guild_info.
	/// </summary>
	public List<REM_STRUCT_guild_info> guild_info_list;
	
	public REM_RENLANO_main_guild_searchguild()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			guild_info_list = new List<REM_STRUCT_guild_info>();
			// An empty guild_info_list gives an empty list, which callers can iterate without a
			// null check after success.
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["guild_info_list"].Count;i++)
			{
				REM_STRUCT_guild_info dat = new REM_STRUCT_guild_info(RESTdata[REM_TYPESTRING_DATA]["guild_info_list"][i]);
				guild_info_list.Add(dat);
			}
			
		}
		
	}
	
}

/// <summary>
/// The message structure of main/guild/sendchatinvitetomultiplay.
/// </summary>

public class REM_RENLANO_main_guild_sendchatinvitetomultiplay : REM_RENLANO_Base 
{
	public REM_RENLANO_main_guild_sendchatinvitetomultiplay()
	{
	}
	
	/// <summary>
	/// Only the base parse runs, and the empty success branch stores nothing.
	/// </summary>
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/sendchatmessagestamp.
/// </summary>

public class REM_RENLANO_main_guild_sendchatmessagestamp : REM_RENLANO_Base 
{
	/// <summary>
	/// The stamp and text send responses both return a full chat_message_list.
	/// </summary>
	public List<REM_STRUCT_guild_chat_message> chat_message_list;
	
	public REM_RENLANO_main_guild_sendchatmessagestamp()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// The list is rebuilt from the returned array, not appended to the entries the caller
			// sent.
			chat_message_list = new List<REM_STRUCT_guild_chat_message>();
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["chat_message_list"].Count;i++)
			{
				REM_STRUCT_guild_chat_message dat = new REM_STRUCT_guild_chat_message(RESTdata[REM_TYPESTRING_DATA]["chat_message_list"][i]);
				chat_message_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// The message structure of main/guild/sendchatmessagetext.
/// </summary>

public class REM_RENLANO_main_guild_sendchatmessagetext : REM_RENLANO_Base 
{
	/// <summary>
	/// Same chat_message_list parse as the stamp response.
	/// </summary>
	public List<REM_STRUCT_guild_chat_message> chat_message_list;
	
	public REM_RENLANO_main_guild_sendchatmessagetext()
	{
	}
	
	public void Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return;
		}
		if (isProcessSuccess()) 
		{
			// Replaced on each successful parse; a failed response leaves the previous list in
			// place.
			chat_message_list = new List<REM_STRUCT_guild_chat_message>();
			for(int i=0;i<RESTdata[REM_TYPESTRING_DATA]["chat_message_list"].Count;i++)
			{
				REM_STRUCT_guild_chat_message dat = new REM_STRUCT_guild_chat_message(RESTdata[REM_TYPESTRING_DATA]["chat_message_list"][i]);
				chat_message_list.Add(dat);
			}
			
		}
		
	}
}

/// <summary>
/// Has no payload fields; the result only says whether the base Init accepted the tree.
/// </summary>
public class REM_RENLANO_main_matching_checkmatchingroomvalid : REM_RENLANO_Base 
{
	public REM_RENLANO_main_matching_checkmatchingroomvalid()
	{
	}
	
	/// <summary>
	/// Does not call isProcessSuccess(), so true here does not mean the server-side process
	/// succeeded.
	/// </summary>
	public bool Init(string RESTmessage)
	{
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) 
		{
			return false;
		}
		return true;
	}
}
/// <summary>
/// Wraps the whole payload node in one data object.
/// </summary>
public class REM_RENLANO_main_matching_continuebattle : REM_RENLANO_Base {
	public REM_DATA_continuebattle data;
	
	public REM_RENLANO_main_matching_continuebattle(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if( ! Init (RESTdata) ){
			return false;
		}
		if( isProcessSuccess() ){
			// The entire REM_TYPESTRING_DATA node is passed, so the constructor sees every key in
			// the payload.
			data = new REM_DATA_continuebattle(RESTdata[REM_TYPESTRING_DATA]);
		}
		return true;
	}
}


/// <summary>
/// Same whole-payload pattern as the continuebattle response, with its own data type.
/// </summary>
public class REM_RENLANO_main_matching_getbattleroomhealth : REM_RENLANO_Base {
	public REM_DATA_getbattleroomhealth data;
	
	public REM_RENLANO_main_matching_getbattleroomhealth(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if( ! Init (RESTdata) ){
			return false;
		}
		if( isProcessSuccess() ){
			data = new REM_DATA_getbattleroomhealth (RESTdata[REM_TYPESTRING_DATA]);
		}
		return true;
	}
}


/// <summary>
/// Stores the precreate payload as one object built from the whole data node.
/// </summary>
public class REM_RENLANO_main_matching_precreateroom : REM_RENLANO_Base {
	public REM_DATA_precreateroom_data precreateroom_data;
	
	
	public REM_RENLANO_main_matching_precreateroom(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if( ! Init (RESTdata) )	{
			return false;
		}
		
		if( isProcessSuccess()	) {
			// Left null on a fresh instance when the process did not succeed, even though Init
			// returns true.
			precreateroom_data = new REM_DATA_precreateroom_data(RESTdata[REM_TYPESTRING_DATA]);
		}
		return true;
	}
}


/// <summary>
/// Mirrors the precreate response, using a separate data type for the preenter payload.
/// </summary>
public class REM_RENLANO_main_matching_preenterroom : REM_RENLANO_Base {
	public REM_DATA_preenterroom_data preenterroom_data;
	
	
	public REM_RENLANO_main_matching_preenterroom(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if( ! Init (RESTdata) )	{
			return false;
		}
		if( isProcessSuccess()	) {
			preenterroom_data = new REM_DATA_preenterroom_data(RESTdata[REM_TYPESTRING_DATA]);
		}
		return true;
	}
}


/// <summary>
/// Keeps no fields; a true result only means the base Init accepted the parsed tree.
/// </summary>
public class REM_RENLANO_main_matching_sendmulticlientlog : REM_RENLANO_Base {
	
	
	public REM_RENLANO_main_matching_sendmulticlientlog(){
	}
	
	/// <summary>
	/// Like the room-valid check, it never consults isProcessSuccess().
	/// </summary>
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) {
			return false;
		}
		return true;
	}

}


public class REM_RENLANO_main_matching_setmembercollectstatus : REM_RENLANO_Base {
	
	/// <summary>
	/// Built from the whole payload node when the call succeeds.
	/// </summary>
	public REM_DATA_setmembercollectstatus_data data;
	
	public REM_RENLANO_main_matching_setmembercollectstatus(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) {
			return false;
		}
		if( isProcessSuccess()	) {
			// The full data node goes to the constructor, so this class depends on no key names
			// itself.
			data = new REM_DATA_setmembercollectstatus_data( RESTdata[REM_TYPESTRING_DATA] );
		}
		return true;
	}
}


public class REM_RENLANO_main_matching_setunit : REM_RENLANO_Base {
	/// <summary>
	/// Holds the set-unit payload, parsed from the whole data node.
	/// </summary>
	public REM_DATA_setunit data;
	
	
	public REM_RENLANO_main_matching_setunit(){
	}
	
	public bool Init(string RESTmessage){
		JsonData RESTdata = JsonMapper.ToObject (RESTmessage);
		if (! Init (RESTdata)) {
			return false;
		}
		if( isProcessSuccess()	) {
			// Only assigned on success; callers that get true must still check isProcessSuccess()
			// before reading data.
			data = new REM_DATA_setunit (RESTdata[REM_TYPESTRING_DATA]);
		}
		return true;
	}
}
