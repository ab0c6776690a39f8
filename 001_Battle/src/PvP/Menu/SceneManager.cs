// Missing own class: root of the PvP menu scene ("PVP"): opens the mode (main/pvp/init), shows the league-end and defence
// reports once, switches the menu screens, owns the dialog host, the back key and the attack count (recovery, buy-back).
using System;
using System.Collections;
using System.Linq;
using AttractInput;
using UnityEngine;

namespace PvP.Menu
{
	class SceneManager : MonoBehaviour
	{
		public const string SCENE_NAME = "PVP";
		/// <summary>
		/// Dialog types passed to DialogManage.OpenDialog by ShowDialog.
		/// </summary>
		const int DIALOG_DEFENSE_LOG = 7, DIALOG_LEAGUE_RECORD = 8, DIALOG_LIFT_PRICE = 9, DIALOG_LEAGUE_REWARD = 10;
		const int DIALOG_REPAIR_ATTACK = 11, DIALOG_FORCE_LOSE = 12, DIALOG_REMATCH = 13;
		/// <summary>
		/// Keys into g_db.CommonKeyValue: the seconds of one attack-recovery period and the diamond
		/// cost of a buy-back.
		/// </summary>
		const int KEY_RECOVERY_SECONDS = 49, KEY_REPAIR_DIAMOND = 50;
		const int ITEM_ATLAS = 343;		// the league reward dialog's item icons (Common.Item.Converter)

		/// <summary>
		/// Static so it survives the scene load that StartScene triggers. Start reads it once and
		/// resets it to TOP, so the next plain load of the scene opens at TOP.
		/// </summary>
		static PvPMenuType s_startMenu = PvPMenuType.TOP;

		public DialogManage dialogManage { get; private set; }
		public MenuBase currentMenu { get; private set; }
		public PvPMenuType currentMenuType { get; private set; }
		/// <summary>
		/// Set from outside; the UNITSELECT case of OpenMenu passes it to SetupEditMission.
		/// </summary>
		public int battleMissionId { get; set; }

		/// <summary>
		/// Cleared on every menu change, so the back key does nothing until the new screen sets it
		/// again.
		/// </summary>
		Action _returnCallback;
		bool _backKeyActive;

		public static void StartScene(PvPMenuType menuType)
		{
			s_startMenu = menuType;
			Common.Menu.CommonMoveScene.MoveScene(SCENE_NAME);
		}

		// No PvP tutorial steps are written; the callers go on at once.
		public static IEnumerator ConfirmTutorialForMapEdit(DataManager dataManager, Action<bool> finished, Tutorial.OutGameTutorialSystem.PvPCallbackMethod callback)
		{
			if (finished != null) finished(false);
			yield break;
		}

		public static IEnumerator ConfirmTutorialForResult(DataManager dataManager, Tutorial.OutGameTutorialSystem.PvPCallbackMethod callback)
		{
			yield break;
		}

		void Awake()
		{
			// The input object is created only when none exists. Renaming it drops the clone
			// suffix so this Find sees it on later loads.
			if (GameObject.Find("AttractUserInput") == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject;
				go.name = "AttractUserInput";
			}
		}

		/// <summary>
		/// Waits for brivovio.BrivoVioInstance to finish initialising before building any UI, then
		/// opens the menu saved in s_startMenu.
		/// </summary>
		IEnumerator Start()
		{
			while (!brivovio.BrivoVioInstance.Instance.IsInitialize()) yield return null;
			AttractUserInput.Singleton.LoadWithTips();
			AttractUserInput.Singleton.Initialize();
			UIToolCommon.CreateMainStatusWindow();
			UIToolCommon.CreateBackBtn();
			UIToolCommon.CreateBackBtnHeader();
			AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(162));
			AttractUserInput.Singleton.InitHeaderInfo();
			GameObject back = GameObject.Find("FrontPanel/Main_BackBtn");
			// The header back button sends OnClickBack to this object by name through
			// UIButtonMessage, the same method the Escape key reaches from Update.
			if (back != null && back.GetComponent<UIButtonMessage>() != null)
			{
				back.GetComponent<UIButtonMessage>().target = gameObject;
				back.GetComponent<UIButtonMessage>().functionName = "OnClickBack";
			}
			// The item atlas is loaded before the dialog host is made, so league-reward dialogs
			// can show their icons.
			yield return StartCoroutine(Common.Menu.MultiLoad.UIAssetLoad.Load(ITEM_ATLAS));
			dialogManage = DialogManage.CreateComponent();
			while (!dialogManage.initialized) yield return null;
			PvPMenuType first = s_startMenu;
			s_startMenu = PvPMenuType.TOP;
			AttractUserInput.Singleton.StopLoading();
			ChangeMenu(first);
		}

