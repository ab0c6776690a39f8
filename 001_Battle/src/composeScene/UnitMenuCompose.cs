/*
 * Edits the platoons held by the compose manager. A pressed slot is kept in _slot, and the next
 * icon tap writes that unit into the slot. Refresh redraws both the platoon panel and the icon
 * list from the manager. Changing platoon or placing a unit resets _slot to -1, so each slot press
 * serves one icon tap. Nothing is written to the user's decks while editing; that happens only in
 * StartFadeOut.
 */
using System.Collections;
using UnityEngine;

namespace composeScene
{
	/// <summary>
	/// Formation screen: the platoon panel and the owned-unit icons. Pressing a slot picks it; an
	/// icon then goes into that slot (an icon already in the platoon moves; the picked slot's icon
	/// empties it). The platoon shown becomes the primary deck. On leaving, the edited platoons
	/// become the decks that UnitMenuBase's exit sends.
	/// </summary>
	public class UnitMenuCompose : UnitMenuBase
	{
		Layout.PlatoonInfomation _layoutPlatoon;
		Layout.IconSelector _layoutIcon;
		/// <summary>
		/// -1 means no slot is picked; icon taps then only register for the tutorial.
		/// </summary>
		int _slot = -1;
		bool _tutorialInput;
		bool _tutorialSelected;

		public override void SetupLayouts()
		{
			_layoutPlatoon = _objectManager.LayoutPlatoon;
			_layoutIcon = _objectManager.LayoutIconSelector;
		}

		protected override IEnumerator Load()
		{
			foreach (UnitLayoutBase layout in new UnitLayoutBase[] { _layoutPlatoon, _layoutIcon })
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
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(153));
			UserInfo.Instance.UpdateDeckData();
			// Deck data is refreshed first, so the compose manager opens on the current primary
			// deck.
			ComposeMgr.UnitComposeManager.Instance.SetPlatoonNo(UserInfo.Instance.GetPrimaryDeck());
			_layoutPlatoon.SetCallbacks(PressSlot, ChangePlatoon);
			_layoutPlatoon.SetVisibility(true);
			_layoutIcon.SetVisibility(true);
			_layoutIcon.SetOpenSortDialogHandler(() => IsActive());
			_layoutIcon.SetCloseSortDialogHandler(Refresh);
			_layoutIcon.SetSelectedIconCallback(SelectIcon);
			_layoutIcon.SetupSortButton();
			_layoutIcon.SetSortMask(SORT_MASK.COMPOSE);
			Refresh();
			while (!gameObject.activeSelf) yield return null;
			StartRequest();
		}

		void Refresh()
		{
			_layoutPlatoon.UpdatePlatoon();
			_layoutIcon.UpdateUnitItemsFromUnitList(GenerateParameter, false, false);
		}

		UnitIcon.DATA GenerateParameter(int uniqueId)
		{
			UnitIcon.DATA data = UnitIcon.DATA.CreateFromUnitData(uniqueId);
			data.IconSelectorType = IconSelectorType.UNIT_COMPOSE;
			// Busy units are drawn as selected, yet every icon stays free, since tapping an
			// already placed unit moves or removes it.
			data.IconSelectedType = data.isBusyUnit ? IconSelectedType.SELECTED : IconSelectedType.NOT_SELECTED;
			data.IconStatus = IconStatus.FREE;
			data.ShowDatailType = CreateUnitDetail;
			return data;
		}

		protected override void StartFadeIn()
		{
			_layoutPlatoon.FrameIn();
			_layoutIcon.FrameIn();
			_systemPhase = SystemPhase.FADE_IN;
		}

		protected override void PostFadeIn()
		{
			SetActive(true);
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}

		protected override void Main() { }

		void PressSlot(int slot)
		{
			// The support (friend) slot is chosen on the stage screen.
			if (slot == (int)ComposeMgr.UnitComposeManager.RegistPostType.Help) return;
			_slot = slot;
		}

		void ChangePlatoon(int step)
		{
			ComposeMgr.UnitComposeManager mgr = ComposeMgr.UnitComposeManager.Instance;
			// Adding PLATOON_MAX keeps the left operand non-negative for a step of -1, because C#
			// % keeps the dividend's sign. With PLATOON_MAX 5, step -1 from platoon 0 gives (0 - 1
			// + 5) % 5 = 4, and step +1 from 4 gives 0.
			mgr.SetPlatoonNo((mgr.currentPlatoonNumber + step + ComposeMgr.UnitComposeManager.PLATOON_MAX) % ComposeMgr.UnitComposeManager.PLATOON_MAX);
			// The slot pick is dropped because it referred to the previous platoon.
			_slot = -1;
			Refresh();
		}

		void SelectIcon(UnitIcon.DATA data)
		{
			// The tutorial flag is set on any tap, even when no slot is picked.
			if (_tutorialInput) _tutorialSelected = true;
			if (_slot < 0) return;
			ComposeMgr.UnitComposeManager mgr = ComposeMgr.UnitComposeManager.Instance;
			int current = mgr.GetRegist(_slot);
			// The unit is first cleared from every slot that holds it, so it never sits in two
			// slots at once.
			for (int i = 0; i < ComposeMgr.UnitComposeManager.UNIT_MAX; i++)
			{
				if (mgr.GetRegist(i) == data.uniqueId)
				{
					mgr.SetRegist(i, 0);
					mgr.SetUnit(i, 0);
				}
			}
			// This compares against the slot's content from before the clearing, so tapping the
			// unit already in the picked slot leaves that slot empty. A unit in slot 2 tapped with
			// slot 0 picked ends up in slot 0, with slot 2 emptied.
			bool remove = current == data.uniqueId;
			mgr.SetRegist(_slot, remove ? 0 : data.uniqueId);
			mgr.SetUnit(_slot, remove ? 0 : data.unitId);
			_slot = -1;
			Refresh();
		}

		// The tutorial's "pick one unit" step.
		public void StartTutorialUserInput()
		{
			_tutorialInput = true;
			_tutorialSelected = false;
			// Input is enabled here directly; the tutorial's progress is then read through the two
			// methods below.
			SetActive(true);
		}

		public bool IsSelectedTutorialUnit() { return _tutorialSelected; }

		// The tutorial's "pick the leader slot" step: the leader slot is the one being filled.
		public bool IsSelectedTutorialLeader() { return _slot == (int)ComposeMgr.UnitComposeManager.RegistPostType.Leader; }

		protected override void StartFadeOut()
		{
			SetActive(false);
			// The primary deck is set before the platoons are copied into the deck data, and both
			// happen before the frame-out starts.
			UserInfo.Instance.SetPrimaryDeck(ComposeMgr.UnitComposeManager.Instance.currentPlatoonNumber);
			UserInfo.Instance.SetDeckDataFromPlatoons();
			_layoutPlatoon.FrameOut();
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
			return _layoutPlatoon.IsStopAnimation() && _layoutIcon.IsStopAnimation();
		}

		protected override void OnClickReturn()
		{
			if (_layoutIcon.CancelSortDialog()) return;
			// There is no busy flag on this screen: return leaves as soon as the screen is active
			// and in the MAIN phase.
			if (!IsActive() || _systemPhase != SystemPhase.MAIN) return;
			StartFadeOut();
		}

		public override void SetActive(bool isActive)
		{
			_layoutPlatoon.SetActive(isActive);
			_layoutIcon.SetActive(isActive);
			base.SetActive(isActive);
		}
	}
}
