using System.Collections.Generic;

namespace Battle
{
	/// <summary>
	/// Reports a cleared co-op battle (main/battle/clear_multi): the player's result id, the challenge results, the other
	/// players' character ids and the host's (room slot 0) character and result ids; the game ends on the reply either way.
	/// </summary>
	internal class NHandleMainBattleClearMulti : NetworkManager.Handler
	{
		public NHandleMainBattleClearMulti(List<int> challengeResult, System.Action onEnd)
		{
			client = new WWWClient(TBsingletonMonoBehaviour<UserInfo>.Instance, "main/battle/clear_multi");
			var rqm = new RQM_RENLANO_main_battle_clearmulti();
			RPCMAIN.DETAIL_ROOM_INFO room = BattleClient.Client.Instance.detailRoomInfo;
			var others = new List<int>();
			for (int i = 0; i < room.player_infos_len; i++)
				if (room.player_infos[i].charaId != (uint)UserInfo.Instance.GetUserData().character_id) others.Add((int)room.player_infos[i].charaId);
			rqm.clear_multi.setResultId(BattleDataInfo.InitBattleDataInfo.GetResultId());
			rqm.clear_multi.setChallengeResult(challengeResult);
			rqm.clear_multi.setPlayedUser(others);
			rqm.clear_multi.setHostCharacterId((int)room.player_infos[0].charaId);
			rqm.clear_multi.setHostResultId(BattleClient.Client.Instance.GetHostResultID());
			rqm.setRequestData(ref client);
			method = text =>
			{
				var rem = new REM_RENLANO_main_battle_clearmulti();
				rem.Init(text);
				onEnd();
				return rem;
			};
			failed = () => onEnd();
			dlgEndCallback = d => onEnd();
		}
	}
}
