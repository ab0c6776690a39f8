/*
 * Collects the three IDs needed to start a single-player battle and writes them as form fields
 * into a WWWClient. Callers set each ID first, then call setRequestData, which writes nothing and
 * returns false while any ID still holds -1.
 */
using UnityEngine;
using System;

public class RQM_DATA_battlestartsingle
{
	/// <summary>
	/// -1 means "not set" for all three fields, so setRequestData rejects -1 and it can never be
	/// sent as a real ID.
	/// </summary>
	private int m_nMissionId = -1;
	private int m_nDeckId = -1;
	private int m_nSupportCharacterId = -1;

	public RQM_DATA_battlestartsingle()
	{
	}

	public void		setMissionId(int nMissionId)
	{
		// リクエストエリアマスターのID
		m_nMissionId = nMissionId;
	}
	public void		setDeckId(int nDeckId)
	{
		// デッキ情報のID
		m_nDeckId = nDeckId;
	}
	public void		setSupportCharacterId(int nSupportCharacterId)
	{
		// 選択キャラクターのID
		m_nSupportCharacterId = nSupportCharacterId;
	}

	// リクエスト送信データ生成
	public Boolean	setRequestData(ref WWWClient www)
	{
		if(m_nMissionId == -1)
		{
			Debug.Log("RQM_DATA_battlestartsingle:mission_id no set");
			return(false);
		}
		if(m_nDeckId == -1)
		{
			Debug.Log("RQM_DATA_battlestartsingle:deck_id no set");
			return(false);
		}
		if(m_nSupportCharacterId == -1)
		{
			Debug.Log("RQM_DATA_battlestartsingle:support_character_id no set");
			return(false);
		}

		// クエリ送信用のデータを設定
		www.AddData("mission_id",				m_nMissionId.ToString());
		www.AddData("deck_id",					m_nDeckId.ToString());
		www.AddData("support_character_id",		m_nSupportCharacterId.ToString());

		return(true);
	}
}
