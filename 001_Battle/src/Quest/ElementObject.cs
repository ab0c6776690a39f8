/*
 * One row of the quest list, cloned from a template row. CreateObject instantiates the clone under
 * the grid, resets its transform and adds this component with its index and click callback. Start
 * finds the child widgets, adds the click hookup and finally sets _initialized, which
 * BaseScrollManage waits on before registering the row. SetupData fills the title, reward, gauge,
 * NEW mark, status marks, progress text and remaining time from a DATA. A click passes the row's
 * current data to the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using Scroll = Common.Menu.Scroll;

namespace Quest
{
	internal class ElementObject : Common.Menu.Scroll.ElementObject
	{
		public const float WIDTH = 686;
		/// <summary>
		/// 104 matches BaseScrollManage.ELEMENT_HEIGHT and is the height DATA gives every row.
		/// </summary>
		public const float HEIGHT = 100 + 4;
		public delegate void ClickMethod(DATA data);

		/// <summary>
		/// Index 3 gives the object name "Element:003".
		/// </summary>
		const string NAME_FORMAT = "Element:{0:000}";

		ClickMethod clickCallback;
		int index = -1;
		UILabel titleLabel;
		UILabel rewardLabel;
		GameObject receiptObj;
		GameObject undeliveryObj;
		UILabel leftTime;
		GameObject newObj;
		UISprite progressSprite;
		UILabel progressLabel;

		public static ElementObject CreateObject(GameObject source, GameObject parent, int index, ClickMethod click_callback)
		{
			GameObject result = UnityEngine.Object.Instantiate(source) as GameObject;
			result.transform.parent = parent.transform;
			// Assigning transform.parent keeps the world position, so local position and scale are
			// reset to fit the grid.
			result.transform.localPosition = Vector3.zero;
			result.transform.localScale = Vector3.one;
			result.SetActive(true);
			return result.AddComponent<ElementObject>().Initialize(index, click_callback);
		}

		public override bool _Enabled
		{
			get
			{
				return this.GetComponent<UIButton>().isEnabled;
			}
			set
			{
				this.GetComponent<UIButton>().isEnabled = value;
			}
		}

		ElementObject Initialize(int _index, ClickMethod callback)
		{
			this.index = _index;
			this.clickCallback = callback;
			return this;
		}

		protected override IEnumerator Start()
		{
			// index is already set because Initialize runs right after AddComponent, before Start.
			this.gameObject.name = string.Format(NAME_FORMAT, this.index);

			GameObject element = null;

			element = Scroll.ScrollPanel.SearchObject(this.gameObject, "Label_TitleName");
			this.titleLabel = element.GetComponent<UILabel>();

			element = Scroll.ScrollPanel.SearchObject(this.gameObject, "Label_RewardName");
			this.rewardLabel = element.GetComponent<UILabel>();

			this.receiptObj = Scroll.ScrollPanel.SearchObject(this.gameObject, "Receipt");
			this.undeliveryObj = Scroll.ScrollPanel.SearchObject(this.gameObject, "Font_Receipt_002");
			this.newObj = Scroll.ScrollPanel.SearchObject(this.gameObject, "Font_NEW");

			element = Scroll.ScrollPanel.SearchObject(this.gameObject, "Label_Time");
			this.leftTime = element.GetComponent<UILabel>();

			element = Scroll.ScrollPanel.SearchObject(this.gameObject, "Bg_Gauge");
			element.SetActive(true);
			element = Scroll.ScrollPanel.SearchObject(this.gameObject, "Gauge_MissionProgress");
			element.SetActive(true);
			this.progressSprite = element.GetComponent<UISprite>();
			element = Scroll.ScrollPanel.SearchObject(this.gameObject, "Label_Progress");
			this.progressLabel = element.GetComponent<UILabel>();

			// ボタン設定
			UIButtonMessage uiBtnMsg = this.gameObject.AddComponent<UIButtonMessage>() as UIButtonMessage;
			uiBtnMsg.target = this.gameObject;
			uiBtnMsg.functionName = "OnClickButton";

			// Set last, so anything polling initialized sees every widget reference filled.
			this._initialized = true;
			yield break;
		}

		void Update()
		{
			if (!this._initialized)
			{
				return;
			}
		}

		void OnClickButton()
		{
			// クリック時にコールバックを実行する
			if (this.clickCallback != null)
			{
				// _data is whatever base.SetupData last stored for this row.
				this.clickCallback((DATA)this._data);
			}
		}

		public override void SetupData(Scroll.DATA p)
		{
			DATA data = (DATA)p;

			// クエスト
			string wrk_text = g_db.QuestParam.get_missionMessage(data.questId);
			this.titleLabel.text = wrk_text;

			// 報酬
			wrk_text = g_db.QuestParam.get_presentMessage(data.questId);
			this.rewardLabel.text = wrk_text;

			// ゲージ
			this.progressSprite.fillAmount = data.gaugeAmount;

			// NEWマーク
			this.newObj.SetActive(data.isNew);

			// 受領状況
			this.SetupStatus(data.state);

			// ノルマ
			this.SetupNorma(data.isShowNorma, data.goalAmount - data.shortage, data.goalAmount);

			// 残り時間
			wrk_text = string.Empty;
			// The result is empty when there is no end date; the return value is not used.
			this.GetTimeText(data.endDate, out wrk_text);
			this.leftTime.text = wrk_text;

			// The base call runs last, after the widgets have been filled from the same data.
			base.SetupData(p);
		}

		public override void ResetData()
		{
			this.titleLabel.text = string.Empty;
			this.rewardLabel.text = string.Empty;
			base.ResetData();
		}

		/// <summary>
		/// Only states 1 to 3 change the marks: 1 hides both, 2 shows the receipt mark and 3 shows
		/// the undelivered mark. Any other value leaves them as they were.
		/// </summary>
		private void SetupStatus(int state)
		{
			switch (state)
			{
				case 1:		// 受領済み
					this.receiptObj.SetActive(false);
					this.undeliveryObj.SetActive(false);
					break;
				case 2:		// 未受領
					this.receiptObj.SetActive(true);
					this.undeliveryObj.SetActive(false);
					break;
				case 3:		// 未受領（未納）
					this.receiptObj.SetActive(false);
					this.undeliveryObj.SetActive(true);
					break;
			}
		}

		private void SetupNorma(bool is_disp, int now, int norma)
		{
			this.progressLabel.gameObject.SetActive(is_disp);
			// The text is written even when the label is hidden, e.g. now 6 and norma 10 give
			// "6/10".
			this.progressLabel.text = string.Format("{0}/{1}", now.ToString(), norma.ToString());
		}

		private bool GetTimeText(DateTime endDate, out string result)
		{
			string num;
			string unit;
			if (this.GetTimeText(endDate, out num, out unit))
			{
				// The time text is message 349 followed by the number and the unit, with no
				// separators.
				result = string.Format("{0}{1}{2}", g_db.UIMessageTable.get_message(349), num, unit);
				return true;
			}
			result = String.Empty;
			return false;
		}

		/// <summary>
		/// Reports only the largest nonzero unit: 1 day 5 hours gives "1" with the day unit, and 0
		/// days 3 hours gives "3" with the hour unit. Returns false only for MinValue.
		/// </summary>
		private bool GetTimeText(DateTime date, out string num, out string unit)
		{
			if (date == DateTime.MinValue)
			{
				num = String.Empty;
				unit = String.Empty;
				return false;
			}

			// The time left is measured against the server-adjusted current time.
			TimeSpan timespan = date.Subtract(Common.UnixTime.NowServerOffetDateTime());

			if (0 < timespan.Days)
			{
				num = timespan.Days.ToString();
				unit = g_db.UIMessageTable.get_message(341);
				return true;
			}
			if (0 < timespan.Hours)
			{
				num = timespan.Hours.ToString();
				unit = g_db.UIMessageTable.get_message(347);
				return true;
			}
			if (0 < timespan.Minutes)
			{
				num = timespan.Minutes.ToString();
				unit = g_db.UIMessageTable.get_message(343);
				return true;
			}

			int sec = timespan.Seconds;
			// Past deadlines give negative parts and fall through to this branch, where they show
			// as 0 seconds.
			if (timespan.Seconds <= 0)
			{
				sec = 0;
			}
			num = sec.ToString();
			unit = g_db.UIMessageTable.get_message(344);
			return true;
		}
	}
}
