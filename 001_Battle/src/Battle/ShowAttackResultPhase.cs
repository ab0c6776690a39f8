/*
 * For the user's team only, asks the battle UI to show the turn result and waits until it reports
 * the display finished. For either team, it then starts ConfirmStatePhase2.
 */
using System.Collections;
using Battle;
using UnityEngine;

namespace Battle
{ 
	public class ShowAttackResultPhase : Phase
	{
        private void Awake()
        {
            _id = Infomation.PhaseID.SHOW_ATTACK_RESULT;
        }

        protected override IEnumerator Run(DataAccessor accessor)
        {
			// 演出
			if (accessor.currentTeamID == Infomation.TeamID.USER)
                {
                    UIMgr.BattleUIManager.Instance.RequestTurnReault();
                    // The coroutine re-checks this condition every frame, so the next phase cannot
                    // start while the result display is still running.
                    yield return new WaitUntil(() => UIMgr.BattleUIManager.Instance.IsEndTurnResult());
                }

			// 解除ステート更新処理へ
			StartNextPhase<ConfirmStatePhase2>(accessor);
			base.Run(accessor);
		} 
	}
}
