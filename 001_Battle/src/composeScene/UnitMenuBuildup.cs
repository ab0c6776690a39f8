/*
 * Runs the build-up screen as a small state machine over _baseUniqueId and _materials. While no
 * base is chosen, every icon tap picks the base; after that, taps toggle materials and the panel
 * totals are recomputed. The build button opens the confirm dialog and Confirmed sends the
 * request. On success the effect plays, and its end opens the result dialog; closing that dialog
 * keeps the same base with no materials. The _busy flag covers the span from opening the confirm
 * dialog to closing the result dialog, blocking taps, buttons and return. It is cleared early on
 * refusal or a failed request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace composeScene
{
	/// <summary>
	/// Build-up screen: pick the base unit from the icons, then up to ten material units (not in a
	/// platoon, not locked). The panel shows the level the materials reach (UnitLayoutBase's level
	/// calculation; a material gives 100 exp per level) and the funds it costs (100 × base level per
	/// material); too little money disables the button. Confirmed, main/unit/buildup is sent, the
	/// effect plays and the result dialog shows the new level.
	/// </summary>
	public class UnitMenuBuildup : UnitMenuBase
	{
		/// <summary>
		/// Once ten materials are chosen, further new taps are ignored, but the panel totals are
		/// still sent again.
		/// </summary>
		public const int MATERIAL_MAX = 10;
		public const int EXP_PER_LEVEL = 100;
		public const int COST_PER_LEVEL = 100;

		Layout.Buildup _layoutBase;
		Layout.IconSelector _layoutIcon;
		UnitDialogConfirmMaterials _dialogConfirm;
		Layout.BuildupEffect _layoutEffect;
		UnitDialogBuildupResult _dialogResult;
		/// <summary>
		/// 0 means no base is chosen yet, which puts GenerateParameter and SelectIcon into
		/// base-picking mode.
		/// </summary>
		int _baseUniqueId;
		/// <summary>
		/// The base level is captured just before sending, so the result dialog can show the level
		/// before and after.
		/// </summary>
		int _prevLevel;
		readonly List<int> _materials = new List<int>();
		bool _busy;

		public override void SetupLayouts()
		{
			_layoutBase = _objectManager.LayoutBuildup;
			_layoutIcon = _objectManager.LayoutIconSelector;
			_dialogConfirm = _objectManager.LayoutConfirmMaterialsDialog;
			_layoutEffect = _objectManager.LayoutBuildupEffect;
			_dialogResult = _objectManager.LayoutBuildupResult;
		}

		protected override IEnumerator Load()
		{
			// Layouts already loaded are skipped. Each of the others starts loading, waits a frame
			// and then until IsLoaded, initializes, and is left inactive and hidden until
			// Initialize shows the ones this screen uses.
			foreach (UnitLayoutBase layout in new UnitLayoutBase[] { _layoutBase, _layoutIcon, _dialogConfirm, _layoutEffect, _dialogResult })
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
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(154));
			_layoutBase.SetVisibility(true);
			_layoutBase.RegisterShowDetailCallaback(id => CreateUnitDetail(id));
			_layoutIcon.SetVisibility(true);
			_layoutIcon.SetOpenSortDialogHandler(() => IsActive());
			_layoutIcon.SetCloseSortDialogHandler(Refresh);
			_layoutIcon.SetSelectedIconCallback(SelectIcon);
			_layoutIcon.SetupSortButton();
			_layoutIcon.SetSortMask(SORT_MASK.BUILDUP);
			_dialogResult.SetClosedHandler(CloseResult);
			// The screen starts in base-picking mode with an empty material list.
			ResetBase();
			while (!gameObject.activeSelf) yield return null;
			// The request starts only once the game object is active.
			StartRequest();
		}

		void Refresh() { _layoutIcon.UpdateUnitItemsFromUnitList(GenerateParameter, false, false); }

		UnitIcon.DATA GenerateParameter(int uniqueId)
		{
			UnitIcon.DATA data = UnitIcon.DATA.CreateFromUnitData(uniqueId);
			data.ShowDatailType = CreateUnitDetail;
			// In base-picking mode every icon is free and unselected, busy or locked units
			// included.
			if (_baseUniqueId == 0)
			{
				data.IconSelectorType = IconSelectorType.BUILD_UP_BASE;
				data.IconStatus = IconStatus.FREE;
				data.IconSelectedType = IconSelectedType.NOT_SELECTED;
				return data;
			}
			data.IconSelectorType = IconSelectorType.BUILD_UP_MATERIAL;
			// A material must not be the base itself, must not be flagged busy and must not be
			// locked. Other icons are shown passive, so SelectIcon's passive check rejects them.
			bool usable = uniqueId != _baseUniqueId && !data.isBusyUnit && !UnitDataInfo.GetLocked(uniqueId);
			data.IconStatus = usable ? IconStatus.FREE : IconStatus.PASSIVE;
			data.IconSelectedType = _materials.Contains(uniqueId) ? IconSelectedType.SELECTED : IconSelectedType.NOT_SELECTED;
			return data;
		}

		// Exp the chosen materials give and the funds the build-up costs.
		public static int MaterialExp(List<int> materials)
		{
			int exp = 0;
			foreach (int id in materials) exp += EXP_PER_LEVEL * UnitDataInfo.GetDataLevel(id);
			return exp;
		}

		public static int Cost(int baseUniqueId, int materialCount)
		{
			// The cost depends only on the base level and the material count, not on the
			// materials' levels: base level 4 with 3 materials costs 100 × 4 × 3 = 1200, and no
			// materials cost 0.
			return COST_PER_LEVEL * UnitDataInfo.GetDataLevel(baseUniqueId) * materialCount;
		}

		void SelectIcon(UnitIcon.DATA data)
		{
			if (!IsActive() || _busy) return;
			if (_baseUniqueId == 0)
			{
				// The base tap skips the passive check, so any listed unit can become the base.
				_baseUniqueId = data.uniqueId;
				_layoutBase.SetUnitKey(_baseUniqueId);
			}
			else
			{
				if (_layoutIcon.IsPassiveElement(data)) return;
				// Tapping a chosen material removes it; otherwise it is added only while fewer
				// than MATERIAL_MAX are chosen.
				if (_materials.Contains(data.uniqueId)) _materials.Remove(data.uniqueId);
				else if (_materials.Count < MATERIAL_MAX) _materials.Add(data.uniqueId);
				_layoutBase.SetMaterialData(_materials.Count, MaterialExp(_materials), Cost(_baseUniqueId, _materials.Count));
			}
			Refresh();
		}

		void ResetBase()
		{
			// Clearing the base also drops all materials, since which icons are usable depends on
			// the base.
			_baseUniqueId = 0;
			_materials.Clear();
			_layoutBase.SetUnitKey(0);
			Refresh();
		}

		// Buttons of the build-up panel (UIButtonMessage to this object).
		void PushChangeBaseButton()
		{
			if (IsActive() && !_busy) ResetBase();
		}

		void PushBuildupButton()
		{
			// Nothing happens with no materials or with funds below the same Cost value the dialog
			// is shown.
			if (!IsActive() || _busy || _materials.Count == 0) return;
			if (UserInfo.Instance.GetMoney() < Cost(_baseUniqueId, _materials.Count)) return;
			// Set before the dialog opens, so taps and return are ignored until Confirmed, Failed
			// or CloseResult clears it.
			_busy = true;
			_dialogConfirm.ShowDialog(_materials.Count, MaterialExp(_materials), Cost(_baseUniqueId, _materials.Count), Confirmed);
		}

		void Confirmed(bool yes)
		{
			// Refusing only releases the lock; base and materials stay chosen.
			if (!yes)
			{
				_busy = false;
				return;
			}
			RQM_RENLANO_main_unit_buildup request = new RQM_RENLANO_main_unit_buildup();
			request.buildup.setBaseUniqueUnitId(_baseUniqueId);
			foreach (int id in _materials) request.buildup.addMaterialUniqueUnitId(id);
			// The material unit ids are copied into an array now, so the effect gets the units
			// chosen at confirmation even though it runs later in a callback.
			int[] materialUnits = _materials.ConvertAll(UnitDataInfo.GetDataUnitId).ToArray();
			_prevLevel = UnitDataInfo.GetDataLevel(_baseUniqueId);
			// ShowEffect is the success callback and Failed the failure callback of the request
			// handed to NHandleUnitChange.
			NetworkManager.instance.RegisterClient(new NHandleUnitChange(this, "main/unit/buildup", (ref WWWClient c) => request.setRequestData(ref c), () => ShowEffect(materialUnits), Failed));
			NetworkManager.instance.StartRequest();
		}

		void Failed()
		{
			// Only the lock is released; base and materials stay chosen, so the build-up can be
			// tried again.
			_busy = false;
			ErrorDlgManager.instance.SetError(string.Empty, 2, 3);
		}

		void ShowEffect(int[] materialUnits)
		{
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
			_layoutEffect.SetVisibility(true);
			// limit is 1 when the base's level, read when the success callback runs, has reached
			// the limit level for its unit id, otherwise 0.
			int limit = UnitDataInfo.GetDataLevel(_baseUniqueId) >= Layout.Buildup.GetLimitLevel(UnitDataInfo.GetDataUnitId(_baseUniqueId)) ? 1 : 0;
			_layoutEffect.StartEffect(UnitDataInfo.GetDataUnitId(_baseUniqueId), materialUnits, limit, ShowResult);
		}

		void ShowResult()
		{
			_layoutEffect.SetVisibility(false);
			// Shows _prevLevel beside the level and exp read now, after the request succeeded.
			_dialogResult.ShowDialog(_prevLevel, UnitDataInfo.GetDataLevel(_baseUniqueId), UnitDataInfo.GetDataExp(_baseUniqueId));
		}

		void CloseResult()
		{
			_dialogResult.SetVisibility(false);
			// Materials are cleared but the base is kept, and SetUnitKey reloads the panel for
			// that base.
			_materials.Clear();
			_layoutBase.SetUnitKey(_baseUniqueId);
			_busy = false;
			Refresh();
		}

		protected override void StartFadeIn()
		{
			_layoutBase.FrameIn();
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
			_layoutBase.FrameOut();
			_layoutIcon.FrameOut();
			_systemPhase = SystemPhase.FADE_OUT;
		}

		protected override void Finish()
		{
			base.Finish();
			// Unless the screen ended through _finishedByPushFutter, a UnitMenuTop component is
			// added to this object.
			if (!_finishedByPushFutter) gameObject.AddComponent<UnitMenuTop>();
		}

		protected override bool IsFinishedFade()
		{
			return _layoutBase.IsStopAnimation() && _layoutIcon.IsStopAnimation();
		}

		protected override void OnClickReturn()
		{
			// An open sort dialog is closed first and consumes the return press.
			if (_layoutIcon.CancelSortDialog()) return;
			// Return is refused while busy or outside the MAIN phase, so a running build-up cannot
			// be left.
			if (!IsActive() || _busy || _systemPhase != SystemPhase.MAIN) return;
			StartFadeOut();
		}

		public override void SetActive(bool isActive)
		{
			// The child layouts are switched before the base class.
			_layoutBase.SetActive(isActive);
			_layoutIcon.SetActive(isActive);
			base.SetActive(isActive);
		}
	}
}
