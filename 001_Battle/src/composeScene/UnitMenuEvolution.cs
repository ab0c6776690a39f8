/*
 * Runs the unit evolution screen. It loads a current-unit panel and an owned-unit icon list,
 * builds icons only for units that have an evolution target, lets the player pick one base unit,
 * and sends an evolution request. Control moves through Phase: SELECT_UNIT, then REQUEST_EVOL
 * (network request), SHOW_EFFECT, SHOW_DETAIL, RETURN_DETAIL, REQUEST_UNIT_LIST (unit list
 * reload), and back to SELECT_UNIT. The selection callback, the evolution button and the request
 * all share _baseUniqueId, where 0 means no base unit is chosen. Most callbacks return early
 * unless IsActive is true, so SetActive(false) blocks input during loads, requests and dialogs.
 */
using UnityEngine;
using System.Collections;

namespace composeScene
{
	public class UnitMenuEvolution : UnitMenuBase
	{
		private Layout.Evolution _layoutNowUnit;
		private Layout.IconSelector _layoutHaveUnitList;
		private Layout.EvolutionEffect _layoutEffect;
		/// <summary>
		/// Unique id of the chosen base unit, or 0 when none is chosen; the deselect, reset and
		/// return paths all set it back to 0.
		/// </summary>
		private int _baseUniqueId;
		private int _baseUnitId;
		/// <summary>
		/// Target unit id looked up from master data when the base is selected, and passed to the
		/// evolution effect together with _baseUnitId.
		/// </summary>
		private int _evolUnitId;
		/// <summary>
		/// Unique id whose detail screen was last opened, so ReturnUnitDetail can refresh that one
		/// icon's new and favorite flags.
		/// </summary>
		private int _returnUniqueId;
		/// <summary>
		/// Data count of the icon list after the last rebuild, passed back into the next
		/// UpdateUnitItemsFromUnitList call.
		/// </summary>
		private int _prevCount;
		/// <summary>
		/// Incremented by GenerateParameter for each icon it builds, reset to 0 before a rebuild,
		/// and then handed to SetEvolutionCount.
		/// </summary>
		private int _prevHaveUnitIconCount;
		
		/// <summary>
		/// Serialized so Unity's inspector can show the current phase.
		/// </summary>
		[SerializeField]
		private Phase _phase = Phase.NONE;
		private NHandleEvolution nHandleEvo;

		
		[System.Serializable]
		private enum Phase
		{
			NONE = -1,
			SELECT_UNIT = 0,
			CONFIRM_COST_OVER,
			REQUEST_EVOL,
			SHOW_EFFECT,
			SHOW_DETAIL,
			RETURN_DETAIL,
			REQUEST_UNIT_LIST,
			TUTORIAL,
		}
		
		/// <summary>
		/// Network handler that posts the base unique id to "main/unit/evolution" and hands the
		/// evolved unit's data to the success callback.
		/// </summary>
		private class NHandleEvolution : NetworkManager.Handler
		{
			private Success _success;
			
			public delegate void Success(UnitDataInfo.UnitClassData data);
			
			public NHandleEvolution(MonoBehaviour owner, int baseUniqueId, Success success, NetworkManager.FailedMethod failed)
			{
				client = CreateClient(owner, baseUniqueId);
				method = ResponceMethod;
				_success = success;
				this.failed = failed;
			}
			
			private WWWClient CreateClient(MonoBehaviour owner, int baseUniqueId)
			{
				WWWClient wwwClient = new WWWClient(owner, "main/unit/evolution");
				RQM_RENLANO_main_unit_evolution request = new RQM_RENLANO_main_unit_evolution();
				request.evolution.setBaseUniqueUnitId(baseUniqueId);
				request.setRequestData(ref wwwClient);
				return wwwClient;
			}
			
			/// <summary>
			/// The success callback runs only when the reply both parses and reports success; the
			/// parsed result is returned in every case.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_unit_evolution result = new REM_RENLANO_main_unit_evolution();
				if (result.Init(response) && result.isProcessSuccess())
				{
					// The reply's units and medals go to the tables first, so the detail shows the evolved unit.
					UserInfo.Instance.StoreUnitMenuReply(result, null);
					_success(result.evolution_unit.getUnit());
				}
				return result;
			}
		}
		
