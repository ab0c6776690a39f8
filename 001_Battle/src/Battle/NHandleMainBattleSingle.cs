using UnityEngine;

namespace Battle
{
	/// <summary>Reports a cleared single battle (main/battle/clear_single: result id, challenge results); the game ends on the reply either way.</summary>
	internal class NHandleMainBattleClearSingle : NetworkManager.Handler
	{
		public NHandleMainBattleClearSingle(System.Collections.Generic.List<int> challengeResult, System.Action onEnd)
		{
			client = new WWWClient(TBsingletonMonoBehaviour<UserInfo>.Instance, "main/battle/clear_single");
			var rqm = new RQM_RENLANO_main_battle_clearsingle();
			rqm.clear_single.setResultId(BattleDataInfo.InitBattleDataInfo.GetResultId());
			rqm.clear_single.setChallengeResult(challengeResult);
			rqm.setRequestData(ref client);
			method = text =>
			{
				var rem = new REM_RENLANO_main_battle_clearsingle();
				rem.Init(text);
				onEnd();
				return rem;
			};
			failed = () => onEnd();
			dlgEndCallback = d => onEnd();
		}
	}

	/// <summary>Buys a continue of a single battle (main/battle/continue: result id, continue key); the reply's key is kept for the next one.</summary>
	internal class NHandleMainBattleContinueSingle : NetworkManager.Handler
	{
		public NHandleMainBattleContinueSingle(System.Action<bool> onEnd)
		{
			client = new WWWClient(TBsingletonMonoBehaviour<UserInfo>.Instance, "main/battle/continue");
			var rqm = new RQM_RENLANO_main_battle_continue();
			rqm.action_continue.setResultId(BattleDataInfo.InitBattleDataInfo.GetResultId());
			rqm.action_continue.setContinueKey(BattleDataInfo.InitBattleDataInfo.GetContinueKey());
			rqm.setRequestData(ref client);
			method = text =>
			{
				var rem = new REM_RENLANO_main_battle_continue();
				rem.Init(text);
				bool ok = rem.isProcessSuccess();
				if (ok) BattleDataInfo.InitBattleDataInfo.SetContinueKey(rem.continue_key);
				onEnd(ok);
				return rem;
			};
			failed = () => onEnd(false);
		}
	}
}
