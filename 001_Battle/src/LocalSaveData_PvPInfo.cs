/*
 * Stores the previous league ID and a tutorial progress index as PlayerPrefs integers and flushes
 * after each write. Both getters return 0 when nothing has been stored.
 */
using UnityEngine;

public static partial class LocalSaveData
{
	public static class PvPInfo
	{
		private const string KEY_PVP_TUTORIAL_ADVANCED = "PvPTutorialAdvanced";

		private const string KEY_PREV_LEAGUE_ID = "PrevLeagueId";

		public static void SetPrevLeagueId(int id)
		{
			PlayerPrefs.SetInt("PrevLeagueId", id);
			Save();
		}

		public static int GetPrevLeagueId()
		{
			return PlayerPrefs.GetInt("PrevLeagueId");
		}

		public static void SetTutorialAdvancedIndex(int i_i_Index)
		{
			PlayerPrefs.SetInt("PvPTutorialAdvanced", i_i_Index);
			Save();
		}

		public static int GetTutorialAdvancedIndex()
		{
			return PlayerPrefs.GetInt("PvPTutorialAdvanced");
		}
	}
}