		public override void SetupLayouts()
		{
			_layoutNowUnit = _objectManager.LayoutEvolution;
			_layoutHaveUnitList = _objectManager.LayoutIconSelector;
			_layoutEffect = _objectManager.LayoutEvolutionEffect;
		}
		
		/// <summary>
		/// Loads the panel and the icon list one after another and skips any that are already
		/// loaded. For each, it yields one frame after LoadResource, polls IsLoaded, runs
		/// Initialize, then disables and hides it until fade-in. The effect layout is not loaded
		/// here; RequestEvolution loads it when it is first needed.
		/// </summary>
		protected override IEnumerator Load()
		{
			UnitLayoutBase[] layouts = new UnitLayoutBase[] { 
				_layoutNowUnit, 
				_layoutHaveUnitList,
			};
			
			foreach (UnitLayoutBase layout in layouts)
			{
				if (layout.IsLoaded == true)
				{
					continue;
				}
				
				AttractInput.AttractUserInput.Singleton.Load();
				
				layout.isLoading = true;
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
			this.SetActive(false);
			
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(156));
			
			_layoutNowUnit.SetVisibility(true);
			_layoutNowUnit.SetCallPushButton(PushEvolutionButton);
			_layoutNowUnit.RegisterBaseUnitDetailCallback(ShowBaseUnitDetail);
			_layoutNowUnit.RegisterEvolUnitDetailCallback(ShowEvolUnitDetail);
			_layoutNowUnit.RegisterRemoveBaseUnitCallback(ResetBaseUnit);
			
			_layoutHaveUnitList.SetVisibility(true);
			_layoutHaveUnitList.SetOpenSortDialogHandler(OepnSortDialog);
			_layoutHaveUnitList.SetCloseSortDialogHandler(CloseSortDialog);
			
			// The icon list is filled only after its plate exists.
			while (!_layoutHaveUnitList.hasPlate)
			{
				yield return null;
			}
			_layoutEffect.SetVisibility(false);
			
			// Reset because GenerateParameter counts icons into this field during the rebuild
			// below.
			_prevHaveUnitIconCount = 0;
			
			_layoutHaveUnitList.UpdateUnitItemsFromUnitList(GenerateParameter, _prevCount, false, true);
			_prevCount = _layoutHaveUnitList.GetDataCount();

			yield return null;

			_layoutHaveUnitList.SetSelectedIconCallback(CallbackSelectedActiveIcon);
			_layoutHaveUnitList.SetEvolutionCount(_prevHaveUnitIconCount);
			_layoutHaveUnitList.SetupSortButton();
			
			yield return null;

			_layoutHaveUnitList.SetSortMask(4095);

			// Waits until the GameObject is active before requesting evolution materials and
			// starting the network request.
			while (!gameObject.activeSelf)
			{
				yield return null;
			}
			
			UserInfo.Instance.RequestEvoMaterial();
			StartRequest();
		}
		
		protected override void PostRequest()
		{
			_layoutNowUnit.SetUnitData(_baseUniqueId);
			_layoutHaveUnitList.Reflesh(true);
		}
		
		protected override void StartFadeIn()
		{
			_layoutNowUnit.FrameIn();
			_layoutHaveUnitList.FrameIn();
			
			_systemPhase = SystemPhase.FADE_IN;
		}
		
		protected override void PostFadeIn()
		{
			base.PostFadeIn();
			
			ResetStatus();
			
			// The tutorial branch keeps the screen inactive. Main waits for the tutorial to end
			// before it enables selection.
			if (UserInfo.curTutorial == string.Empty)
			{
				_phase = Phase.TUTORIAL;
				Tutorial.OutGameTutorialSystem.EnableCommonBottun(false);
				this.SetActive(false);
				// When StartTutorial returns false, a tutorial task is started instead.
				if (!Tutorial.OutGameTutorialSystem.instance.StartTutorial(8))
				{
					Tutorial.OutGameTutorialSystem.instance.StartTutorialTask(74);
				}
			}
			else
			{
				_phase = Phase.SELECT_UNIT;
				this.SetActive(true);
			}
			
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}
		
