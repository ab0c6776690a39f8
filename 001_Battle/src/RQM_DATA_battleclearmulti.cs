/*
 * Gathers the results of a cleared multiplayer battle and adds them to a WWWClient form as string
 * fields. setRequestData refuses to run while the result id is still -1 or either list is empty,
 * and in that case it adds nothing. The lists are sent as comma-joined strings. The two host ids
 * are sent unchecked, so they go out as 0 if never set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/****************************************************************/
/// バトルクリア通信クラス
/****************************************************************/
public class RQM_DATA_battleclearmulti
{
	private List<int>	m_ChallengeResult	= null;		// ステージ中に発生した結果
	private List<int>	m_PlayedUser		= null;		// 連れて行ったユーザたち
	private int			m_HostCharacter;			// ホストが連れて行ったキャラクター
	private int			m_HostResultId;				// ホストの結果ID
	private int			m_ResultId			= -1;


	public RQM_DATA_battleclearmulti ()
	{
		// The lists start empty, not null, so the Count checks work even if no setter is called.
		m_ChallengeResult 	= new List<int>();
		m_PlayedUser 		= new List<int>();
	}


	public void setResultId(int value) {
		m_ResultId = value;
	}

	public void setChallengeResult(List<int> value) {
		// The caller's list is stored by reference, so later changes to it still show up when
		// setRequestData runs.
		m_ChallengeResult = value;
	}

	public void setPlayedUser(List<int> m_PlayedUser) {
		this.m_PlayedUser = m_PlayedUser;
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
			Debug.Log("RQM_DATA_battleclearmulti:result_id no set");
			return false;
		}

		if(0 == m_ChallengeResult.Count){
			Debug.Log("RQM_DATA_battleclearmulti:challenge_result no set");
			return false;
		}

		if(0 == m_PlayedUser.Count){
			Debug.Log("RQM_DATA_battleclearmulti:played_user no set");
			return false;
		}

		setWWWClient.AddData("result_id", m_ResultId.ToString());

		// データ変換
		string check = string.Empty;
		// Each value gets a trailing comma, which TrimEnd removes: [3, 0, 7] becomes "3,0,7".
		foreach(int value in m_ChallengeResult){
			check = check + value + ",";
		}
		setWWWClient.AddData("challenge_result", check.TrimEnd(new char[]{','}));

		// データ変換
		check = string.Empty;
		foreach(int value in m_PlayedUser){
			check = check + value + ",";
		}
		setWWWClient.AddData("played_user", check.TrimEnd(new char[]{','}));
		setWWWClient.AddData("host_character_id", m_HostCharacter.ToString());
		setWWWClient.AddData("host_result_id", m_HostResultId.ToString());

		return true;
	}
}
