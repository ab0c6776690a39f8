// Missing own class: the PvP record screen (UI 309): this season, last season and all-time records, and the battle log
// (main/pvp/get_log_list) by attack or defence, whose replay button fetches the replay (main/pvp/get_replay) and plays it.
using System;
using System.Collections;
using AttractInput;
using PvP.Menu.MenuRecordItem;
using UnityEngine;

namespace PvP.Menu
{
	class MenuRecordView : MenuBase
	{
		public const int UI_ID = 309;
		/// <summary>
		/// Dialog type passed to DialogManage.OpenDialog while a replay is being fetched.
		/// </summary>
		const int DIALOG_REPLAY = 4;

		NowRecordView _now;
		BeforeRecordView _before;
		GeneralRecordView _general;
		BattleLogView _log;

		public static MenuRecordView CreateComponent(SceneManager sceneManager)
		{
			GameObject obj = AttractUserInput.Singleton.CreateObjectFromTable(UI_ID);
			obj.SetActive(true);
			return obj.AddComponent<MenuRecordView>().SetupManager<MenuRecordView>(sceneManager);
		}

		public override IEnumerator Initialize()
		{
			_now = NowRecordView.CreateComponent(gameObject);
			_before = BeforeRecordView.CreateComponent(gameObject);
			_general = GeneralRecordView.CreateComponent(gameObject);
			_log = BattleLogView.CreateComponent(gameObject, _sceneManager, OnClickReplay);
			while (!_now.IsReady || !_before.IsReady || !_general.IsReady || !_log.IsReady) yield return null;
			// The tab buttons are added only after all four sub-views report ready, since their
			// callbacks drive _log.
			yield return StartCoroutine(AddButton("Btn_TabAttack", i => _log.SetupLogType(BattleLogType.RANKING_ATTACK)));
			yield return StartCoroutine(AddButton("Btn_TabDefense", i => _log.SetupLogType(BattleLogType.RANKING_DEFENSE)));
			yield return StartCoroutine(base.Initialize());
		}

		IEnumerator AddButton(string name, BaseUIButton.DefaultClickMethod callback)
		{
			BaseUIButton button = SearchObject(gameObject, name).AddComponent<BaseUIButton>();
			while (!button.isInitialized) yield return null;
			button.RegisterDefaultClickCallback(callback);
		}

		public override IEnumerator SetupObject(DataManager dataManager, Action finishedCallback)
		{
			// Without a league record, the three record panels keep what they had. The
			// current-season panel takes the whole DataManager, while the other two take only
			// their part of the record.
			LeagueRecordData record = dataManager.LeagueRecord;
			if (record != null)
			{
				_now.Setup(dataManager);
				_before.Setup(record.Before);
				_general.Setup(record.General);
			}
			NHGetBattleLogList.ResultData logs = null;
			// A missing or failed reply leaves the log empty instead of stopping the screen, and
			// the attack tab is always selected first.
			yield return StartCoroutine(NHGetBattleLogList.StartRequest(this, r => logs = r, null));
			_log.SetupLogDataArray(logs != null && logs.result ? logs.Value : new BattleLogData[0]);
			_log.SetupLogType(BattleLogType.RANKING_ATTACK);
			_log.SetActive(true);
			SetupReturnCallback();
			yield return StartCoroutine(base.SetupObject(dataManager, finishedCallback));
		}

		void OnClickReplay(BattleLogViewItem.DATA data)
		{
			// StartReplay deactivates the screen at once, so further replay clicks are ignored
			// until it ends.
			if (IsActive()) StartCoroutine(StartReplay(data.logData));
		}

		// Fetch the replay under the replay dialog (it has no buttons; back cancels it), then the battle scene plays it back.
		IEnumerator StartReplay(BattleLogData log)
		{
			// Input stays off for the whole fetch, and every failure path turns it back on.
			SetActive(false);
			int button = -1;
			DialogManage dialogs = _sceneManager.dialogManage;
			// OpenDialog returns with the dialog shown and the request runs underneath it. button
			// stays at -1 unless the dialog reports a press in the meantime.
			yield return StartCoroutine(dialogs.OpenDialog(DIALOG_REPLAY, null, i => button = i));
			NHGetReplayData.ResultData replay = null;
			yield return StartCoroutine(NHGetReplayData.StartRequest(this, log.replayLogId, log.replayTargetId, r => replay = r, null));
			yield return StartCoroutine(dialogs.CloseDialog());
			dialogs.HideFade();
			// The player stays on this screen in any of these cases: index 0 from the dialog, a
			// missing or failed reply, no replay data, or data that
			// BattleDataManager.AnalizeReplayData rejects.
			if (button == 0 || replay == null || !replay.result || replay.replayData == null || !BattleDataManager.AnalizeReplayData(replay.replayData))
			{
				SetActive(true);
				yield break;
			}
			DataManager dm = DataManager.GetObject();
			bool attacker = log.attackerClassType == BattleLogType.RANKING_ATTACK;
			dm.OpponentMapData = replay.replayData;
			// isPlayerDeath is true when attacker and isWin differ. That means an attack log with
			// isWin false, or a defence log with isWin true.
			dm.ReplayData = new DataManager.ReplayInfo { IsAttacker = attacker, isPlayerDeath = attacker != log.isWin };
			BattleSide.Setup(dm, Battle.Mode.PVP_REPLAY);
		}

		protected override void OnClickReturn()
		{
			if (!IsActive()) return;
			SetActive(false);
			SetActiveBackKey(false);
			StartFrameOut(PvPMenuType.EVENT_INFO_VIEW, () => _sceneManager.ChangeMenu(PvPMenuType.EVENT_INFO_VIEW));
		}
	}
}
