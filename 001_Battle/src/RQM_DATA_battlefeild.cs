/*
 * Sends the result id with the host's character id and host result id when a battle ends normally.
 * Only the result id is checked against its -1 default. The two host fields are added as they
 * stand, so unset ones go out as 0.
 */
using UnityEngine;
/****************************************************************/
/// バトル終了（無事終わって帰ってきたよーん用）
/****************************************************************/
public class RQM_DATA_battlefeild
{
	private int		m_HostCharacter;			// ホストが連れて行ったキャラクター
	private int		m_HostResultId;				// ホストの結果ID
	private int		m_ResultId = -1;

	public RQM_DATA_battlefeild ()
	{
	}
	public void setResultId(int value) {
		m_ResultId = value;
	}

	public void setHostCharacterId(int value){
		m_HostCharacter = value;
	}
	public void setHostResultId(int value){
		m_HostResultId 	= value;
	}

	/// WWW_SENDで投げるDATAを確定する
	public bool setRequestData(ref WWWClient setWWWClient) {
		
		if(-1 == m_ResultId){
			Debug.Log("RQM_DATA_battlefeild:result_id no set");
			return false;
		}

		setWWWClient.AddData("result_id", m_ResultId.ToString());
		setWWWClient.AddData("host_character_id", m_HostCharacter.ToString());
		setWWWClient.AddData("host_result_id", m_HostResultId.ToString());

		return true;
	}
}
