// Missing own class: the PvP menu's hub screen (UI 304): the event and its schedule, the player's class, trophies and attack
// count with the time to the next recovery; buttons to the opponent, the record, the defence map, and back to My page.
using System;
using System.Collections;
using AttractInput;
using UnityEngine;

namespace PvP.Menu
{
	class MenuEventInfoView : MenuBase
	{
		public const int UI_ID = 304;

		UILabel _title, _schedule, _className, _time;
		UISprite _classIcon;
		GameObject _trophyNumber, _attackNumber;

		public static MenuEventInfoView CreateComponent(SceneManager sceneManager)
		{
			GameObject obj = AttractUserInput.Singleton.CreateObjectFromTable(UI_ID);
			obj.SetActive(true);
			return obj.AddComponent<MenuEventInfoView>().SetupManager<MenuEventInfoView>(sceneManager);
		}

		public override IEnumerator Initialize()
		{
			_title = SearchObject(gameObject, "Label_EventTitle").GetComponent<UILabel>();
			_schedule = SearchObject(gameObject, "Label_Schedule").GetComponent<UILabel>();
			_className = SearchObject(gameObject, "Label_Class").GetComponent<UILabel>();
			_classIcon = SearchObject(gameObject, "Icon_League").GetComponent<UISprite>();
			_time = SearchObject(gameObject, "Label_Time").GetComponent<UILabel>();
			_trophyNumber = SearchObject(gameObject, "Num_Trophy_Set01");
			_attackNumber = SearchObject(gameObject, "Num_Attack_Set01");
			// Each button is added only after the labels are found, and AddButton waits until the
			// button has finished its own setup before registering the click.
			yield return StartCoroutine(AddButton("Btn_Battle", i => Go(PvPMenuType.ENEMY_INFO_VIEW)));
			yield return StartCoroutine(AddButton("Btn_Record", i => Go(PvPMenuType.RECORD_VIEW)));
			yield return StartCoroutine(AddButton("Btn_MapEdit", i => Go(PvPMenuType.SELECT_MAP)));
			AttachFont(gameObject);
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
			EventInfo info = dataManager.EventInfo;
			if (info != null)
			{
				// An empty or null title falls back to the explanation text. Without EventInfo,
				// these labels keep the text they already had.
				_title.text = string.IsNullOrEmpty(info.title) ? info.explanation : info.title;
				_schedule.text = ConvertEventSchedule(info.startDate, info.endDate);
				_className.text = g_db.PvPClassParam.get_className(info.classId);
				_classIcon.spriteName = g_db.PvPClassParam.get_iconSpriteName(info.classId);
			}
			if (dataManager.PlayerData != null) SetNumber(_trophyNumber, dataManager.PlayerData.Trophy, 5);
			_sceneManager.ShowHeaderView();
			SetupReturnCallback();
			// The finishedCallback passed on here comes from SceneManager.OpenMenu, which shows
			// any pending reports and then activates this menu.
			yield return StartCoroutine(base.SetupObject(dataManager, finishedCallback));
		}

		protected override void Update()
		{
			// _attackNumber is found in Initialize, so this check skips the frames before
			// Initialize has run.
			if (_attackNumber == null || _sceneManager == null) return;
			int count = 0, seconds = 0;
			_sceneManager.CalculateAttackCount(ref count, ref seconds);
			SetNumber(_attackNumber, count, 1);
			// CalculateAttackCount gives 0 seconds when attacks are full, which blanks the timer.
			// Otherwise, for example, 125 seconds shows as 02:05, minutes then seconds.
			_time.text = seconds > 0 ? string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60) : string.Empty;
		}

		void Go(PvPMenuType menu)
		{
			// The IsActive check turns a second tap during the frame-out into a no-op. Input and
			// the back key go off before the animation, and the menu change runs only when the
			// animation ends.
			if (!IsActive()) return;
			SetActive(false);
			SetActiveBackKey(false);
			StartFrameOut(menu, () => _sceneManager.ChangeMenu(menu));
		}

		protected override void OnClickReturn()
		{
			// Leaves the PvP scene for My page directly, without the frame-out used between PvP
			// screens.
			if (!IsActive()) return;
			SetActive(false);
			Common.Menu.CommonMoveScene.MoveScene("Mypage");
		}
	}
}
