/*
 * Keeps the chosen unit ids in _selected and a running funds total in the transfer panel, adding
 * or subtracting each unit's Funds value as it is tapped. The sell button opens the dialog with
 * the chosen ids; its yes and no buttons call Sell and CloseDialog. Sell sends the sale request,
 * which ends in Sold or Failed. The _busy flag lasts from opening the dialog until it is refused
 * or the request ends. It blocks taps, both panel buttons and return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace composeScene
{
	/// <summary>
	/// Transfer (sale) screen: tap up to ten units (not in a platoon, not locked); the panel sums the
	/// funds they bring (100 × level each). Sell asks in the transfer dialog, then sends
	/// main/unit/sale; reset clears the choice.
	/// </summary>
	public class UnitMenuTransfer : UnitMenuBase
	{
		public const int SELECT_MAX = 10;
		public const int FUNDS_PER_LEVEL = 100;

		UnitLayoutTransfer _layoutTransfer;
		UnitTransferDlg _dialog;
		Layout.IconSelector _layoutIcon;
		readonly List<int> _selected = new List<int>();
		bool _busy;

		public override void SetupLayouts()
		{
			_layoutTransfer = _objectManager.LayoutTransfer;
			_dialog = _objectManager.LayoutTransferDlg;
			_layoutIcon = _objectManager.LayoutIconSelector;
		}

		protected override IEnumerator Load()
		{
			foreach (UnitLayoutBase layout in new UnitLayoutBase[] { _layoutTransfer, _dialog, _layoutIcon })
			{
				if (layout.IsLoaded) continue;
				AttractInput.AttractUserInput.Singleton.Load();
				layout.isLoading = true;
				layout.LoadResource();
				yield return null;
				while (!layout.IsLoaded) yield return null;
				yield return StartCoroutine(layout.Initialize());
				layout.SetActive(false);
				layout.SetVisibility(false);
			}
			yield return null;
			yield return StartCoroutine(FinishedLoad());
		}

		protected override IEnumerator Initialize()
		{
			SetActive(false);
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(157));
			_layoutTransfer.SetVisibility(true);
			_layoutIcon.SetVisibility(true);
			_layoutIcon.SetOpenSortDialogHandler(() => IsActive());
			_layoutIcon.SetCloseSortDialogHandler(Refresh);
			_layoutIcon.SetSelectedIconCallback(SelectIcon);
			_layoutIcon.SetupSortButton();
			_layoutIcon.SetSortMask(SORT_MASK.TRANSFER);
			_dialog.ButtonYesClickEvent(new EventDelegate(Sell));
			_dialog.ButtonNoClickEvent(new EventDelegate(CloseDialog));
			ResetSelection();
			while (!gameObject.activeSelf) yield return null;
			StartRequest();
		}

		void Refresh() { _layoutIcon.UpdateUnitItemsFromUnitList(GenerateParameter, false, false); }

		UnitIcon.DATA GenerateParameter(int uniqueId)
		{
			UnitIcon.DATA data = UnitIcon.DATA.CreateFromUnitData(uniqueId);
			data.ShowDatailType = CreateUnitDetail;
			data.IconSelectorType = IconSelectorType.UNIT_OVERVIEW;
			// Busy or locked units are passive, and SelectIcon rejects them. Unlike build-up,
			// there is no base unit to exclude.
			data.IconStatus = data.isBusyUnit || UnitDataInfo.GetLocked(uniqueId) ? IconStatus.PASSIVE : IconStatus.FREE;
			data.IconSelectedType = _selected.Contains(uniqueId) ? IconSelectedType.SELECTED : IconSelectedType.NOT_SELECTED;
			return data;
		}

		/// <summary>
		/// A unit at level 7 brings 100 × 7 = 700. The level is read at each tap, so removing a
		/// unit subtracts what its current level gives.
		/// </summary>
		public static int Funds(int uniqueId) { return FUNDS_PER_LEVEL * UnitDataInfo.GetDataLevel(uniqueId); }

		void SelectIcon(UnitIcon.DATA data)
		{
			if (!IsActive() || _busy || _layoutIcon.IsPassiveElement(data)) return;
			// A chosen unit is deselected. A new one is added only while fewer than SELECT_MAX are
			// chosen; otherwise the tap changes nothing but the refresh.
			if (_selected.Contains(data.uniqueId))
			{
				_selected.Remove(data.uniqueId);
				_layoutTransfer.AddSellValue(-Funds(data.uniqueId));
			}
			else if (_selected.Count < SELECT_MAX)
			{
				_selected.Add(data.uniqueId);
				_layoutTransfer.AddSellValue(Funds(data.uniqueId));
			}
			// Both buttons are enabled exactly when at least one unit is chosen.
			_layoutTransfer.SellBtnEnable(_selected.Count > 0);
			_layoutTransfer.ResetBtnEnable(_selected.Count > 0);
			Refresh();
		}

		void ResetSelection()
		{
			_selected.Clear();
			// The panel total is zeroed together with the list, so the two match again.
			_layoutTransfer.ResetSellVal();
			_layoutTransfer.SellBtnEnable(false);
			_layoutTransfer.ResetBtnEnable(false);
			Refresh();
		}

		// Buttons of the transfer panel (UIButtonMessage to this object).
		void OnClick_SellBtn()
		{
			if (!IsActive() || _busy || _selected.Count == 0) return;
			// The lock is held through the dialog and the request, until CloseDialog, Sold or
			// Failed clears it.
			_busy = true;
			_dialog.SetVisibility(true);
			_dialog.ShowDialog(_selected.ToArray());
		}

		void OnClick_ResetBtn()
		{
			if (IsActive() && !_busy) ResetSelection();
		}

		void CloseDialog()
		{
			_dialog.CloseDialog();
			_dialog.SetVisibility(false);
			_busy = false;
		}

		void Sell()
		{
			// The dialog closes before the request is sent, but _busy stays set until the request
			// ends.
			_dialog.CloseDialog();
			_dialog.SetVisibility(false);
			RQM_RENLANO_main_unit_sale request = new RQM_RENLANO_main_unit_sale();
			// All chosen ids go into one request.
			foreach (int id in _selected) request.sale.addSaleUniqueUnitId(id);
			NetworkManager.instance.RegisterClient(new NHandleUnitChange(this, "main/unit/sale", (ref WWWClient c) => request.setRequestData(ref c), Sold, Failed));
			NetworkManager.instance.StartRequest();
		}

		void Sold()
		{
			_busy = false;
			// Deck data and header info are reloaded after the sale. The selection is then
			// emptied, which also zeroes the panel total and disables the buttons.
			UserInfo.Instance.UpdateDeckData();
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
			ResetSelection();
		}

		void Failed()
		{
			_busy = false;
			// Only the lock is released; the chosen units and total stay, so the sale can be tried
			// again.
			ErrorDlgManager.instance.SetError(string.Empty, 2, 3);
		}

		protected override void StartFadeIn()
		{
			_layoutTransfer.FrameIn();
			_layoutIcon.FrameIn();
			_systemPhase = SystemPhase.FADE_IN;
		}

		protected override void PostFadeIn()
		{
			SetActive(true);
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}

		protected override void Main() { }

		protected override void StartFadeOut()
		{
			SetActive(false);
			_layoutTransfer.FrameOut();
			_layoutIcon.FrameOut();
			_systemPhase = SystemPhase.FADE_OUT;
		}

		protected override void Finish()
		{
			base.Finish();
			if (!_finishedByPushFutter) gameObject.AddComponent<UnitMenuTop>();
		}

		protected override bool IsFinishedFade()
		{
			return _layoutTransfer.IsStopAnimation() && _layoutIcon.IsStopAnimation();
		}

		protected override void OnClickReturn()
		{
			if (_layoutIcon.CancelSortDialog()) return;
			// Return is refused while the dialog or request is pending, or outside the MAIN phase.
			if (!IsActive() || _busy || _systemPhase != SystemPhase.MAIN) return;
			StartFadeOut();
		}

		public override void SetActive(bool isActive)
		{
			_layoutTransfer.SetActive(isActive);
			_layoutIcon.SetActive(isActive);
			base.SetActive(isActive);
		}
	}
}
