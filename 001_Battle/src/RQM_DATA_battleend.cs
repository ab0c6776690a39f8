/*
 * Sends the result id that confirms a battle's end. While the id is still at its -1 default,
 * setRequestData logs a message and returns false without touching the form.
 */
using UnityEngine;

/****************************************************************/
/// バトル終了確定通信クラス
/****************************************************************/
public class RQM_DATA_battleend
{
	private int m_ResultId = -1;

	public RQM_DATA_battleend ()
	{
	}

	public void setResultId(int value) {
		m_ResultId = value;
	}

	/// WWW_SENDで投げるDATAを確定する
	public bool setRequestData(ref WWWClient setWWWClient) {
		
		if(-1 == m_ResultId){
			Debug.Log("RQM_DATA_battleend:result_id no set");
			return false;
		}

		setWWWClient.AddData("result_id", m_ResultId.ToString());

		return true;
	}
}
