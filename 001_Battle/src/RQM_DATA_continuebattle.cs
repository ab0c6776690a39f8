/*
 * Gathers the fields of a continue-battle request, including a 64-bit ID that is split into two
 * 32-bit halves for sending. setRequestData requires the result ID, the continue key and the
 * 64-bit ID to be set. The two host fields default to 0 and are sent as they are.
 */
using UnityEngine;
using System;

public class RQM_DATA_continuebattle
{
	private ulong m_ullPuuid;
	private uint m_uiPuuidHigh;
	private uint m_uiPuuidLow;
	private int m_nResultId = -1;
	private int m_nContinueKey = -1;
	private int m_nHostCharacterId;
	private int m_nHostResultId;

	public RQM_DATA_continuebattle()
	{
	}

	public void setResultId(int nResultId)
	{
		m_nResultId = nResultId;
	}
	public void setContinueKey(int nContinueKey)
	{
		m_nContinueKey = nContinueKey;
	}
	public void setPuuid(ulong ullPuuid)
	{
		m_ullPuuid = ullPuuid;
		// The upper 32 bits go into the high half and the lower 32 bits into the low half. For
		// 0x0000000100000002 that gives high 1 and low 2.
		m_uiPuuidHigh = (uint)(m_ullPuuid >> 32);
		m_uiPuuidLow = (uint)(m_ullPuuid & 0xffffffff);
	}
	public void setHostCharacterId(int nHostCharacterId)
	{
		m_nHostCharacterId = nHostCharacterId;
	}
	public void setHostResultId(int nHostResultId)
	{
		m_nHostResultId = nHostResultId;
	}

	// リクエスト送信データ生成
	public Boolean	setRequestData(ref WWWClient www)
	{
		if(m_nResultId == -1)
		{
			Debug.Log("RQM_DATA_continuebattle:result_id no set");
			return(false);
		}
		if(m_nContinueKey == -1)
		{
			Debug.Log("RQM_DATA_continuebattle:continue_key no set");
			return(false);
		}
		if(m_ullPuuid == 0)
		{
			Debug.Log("RQM_DATA_continuebattle:puuid no set");
			return(false);
		}

		// クエリ送信用のデータを設定
		www.AddData("result_id",		m_nResultId.ToString());
		www.AddData("continue_key",		m_nContinueKey.ToString());
		www.AddData("puuid_high",		m_uiPuuidHigh.ToString());
		www.AddData("puuid_low",		m_uiPuuidLow.ToString());
		www.AddData("host_character_id",	m_nHostCharacterId.ToString());
		www.AddData("host_result_id",		m_nHostResultId.ToString());

		return(true);
	}

}
