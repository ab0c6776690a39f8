/*
 * Builds and shows the unit icon grid. Initialize creates the plate (table object 64) once, finds
 * its Grid, and adds a hidden sort/filter dialog whose end event is hooked to CloseSortDialog.
 * Callers fill the master list through a generator, either over owned units or over directory
 * entries. Reflesh then filters and sorts the master list into the view, using the compose
 * manager's current filter mask, sort type and order, and recreates one IconButtonObject per view
 * entry. Clicks reach the screen's callback only while this layout is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace composeScene.Layout
{
	/// <summary>
	/// The unit icon grid of the unit menu: the screen's icons (master data, filtered by the compose
	/// manager's class mask and sorted by its key and order) shown as one button object each under
	/// Unit_IconSelector/Grid; a click on one goes to the screen's selected-icon callback. The sort
	/// button opens the sort/filter dialog.
	/// </summary>
	public class IconSelector : UnitLayoutBase
	{
		GameObject _root;
		GameObject _grid;
		UnitDialogSortFilter _sortDialog;
		Func<bool> _openSortHandler;
		Action _closeSortHandler;
		IconElementClickMethod _selectedCallback;
		/// <summary>
		/// Every entry a generator returned for this screen, unfiltered; the grid shows _view
		/// instead.
		/// </summary>
		readonly List<UnitIcon.DATA> _master = new List<UnitIcon.DATA>();
		readonly List<UnitIcon.DATA> _view = new List<UnitIcon.DATA>();
		/// <summary>
		/// Kept so the dialog gets the same mask each time OnClickSortButton opens it.
		/// </summary>
		int _sortMask = SORT_MASK.COMPOSE;
		int _evolutionCount;
		float _plateOffset;

		protected override GameObject InstanceObject { get { return _root; } }

		public override int[] LODNumbers { get { return new int[] { 64, 66 }; } }

		public bool hasPlate { get { return _root != null; } }

		public override IEnumerator Initialize()
		{
			if (_root == null)
			{
				_root = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(64);
				_grid = SearchObject(_root, "Grid");
				_sortDialog = gameObject.AddComponent<UnitDialogSortFilter>();
				yield return StartCoroutine(_sortDialog.Initialize());
				_sortDialog.SetVisibility(false);
				_sortDialog._callendDlg += CloseSortDialog;
				RegisterTweenAnimation<UITweener>(_root, 0, false, true);
			}
			_initialized = true;
		}

		public override void SetVisibility(bool flag)
		{
			base.SetVisibility(flag);
			if (_root != null) _root.SetActive(flag);
		}

		public override void Remove()
		{
			if (_root != null) Destroy(_root);
			base.Remove();
		}

		// Rebuilds the master list from the owned units; gen returns null for units the screen leaves out.
		public void UpdateUnitItemsFromUnitList(Func<int, UnitIcon.DATA> gen, bool keepScroll, bool reset)
		{
			UpdateUnitItemsFromUnitList(gen, 0, keepScroll, reset);
		}

		/// <summary>
		/// Each key from UnitDataInfo goes to gen. The master list is cleared first, so units that
		/// are no longer owned drop out.
		/// </summary>
		public void UpdateUnitItemsFromUnitList(Func<int, UnitIcon.DATA> gen, int prevCount, bool keepScroll, bool reset)
		{
			_master.Clear();
			foreach (int uniqueId in UnitDataInfo.GetUnitDataListKeys())
			{
				UnitIcon.DATA data = gen(uniqueId);
				if (data != null) _master.Add(data);
			}
			Reflesh(reset);
		}

		public void UpdateUnitItemFromDirectoryList(Func<int, UnitIcon.DATA> gen, bool reset)
		{
			_master.Clear();
			foreach (REM_STRUCT_directory dir in UserInfo.Instance.GetDirectory())
			{
				UnitIcon.DATA data = gen(dir.directory_id);
				if (data != null) _master.Add(data);
			}
			Reflesh(reset);
		}

		// Filters and sorts the master list into the view and rebuilds the icon objects.
		public void Reflesh(bool reset)
		{
			ComposeMgr.UnitComposeManager mgr = ComposeMgr.UnitComposeManager.Instance;
			// The same manager state that the sort dialog changes, so a Reflesh after the dialog
			// closes picks up the new choice.
			int mask = mgr.currentFilterMask;
			_view.Clear();
			foreach (UnitIcon.DATA data in _master)
			{
				// Category n maps to bit 1 << (n - 1). For example, Type 3 tests bit 4 (SUPPORT),
				// so with mask 5 (ASSULT | SUPPORT) it is kept. Entries with Type 0 or below are
				// always kept, and NOT_SELECT or ALL keep everything.
				if (mask == FILTER_MASK.NOT_SELECT || mask == FILTER_MASK.ALL || data.Type <= 0 || (mask & (1 << (data.Type - 1))) != 0) _view.Add(data);
			}
			int key = (int)mgr.currentSortType;
			// Ascending only for the NORMAL order. Any other order value sorts descending.
			bool ascending = mgr.currentSortOrder == ComposeMgr.UnitComposeManager.CURRENT_SORTORDER.NORMAL;
			UnitIcon.DATA[] sorted = _view.ToArray();
			// A stable sort: the game's comparer answers for the selector-less entries without looking at the other side.
			_view.Clear();
			// The a == b check gives 0 when an entry is compared with itself, before
			// UnitIcon.DATA.Sort is reached.
			_view.AddRange(System.Linq.Enumerable.OrderBy(sorted, d => d, Comparer<UnitIcon.DATA>.Create((a, b) => a == b ? 0 : UnitIcon.DATA.Sort(key, ascending, a, b))));
			// Before Initialize there is no grid, so only the lists are updated.
			if (_grid == null) return;
			// Walks backwards so removing a child does not shift the indices still to visit.
			// DestroyImmediate clears the grid at once, because Destroy would leave the old icons
			// there until the end of the frame, beside the new ones.
			for (int i = _grid.transform.childCount - 1; i >= 0; i--) DestroyImmediate(_grid.transform.GetChild(i).gameObject);
			for (int i = 0; i < _view.Count; i++) IconButtonObject.CreateObject(_grid, this, i, _view[i], OnClickIcon);
		}

		void OnClickIcon(UnitIcon.DATA data)
		{
			if (!IsActive()) return;
			if (_selectedCallback != null) _selectedCallback(data);
		}

		/// <summary>
		/// Counts the master list, not the filtered view.
		/// </summary>
		public int GetDataCount() { return _master.Count; }

		/// <summary>
		/// Returns null when no entry has that unique id.
		/// </summary>
		public UnitIcon.DATA GetMasterData(int uniqueId) { return _master.Find(d => d.uniqueId == uniqueId); }

		public UnitIcon.DATA GetViewData(int uniqueId) { return _view.Find(d => d.uniqueId == uniqueId); }

		public UnitIcon.DATA[] GetViewDatas() { return _view.ToArray(); }

		/// <summary>
		/// Replaces the entry with the same unique id in both lists. An id missing from the master
		/// list is still written into the view if the view has it.
		/// </summary>
		public void SetMasterData(ref UnitIcon.DATA data)
		{
			int uniqueId = data.uniqueId;
			int i = _master.FindIndex(d => d.uniqueId == uniqueId);
			if (i >= 0) _master[i] = data;
			SetViewData(data);
		}

		public void SetViewData(UnitIcon.DATA data)
		{
			int i = _view.FindIndex(d => d.uniqueId == data.uniqueId);
			if (i >= 0) _view[i] = data;
		}

		public void SetSelectedElement(UnitIcon.DATA data, bool selected)
		{
			if (data == null) return;
			// Both fields are overwritten, so unselecting sets the status to FREE even when it was
			// PASSIVE.
			data.IconSelectedType = selected ? IconSelectedType.SELECTED : IconSelectedType.NOT_SELECTED;
			data.IconStatus = selected ? IconStatus.SELECTED : IconStatus.FREE;
		}

		/// <summary>
		/// An id not in the master list gives null, so nothing changes.
		/// </summary>
		public void SetSelectedElement(int uniqueId, bool selected) { SetSelectedElement(GetMasterData(uniqueId), selected); }

		public bool IsSelectedElement(UnitIcon.DATA data) { return data.IconSelectedType == IconSelectedType.SELECTED; }

		public bool IsPassiveElement(UnitIcon.DATA data) { return data.IconStatus == IconStatus.PASSIVE; }

		public void SetSelectedIconCallback(IconElementClickMethod callback) { _selectedCallback = callback; }

		public void SetSortMask(int mask)
		{
			_sortMask = mask;
			if (_sortDialog != null) _sortDialog.SetSortMask(mask);
		}

		public void SetupSortButton()
		{
			GameObject button = SearchObject(_root, "Btn_Sort");
			// Reuses an existing UIButtonMessage so repeated calls do not add a second one. The
			// target method is found by its name, so renaming OnClickSortButton would silently
			// break the button.
			UIButtonMessage msg = button.GetComponent<UIButtonMessage>() ?? button.AddComponent<UIButtonMessage>();
			msg.target = gameObject;
			msg.functionName = "OnClickSortButton";
		}

		public void SetOpenSortDialogHandler(Func<bool> handler) { _openSortHandler = handler; }

		public void SetCloseSortDialogHandler(Action handler) { _closeSortHandler = handler; }

		// The screen refuses (returns false) while it is busy.
		void OnClickSortButton()
		{
			// The screen's open handler is asked only when the dialog is not already open.
			if (_sortDialog.IsOpened() || (_openSortHandler != null && !_openSortHandler())) return;
			// Opened while still hidden: the dialog's input block passes over inactive objects, so its own buttons stay enabled.
			_sortDialog.OpenDialog();
			_sortDialog.SetVisibility(true);
			_sortDialog.SetSortMask(_sortMask);
		}

		/// <summary>
		/// Hooked to the dialog's end event in Initialize. The view is rebuilt with the new sort
		/// and filter, keeping the objects created so far.
		/// </summary>
		void CloseSortDialog()
		{
			_sortDialog.SetVisibility(false);
			Reflesh(false);
			if (_closeSortHandler != null) _closeSortHandler();
		}

		// Closes an open sort dialog; true when there was one.
		public bool CancelSortDialog()
		{
			if (_sortDialog == null || !_sortDialog.IsOpened()) return false;
			_sortDialog.Cancel();
			return true;
		}

		/// <summary>
		/// Stores the count and shows it in Label_Count.
		/// </summary>
		public void SetEvolutionCount(int count) { _evolutionCount = count; SetCountLabel(count); }

		public void SetDirectoryCount() { SetCountLabel(UserInfo.Instance.GetDirectory().Count); }

		void SetCountLabel(int count)
		{
			GameObject label = SearchObject(_root, "Label_Count");
			if (label != null) label.GetComponent<UILabel>().text = count.ToString();
		}

		public void CasheCntTopPos() { }

		public float GetCountCenterY()
		{
			GameObject label = SearchObject(_root, "Label_Count");
			// Gives 0 when the plate has no Label_Count.
			return label != null ? label.transform.localPosition.y : 0f;
		}

		public void setPlateOffset(float y) { _plateOffset = y; }

		public void setPlateOffset_Directory(float y) { _plateOffset = y; }

		public void ResetPlateOffset() { _plateOffset = 0f; }

		public void ResetPlateOffset_Directory() { _plateOffset = 0f; }

		public void ResetDetailControl() { }
	}
}
