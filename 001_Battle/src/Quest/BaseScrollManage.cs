/*
 * Runs a two-tab scrolling list of quest rows on top of the shared scroll manager. SetupObjects is
 * a coroutine that clones seven row objects from a template, waiting for each to finish its Start.
 * It then wires the two tab toggles and the counter view. It must complete before UpdateDataList,
 * which uses the nothing label and the counter view. Picking a tab stores the current scroll
 * position under the old tab and hands the new index, plus the position saved for it, to the
 * registered tag callback. UpdateDataList filters the rows by tab, sorts them, counts state-1 rows
 * and hands the array to SetupDataList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scroll = Common.Menu.Scroll;

namespace Quest
{
	internal class BaseScrollManage : Scroll.ScrollManage<DATA>
	{
		/// <summary>
		/// Array position is the tab index: entry 0 matches TAG_MISSION and entry 1 matches
		/// TAG_LIMITED_MISSION, and SetupObjects passes that index to each ToggleButton.
		/// </summary>
		private static readonly string[] TAG_NAME = new string[]
		{
			"tab_Quest",
			"tab_LimitedQuest",
		};

		protected const float ELEMENT_HEIGHT = 104f;
		protected const int MAX_ELEMENT_COUNT = 7;

		public const int TAG_MISSION = 0;
		public const int TAG_LIMITED_MISSION = 1;

		/// <summary>
		/// Tab count used by the toggle setup loop; tagArray and offsetArray are sized to the same
		/// two entries.
		/// </summary>
		private const int max = 2;

		private string elementObjectName = "Btn_MissionItem_Set01";

		private GameObject _mainRoot;
		private ToggleButton[] tagArray = new ToggleButton[2];
		private LastCountView lastCountView;

		[SerializeField]
		private int FinishedQuestCount;

		protected UILabel _nothingLabel;
		protected ButtonSet _buttonSet;
		private Action<DATA> clickElementCallback;
		private Action<int, Vector3> clickTagCallback;
		/// <summary>
		/// -1 means no tab is selected yet; UpdateDataList then keeps every row and uses the
		/// newest-first sort.
		/// </summary>
		private int tagIndex = -1;
		/// <summary>
		/// Last scroll position saved for each tab; a tab that was never left keeps Vector3.zero.
		/// </summary>
		private Vector3[] offsetArray = new Vector3[2];

		public GameObject _rootObject
		{
			get { return _mainRoot; }
			set { _mainRoot = value; }
		}

		private float _scrollRangeHeight
		{
			get
			{
				return this._totalHeight - this._scrollPanel.BOUND_SIZE;
			}
		}

		public void Initialize(ButtonSet button_set, Scroll.ScrollPanel scroll_root, UIScrollBar scroll_bar)
		{
			_buttonSet = button_set;
			base.Initialize(scroll_root, scroll_bar);
		}

		public IEnumerator SetupObjects(GameObject parent)
		{
			GameObject grid = null;
			GameObject source = null;
			ElementObject element = null;
			GameObject wrk_object = null;
			ToggleButton tag = null;

			grid = Scroll.ScrollPanel.SearchObject(this._scrollPanel.gameObject, "Grid");
			source = Scroll.ScrollPanel.SearchObject(parent, elementObjectName);
			for (int i = 0; i < MAX_ELEMENT_COUNT; i++)
			{
				element = ElementObject.CreateObject(source, grid, i, ClickElementMethod);

				// Rows set initialized only at the end of their own Start coroutine, and SetupData
				// needs the labels found there, so each row is registered only after that.
				while (!element.initialized)
				{
					yield return null;
				}

				this.RegisterElementObject(element);
			}
			ResetElements();
			this.SetupNothinglabel();

			// Toggleの設定
			for (int i = 0; i < BaseScrollManage.max; i++)
			{
				wrk_object = Scroll.ScrollPanel.SearchObject(_mainRoot, BaseScrollManage.TAG_NAME[i]);
				tag = wrk_object.AddComponent<ToggleButton>().Initialize<ToggleButton>(i);
				while (!tag.IsInitialized)
				{
					yield return null;
				}
		 
		 		// A click on the tab that is already selected does nothing; SetSelectTagIndex
		 		// repeats the same check for direct calls.
		 		tag.RegisterDefaultClickCallback(delegate(int index){
		 			if(this.tagIndex != index)
		 			{
		 				this.SetSelectTagIndex(index);
		 			}
		 		});
				tagArray[i] = tag;
			}

			wrk_object = Scroll.ScrollPanel.SearchObject(_mainRoot, "Unachieved");
			lastCountView = wrk_object.AddComponent<LastCountView>();
			while (!lastCountView.IsInitialized)
			{
				yield return null;
			}
		}

		protected virtual void SetupNothinglabel()
		{
		}

		public void RegisterClickElementCallback(Action<DATA> callback)
		{
			this.clickElementCallback = callback;
		}

		private void ClickElementMethod(DATA data)
		{
			if (this.clickElementCallback != null)
			{
				this.clickElementCallback(data);
			}
		}

		public void RegisterClickTagCallback(Action<int, Vector3> callback)
		{
			this.clickTagCallback = callback;
		}

		public void SetSelectTagIndex(int tag_index)
		{
			if (this.tagIndex != tag_index)
			{
				// On the first selection tagIndex is still -1, so there is no previous tab whose
				// offset could be stored.
				if (0 <= this.tagIndex)
				{
					offsetArray[this.tagIndex] = base.GetScrollPosition();
				}
				this.tagIndex = tag_index;
				for (int i = 0; i < tagArray.Length; i++)
				{
					tagArray[i].SetToggle(i == this.tagIndex);
				}

				if (this.clickTagCallback != null)
				{
					// The new tab's stored offset is passed, so a tab visited before can return to
					// where it was left.
					this.clickTagCallback(tag_index, offsetArray[this.tagIndex]);
				}
			}
		}

		public void UpdateDataList(List<DATA> data_list)
		{
			this.UpdateDataList(data_list, this.tagIndex, Vector3.zero);
		}

		public void UpdateDataList(List<DATA> data_list, Vector3 offset)
		{
			this.UpdateDataList(data_list, this.tagIndex, offset);
		}

		public void UpdateDataList(List<DATA> data_list, int tag_index, Vector3 offset)
		{
			// The local shadows the field, so the filter lambda uses the requested index rather
			// than the current selection.
			int tagIndex = tag_index;
			// The filter and sort work on a copy, which leaves the caller's list untouched.
			List<DATA> list = new List<DATA>(data_list);

			// 一致しない要素を削除
			list.RemoveAll((g) =>
			{
				if (tagIndex == -1)
				{
					return false;
				}
				// termType is the tab index plus one: tab 0 keeps termType 1 rows and tab 1 keeps
				// termType 2 rows.
				return g.termType != tagIndex + 1;
			});

			if (tagIndex != -1)
			{
				// Ascending by dispOrder, then by questId; e.g. (order 2, id 5) comes before (2,
				// 9), which comes before (3, 1).
				list.Sort((i, l) =>
						{
							DATA p = i;
							DATA q = l;

							// ソート順
							int rt = p.dispOrder - q.dispOrder;
							if (rt != 0)
							{
								return rt;
							}

							// ID番号
							return p.questId - q.questId;
						});
			}
			else
			{
				// With no tab, the order is descending by receiveDate, then dispOrder, then
				// questId, so the most recently received rows come first.
				list.Sort((i, l) =>
						{
							DATA p = i;
							DATA q = l;

							// 開始日
							int rt = q.receiveDate - p.receiveDate;
							if (rt != 0)
							{
								return rt;
							}

							// ソート順
							rt = q.dispOrder - p.dispOrder;
							if (rt != 0)
							{
								return rt;
							}

							// ID番号
							return q.questId - p.questId;
						});
			}

			this._totalHeight = 0f;
			this.FinishedQuestCount = 0;
			for (int i = 0; i < list.Count; i++)
			{
				// The last row's height is left out; three rows of 104 give a _totalHeight of 208.
				if (i < list.Count - 1)
				{
					this._totalHeight += list[i].height;
				}

				// 終了したクエストのみ
				if (list[i].state == 1)
				{
					this.FinishedQuestCount++;
				}
			}
			// Only rows with state 1 are counted and shown in the counter.
			this.lastCountView.SetValue(this.FinishedQuestCount);

			// "まだありません" の表示切替
			this._nothingLabel.gameObject.SetActive(list.Count == 0);

			// 画面を更新する
			this.SetupDataList(list.ToArray(), offset);
		}

		public virtual void SetupButtonSet(List<DATA> data_list)
		{
		}
	}
}