		/// <summary>
		/// Called every frame. Only the three phases below do work here; the other phases are
		/// advanced by callbacks.
		/// </summary>
		protected override void Main()
		{
			switch (_phase)
			{
			// Once the result detail has closed, reloads the unit list from the server. IsInput is
			// set true while the reload runs, and OnClickReturn ignores the back key while it is
			// true.
			case Phase.RETURN_DETAIL:
				UserInfo.Instance.RequestUnitList();
				NetworkManager.instance.StartRequest();
				
				AttractInput.AttractUserInput.Singleton.IsInput = true;
				
				_phase = Phase.REQUEST_UNIT_LIST;
				break;
				
			// Polls until the network request finishes, then shows both layouts again and rebuilds
			// the list with the new unit data.
			case Phase.REQUEST_UNIT_LIST:
				if (!NetworkManager.instance.IsRunning())
				{
					_layoutNowUnit.SetVisibility(true);
					_layoutHaveUnitList.SetVisibility(true);
					
					_prevHaveUnitIconCount = 0;
					_layoutHaveUnitList.UpdateUnitItemsFromUnitList(GenerateParameter, _prevCount, false, false);
					_prevCount = _layoutHaveUnitList.GetDataCount();

					_layoutHaveUnitList.SetEvolutionCount(_prevHaveUnitIconCount);
					_layoutHaveUnitList.SetSelectedIconCallback(CallbackSelectedActiveIcon);
					
					AttractInput.AttractUserInput.Singleton.IsInput = false;
					
					this.SetActive(true);
					
					_phase = Phase.SELECT_UNIT;
				}
				break;
			
			// When the tutorial ends, curTutorial is set to a non-empty value, so PostFadeIn takes
			// the normal branch on later visits.
			case Phase.TUTORIAL:
				if (Tutorial.OutGameTutorialSystem.instance.isRunning == false)
				{
					_phase = Phase.SELECT_UNIT;
					Tutorial.OutGameTutorialSystem.EnableCommonBottun(true);
					this.SetActive(true);
					UserInfo.curTutorial = "TutorialRevoEnd";
					UserInfo.SendTutorialProgress(8);
				}
				break;
			}
		}
		
		protected override void StartFadeOut()
		{
			this.SetActive(false);
			
			_layoutNowUnit.FrameOut();
			_layoutHaveUnitList.FrameOut();
			
			_systemPhase = SystemPhase.FADE_OUT;
		}
		
		protected override void Finish()
		{
			base.Finish();
			
			// The next menu is added only when the screen was not ended through
			// _finishedByPushFutter.
			if (_finishedByPushFutter == false)
			{
				this.gameObject.AddComponent<UnitMenuTop>();
			}
		}
		
		protected override bool IsFinishedFade()
		{
			return _layoutNowUnit.IsStopAnimation() && _layoutHaveUnitList.IsStopAnimation();
		}
		
		#region 親より参照されるメソッド
		/// <summary>
		/// Called when the panel removes its base unit. It clears the list icon's selection, writes
		/// the icon data back, and empties the panel.
		/// </summary>
		private void ResetBaseUnit()
		{
			if (IsActive() == false)
			{
				return;
			}
			
			var master = _layoutHaveUnitList.GetViewData(_baseUniqueId);
			
			_layoutHaveUnitList.SetSelectedElement(master, false);
			_layoutHaveUnitList.SetMasterData(ref master);
			
			_baseUniqueId = 0;
			
			_layoutNowUnit.SetUnitData(0);
		}
		
		private bool ConfirmEvolutionUnit(int uid)
		{
			int id = g_db.UnitParam.get_evolutionUnit(uid);
			return id != 0;
		}
		
		/// <summary>
		/// True only when the level equals the maximum exactly; for example, level 49 with a
		/// maximum of 50 gives false.
		/// </summary>
		private bool IsLimitedUnitLevel(int uniqueId, int unitId)
		{
			int limitLevel = g_db.UnitParam.get_levelMax(unitId);
			int nowLevel = UnitDataInfo.GetDataLevel(uniqueId);

			return nowLevel == limitLevel;
		}
		
