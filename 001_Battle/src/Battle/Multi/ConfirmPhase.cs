using System.Collections;
using System.Collections.Generic;
using BattleDataInfo;

namespace Battle.Multi
{
	/// <summary>
	/// Decides who acts next in a co-op user turn: a won or lost wave ends the round; otherwise the
	/// next player in the turn order who has not acted and still has units; when all have acted the
	/// user team attacks (the single-play chain then runs the enemy turn and comes back here).
	/// </summary>
	public class ConfirmPhase : MultiBasePhase
	{
		void Awake() { _id = Infomation.PhaseID.MULTI_CONFIRM; }

		protected override IEnumerator Run(DataAccessor accessor)
		{
			yield return null;
			if (accessor.playerIdListAsPassedCoopPlayerInputPhase == null) accessor.playerIdListAsPassedCoopPlayerInputPhase = new List<int>();
			List<int> passed = accessor.playerIdListAsPassedCoopPlayerInputPhase;
			if (_prevID == Infomation.PhaseID.CONFIRM_STATE1) passed.Clear();	// a new user turn

			if (IsAllDead(Infomation.TeamID.CPU, accessor))
			{
				accessor.result = Infomation.WAVE_RESULT.PLAYER_WIN;
				StartNextPhase(Infomation.PhaseID.END_WAVE, accessor);
			}
			else if (IsAllDead(Infomation.TeamID.USER, accessor))
			{
				accessor.result = Infomation.WAVE_RESULT.PLAYER_LOSE;
				StartNextPhase(Infomation.PhaseID.MULTI_CONFIRM_CONTINUE, accessor);
			}
			else
			{
				int next = -1;
				int[] order = accessor.playerIdArrayAsCoopPlayerInputPhaseOrder ?? new int[0];
				foreach (int playerId in order)
				{
					if (passed.Contains(playerId)) continue;
					if (!SystemInfomation.Instance.IsAliveHaveActiveUnits((BATTLE_PLAYER_REGIST_ID_ENUM)playerId)) continue;
					next = playerId;
					break;
				}
				accessor.currentCoopPlayerId = next;
				if (next >= 0)
				{
					StartNextPhase(Infomation.PhaseID.MULTI_PLAYER_TURN_START, accessor);
				}
				else
				{
					accessor.currentTeamID = Infomation.TeamID.USER;
					StartNextPhase(Infomation.PhaseID.ATTACK, accessor);
				}
			}
			Finished();
		}
	}
}