		/// <summary>
		/// Only starts OpenMenu; the caller does not wait for the screen to be ready.
		/// </summary>
		public void ChangeMenu(PvPMenuType menuType, bool withFrameIn = true)
		{
			StartCoroutine(OpenMenu(menuType));
		}

		IEnumerator OpenMenu(PvPMenuType menuType)
		{
			// The old screen is destroyed first, so no menu exists while the requests below run.
			if (currentMenu != null) Destroy(currentMenu.gameObject);
			currentMenu = null;
			_returnCallback = null;
			currentMenuType = menuType;
			DataManager dm = DataManager.GetObject();
			switch (menuType)
			{
			case PvPMenuType.TOP:
				bool opened = false;
				// TOP is the entry point and needs main/pvp/init to succeed. If it does not, no
				// menu is made; on an error reply, RequestInit has already left for My page. On
				// success the event info screen is shown, and currentMenuType is changed to match.
				yield return StartCoroutine(RequestInit(dm, () => opened = true));
				if (!opened) yield break;
				currentMenuType = PvPMenuType.EVENT_INFO_VIEW;
				currentMenu = MenuEventInfoView.CreateComponent(this);
				break;
			case PvPMenuType.EVENT_INFO_VIEW: currentMenu = MenuEventInfoView.CreateComponent(this); break;
			case PvPMenuType.ENEMY_INFO_VIEW: currentMenu = MenuEnemyInfoView.CreateComponent(this); break;
			case PvPMenuType.SELECT_MAP: currentMenu = MenuSelectMap.CreateComponent(this); break;
			case PvPMenuType.RECORD_VIEW: currentMenu = MenuRecordView.CreateComponent(this); break;
			// SELECT_PLATOON and UNITSELECT leave the PvP menu: no screen is created, and the load
			// and setup steps below are skipped.
			case PvPMenuType.SELECT_PLATOON:
				yield return StartCoroutine(StartAttack(dm));
				yield break;
			case PvPMenuType.UNITSELECT:
				// the defence map of the chosen mission (PvPMissionParam row = the class MenuSelectMap lists) is edited in the map editor
				dm.SetupEditMission(dm.EventInfo.classId, battleMissionId);
				dm.RegisterMenuType(PvPMenuType.EVENT_INFO_VIEW);
				// the player's units as the editor's icon strip shows them: their face atlases
				foreach (int label in UnitDataInfo.GetUnitDataListKeys().Select(k => g_db.UnitParam.get_faceAtlasLabel(UnitDataInfo.GetUnitData(k).UnitId)).Distinct())
					if (label > 0) yield return StartCoroutine(Common.Menu.MultiLoad.UIAssetLoad.Load(label));
				// Before the map editor opens, each face atlas is loaded once thanks to Distinct,
				// even when several units share it, and labels of 0 or below are skipped.
				MapEditScene.StartScene(MapEdit.Mode.EDIT);
				yield break;
			}
			yield return StartCoroutine(currentMenu.LoadResource());
			yield return StartCoroutine(currentMenu.Initialize());
			while (!currentMenu.isInitialized) yield return null;
			// The menu is held in a local so the callback activates the screen that was set up,
			// not whatever currentMenu holds by then.
			MenuBase menu = currentMenu;
			yield return StartCoroutine(menu.SetupObject(dm, () => StartCoroutine(Activate(menu, dm))));
		}

		// The reports the server holds for this visit show once over the screen, then it takes input.
		IEnumerator Activate(MenuBase menu, DataManager dm)
		{
			yield return StartCoroutine(ShowReports(dm));
			// Unity's == treats a destroyed menu as null, so a screen replaced while the reports
			// were showing is left alone.
			if (menu != null) menu.SetActive(true);
		}

		// main/pvp/init: the event, the player and the reports of this visit.
		IEnumerator RequestInit(DataManager dm, Action opened)
		{
			NHInit.ResultData result = null;
			bool done = false;
			// Both the reply callback and the network queue are waited for before result is read.
			NetworkManager.instance.RegisterClient(NHInit.SetupRequest(this, r => { result = r; done = true; }));
			NetworkManager.instance.StartRequest();
			while (!done || NetworkManager.instance.IsRunning()) yield return null;
			// A null reply returns without calling opened, so OpenMenu shows nothing. A failed
			// reply shows the error and leaves for My page.
			if (result == null) yield break;
			if (!result.result)
			{
				yield return StartCoroutine(Error.DialogManage.ShowErrorDialog(this, result, true, null));
				Common.Menu.CommonMoveScene.MoveScene("Mypage");
				yield break;
			}
			dm.SetupEventInfo(result.eventInfo);
			dm.SetupPlayerData(result.playerData);
			dm.SetupLeagueRecordData(result.leagueRecordData);
			dm.DefenseLog = result.defenseLogData;
			dm.BreakAttackInfo = result.breakAttackInfoData;
			dm.LeagueEnd = result.leagueEndData;
			opened();
		}

