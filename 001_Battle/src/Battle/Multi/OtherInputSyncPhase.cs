using System.Collections;

namespace Battle.Multi
{
	/// <summary>
	/// Applies the acting player's commands as they come back from the battle server, the same on
	/// every client: a move walks the unit to its cell; a skill (played on its user's own start
	/// already) walks its unit to where it was used and plays there; the phase end closes the player's input.
	/// A player who sends nothing within the phase time plus the local wait (gone, or hanging) is
	/// passed. Then MULTI_PLAYER_TURN_END.
	/// </summary>
	public class OtherInputSyncPhase : MultiBasePhase
	{
		void Awake() { _id = Infomation.PhaseID.MULTI_OTHER_INPUT_SYNC; }

		protected override IEnumerator Run(DataAccessor accessor)
		{
			GameCommandManage command = GameCommandManage.GetInstance();
			int playerId = accessor.currentCoopPlayerId;
			LocalTimer wait = null;
			bool ended = false;
			while (!ended)
			{
				// a sync belongs to the next step (sent after this player's phase end): it stays queued
				RecieveData data = (command.PeekCommand() is RecieveSyncData) ? null : command.PopCommand();
				if (data == null)
				{
					if (accessor.PhaseTimer != null) accessor.PhaseTimer.UpdateTimer();
					if (wait == null && (accessor.PhaseTimer == null || accessor.PhaseTimer.CheckTimerFinish())) wait = new LocalTimer(TIMER_INFO.LOCAL_WAIT.DEFAULT);
					if (wait != null)
					{
						wait.Update();
						ended = wait.IsTimeOut();
					}
					if (!ended) yield return null;
					continue;
				}
				if (data.senderPlayerId != playerId) continue;
				SystemInfomation.Instance.RandomNumberGenerator.AddCount(data.randomCount);	// the sender's draws so far
				RecieveMoveUnitData move = data as RecieveMoveUnitData;
				RecieveUseSkillData skill = data as RecieveUseSkillData;
				if (move != null)
				{
					yield return StartCoroutine(InputPhase.Walk(accessor.objectList.GetObject(move.registerId), move.gridX, move.gridY));
				}
				else if (skill != null && !BattleDataInfo.InitBattleDataInfo.IsMyTurn(skill.senderPlayerId))
				{
					ObjectBase unit = accessor.objectList.GetObject(skill.registerId);
					yield return StartCoroutine(InputPhase.Walk(unit, skill.currentGridX, skill.currentGridY));
					if (unit != null && unit.isAlive)
					{
						yield return StartCoroutine(InputPhase.RunSkill(accessor, unit, SkillRunScene.SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE.FROM_SEVER_TYPE));
						accessor.CurrentPhase = this;
					}
				}
				else if (data is RecievePhaseEndData)
				{
					ended = true;
				}
			}
			if (accessor.playerIdListAsPassedCoopPlayerInputPhase != null) accessor.playerIdListAsPassedCoopPlayerInputPhase.Add(playerId);
			accessor.passedPlayerCoopturn++;
			accessor.isStartCoopTurn = false;
			StartNextPhase(Infomation.PhaseID.MULTI_PLAYER_TURN_END, accessor);
			Finished();
		}
	}
}
