/*
 * Builds a room-creation request from a mission id, a friend-room flag and the first two main
 * units reported by UnitComposeManager. The constructor reads those units once, so later changes
 * to the composition reach the request only through a new instance. setRequestData sends every
 * field as a decimal string, with the flag as "1" or "0".
 */
using UnityEngine;

public class RQM_DATA_precreateroom {
	int missionId;
		
	int devUnitId_1;
	int devUnitId_2;
		
	uint unitDBId_1;
	uint unitDBId_2;

	bool is_friend = false;
	
	public RQM_DATA_precreateroom(bool _is_friend, int _missionId)
	{
		is_friend = _is_friend;
		missionId = _missionId;

		devUnitId_1 = ComposeMgr.UnitComposeManager.Instance.GetMainUnitId(0);
		devUnitId_2 = ComposeMgr.UnitComposeManager.Instance.GetMainUnitId(1);
		
		int RegistId = ComposeMgr.UnitComposeManager.Instance.GetMainRegistId(0);
		UnitDataInfo.UnitClassData unitData = UnitDataInfo.GetUnitData(RegistId);
		// If the first unit's data is missing, the constructor stops here and both unitDBId fields
		// stay 0; if only the second is missing, only unitDBId_2 stays 0.
		if( unitData == null ) return;
		unitDBId_1 = (uint)unitData.UniqueUnitId;
		
		RegistId = ComposeMgr.UnitComposeManager.Instance.GetMainRegistId(1);
		unitData = UnitDataInfo.GetUnitData(RegistId);
		if( unitData == null ) return;
		unitDBId_2 = (uint)unitData.UniqueUnitId;
	}
	
	public void setMIssionId(int _missionId)
	{
		missionId = _missionId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		// Only 0 counts as unset, so a negative mission id still passes and is sent.
		if(missionId == 0)
		{
		  	Debug.Log("RQM_DATA_precreateroom:missionId no set");
			return false;
		}
		
		client.AddData("missionId", string.Empty + missionId);
		client.AddData("isFriendRoom", is_friend? "1" : "0");
		 
		client.AddData("devUnitId_1", string.Empty + devUnitId_1);
		client.AddData("devUnitId_2", string.Empty + devUnitId_2);
			
		client.AddData("unitDBId_1",  string.Empty + unitDBId_1);
		client.AddData("unitDBId_2",  string.Empty + unitDBId_2);
		
		return true;
	}
}
