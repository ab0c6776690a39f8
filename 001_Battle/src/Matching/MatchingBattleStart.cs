using BattleDataInfo;

namespace Matching
{
	/// <summary>
	/// End of matching for host and guest: once the battle server has sent the battle data
	/// (SERVER_GAME_START, loaded by PU_UnityClient into InitBattleDataInfo), the co-op battle
	/// scene "GameMain" loads.
	/// </summary>
	public static class MatchingBattleStart
	{
		public static bool Ready()
		{
			return BattleClient.Client.Instance.IsAliveBattleSocket() && InitBattleDataInfo.GetInitBattleType() == BATTLE_TYPE_ENUM.COOP_BATTELE;
		}

		public static void Load(MatchingBase stage)
		{
			MatchingManager m = MatchingManager.Instance;
			m.PauseTimer();
			m.NextSceneName = "GameMain";
			m.SetNextState(MatchingManager.MATCHING_STATE.RETURN_TO_ANYSCENE);
			stage.enabled = false;
			UnityEngine.Object.Destroy(stage);
		}
	}
}
