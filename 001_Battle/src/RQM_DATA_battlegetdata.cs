/*
 * Sends a result id so a battle result can be fetched again. If the id was never changed from -1,
 * setRequestData logs a message and returns false with nothing added.
 */
using UnityEngine;

/****************************************************************/
/// バトルリザルト再取得通信クラス
/****************************************************************/
public class RQM_DATA_battlegetdata
{
	private int							m_ResultId	= -1;

	public RQM_DATA_battlegetdata ()
	{
	}

	public void setResultId(int value) {
		m_ResultId = value;
	}

	/// WWW_SENDで投げるDATAを確定する
	public bool setRequestData(ref WWWClient setWWWClient) {
		
		if(-1 == m_ResultId){
			Debug.Log("RQM_DATA_battlegetdata:result_id no set");
			return false;
		}

		setWWWClient.AddData("result_id", m_ResultId.ToString());

		return true;
	}
}
