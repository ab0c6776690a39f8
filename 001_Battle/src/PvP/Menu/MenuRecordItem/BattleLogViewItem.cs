// Missing own classes: the battle-log list of the PvP record screen: an entry (DATA), its row (ElementObject, UI 310, with a
// replay button) and the list that fills a few reused rows from the entries, scrolled by the scroll bar.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PvP.Menu.BattleLogViewItem
{
	/// <summary>
	/// Wraps one BattleLogData so that rows and the replay callback can pass it around.
	/// </summary>
	class DATA
	{
		public BattleLogData logData { get; private set; }
		public DATA(BattleLogData logData) { this.logData = logData; }
	}

	class ScrollPanel : BaseUIComponent
	{
		public bool isFullyDesignated { get; private set; }

		protected override IEnumerator Start()
		{
			isFullyDesignated = true;
			yield return StartCoroutine(base.Start());
		}
	}

	class ElementObject : BaseUIComponent
	{
		public bool isFullyDesignated { get; private set; }
		public DATA data { get; private set; }
		Action<DATA> _replay;
		UILabel _name, _trophy;
		GameObject _win, _lose;

		public static ElementObject CreateComponent(GameObject parent, GameObject template, Action<DATA> replayCallback)
		{
			// Instantiate names the copy with a clone suffix, so the template's name is restored.
			// Setting transform.parent keeps world scale, so localScale is reset to one under the
			// new parent.
			GameObject obj = UnityEngine.Object.Instantiate(template) as GameObject;
			obj.name = template.name;
			obj.transform.parent = parent.transform;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			ElementObject element = obj.AddComponent<ElementObject>();
			element._replay = replayCallback;
			return element;
		}

		protected override IEnumerator Start()
		{
			_name = SearchObject(gameObject, "Label_PlayerName").GetComponent<UILabel>();
			_trophy = SearchObject(gameObject, "Label_Trophy").GetComponent<UILabel>();
			_win = SearchObject(gameObject, "Icon_Win");
			_lose = SearchObject(gameObject, "Icon_Lose");
			BaseUIButton button = SearchObject(gameObject, "Btn_Replay").AddComponent<BaseUIButton>();
			while (!button.isInitialized) yield return null;
			// A click on a row with no entry does nothing.
			button.RegisterDefaultClickCallback(i => { if (data != null && _replay != null) _replay(data); });
			isFullyDesignated = true;
		}

		public void Setup(DATA value)
		{
			data = value;
			// A null entry hides the row; this is how Refresh blanks rows past the end of the
			// list.
			gameObject.SetActive(value != null);
			if (value == null) return;
			_name.text = value.logData.enemyData.name;
			// Gains get a plus sign and other values print as they are: 12 gives "+12", 0 gives
			// "0" and -8 gives "-8".
			_trophy.text = (value.logData.getTrophyNum > 0 ? "+" : "") + value.logData.getTrophyNum;
			_win.SetActive(value.logData.isWin);
			_lose.SetActive(!value.logData.isWin);
		}
	}

	/// <summary>
	/// Reuses a fixed set of rows for any number of entries. _top is the index of the entry shown
	/// in the first row, and rows past the end of the list are hidden.
	/// </summary>
	class ScrollManage : BaseUIComponent
	{
		public bool isFullyDesignated { get; private set; }
		readonly List<ElementObject> _elements = new List<ElementObject>();
		DATA[] _datas = new DATA[0];
		Vector3 _offset;
		UIScrollBar _bar;
		int _top;

		protected override IEnumerator Start()
		{
			isFullyDesignated = true;
			yield return StartCoroutine(base.Start());
		}

		public void Initialize(ScrollPanel panel, UIScrollBar bar)
		{
			_bar = bar;
			if (_bar != null) EventDelegate.Add(_bar.onChange, OnScroll);
		}

		public void SetupOffset(Vector3 offset) { _offset = offset; }

		public void RegisterElementObject(ElementObject element)
		{
			// Rows are laid out in registration order, each one _offset further along. With offset
			// (0, 100, 0), rows sit at y 0, -100 and -200, so SetupOffset must come before any
			// registration.
			element.transform.localPosition = -_offset * _elements.Count;
			_elements.Add(element);
		}

		public void ResetElements()
		{
			_top = 0;
			if (_bar != null) _bar.value = 0f;
			Refresh();
		}

		public void SetupDataList(DATA[] datas)
		{
			// Null is treated as an empty list, and every new list scrolls back to the first
			// entry.
			_datas = datas ?? new DATA[0];
			ResetElements();
		}

		void OnScroll()
		{
			// Only entries that don't fit can be scrolled past. With 23 entries in 5 rows, hidden
			// is 18, so a bar at 0.5 gives top 9 and the rows show entries 9 to 13. With fewer
			// entries than rows, hidden is 0 and top stays 0.
			int hidden = Math.Max(0, _datas.Length - _elements.Count);
			_top = Mathf.RoundToInt(_bar.value * hidden);
			Refresh();
		}

		void Refresh()
		{
			for (int i = 0; i < _elements.Count; ++i)
				_elements[i].Setup(_top + i < _datas.Length ? _datas[_top + i] : null);
		}
	}
}
