/// <summary>
/// Sends one target_character_id; setTargetCharacterId and setInviteCode write the same field, so
/// whichever runs last decides the value, and 0 goes out if neither runs.
/// </summary>
public class RQM_DATA_friendcommon {
	int targetCharacterId;

	public RQM_DATA_friendcommon(){
		targetCharacterId = 0;
	}

	public void setTargetCharacterId(int arg_targetCharacterId)
	{
		  targetCharacterId = arg_targetCharacterId;
	}

	public void setInviteCode(int arg_inviteCode)
	{
		targetCharacterId = arg_inviteCode;
	}

	public bool setRequestData( ref WWWClient client)
	{
		//対象フレンドのキャラクターid追加
		client.AddData("target_character_id", targetCharacterId.ToString());

		return true;
	}
}