		/// <summary>
		/// Each report is cleared from the DataManager once shown, so Activate, which runs for
		/// every screen opened, shows it only once. The order is the league-end record, lift price
		/// and reward, then the forced loss, then the defence log.
		/// </summary>
		IEnumerator ShowReports(DataManager dm)
		{
			LeagueEndData end = dm.LeagueEnd;
			if (end != null)
			{
				if (end.recordData != null)
					yield return StartCoroutine(ShowDialog(DIALOG_LEAGUE_RECORD, d => ((Dialog.DialogLeagueEndRecord)d).SetupResultData(end.recordData)));
				if (end.liftPriceData != null)
					yield return StartCoroutine(ShowDialog(DIALOG_LIFT_PRICE, d => ((Dialog.DialogLeagueEndLiftPrice)d).SetupResultData(end.liftPriceData)));
				if (end.rewardData != null)
					yield return StartCoroutine(ShowDialog(DIALOG_LEAGUE_REWARD, d => ((Dialog.DialogLeagueEndReward)d).SetupResultData(end.rewardData)));
				// The reply to this request is ignored; the league-end data is dropped whatever
				// the request returns.
				yield return StartCoroutine(NHEndLeague.StartRequest(this, r => { }, null));
				dm.LeagueEnd = null;
			}
			if (dm.BreakAttackInfo != null)
			{
				BreakAttackInfoData info = dm.BreakAttackInfo;
				yield return StartCoroutine(ShowDialog(DIALOG_FORCE_LOSE, d => ((Dialog.DialogForceLoseReport)d).SetupResultData(info)));
				dm.BreakAttackInfo = null;
			}
			if (dm.DefenseLog != null)
			{
				DefenseBattleLogData log = dm.DefenseLog;
				yield return StartCoroutine(ShowDialog(DIALOG_DEFENSE_LOG, d => ((Dialog.DialogDefenseBattleLog)d).SetupResultData(log)));
				dm.DefenseLog = null;
			}
		}

		// Opens one dialog, waits for a button and closes it; gives the button index.
		IEnumerator ShowDialog(int type, DialogManage.SetupMethod setup, Action<int> clicked = null)
		{
			int button = -1;
			// OpenDialog can return before anything is pressed; button stays at -1 until the
			// dialog's callback sets it.
			yield return StartCoroutine(dialogManage.OpenDialog(type, setup, i => button = i));
			while (button < 0) yield return null;
			yield return StartCoroutine(dialogManage.CloseDialog());
			dialogManage.HideFade();
			// clicked gets the index only after the dialog is closed and the fade is hidden.
			if (clicked != null) clicked(button);
		}

		// The attack: the opponent's defence layout (main/pvp/start), then the battle scene in PvP mode.
		IEnumerator StartAttack(DataManager dm)
		{
			NHBattleStart.ResultData result = null;
			yield return StartCoroutine(NHBattleStart.StartRequest(this, r => result = r));
			// A missing or failed reply goes back to the event info screen, showing an error
			// dialog only when a reply exists.
			if (result == null || !result.result)
			{
				if (result != null) yield return StartCoroutine(Error.DialogManage.ShowErrorDialog(this, result, true, null));
				ChangeMenu(PvPMenuType.EVENT_INFO_VIEW);
				yield break;
			}
			dm.OpponentMapData = result.json;
			// Clears any ReplayInfo that MenuRecordView's replay path left in the shared
			// DataManager, so this live battle does not carry it.
			dm.ReplayData = null;
			BattleSide.Setup(dm, Battle.Mode.PVP);
		}

		public void ShowHeaderView() { SetHeader(true); }

		/// <summary>
		/// The header stays up only when the next screen is the event info or the opponent screen.
		/// </summary>
		public void HideHeaderView(PvPMenuType nextMenu) { SetHeader(nextMenu == PvPMenuType.EVENT_INFO_VIEW || nextMenu == PvPMenuType.ENEMY_INFO_VIEW); }

		static void SetHeader(bool show)
		{
			GameObject header = GameObject.Find("FrontPanel/Main_Header");
			if (header != null) header.SetActive(show);
		}

		public void SetReturnCallback(Action callback) { _returnCallback = callback; }

		public void SetActiveBackKey(bool flag) { _backKeyActive = flag; }

