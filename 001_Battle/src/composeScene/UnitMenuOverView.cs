/*
 * Runs the unit overview screen, which shows detail, event and icon-list layouts with every owned
 * unit listed as a passive, unselected icon whose long tap opens its detail. Initialize waits for
 * pending network requests before filling the layouts and offsets the icon plate. After a detail
 * screen closes, RETURN_DETAIL and then REQUEST_UNIT_LIST reload the unit list and rebuild the
 * icons. On exit, Finish resets the plate offset, waits one frame, and then completes, adding
 * UnitMenuTop unless _finishedByPushFutter is set.
 */
using UnityEngine;
using System.Collections;

namespace composeScene
{
	public class UnitMenuOverView : UnitMenuBase
	{
		private UnitLayoutOverView _layoutDetail;
		private Layout.EventUnitView _layoutEvent;
		private Layout.IconSelector _layoutIcon;
		private int _returnUniqueId;
		
		private Phase _phase = Phase.NONE;
		
		private enum Phase
		{
			NONE = -1,
			REQUEST_UNIT_LIST = 0,
			SHOW_OVERVIEW,
			SHOW_DETAIL,
			RETURN_DETAIL,
		}
		
		public override void SetupLayouts()
		{
			_layoutDetail = _objectManager.LayoutOverView;
			_layoutEvent = _objectManager.LayoutEventUnitView;
			_layoutIcon = _objectManager.LayoutIconSelector;
		}
		
		/// <summary>
		/// Loads the three layouts one after another and skips any that are already loaded. For
		/// each, it waits for IsLoaded, runs Initialize, and then hides and disables it until
		/// fade-in.
		/// </summary>
		protected override IEnumerator Load()
		{
			UnitLayoutBase[] layouts = new UnitLayoutBase[] { 
				_layoutDetail, 
				_layoutEvent, 
				_layoutIcon, 
			};
			
			foreach (UnitLayoutBase layout in layouts)
			{
				if (layout.IsLoaded == true)
				{
					continue;
				}
				
				AttractInput.AttractUserInput.Singleton.Load();
				
				layout.LoadResource();
				
				yield return null;
				
				while (layout.IsLoaded == false)
				{
					yield return null;
				}
				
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

			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(158));
			
			// Starts queued requests and waits for them, so the layout setup below runs after the
			// replies arrive.
			NetworkManager.instance.StartRequest();
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			
			_layoutDetail.SetDolocy();
			_layoutEvent.SetupDolocy();
			_layoutDetail.SetTIPsMessage();
			
			_layoutIcon.SetVisibility(true);
			_layoutIcon.SetOpenSortDialogHandler(OepnSortDialog);
			_layoutIcon.SetCloseSortDialogHandler(CloseSortDialog);
			
			while (!_layoutIcon.hasPlate)
			{
				yield return null;
			}
			
			_layoutIcon.UpdateUnitItemsFromUnitList(GenerateParameter, false, false);
			
			yield return null;
			
			// The plate offset is set from the list's count center; updateOffset resets it on
			// exit.
			float ypos = _layoutIcon.GetCountCenterY();
			_layoutIcon.setPlateOffset(ypos);
			_layoutIcon.SetupSortButton();
			
			yield return null;

			_layoutIcon.SetSortMask(4095);
			
			while (!gameObject.activeSelf)
			{
				yield return null;
			}
			
			// Jumps straight to the REQUEST phase, which leads to PostRequest refreshing the list.
			_systemPhase = SystemPhase.REQUEST;
		}
		
		protected override void PostRequest()
		{
			_layoutIcon.Reflesh(true);
		}
		
		protected override void StartFadeIn()
		{
			_layoutDetail.SetVisibility(true);
			_layoutEvent.SetVisibility(true);

			_layoutDetail.FrameIn();
			_layoutEvent.FrameIn();
			
			_layoutIcon.FrameIn();
			
			_systemPhase = SystemPhase.FADE_IN;
		}
		
		protected override void PostFadeIn()
		{
			base.PostFadeIn();
			
			_phase = Phase.SHOW_OVERVIEW;
			SetActive(true);
		}
		
