/*
 * Ends the current team's turn. Every object found by the search gets its turn count advanced for
 * the ending team. The user's-turn UI flag is cleared if the user was acting. The opponent then
 * becomes the current team, and TurnStartPhase starts.
 */
using System.Collections;
using System.Collections.Generic;
using Battle;
using UnityEngine;

namespace Battle {
	public class TurnEndPhase : Phase
	{
        private void Awake()
        {
            _id = Infomation.PhaseID.END_TURN;
        }

        protected override IEnumerator Run(DataAccessor accessor)
		{

			// 各行動系のターンカウントを減らす
			var list = accessor.objectList.SearchObjects<ObjectBase>(true, false);
			foreach (var obj in list)
			{
				// This runs before currentTeamID is switched, so each count is tied to the team
				// whose turn is ending.
				obj.AddTurnCount(accessor.currentTeamID);
			}

			// チームを相手側に切り替える
            if(accessor.currentTeamID == Infomation.TeamID.USER)
            {
                UIMgr.BattleUIManager.Instance.SetMyTurn(false);
            }
			// This must come before StartNextPhase, so the next phase receives the accessor with
			// the opponent already current.
			accessor.currentTeamID = accessor.OpponentTeamID;

			// 現在のチームの残り行動回数を初期化する
			StartNextPhase<TurnStartPhase>(accessor);

			return base.Run(accessor);
		}
	}
}