		/// <summary>
		/// True when held elixir is at least the amount required; with 500 required, holding 500
		/// gives true and holding 499 gives false.
		/// </summary>
		private bool IsCostOverElixir(int unitId)
		{
			int typeId = g_db.UnitParam.get_evolutionType(unitId);
			int needElixir = g_db.EvolutionType.get_needElixir(typeId);
			int haveElixir = UserInfo.Instance.GetElixir();
			
			return haveElixir >= needElixir;
		}
		
		/// <summary>
		/// Icon builder used by every list rebuild. It returns null for units with no evolution
		/// target. For the others, the icon is active only if the unit is at max level, its
		/// materials suffice and its elixir suffices. Because hasLongTapCallback is set true,
		/// active equals that combined test, type is always PASSIVE, and the counter rises once per
		/// returned icon. The icon is marked selected when it matches _baseUniqueId.
		/// </summary>
		private UnitIcon.DATA GenerateParameter(int uniqueId)
		{
			int unitId = UnitDataInfo.GetDataUnitId(uniqueId);
			if (!ConfirmEvolutionUnit(unitId))
			{
				return null;
			}
			
			UnitIcon.DATA master = UnitIcon.DATA.CreateFromUnitData(uniqueId);
			
			master.hasLongTapCallback = true;
			master.ShowDatailType = CreateUnitDetail;
			
			bool isActive = IsLimitedUnitLevel(uniqueId, master.unitId);
			isActive &= Layout.Evolution.IsOverCostMaterials(master.unitId);
			isActive &= IsCostOverElixir(master.unitId);
			master.active = master.hasLongTapCallback && isActive;
			
			master.IconSelectorType = IconSelectorType.EVOLUTION;
			
			master.type = master.hasLongTapCallback ? IconStatus.PASSIVE : IconStatus.FREE;
			master.IconSelectedType = master.uniqueId == _baseUniqueId ? IconSelectedType.SELECTED : IconSelectedType.NOT_SELECTED;

			if (master.hasLongTapCallback)
			{
				_prevHaveUnitIconCount++;
			}
			
			return master;
		}
		
		/// <summary>
		/// Handles taps on list icons. Taps are ignored while the screen is inactive, during the
		/// tutorial, or on passive elements. Tapping the selected icon clears the base unit.
		/// Tapping another icon first deselects the previous base, so at most one icon is selected,
		/// and then records the new base and evolution target.
		/// </summary>
		private void CallbackSelectedActiveIcon(UnitIcon.DATA master)
		{
			if (this.IsActive() == false)
			{
				return;
			}

			if (_phase == Phase.TUTORIAL)
			{
				return;
			}
			
			if (_layoutHaveUnitList.IsPassiveElement(master))
			{
				return;
			}

			if (_layoutHaveUnitList.IsSelectedElement(master))
			{
				_baseUniqueId = 0;
				
				_layoutNowUnit.SetUnitData(0);
				
				_layoutHaveUnitList.SetSelectedElement(master, false);
				_layoutHaveUnitList.SetMasterData(ref master);
			}
			else
			{
				if (_baseUniqueId != 0)
				{
					UnitIcon.DATA data = _layoutHaveUnitList.GetMasterData(_baseUniqueId);
					
					_layoutHaveUnitList.SetSelectedElement(_baseUniqueId, false);
					
					data.IconSelectedType = IconSelectedType.NOT_SELECTED;
					_layoutHaveUnitList.SetMasterData(ref data);
				}
				
				_baseUniqueId = master.uniqueId;
				_baseUnitId = master.unitId;
				_evolUnitId = g_db.UnitParam.get_evolutionUnit(master.unitId);
				
				_layoutNowUnit.SetUnitData(master.uniqueId);
				
				// The icon's new flag is cleared only when SetupIsNew returns true.
				if (UnitDataInfo.SetupIsNew(master.uniqueId))
				{
					master.isNew = false;
				}
				
				_layoutHaveUnitList.SetSelectedElement(master, true);
				_layoutHaveUnitList.SetMasterData(ref master);
			}
		}
		
