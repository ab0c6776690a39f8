using System.Collections;
using StageInfluence = Battle.StageInfluenceObject.FixDataBase;

namespace Battle
{
	/// <summary>Start of a team's turn: turn counters (a PvP attack past its turn limit is lost), stage cells told, skill countdowns of the team, then CONFIRM_STATE1.</summary>
	public class TurnStartPhase : Phase
	{
		void Awake() { _id = Infomation.PhaseID.START_TURN; }

		protected override IEnumerator Run(DataAccessor data)
		{
			bool user = data.currentTeamID == Infomation.TeamID.USER;
			if (user)
			{
				Common.RetryDataManager.Instance.ExportJsonDataToBattle(data, Common.RETRY_PHASE.BATTLE_START_TURN);	// a battle left off resumes at this turn's start
				data.turnCount++;
				data.totalTurnCount++;
			}
			if (data.stageInfluenceManager != null)
			{
				data.stageInfluenceManager.PassedNotice(user ? StageInfluence.TeamTypeInPassedNotice.Player : StageInfluence.TeamTypeInPassedNotice.Enemy, StageInfluence.PassedTypeInPassedNotice.TurnStartPhase);
			}
			int limit = PvP.BattleSide.LimitTurnCount;
			if (user && limit > 0)
			{
				if (data.totalTurnCount > limit) { PhaseStarter.MissionFailed(); yield break; }	// the PvP attack's turns are used up: it is lost
				UIMgr.BattleUIManager.Instance.SetPvPLastTurnCount(limit - data.totalTurnCount + 1);
			}
			if (user && UIMgr.BattleUIManager.Instance != null) { UIMgr.BattleUIManager.Instance.ClearTurnResult(); UIMgr.BattleUIManager.Instance.SetMyTurn(true); }	// a turn result per user turn
			if (data.turnCount > 1 || !user)
			{
				foreach (ObjectBase o in data.objectList.SearchObjects<ObjectBase>(data.currentTeamID, true)) o.SkillCountDown();
			}
			yield return null;
			StartNextPhase(Infomation.PhaseID.CONFIRM_STATE1, data);
			Finished();
		}
	}
}
