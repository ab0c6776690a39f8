/*
 * Stores one battle switch as 1/0 in PlayerPrefs and flushes on write; when the key is unset the
 * getter reads it as true.
 */
using UnityEngine;

public static partial class LocalSaveData
{
	public static class Battle
	{
		private const string KEY_AUTO_ESP = "bae";

		public static void SetAutoESP(bool i_b_autoESP)
		{
			UnityEngine.PlayerPrefs.SetInt("bae", i_b_autoESP ? 1 : 0);
			LocalSaveData.Save();
		}

		public static bool GetAutoESP()
		{
			return UnityEngine.PlayerPrefs.GetInt("bae", 1) == 1;
		}
	}
}
