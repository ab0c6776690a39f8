/*
 * Sends the result id and the chosen continue key for a battle continue. Both start at -1, and
 * setRequestData returns false, adding nothing, while either one is still -1. The result id is
 * checked first, so when both are unset only its message is logged.
 */
using UnityEngine;

/****************************************************************/
/// バトルコンティニュー選択通信クラス
/****************************************************************/
public class RQM_DATA_battlecontinue
{
	private int							m_ResultId	= -1;
	private int							m_ContinueKey = -1;

	public RQM_DATA_battlecontinue ()
	{
	}

	public void setResultId(int value) {
		m_ResultId = value;
	}

	public void setContinueKey(int value) {
		m_ContinueKey = value;
	}

	/// WWW_SENDで投げるDATAを確定する
	public bool setRequestData(ref WWWClient setWWWClient) {
		
		if(-1 == m_ResultId){
			Debug.Log("RQM_DATA_battlegetdata:result_id no set");
			return false;
		}

		if (m_ContinueKey == -1) {
			Debug.Log("RQM_DATA_battlecontinue:continue_key no set");
			return false;
		}

		setWWWClient.AddData("result_id", m_ResultId.ToString());
		setWWWClient.AddData("continue_key", m_ContinueKey.ToString());

		return true;
	}
}