		/// <summary>
		/// Acts only in SELECT_UNIT and only when the base icon's active flag is set. The screen is
		/// disabled before the request so that further taps are ignored.
		/// </summary>
		private void PushEvolutionButton()
		{
			if (this.IsActive() == false)
			{
				return;
			}

			if (_phase != Phase.SELECT_UNIT)
			{
				return;
			}
			
			UnitIcon.DATA master = _layoutHaveUnitList.GetMasterData(_baseUniqueId);
			if (master.active == false)
			{
				return;
			}
			
			this.SetActive(false);
			
			RequestEvolution();
		}
		#endregion
		
		#region 進化リクエストとエフェクト再生
		/// <summary>
		/// Starts the evolution request and loads the effect layout at the same time; ShowEffect
		/// waits for that load. The phase moves to REQUEST_EVOL and IsInput is set to block the
		/// back key.
		/// </summary>
		private void RequestEvolution()
		{
			UnitDataInfo.ConfrimAlreadyReadRequest(Failed);
			
			nHandleEvo = new NHandleEvolution(this, _baseUniqueId, Success, Failed);

			NetworkManager.instance.RegisterClient(nHandleEvo);
			NetworkManager.instance.StartRequest();
			
			if (!_layoutEffect.IsLoaded)
			{
				_layoutEffect.LoadResource();
			}
			
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			
			_phase = Phase.REQUEST_EVOL;
		}
		
		private void Success(UnitDataInfo.UnitClassData data)
		{
			StartCoroutine(ShowEffect(data));
		}
		
		private void Failed()
		{
			ErrorDlgManager.instance.SetError(string.Empty, 2, 3);
		}
		
		private IEnumerator ShowEffect(UnitDataInfo.UnitClassData data)
		{
			// Waits until the effect's resources have loaded, then runs Initialize itself if that has
			// not run.
			while (_layoutEffect.IsLoaded == false)
			{
				yield return null;
			}
			
			if (_layoutEffect.IsInitialized == false)
			{
				yield return StartCoroutine(_layoutEffect.Initialize());
			}
			
			// Runs after the effect layout is ready. It hides the selection layouts and starts the
			// effect, which calls ShowDetail when it finishes.
			ComposeMgr.UnitComposeManager.Instance.SetCurrentTouch(data.UniqueUnitId, data.UnitId, 0, false, true);
			
			_layoutNowUnit.SetVisibility(false);
			_layoutHaveUnitList.SetVisibility(false);
			
			_layoutEffect.SetVisibility(true);

			_layoutEffect.StartEffect(_baseUnitId, _evolUnitId, ShowDetail);
			
			HideSystemPanel();
			
			_phase = Phase.SHOW_EFFECT;
		}
		
		/// <summary>
		/// Opens a result detail screen on a new GameObject. That screen calls
		/// ReturnEvolutionResult when it closes.
		/// </summary>
		private void ShowDetail()
		{
			ShowSystemPanel();
			
			_layoutEffect.SetVisibility(false);
			
			GameObject go = new GameObject();
			_unitDetail = go.AddComponent<UnitDetail.UnitDetailMain2>();
			go.name = "UnitDetailMain";
			_unitDetail.SetEndCallReturn(ReturnEvolutionResult);
			
			SetShopButtonActive(true);
			
			_phase = Phase.SHOW_DETAIL;
		}
		
		/// <summary>
		/// Ignored outside SHOW_DETAIL. It clears the base unit before rebuilding the list, so no
		/// icon comes back selected. RETURN_DETAIL then makes Main reload the unit list on the next
		/// frame.
		/// </summary>
		private void ReturnEvolutionResult()
		{
			if (_phase != Phase.SHOW_DETAIL)
			{
				return;
			}
			
			GameObject.Destroy(_unitDetail);
			
			SetupReturenButton();
			
			_baseUniqueId = 0;
			_prevHaveUnitIconCount = 0;
			
			ResetStatus();
			
			_layoutHaveUnitList.UpdateUnitItemsFromUnitList(GenerateParameter, _prevCount, false, true);
			_prevCount = _layoutHaveUnitList.GetDataCount();
			
			_phase = Phase.RETURN_DETAIL;
		}
		#endregion
		
