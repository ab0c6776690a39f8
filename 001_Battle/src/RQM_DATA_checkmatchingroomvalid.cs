/*
 * Holds a mission ID and a numeric password, both given to the constructor, and adds both as form
 * fields to check a matching room.
 */
using UnityEngine;
using System;

public class RQM_DATA_checkmatchingroomvalid
{
	private int m_missionId;
	private int m_password;

	public RQM_DATA_checkmatchingroomvalid(int missionId, int password)
	{
		m_missionId = missionId;
		m_password = password;
	}

	public void setMIssionId(int missionId)
	{
		m_missionId = missionId;
	}
	public void setPassword(int password)
	{
		m_password = password;
	}

	public Boolean setRequestData(ref WWWClient www)
	{
		// Only a zero mission ID is rejected. The password is sent whatever its value, zero
		// included.
		if(m_missionId == 0)
		{
			Debug.Log("RQM_DATA_checkmatchingroomvalid:missionId no set");
			return(false);
		}

		www.AddData("missionId",		m_missionId.ToString());
		www.AddData("password",			m_password.ToString());

		return(true);
	}
}
