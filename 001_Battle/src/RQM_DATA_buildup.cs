/*
 * Builds the request to combine material units into a base unit. It sends the base ID, and all
 * material IDs are joined into one comma-separated field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RQM_DATA_buildup
{
	private int							m_nBaseUniqueUnitId = -1;
	private	List<int>					m_cMaterialUniqueUnitIdList = null;

	public RQM_DATA_buildup()
	{
		m_cMaterialUniqueUnitIdList = new List<int>();
	}

	public void		setBaseUniqueUnitId(int nUniqueUnitId)
	{
		// 主体となるユニットのユニークID
		m_nBaseUniqueUnitId = nUniqueUnitId;
	}
	/// <summary>
	/// Stores the caller's list reference, not a copy, so later edits to that list change what is
	/// sent.
	/// </summary>
	public void		setMaterialUniqueUnitIdList(List<int> UniqueUnitIdList)
	{
		// 素材ユニットのユニークIDリスト
		m_cMaterialUniqueUnitIdList = UniqueUnitIdList;
	}
	public void		addMaterialUniqueUnitId(int UniqueUnitId)
	{
		// 素材ユニットのユニークIDリスト
		m_cMaterialUniqueUnitIdList.Add(UniqueUnitId);
	}

	// リクエスト送信データ生成
	public Boolean	setRequestData(ref WWWClient www)
	{
		if(m_nBaseUniqueUnitId == -1)
		{
			Debug.Log("RQM_DATA_buildup:base_unit_id no set");
			return(false);
		}
		if(m_cMaterialUniqueUnitIdList.Count == 0)
		{
			Debug.Log("RQM_DATA_buildup:material_unit_id no set");
			return(false);
		}

		// クエリ送信用のデータを設定
		www.AddData("base_unit_id", m_nBaseUniqueUnitId.ToString());

		// For material IDs 3, 8 and 12, the loop builds "3,8,12," and TrimEnd strips the trailing
		// comma to give "3,8,12".
		string szMaterials = string.Empty;
		foreach (int nMaterialUniqueId in m_cMaterialUniqueUnitIdList)
		{
			szMaterials += nMaterialUniqueId + ",";
		}
		www.AddData("material_unit_id", szMaterials.TrimEnd( new char[] { ',' } ));

		return(true);
	}
}