		#region Callback
		/// <summary>
		/// Returns false while the screen is inactive; otherwise it disables the screen while the
		/// sort dialog is open.
		/// </summary>
		private bool OepnSortDialog()
		{
			if (!IsActive())
			{
				return false;
			}

			SetActive(false);

			return true;
		}
		
		/// <summary>
		/// Re-enables the screen and rebuilds the icon list after the sort dialog closes.
		/// </summary>
		private void CloseSortDialog()
		{
			SetActive(true);
			ResetStatus();
			_layoutHaveUnitList.UpdateUnitItemsFromUnitList(GenerateParameter, _prevCount, false, false);
			_prevCount = _layoutHaveUnitList.GetDataCount();
		}
		#endregion
		
		private void ResetStatus()
		{
			_layoutNowUnit.SetUnitData(_baseUniqueId);
		}
		
		private void ShowBaseUnitDetail(int unitId)
		{
			CreateUnitDetail(unitId);
		}
		
		private void ShowEvolUnitDetail(int evolUnitId)
		{
			CreateUnitDetailForDirectory(evolUnitId);
		}
		
		/// <summary>
		/// Blocked during the tutorial and while inactive. On success it records _returnUniqueId
		/// for ReturnUnitDetail.
		/// </summary>
		protected override bool CreateUnitDetail(int uniqueId)
		{
			if (_phase == Phase.TUTORIAL)
			{
				return false;
			}

			if (IsActive() == false)
			{
				return false;
			}
			
			if (base.CreateUnitDetail(uniqueId))
			{
				_layoutHaveUnitList.ResetDetailControl();
				_layoutNowUnit.ResetDetailControl();
				
				_returnUniqueId = uniqueId;
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Same guards as CreateUnitDetail but takes a unit id, and does not record
		/// _returnUniqueId.
		/// </summary>
		protected override bool CreateUnitDetailForDirectory(int unitId)
		{
			if (_phase == Phase.TUTORIAL)
			{
				return false;
			}

			if (IsActive() == false)
			{
				return false;
			}
			
			if (base.CreateUnitDetailForDirectory(unitId))
			{
				_layoutHaveUnitList.ResetDetailControl();
				_layoutNowUnit.ResetDetailControl();
				
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Refreshes the new and favorite flags of the icon whose detail was opened, then rebuilds
		/// the list.
		/// </summary>
		protected override void ReturnUnitDetail()
		{
			base.ReturnUnitDetail();
			
			var data = _layoutHaveUnitList.GetMasterData(_returnUniqueId);
			data.isNew = UnitDataInfo.GetIsNew(_returnUniqueId);
			data.isFavorite = (UnitDataInfo.GetLocked(_returnUniqueId) == true) ? 1 : 0;
			_layoutHaveUnitList.SetMasterData(ref data);
			
			_layoutHaveUnitList.UpdateUnitItemsFromUnitList(GenerateParameter, _prevCount, false, false);
			_prevCount = _layoutHaveUnitList.GetDataCount();
		}
		#region BackKey
		/// <summary>
		/// Back key handling. An open sort dialog is cancelled first. Otherwise the key is ignored
		/// while the screen is inactive, while IsInput is set, or outside SELECT_UNIT; if none of
		/// these hold, it fades out.
		/// </summary>
		protected override void OnClickReturn()
		{
			if (_layoutHaveUnitList != null && _layoutHaveUnitList.CancelSortDialog())
			{
				return;
			}
			
			if (this.IsActive() == false)
			{
				return;
			}
			
			if (AttractInput.AttractUserInput.Singleton.IsInput)
			{
				return;
			}
			
			if (_phase != Phase.SELECT_UNIT)
			{
				return;
			}
			
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			
			StartFadeOut();
		}
		#endregion

		/// <summary>
		/// Propagates to the panel and the icon list before the base class; the effect layout is
		/// not included.
		/// </summary>
		public override void SetActive(bool isActive)
		{
			_layoutNowUnit.SetActive(isActive);
			_layoutHaveUnitList.SetActive(isActive);

			base.SetActive(isActive);
		}
	}
}
