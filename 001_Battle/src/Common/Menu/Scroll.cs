/*
 * Lays out a list of DATA items as a wrapping grid inside a scroll panel and shows only the items
 * in view, using a pool of ElementObject instances. SetupDataList computes each item's layout
 * origin once. After that, every Update adds the panel's move value to the scroll position, clamps
 * it, finds the first and last visible indices and rebinds pooled elements to those items. An
 * element with null data counts as free, and elements whose item leaves the visible range are
 * cleared and hidden. Initialize and RegisterElementObject must run before items are shown, since
 * layout reads the panel and bar and visible items draw from the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Common.Menu
{
	namespace Scroll
	{
        /// <summary>
        /// Scrolls along one axis chosen by _type: vertical wraps items into rows by view width and
        /// scrolls with positive y, while horizontal wraps items into columns by BOUND_SIZE and
        /// scrolls with x at or below zero.
        /// </summary>
        internal class ScrollManage<T> : BaseComponent where T : DATA
		{
			[SerializeField]
			protected ScrollPanel _scrollPanel;
			/// <summary>
			/// Sum of the first item's width in each column, set by the horizontal setup;
			/// ResetForHorizontal clamps against it.
			/// </summary>
			protected float _totalWidth;//合計幅
			[SerializeField]
			private List<T> _dataList = new List<T>();//データ
			/// <summary>
			/// Sum of the first item's height in each row, set by the vertical setup;
			/// ResetForVertical clamps to it and _limitPositionY is derived from it.
			/// </summary>
			[SerializeField]
			protected float _totalHeight; //合計高さ
			private Type _type;//並びの種類
			/// <summary>
			/// Horizontal scroll stop, zero or negative: minus the width of the content that lies
			/// past the view.
			/// </summary>
			protected float _limitPositionX = 0;//制限位置X
			[SerializeField]
			protected float _limitPositionY = 0;//制限位置Y
			/// <summary>
			/// Layout origin of each item, keyed by the item itself; Add throws if the same item
			/// appears twice in one list, and the visible-range search reads it on every rebuild.
			/// </summary>
			private Dictionary<DATA, Vector3> _positionDictionary = new Dictionary<DATA, Vector3>();//DataとPositionの関係
			[SerializeField]
			protected Vector3 _elementOffset = Vector3.zero;
			[SerializeField]
			private UIGrid _uiGrid = null;
			[SerializeField]
			private UIScrollBar _scrollBar = null;
			[SerializeField]
			protected Vector3 _scrollPosition = Vector3.zero;
			/// <summary>
			/// Pool of reusable views; shown code only adds to it, through RegisterElementObject.
			/// </summary>
			protected List<ElementObject> _elementObjectList = new List<ElementObject>(); // Elementクラスを継承したオブジェクトのリスト
			/// <summary>
			/// Reads zero until Start has found a UIGrid on this object.
			/// </summary>
			public float cellWidth { get { return (_uiGrid != null) ? _uiGrid.cellWidth : 0.0f; } }
			public float cellHeight { get { return (_uiGrid != null) ? _uiGrid.cellHeight : 0.0f; } }

			// 初期化
			public virtual void Initialize(ScrollPanel scrollPanel, UIScrollBar scrollBar)
			{
				Initialize(Type.Vertical, scrollPanel, scrollBar);
			}
			public virtual void Initialize(Type type, ScrollPanel scrollPanel, UIScrollBar scrollBar)
			{
				_type = type;
				_scrollPanel = scrollPanel;
				_scrollBar = scrollBar;
			}
			/// <summary>
			/// Unity runs this Start as a coroutine, and Update returns early until it sets
			/// _initialized.
			/// </summary>
			protected override IEnumerator Start()
			{ 
				_uiGrid = this.gameObject.GetComponent<UIGrid>();
				_initialized = true;
				yield break;
			}
			public void SetupOffset(Vector3 offset) { _elementOffset = offset; }
			protected virtual void Update()
			{
				// Skips while inactive, before Start has run, or when no panel is assigned.
				if(!_initialized || !_active || _scrollPanel == null) { return; }
				switch(_type)
				{
					case Type.Vertical: UpdateForVertical(); break;
					case Type.Horizontal: UpdateForHorizontal(); break;
				}
			}
			private void UpdateForVertical()
			{
				Vector3 _moveValue = _scrollPanel.GetMoveValue();
				_scrollPosition += _moveValue;
				// Clamps only when moving further past an edge, and it replaces the whole vector,
				// dropping x. Example: with a limit of 300, a position of 290 and a move of +20,
				// the sum is 310, which becomes (0, 300).
				if(_scrollPosition.y <= 0.0f && _moveValue.y < 0.0f)
				{
					_scrollPosition = Vector3.zero;
				}
				else if(_scrollPosition.y >= _limitPositionY && _moveValue.y > 0.0f)
				{
					_scrollPosition = new Vector3(0.0f, _limitPositionY);
				}
				// Rebuilds the visible elements only when there was vertical movement, so a still
				// panel does no layout work.
				if(_moveValue.y != 0) { CalculateDataPosition(_scrollPosition, false); }
			}
			private void UpdateForHorizontal()
			{
				Vector3 _moveValue = _scrollPanel.GetMoveValue();
				_scrollPosition += _moveValue;
				// Horizontal content runs toward negative x, so 0 is the start and _limitPositionX
				// is the end; passing either while moving outward snaps to it.
				if(_scrollPosition.x >= 0.0f && _moveValue.x > 0.0f)
				{
					_scrollPosition = Vector3.zero;
				}
				else if(_scrollPosition.x <= _limitPositionX && _moveValue.x < 0.0f)
				{
					_scrollPosition = new Vector3(_limitPositionX, 0.0f);
				}
				if(_moveValue.x != 0) { CalculateDataPosition(_scrollPosition, false); }
			}
			public void RefreshPanel() { _scrollPanel.RefreshPanel(); }
			public virtual void Reset() { Reset(Vector3.zero); }
			public virtual void Reset(Vector3 newPosition)
			{
				switch(_type)
				{
					case Type.Vertical: ResetForVertical(newPosition); break;
					case Type.Horizontal: ResetForHorizontal(newPosition); break;
				}
			}
			private void ResetForVertical(Vector3 newPosition)
			{
				// Clamps to 0.._totalHeight, not to _limitPositionY, then clears the panel's
				// motion and forces a rebuild at that position.
				if(newPosition.y < 0) { newPosition = new Vector3(newPosition.x, 0.0f); }
				if(newPosition.y > _totalHeight) { newPosition = new Vector3(newPosition.x, _totalHeight); }
				_scrollPanel.Reset();
				_scrollPosition = newPosition;
				CalculateDataPosition(_scrollPosition, true);
			}
			/// <summary>
			/// This clamps x to minus total width..0, as horizontal scrolling runs in negative x; a
			/// positive position is lowered to 0.
			/// </summary>
			private void ResetForHorizontal(Vector3 newPosition)
			{
				if(newPosition.x > 0) { newPosition = new Vector3(0.0f, newPosition.y); }
				if(newPosition.x < -_totalWidth) { newPosition = new Vector3(-_totalWidth, newPosition.y); }
				_scrollPanel.Reset();
				_scrollPosition = newPosition;
				CalculateDataPosition(_scrollPosition, true);
			}
			/// <summary>
			/// Forces a rebuild of the visible elements at the current scroll position without
			/// moving it.
			/// </summary>
			public void UpdateElements() { CalculateDataPosition(_scrollPosition, true); }
			public void SetupDataList(T[] arrayData) { SetupDataList(arrayData, Vector3.zero); }
			public void SetupDataList(T[] arrayData, Vector3 position)
			{
				switch(_type)
				{
					case Type.Vertical: SetupDataListForVertical(arrayData, position); break;
					case Type.Horizontal: SetupDataListForHorizontal(arrayData, position); break;
				}
			}
			private void SetupDataListForVertical(T[] arrayData, Vector3 position)
			{
				_dataList.Clear();
				_dataList.AddRange(arrayData);
				_totalHeight = 0.0f;
				DATA data = null;
				_positionDictionary.Clear();
				float weightWidth = 0.0f;//書いた太さ
				float weightHeight = 0.0f;//書いた長さ
				float viewWidth = this._scrollPanel.viewWidth;
				float viewHeight = this._scrollPanel.BOUND_SIZE;
				float maxH = 0.0f;
				for(int i = 0; i < _dataList.Count; i++)
				{
					data = _dataList[i];
					// Starts a new row when the item would overflow the view width. The row
					// advance is maxH, which holds the height of the last item placed, not the
					// tallest one in the row. Example with a view width of 300 and five items 100
					// wide and 50 high: the origins are (0,0), (100,0), (200,0), (0,50) and
					// (100,50).
					if(weightWidth + data.width > viewWidth)//太さのテストがRectからはみ出たら
					{
						weightHeight += maxH;
						weightWidth = 0.0f;
					}
					_positionDictionary.Add(data, new Vector3(weightWidth, weightHeight));
					// Only the first item of each row adds to _totalHeight, so the example gives
					// 100.
					if(weightWidth == 0.0f)
					{
						_totalHeight += data.height;
					}
					weightWidth += data.width;//成分を太さに加算
					maxH = data.height;//データの長さを最大に設定
				}
				// With a BOUND_SIZE of 80, the example gives a limit of 20 and a fill of 0.8.
				// Content that fits in the view leaves the bar hidden and the panel disabled.
				_limitPositionY = _totalHeight - viewHeight;
				_scrollBar._fillAmount = _scrollPanel.BOUND_SIZE / _totalHeight;
				bool flag = (_scrollPanel.BOUND_SIZE < _totalHeight) ? true : false;
				_scrollBar.gameObject.SetActive(flag);
				_scrollPanel.enabled = flag;
				// Unbinds every element so that none keeps an item from the previous list; Reset
				// then clamps the start position and rebuilds the visible set.
				ResetElements();
				Reset(position);
			}
			private void SetupDataListForHorizontal(T[] arrayData, Vector3 position)
			{
				_dataList.Clear();
				_dataList.AddRange(arrayData);
				_totalWidth = 0.0f;
				DATA data = null;
				_positionDictionary.Clear();
				float weightWidth = 0.0f;
				float weightHeight = 0.0f;
				float viewWidth = this._scrollPanel.viewWidth;
				float viewHeight = this._scrollPanel.BOUND_SIZE;
				float maxW = 0.0f;
				for(int i = 0; i < _dataList.Count; i++)
				{
					data = _dataList[i];
					// Starts a new column when the item would overflow BOUND_SIZE in height. Each
					// new column starts maxW further left, where maxW is the width of the last
					// item placed.
					if(weightHeight + data.height > viewHeight)//太さのテストがRectからはみ出たら
					{
						weightWidth -= maxW;
						weightHeight = 0.0f;
					}
					_positionDictionary.Add(data, new Vector3(weightWidth, weightHeight));
					if(weightHeight == 0.0f)
					{
						_totalWidth += data.width;
					}
					weightHeight += data.height;//成分を太さに加算
					maxW = data.width;//データの長さを最大に設定
				}
				// Example: three columns 100 wide in a view 250 wide give a _totalWidth of 300 and
				// a limit of -50.
				_limitPositionX = (_totalWidth - viewWidth) * -1;
				_scrollBar._fillAmount = _scrollPanel.viewWidth / _totalWidth;
				bool flag = (_scrollPanel.viewWidth < _totalWidth) ? true : false;
				_scrollBar.gameObject.SetActive(flag);
				_scrollPanel.enabled = flag;
				ResetElements();
				Reset(position);
			}
			/// <summary>
			/// Pooled elements start hidden and unbound. The pool size caps how many items can show
			/// at once, because GetFreeElement returns null when no element is free.
			/// </summary>
			public void RegisterElementObject(ElementObject element)
			{
				_elementObjectList.Add(element);
				element.SetActive(false);
			}
            protected virtual void CalculateDataPosition(Vector3 newPosition, bool forced = false)
			{
				switch(_type)
				{
					case Type.Vertical: CalculateDataPositionForVertical(newPosition, forced); break;
					case Type.Horizontal: CalculateDataPositionForHorizontal(newPosition, forced); break;
				}
			}
			private void CalculateDataPositionForVertical(Vector3 newPosition, bool forced = false)
			{
				float viewHeight = this._scrollPanel.BOUND_SIZE;
				float offsetH = 0.0f;
				int firstIndex = 0, lastIndex = 0;
				DATA data = null;
				DATA prevData = null;
				Vector3 position = Vector3.zero;
				float h = 0.0f;
				//描かれている矩形と、非描画矩形の境目を探す
				for(int i = 0; i < _dataList.Count; i++)
				{
					data = _dataList[i];
					position = _positionDictionary[data];
					// Finds the first item whose bottom edge lies below the scroll position;
					// offsetH is how far the view starts inside that item. Example: with rows 50
					// high and a position of 70, items with a bottom of 50 are passed, and the
					// search stops at the first item at y 50, giving offsetH 20.
					h = position.y + data.height;
					if(newPosition.y < h)//矩形判定
					{
						//描かれていない高さを求める
						offsetH = newPosition.y - position.y;
						//最初に描画するIndexを登録
						firstIndex = i;
						break;
					}
				}
				//最後に描画するIndexを登録
				lastIndex = firstIndex;
				//最後に表示するIndexを探す
				float baseH = (data == null) ? 0.0f : viewHeight + (data.height + offsetH);
				// The height budget is the view plus the first item's height plus offsetH, which
				// is 80 + 50 + 20 = 150 in the example. Only the last item of each row spends it,
				// because items followed by one in the same row are skipped. lastIndex moves in
				// step with i, one behind, so a break at i leaves lastIndex at i - 1, and running
				// out of items leaves Count - 1.
				for(int i = firstIndex + 1; i < _dataList.Count && lastIndex < _dataList.Count; i++, lastIndex++)
				{
					data = _dataList[i];
					position = _positionDictionary[data];
					//次のデータを取得
					prevData = (i + 1 < _dataList.Count) ? _dataList[i + 1] : null;
					//同じ横にある場合は次の判定へ
					if(prevData != null && _positionDictionary[prevData].y == position.y) { continue; }
					//Element１つ分の高さを減算し、残数が０以下になる場合にインデックス確定
					baseH -= data.height;
					if(baseH <= 0.0f) { break; }
				}
				//巻き付く表示領域の現在位置を加工して代入
				_scrollBar.location = newPosition.y / _limitPositionY;
				_scrollBar.enabled = (_dataList.Count > 0) ? true : false;
				// Elements are shifted by the hidden part of the first row, because SetupElements
				// places rows at decreasing y from the offset.
				SetupElements(_elementOffset + new Vector3(0.0f, offsetH), firstIndex, lastIndex);
			}
			private void CalculateDataPositionForHorizontal(Vector3 newPosition, bool forced = false)
			{
				float viewWidth = this._scrollPanel.viewWidth;
				float offsetH = 0.0f;
				int firstIndex = 0, lastIndex = 0;
				DATA data = null;
				DATA prevData = null;
				Vector3 position = Vector3.zero;
				float w = 0.0f;
				//描かれている矩形と、非描画矩形の境目を探す
				for(int i = 0; i < _dataList.Count; i++)
				{
					data = _dataList[i];
					position = _positionDictionary[data];
					// Each item spans from its origin x down to x minus its width. Example: with
					// columns 100 wide at 0 and -100 and a position of -130, the first column
					// fails (w = -100), the second matches (w = -200), and offsetH is -30.
					w = position.x - data.width;
					if(newPosition.x > w)//矩形判定
					{
						//描かれていない幅を求める
						offsetH = newPosition.x - position.x;
						//最初に描画するIndexを登録
						firstIndex = i;
						break;
					}
				}
				//最後に描画するIndexを登録
				lastIndex = firstIndex;
				//最後に表示するIndexを探す
				float baseW = (data == null) ? 0.0f : viewWidth + (data.width + offsetH * -1.0f);
				// The width budget adds the magnitude of offsetH, so the example gives viewWidth +
				// 100 + 30.
				for(int i = firstIndex + 1; i < _dataList.Count && lastIndex < _dataList.Count; i++, lastIndex++)
				{
					data = _dataList[i];
					position = _positionDictionary[data];
					//次のデータを取得
					prevData = (i + 1 < _dataList.Count) ? _dataList[i + 1] : null;
					//同じ縦にある場合は次の判定へ
					if(prevData != null && _positionDictionary[prevData].x == position.x) { continue; }
					//Element１つ分の幅を減算し、残数が０以下になる場合にインデックス確定
					baseW -= data.width;
					if(baseW <= 0.0f) { break; }
				}
				//巻き付く表示領域の現在位置を加工して代入
				_scrollBar.location = newPosition.x / _limitPositionX;
				_scrollBar.enabled = (_dataList.Count > 0) ? true : false;
				SetupElements(_elementOffset + new Vector3(offsetH, 0.0f), firstIndex, lastIndex);
			}
            protected virtual void SetupElements(Vector3 offset, int firstIndex, int lastIndex)
			{
				switch(_type)
				{
					case Type.Vertical: SetupElementsForVertical(offset, firstIndex, lastIndex); break;
					case Type.Horizontal: SetupElementsForHorizontal(offset, firstIndex, lastIndex); break;
				}
			}
			private void SetupElementsForVertical(Vector3 offset, int firstIndex, int lastIndex)
			{
				int indexW = 0, indexH = 0;
				float weightWidth = 0.0f, weightHeight = 0.0f;
				float viewWidth = this._scrollPanel.viewWidth;
				ElementObject element = null;
				DATA data = null, newData = null;
				// Releases elements bound to items outside firstIndex..lastIndex first, so that
				// GetFreeElement can hand them out in the loop below.
				ResetElements(firstIndex, lastIndex);
				//Elementの生成と再利用
				for(int i = firstIndex; i < _dataList.Count && i <= lastIndex; i++)
				{
					data = _dataList[i];
					element = GetElement(data);
					// An item already on screen keeps its element; otherwise a free element is
					// bound to it and shown.
					if(element == null) { element = GetFreeElement(data); element.SetupData(data); element.SetVisibility(true); }
					element.SetPosition(offset + new Vector3(weightWidth, weightHeight));
					weightWidth += data.width;
					//まだElementが存在する場合
					if(i + 1 < _dataList.Count)
					{
						newData = _dataList[i + 1];
						//書いた太さに次のデータ分の太さを足した時に、表示領域を超えるか
						if(weightWidth + newData.width > viewWidth)
						{
							weightWidth = 0.0f;
							indexW = 0;
							//次の高さを求める
							weightHeight -= data.height;
							indexH++;
						}
						else
						{
							indexW++;
						}
					}
				}
			}
			private void SetupElementsForHorizontal(Vector3 offset, int firstIndex, int lastIndex)
			{
				float viewWidth = this._scrollPanel.viewWidth;
				float viewHeight = this._scrollPanel.BOUND_SIZE;
				int indexW = 0, indexH = 0;
				// Columns fill from the top: y starts at BOUND_SIZE and drops by each item's
				// height. A column wraps when the next item would go below 0, moving right by the
				// current item's width.
				float weightWidth = 0.0f, weightHeight = viewHeight;
				ElementObject element = null;
				DATA data = null;
				DATA newData = null;
				ResetElements(firstIndex, lastIndex);
				//Elementの生成と再利用
				for(int i = firstIndex; i < _dataList.Count && i <= lastIndex; i++)
				{
					data = _dataList[i];
					element = GetElement(data);
					if(element == null) { element = GetFreeElement(data); element.SetupData(data); element.SetVisibility(true); }
					element.SetPosition(offset + new Vector3(weightWidth, weightHeight));
					weightHeight -= data.height;
					//まだElementが存在する場合
					if(i + 1 < _dataList.Count)
					{
						newData = _dataList[i + 1];
						//書いた太さにから次のデータ分の太さを引いた時に、０を下回るか
						if(weightHeight - newData.height < 0.0f)
						{
							//次の太さを求める
							weightHeight = viewHeight;
							indexH = 0;
							weightWidth += data.width;
							indexW++;
						}
						else
						{
							indexH++;
						}
					}
				}
			}
			public void SetAllElementsEnabled(bool flag)
			{
				foreach(ElementObject element in _elementObjectList) { element._Enabled = flag; }
			}
			public void ResetElements()
			{
				ElementObject element = null;
				for(int i = 0; i < _elementObjectList.Count; i++)
				{
					element = _elementObjectList[i];
					element.ResetData();
					element.SetVisibility(false);
				}
			}
			private void ResetElements(int firstIndex, int lastIndex)
			{
				int initialIndex = firstIndex;
				int limitIndex = lastIndex;
				// An element is released only when its data is non-null and does not match any of
				// _dataList[firstIndex..lastIndex]; if the scan passes the end of the list before
				// a match, the element is kept.
				List<ElementObject> findList = _elementObjectList.FindAll((ElementObject e) =>
				{
					DATA findData = e.GetData();
					if(findData == null) { return false; }
					for(int i = initialIndex; i <= limitIndex; i++)
					{
						if(i >= _dataList.Count) { return false; }
						if(findData == _dataList[i]) { return false; }
					}
					return true;
				});
				for(int i = 0; i < findList.Count; i++) { findList[i].ResetData(); findList[i].SetVisibility(false); }
			}
			//入ってきたDATAに紐付いたElementObjectを取得
			public virtual ElementObject GetElement(DATA data)
			{
				// Returns the first pooled element whose data == the given item, or null.
				ElementObject element = _elementObjectList.Find((ElementObject e) => { return e.GetData() == data; });
				return element;
			}
			protected virtual ElementObject GetFreeElement(DATA newData)
			{
				// Returns the first element with no data bound, or null when every element is
				// bound.
				ElementObject element = _elementObjectList.Find((ElementObject e) => { return e.GetData() == null; });
				return element;
			}
			public ElementObject[] GetAllElements() { return _elementObjectList.ToArray(); }
			public E[] GetAllElements<E>() where E : ElementObject
			{
				List<E> list = new List<E>();
				// The as cast gives null for pooled elements that are not an E, so the array has
				// one slot per pooled element.
				for(int i = 0; i < _elementObjectList.Count; i++) { list.Add(_elementObjectList[i] as E); }
				return list.ToArray();
			}
			public override void SetActive(bool flag)
			{
				// Forwards the flag to the panel first, then to the base class.
				_scrollPanel.SetActive(flag);
				base.SetActive(flag);
			}
			public virtual void SetVisibility(bool flag)
			{
				gameObject.SetActive(flag);
				// Hides this object and the bar together.
				_scrollBar.gameObject.SetActive(flag);
			}
			public Vector3 GetScrollPosition() { return _scrollPosition; }
        }

		/// <summary>
		/// A pooled view whose _data binding is its only link to an item; a null _data marks it as
		/// free for ScrollManage.
		/// </summary>
		internal class ElementObject : BaseComponent
		{
			[SerializeField]
			protected DATA _data;
			private bool _enabled;
			/// <summary>
			/// Only stored here; SetAllElementsEnabled sets it across the whole pool.
			/// </summary>
			public virtual bool _Enabled
			{
				get { return _enabled; }
				set { _enabled = value; }
			}
			public virtual void SetupData(DATA data) { _data = data; }
			public virtual DATA GetData() { return _data; }
			public virtual void ResetData() { _data = null; }
			/// <summary>
			/// Sets localPosition, so layout coordinates are relative to the element's parent.
			/// </summary>
			public void SetPosition(Vector3 position) { transform.localPosition = position; }
			public void SetVisibility(bool flag) { gameObject.SetActive(flag); }
			public bool IsVisibility() { return gameObject.activeSelf; }
		}

	}//NameSpace
}//NameSpace
