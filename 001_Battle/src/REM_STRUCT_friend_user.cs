/*
 * Parses a friend's public profile, including guild ID and name, and the leader unit shown for
 * them.
 */
using LitJson;

public class REM_STRUCT_friend_user 
{
		public int character_id;	
		public int rank;
		public string name;	
		public int is_friend;	
		public int mission_use;
		public int lastdate;
		public int invite_code;
		public int guild_id;
		public string guild_name;
		public UnitDataInfo.UnitClassData leader;
		
		public REM_STRUCT_friend_user( JsonData j )
		{
			Init(j);
		}
	
		public void Init( JsonData jsonData )
		{
			this.character_id = (int)jsonData["character_id"];		//ユーザーＩＤ
			this.rank = (int)jsonData["rank"];						//ユーザーランク
			this.name = (string)jsonData["name"];					//ユーザー名	
			this.is_friend = (int)jsonData["is_friend"];
			this.mission_use = (int)jsonData["mission_use"];
			this.lastdate = (int)jsonData["lastdate"];
			this.invite_code = (int)jsonData["invite_code"];
			this.guild_id = (int)jsonData["guild_id"];
			this.guild_name = (string)jsonData["guild_name"];
			// The leader is created empty and then filled by setJson from the "leader" object, the
			// same way unit lists are built.
			this.leader = new UnitDataInfo.UnitClassData();
			this.leader.setJson(jsonData["leader"]);
		}
		
		/// <summary>
		/// Returns the same object held in the field, so changes made by the caller show up here
		/// too.
		/// </summary>
		public UnitDataInfo.UnitClassData LeaderData (){
				return leader;
		}
}
