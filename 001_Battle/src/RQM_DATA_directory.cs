/*
 * Sends directory IDs and their open states as two parallel comma-separated fields, where position
 * i in one field matches position i in the other.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RQM_DATA_directory
{
	private List<int>				m_IdList;
	private List<int>				m_IsOpenList;

	public RQM_DATA_directory()
	{
		m_IdList = new List<int>();
		m_IsOpenList = new List<int>();
	}

	public void		setDirectoryList(List<int> IdList, List<int> IsOpenList)
	{
		m_IdList = IdList;
		m_IsOpenList = IsOpenList;
	}
	public void		addDirectory(int Id, int IsOpen)
	{
		m_IdList.Add(Id);
		m_IsOpenList.Add(IsOpen);
	}

	// リクエスト送信データ生成
	public Boolean	setRequestData(ref WWWClient www)
	{
		// Only the ID list's length is checked, so the open-state list must be at least as long or
		// the indexing throws. IDs [5,7] with states [1,0] send "5,7" and "1,0".
		int		nCount = m_IdList.Count;

		if(nCount == 0 )
		{
			Debug.Log("RQM_DATA_directory:list no set");
			return(false);
		}

		string	ids = string.Empty;
		string	isOpens = string.Empty;

		for(int i = 0; i < nCount; i++)
		{
			ids += m_IdList[i] + ",";
			isOpens += m_IsOpenList[i] + ",";
		}

		www.AddData("ids", ids.TrimEnd( new char[] { ',' } ));
		www.AddData("open_states", isOpens.TrimEnd( new char[] { ',' } ));

		return(true);
	}
}