		protected override void Main()
		{
			switch (_phase)
			{
			case Phase.RETURN_DETAIL:
				// Updates the local unit list, then requests it from the server; the next phase
				// waits for that request to finish.
				TBsingletonMonoBehaviour<UserInfo>.Instance.UpdateUnitList();
				TBsingletonMonoBehaviour<UserInfo>.Instance.RequestUnitList();
				NetworkManager.instance.StartRequest();
				
				_phase = Phase.REQUEST_UNIT_LIST;
				break;
				
			case Phase.REQUEST_UNIT_LIST:
				if (!NetworkManager.instance.IsRunning())
                {
                    AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

					_layoutDetail.SetVisibility(true);
					_layoutIcon.SetVisibility(true);
					
					SetActive(true);
					
					_layoutIcon.UpdateUnitItemsFromUnitList(GenerateParameter, false, false);
                    
					_phase = Phase.SHOW_OVERVIEW;
				}
				break;
			}
		}
		
		protected override void StartFadeOut()
		{
			SetActive(false);
			
			_layoutDetail.FrameOut();
			_layoutEvent.FrameOut();
			_layoutIcon.FrameOut();
			
			_systemPhase = SystemPhase.FADE_OUT;
		}
		
		/// <summary>
		/// Completion is deferred to a coroutine so that the plate offset is reset a frame before
		/// the base class finishes.
		/// </summary>
		protected override void Finish()
		{
			StartCoroutine(updateOffset());
		}
		
		protected override bool IsFinishedFade()
		{
			return _layoutDetail.IsStopAnimation() && _layoutEvent.IsStopAnimation() && _layoutIcon.IsStopAnimation();
		}
		
		/// <summary>
		/// Never returns null, so every owned unit gets an icon, always PASSIVE and NOT_SELECTED.
		/// </summary>
		private UnitIcon.DATA GenerateParameter(int uniqueId)
		{
			UnitIcon.DATA master = UnitIcon.DATA.CreateFromUnitData(uniqueId);
			
			master.hasLongTapCallback = true;
			master.ShowDatailType = CreateUnitDetail;
			
			master.IconSelectorType = IconSelectorType.UNIT_OVERVIEW;
			
			master.type = master.hasLongTapCallback ? IconStatus.PASSIVE : IconStatus.FREE;
			master.IconSelectedType = IconSelectedType.NOT_SELECTED;
						
			return master;
		}	
		
		private bool OepnSortDialog()
		{
			if (!IsActive())
			{
				return false;
			}
			
			SetActive(false);
			
			return true;
		}
		
		private void CloseSortDialog()
		{
			SetActive(true);
			_layoutIcon.UpdateUnitItemsFromUnitList(GenerateParameter, false, false);
		}
		
		protected override void ReturnUnitDetail()
		{
			base.ReturnUnitDetail();
			var data = _layoutIcon.GetMasterData(_returnUniqueId);
			data.isNew = UnitDataInfo.GetIsNew(_returnUniqueId);
			data.isFavorite = (UnitDataInfo.GetLocked(_returnUniqueId) == true) ? 1 : 0;
			_layoutIcon.SetMasterData(ref data);
			
			_layoutIcon.UpdateUnitItemsFromUnitList(GenerateParameter, false, false);
		}
		
		/// <summary>
		/// Back key handling. An open sort dialog is cancelled first. Otherwise the key is ignored
		/// while the screen is inactive, while a request runs, while IsInput is set, or outside
		/// SystemPhase.MAIN.
		/// </summary>
		protected override void OnClickReturn()
		{
			if (_layoutIcon != null && _layoutIcon.CancelSortDialog())
			{
				return;
			}
			
			if (!IsActive())
			{
				return;
			}
			
			if (NetworkManager.instance.IsRunning())
			{
				return;
			}

			if (AttractInput.AttractUserInput.Singleton.IsInput)
			{
				return;
			}
			
			if (_systemPhase != SystemPhase.MAIN)
			{
				return;
			}
			
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			
			StartFadeOut();
		}
		
		private IEnumerator updateOffset()
		{
			_layoutIcon.ResetPlateOffset();
			
			yield return null;
			
			base.Finish();
			if (_finishedByPushFutter == false)
			{
				this.gameObject.AddComponent<UnitMenuTop>();
			}
		}
		
		/// <summary>
		/// Propagates to all three layouts before the base class.
		/// </summary>
		public override void SetActive(bool isActive)
		{
			_layoutDetail.SetActive(isActive);
			_layoutEvent.SetActive(isActive);
			_layoutIcon.SetActive(isActive);
			
			base.SetActive(isActive);
		}
	}
}