		void OnClickBack()
		{
			// Runs the return callback only when the back key is enabled, a callback is set and
			// dialogManage.ConfirmCancelDialog() returns false.
			if (_backKeyActive && _returnCallback != null && !dialogManage.ConfirmCancelDialog()) _returnCallback();
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape)) OnClickBack();
		}

		public void SetUnitStandSprite(GameObject target, int unitId)
		{
			// Nothing happens for a unitId of 0 or below, a unit with no atlas label, or a target
			// without a UISprite.
			int label = unitId > 0 ? g_db.UnitParam.get_atlasBundleLabel(unitId) : 0;
			UISprite sprite = target.GetComponent<UISprite>();
			if (label > 0 && sprite != null) StartCoroutine(SetStandSprite(sprite, label, unitId));
		}

		// The unit's atlas is loaded first (once).
		IEnumerator SetStandSprite(UISprite sprite, int label, int unitId)
		{
			yield return StartCoroutine(Common.Menu.MultiLoad.UIAssetLoad.Load(label));
			// The sprite may have been destroyed while the atlas loaded; Unity's == makes it null
			// in that case.
			if (sprite == null) yield break;
			sprite.atlas = AttractUserInput.Singleton.GetAtlas(label);
			sprite.spriteName = g_db.UnitParam.get_SpriteName_Large(unitId);
		}

		// Attacks left now: the stored count plus the recovery periods since the last attack, at most the maximum.
		public int GetLastAttackCount()
		{
			PlayerData player = DataManager.GetObject().PlayerData;
			return player == null ? 0 : player.CurrentAttackNum;
		}

		public void CalculateAttackCount(ref int attackCount, ref int remainingSeconds)
		{
			PlayerData player = DataManager.GetObject().PlayerData;
			attackCount = GetLastAttackCount();
			remainingSeconds = 0;
			// There is no timer when there is no player or attacks are at or above the maximum.
			if (player == null || attackCount >= player.AttackMax) return;
			int period = g_db.CommonKeyValue.get_value_int(KEY_RECOVERY_SECONDS);
			int elapsed = (int)(Common.UnixTime.NowServerOffetDateTime() - player.LastAttackTime).TotalSeconds;
			// This is the time left in the current recovery period, counted in server time from
			// LastAttackTime. For example, with a period of 1800 and 2000 seconds elapsed, 2000 %
			// 1800 = 200, so 1600 remain. An exact multiple of the period gives the full period,
			// never 0.
			remainingSeconds = period - (elapsed % period);
		}

		// Buy-back of the attack count for diamonds: callback(repaired, control code of a refusal).
		public IEnumerator ShowRepairAttackDialog(Action<bool, int> callback)
		{
			int button = -1;
			PlayerData player = DataManager.GetObject().PlayerData;
			int cost = g_db.CommonKeyValue.get_value_int(KEY_REPAIR_DIAMOND);
			yield return StartCoroutine(ShowDialog(DIALOG_REPAIR_ATTACK, d => ((Dialog.DialogRepairAttackCount)d).SetupValues(cost, player.AttackMax), i => button = i));
			// Any button other than BUTTON_YES is a refusal with code 0.
			if (button != Dialog.DialogRepairAttackCount.BUTTON_YES)
			{
				callback(false, 0);
				yield break;
			}
			NetworkManager.ResultData result = null;
			yield return StartCoroutine(NHRecoveryAttackNum.StartRequest(this, r => result = r, (code, status) => false));
			// A null reply is reported as a plain refusal with code 0.
			if (result == null)
			{
				callback(false, 0);
				yield break;
			}
			if (!result.result)
			{
				// The code is kept before the error dialog opens, so the callback gets it once the
				// dialog closes.
				int code = result.Code;
				yield return StartCoroutine(Error.DialogManage.ShowErrorDialog(this, result, true, null));
				callback(false, code);
				yield break;
			}
			// The count is topped up to the maximum locally and the header redrawn, without
			// reading the count back from the server.
			player.AttackNum = player.AttackMax;
			AttractUserInput.Singleton.InitHeaderInfo();
			callback(true, 0);
		}

		// Confirm a rematch: callback(true) when the player goes back.
		public IEnumerator ShowConfirmRematchingDialog(Action<bool> callback)
		{
			int button = -1;
			yield return StartCoroutine(ShowDialog(DIALOG_REMATCH, d => ((Dialog.DialogConfirmRematching)d).SetSceneManager(this), i => button = i));
			// Every button except BUTTON_YES counts as going back.
			callback(button != Dialog.DialogConfirmRematching.BUTTON_YES);
		}
	}
}
