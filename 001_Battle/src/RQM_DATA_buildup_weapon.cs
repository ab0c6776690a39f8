/*
 * Sends one unit ID for a weapon buildup request. setRequestData writes nothing and returns false
 * until setBaseUniqueUnitId has replaced the -1 default.
 */
using UnityEngine;
using System;

public class RQM_DATA_buildup_weapon
{
	private int		m_nBaseUniqueUnitId = -1;

	public RQM_DATA_buildup_weapon()
	{
	}

	public void		setBaseUniqueUnitId(int nUniqueUnitId)
	{
		// 主体となるユニットのユニークID
		m_nBaseUniqueUnitId = nUniqueUnitId;
	}

	// リクエスト送信データ生成
	public Boolean	setRequestData(ref WWWClient www)
	{
		if(m_nBaseUniqueUnitId == -1)
		{
			Debug.Log("RQM_DATA_buildup_weapon:base_unit_id no set");
			return(false);
		}

		// クエリ送信用のデータを設定
		www.AddData("uniq_unit_id", m_nBaseUniqueUnitId.ToString());

		return(true);
	}
}
