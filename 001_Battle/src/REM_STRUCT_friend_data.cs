/*
 * Parses one friend-list entry: both character IDs, a status, a modified value read as a string,
 * and the friend's profile.
 */
using LitJson;

public class REM_STRUCT_friend_data 
{
	public int character_id;
	public int friend_character_id;
	public int status;
	public string modified;
	public REM_STRUCT_friend_user friend_user;

	public REM_STRUCT_friend_data( JsonData j )
	{
		Init( j );
	}

	public void Init( JsonData jsonData )
	{
		this.character_id = (int)jsonData["character_id"];
		this.friend_character_id = (int)jsonData["friend_character_id"];
		this.status = (int)jsonData["status"];
		this.modified = (string)jsonData["modified"];
		// The profile comes from the key "player", not "friend_user".
		this.friend_user = new REM_STRUCT_friend_user(jsonData["player"]);
	}
}
