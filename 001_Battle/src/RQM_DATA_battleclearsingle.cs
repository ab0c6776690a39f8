/*
 * Sends a single-player battle clear: only the result id and the challenge result list.
 * setRequestData returns false and adds nothing while the id is still -1 or the list is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/****************************************************************/
/// バトルクリア通信クラス
/****************************************************************/
public class RQM_DATA_battleclearsingle
{
	private List<int> m_ChallengeResult = null;		// ステージ中に発生した結果
	private int m_ResultId = -1;

	public RQM_DATA_battleclearsingle ()
	{
		m_ChallengeResult = new List<int>();
	}


	public void setResultId(int value) {
		m_ResultId = value;
	}

	public void setChallengeResult(List<int> value) {
		m_ChallengeResult = value;
	}

	/// WWW_SENDで投げるDATAを確定する
	public bool setRequestData(ref WWWClient setWWWClient) {

		if(-1 == m_ResultId){
			Debug.Log("RQM_DATA_battleclearsingle:result_id no set");
			return false;
		}

		if(0 == m_ChallengeResult.Count){
			Debug.Log("RQM_DATA_battleclearsingle:challenge_result no set");
			return false;
		}

		setWWWClient.AddData("result_id", m_ResultId.ToString());

		// データ変換
		string check = string.Empty;
		// Each value is appended with a comma, e.g. [1, 2] gives "1,2,", and TrimEnd then drops
		// the final comma to give "1,2".
		foreach(int value in m_ChallengeResult){
			check = check + value + ",";
		}
		setWWWClient.AddData("challenge_result", check.TrimEnd(new char[]{','}));

		return true;
	}
}
