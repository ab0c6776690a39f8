/*
 * Parses a JSON array into rotating-banner records, one per element in order, and returns that
 * stored list itself, not a copy.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class REM_DATA_rotating_banner
{
	private List<REM_STRUCT_rotating_banner> m_list;

	public REM_DATA_rotating_banner (JsonData jsonData)
	{
		Init (jsonData);
	}

	public void Init (JsonData jsonData)
	{
		// Re-running Init replaces earlier entries rather than appending to them.
		m_list = new List<REM_STRUCT_rotating_banner> ();

		for (int i = 0; i < jsonData.Count; i++) {
			REM_STRUCT_rotating_banner data = new REM_STRUCT_rotating_banner (jsonData [i]);

			m_list.Add (data);
		}
	}

	public List<REM_STRUCT_rotating_banner> getList ()
	{
		return m_list;
	}
}
