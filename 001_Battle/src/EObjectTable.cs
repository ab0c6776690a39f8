/// <summary>
/// UIParam rows (object table) named by the matching top screen (MatchingTop); each value is the
/// row id in data/tables/UIParam.json.
/// </summary>
public enum EObjectTable
{
	eMATCHING_001_SET01 = 463,		// Btn_Matching_001_Set01: host button
	eMATCHING_002_SET01 = 464,		// Btn_Matching_002_Set01: join button
	eMISSIONINFO = 465,				// Win_MatchingMissionInfo_Set01
	eMATCHING_BG = 466,				// Win_MatchingBg_Set01
	eMATCHING_HOST_REWARD = 467,	// Win_MatchingHostReward_Set01
}
