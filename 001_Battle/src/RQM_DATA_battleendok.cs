/*
 * Sends the result id for the step that completes the battle-end confirmation. If the id is left
 * at its -1 default, setRequestData logs a message and returns false before adding any form data.
 */
using UnityEngine;

/****************************************************************/
/// バトル終了--確定--完了通信クラス
/****************************************************************/
public class RQM_DATA_battleendok
{
	private int m_ResultId = -1;

	public RQM_DATA_battleendok ()
	{
	}

	public void setResultId(int value) {
		m_ResultId = value;
	}

	/// WWW_SENDで投げるDATAを確定する
	public bool setRequestData(ref WWWClient setWWWClient) {
		
		if(-1 == m_ResultId){
			Debug.Log("RQM_DATA_battleendok:result_id no set");
			return false;
		}

		setWWWClient.AddData("result_id", m_ResultId.ToString());

		return true;
	}
}
