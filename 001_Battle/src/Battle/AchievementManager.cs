using System.Collections.Generic;
using LitJson;

namespace Battle
{
	/// <summary>
	/// Judges the mission's two challenges (MissionBattleParam challenge1/2: MissionChallengeParam type and value) as the
	/// battle goes: each is undecided until it is met (cleared) or can no longer be met (failed). A battle resumed from the
	/// retry data takes the states it kept (RetryDataManager.GetAchievements).
	/// </summary>
	public class AchievementManager : BattleBehaviour
	{
		public const int CHALLENGE_MAX = 2;

		/// <summary>Challenge types (ChallengeType table).</summary>
		public const int TYPE_CLEAR_WITHIN_TURNS = 1;	// the mission is cleared within value turns

		public enum STATE { NONE, CLEARED, FAILED }

		STATE[] _states = new STATE[CHALLENGE_MAX];

		void Start()
		{
			Common.RetryDataManager retry = Common.RetryDataManager.Instance;
			JsonData kept = retry != null && retry.IsBattlePhase() ? retry.GetAchievements() : null;
			for (int i = 0; kept != null && kept.IsArray && i < kept.Count && i < CHALLENGE_MAX; i++)
			{
				_states[i] = (STATE)(int)kept[i];
			}
			initialized = true;
		}

		void Update() { Judge(DataAccessor.Instance); }

		/// <summary>MissionChallengeParam row of challenge n (0 or 1) of the mission; 0 when it has none.</summary>
		public static int GetChallengeId(int missionId, int challengeNo)
		{
			return challengeNo == 0 ? g_db.MissionBattleParam.get_challenge1(missionId) : g_db.MissionBattleParam.get_challenge2(missionId);
		}

		/// <summary>Decides the undecided challenges from the battle's state now.</summary>
		public void Judge(DataAccessor data)
		{
			if (data == null || data.MissionID == 0 || data.objectList == null || PvP.BattleSide.IsPvP) return;
			Infomation.PhaseID phase = data.CurrentPhaseID;
			// won: the last wave's enemies are down (not while a wave is still coming in), or the mission is cleared
			bool won = phase == Infomation.PhaseID.CLEAR_MISSION || (data.IsLastWave && phase != Infomation.PhaseID.START_MISSION && phase != Infomation.PhaseID.MOVE_WAVE
				&& phase != Infomation.PhaseID.START_WAVE && data.objectList.IsAllDead(Infomation.TeamID.CPU));
			for (int i = 0; i < CHALLENGE_MAX; i++)
			{
				int id = GetChallengeId(data.MissionID, i);
				if (_states[i] != STATE.NONE || id <= 0) continue;
				switch (g_db.MissionChallengeParam.get_type(id))
				{
				case TYPE_CLEAR_WITHIN_TURNS:
					if (data.totalTurnCount > g_db.MissionChallengeParam.get_value(id)) _states[i] = STATE.FAILED;
					else if (won) _states[i] = STATE.CLEARED;
					break;
				}
			}
		}

		/// <summary>Whether challenge n (0: challenge1, 1: challenge2) has been met.</summary>
		public bool IsCleard(int challengeNo) { return challengeNo >= 0 && challengeNo < CHALLENGE_MAX && _states[challengeNo] == STATE.CLEARED; }

		/// <summary>What the clear reports (challenge_result): 1 for a challenge met, 0 otherwise, per challenge.</summary>
		public List<int> GetChallengeResult()
		{
			Judge(DataAccessor.Instance);
			List<int> result = new List<int>();
			for (int i = 0; i < CHALLENGE_MAX; i++) result.Add(IsCleard(i) ? 1 : 0);
			return result;
		}

		/// <summary>The challenges' states as a JSON array for the retry data (the Start above reads it back).</summary>
		public JsonData ConvertJsonData()
		{
			JsonData json = new JsonData();
			json.SetJsonType(JsonType.Array);
			foreach (STATE s in _states) json.Add((int)s);
			return json;
		}
	}
}
