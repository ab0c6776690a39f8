/*
 * Builds a room-entry request from a mission id, a password, a friend-room flag and the first two
 * main units from UnitComposeManager. The constructor reads the units once, and setMIssionId and
 * setPassword can change the other values before setRequestData. The field initializer of 1 for
 * missionId is always replaced by the constructor argument.
 */
using UnityEngine;

public class RQM_DATA_preenterroom {
	int missionId = 1;
	int password;
		
	int devUnitId_1;
	int devUnitId_2;
		
	uint unitDBId_1;
	uint unitDBId_2;

	bool is_friend = false;
	
	public RQM_DATA_preenterroom(bool _is_friend, int _missionId, int _password)
	{
		missionId = _missionId;
		password = _password;

		devUnitId_1 = ComposeMgr.UnitComposeManager.Instance.GetMainUnitId(0);
		devUnitId_2 = ComposeMgr.UnitComposeManager.Instance.GetMainUnitId(1);

		is_friend = _is_friend;
		
		int RegistId = ComposeMgr.UnitComposeManager.Instance.GetMainRegistId(0);
		UnitDataInfo.UnitClassData unitData = UnitDataInfo.GetUnitData(RegistId);
		// A missing first unit stops the constructor here, leaving both unitDBId fields at 0; a
		// missing second unit leaves only unitDBId_2 at 0.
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
	
	public void setPassword(int _password)
	{
		password = _password;
	}

	public bool setRequestData( ref WWWClient client)
	{
		// Only a mission id of 0 is rejected; negative ids pass.
		if(missionId == 0)
		{
		  	Debug.Log("RQM_DATA_preenterroom:missionId no set");
			return false;
		}
		
		client.AddData("missionId", missionId.ToString());

		// The password is not checked, so 0 and negative values are sent as given.
		client.AddData("password", password.ToString());

		client.AddData("isFriendRoom", is_friend? "1" : "0");
		 
		client.AddData("devUnitId_1", string.Empty + devUnitId_1);
		client.AddData("devUnitId_2", string.Empty + devUnitId_2);
			
		client.AddData("unitDBId_1",  string.Empty + unitDBId_1);
		client.AddData("unitDBId_2",  string.Empty + unitDBId_2);
		
		return true;
	}
}
