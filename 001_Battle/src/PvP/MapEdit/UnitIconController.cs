/*
 * Runs the unit icon strip of the PvP map editor. A Start coroutine builds one button per row of
 * the data manager's same-cost table, plus a hidden drag cursor and a view-type toggle, and only
 * then sets initialized. After RegisterTouchEvent, touches reach IconControlMethod, which moves
 * the scene's shared touchStatus through a panel hit, a button selection, an upward drag and a
 * release. A release over a grid cell hands the chosen unit to ObjectManager, and ResetSelectd
 * then hides or restores its button. Update scrolls the strip each frame from the ButtonPanel's
 * move value, and each grid reposition re-anchors the scroll view one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GridInput;
using Battle;
using DBaccessor;

namespace PvP.MapEdit {
	//==========================================================================
	public class UnitIconController : UIBehaviour
	{
		#region private メンバ変数
		// =========================================================================== //
		private MapEditScene _maneEdit;			// マップエディットシーン
		private ButtonPanel buttonPanel;		// ボタンパネル処理スクリプト
		private UIGrid iconGrid;				// Gridパネル

		private UIScrollView iconScrollView;	// スクロールビュー制御スクリプト
		private UIScrollBar _scrollBar;			// スクロールビューバー
		
		[SerializeField]
		private UnitIconButton[] sameCostIcons;	// 表示中Unitボタン配列
		private UnitIconButton _selectedButton;	// 選択されたボタン

		private ChangeViewTypeButton chanegViewBtn;		// ViewType変更ボタン
		private BoxCollider _boxCollider;		// BoxCollider

		/// <summary>
		/// A single button instance, parented outside the grid, that follows the finger while a
		/// unit is dragged and stays inactive otherwise.
		/// </summary>
		private UnitIconButton iconCursor;		// ドラッグ中アイコン
		private Vector3 moveValue = Vector3.zero;
		private IconViewType viewType = IconViewType.UNIT_TYPE;
		/// <summary>
		/// World-space point where the current button touch began. It is overwritten on every
		/// button touch, and the drag test measures upward movement from it.
		/// </summary>
		private Vector2 touchStartPos = new Vector2(10000.0f, 10000.0f);
		#endregion

		#region プロパティ制御
		// =========================================================================== //
		private DataManager _data			{get{return _maneEdit.dataManager;}}
		private ObjectManager _manObj		{get{return _maneEdit.objectManager;}}
		private GridCellManager _manGridCell{get{return _maneEdit.gridCellManager;}}
		private TouchManager _manTouch		{get{return _maneEdit.touchManager;}}
		#endregion

		#region public static 処理
		// =========================================================================== //
		/////////////////////////////////////////////////////////////////////////////
		public static UnitIconController CreateObject (GameObject parentObj, MapEditScene scene)
		{
			// Expects a child named BottomUI_Set under parentObj. The component is added there and
			// returned once Initialize has stored the scene.
			GameObject obj = BattleBehaviour.SearchObject(parentObj, "BottomUI_Set");
			return obj.AddComponent<UnitIconController>().Initialize(scene);
		}
		/////////////////////////////////////////////////////////////////////////////
		private UnitIconController Initialize(MapEditScene scene)
		{
			_maneEdit = scene;
			// Activating the object lets Unity run Start, which performs all the remaining setup.
			gameObject.SetActive(true);
			return this;
		}
		#endregion
		
		#region Unity標準処理
		// =========================================================================== //
		/////////////////////////////////////////////////////////////////////////////
		private IEnumerator Start()
		{
			// Coroutine start: every step waits for the objects it creates to report
			// initialized before using them. Update and other callers rely on initialized,
			// which is set only at the very end.
			AttachFont(gameObject);
			yield return null;
			
			GameObject obj = BattleBehaviour.SearchObject(gameObject, "Grid");
			iconGrid =obj.GetComponent<UIGrid>();
			
			obj = BattleBehaviour.SearchObject(gameObject, "Scroll Bar");
			_scrollBar = obj.GetComponent<UIScrollBar>();
			
			obj = BattleBehaviour.SearchObject(gameObject, "Scroll View");
			// ButtonPanel is added at runtime to the scroll view and given the scene before use;
			// both Update and the touch handler read it.
			buttonPanel = obj.AddComponent<ButtonPanel>();
			buttonPanel.SetScene(_maneEdit);
			iconScrollView = obj.GetComponent<UIScrollView>();

			//-----------------------------------------------------------
			int dataCount = _data._unitSameCostTable.Count;
			sameCostIcons = new UnitIconButton[dataCount];
			for(int i=0; i<dataCount; i++)
			{
				sameCostIcons[i] = UnitIconButton.CreateObject(iconGrid.gameObject, i);
				while(!sameCostIcons[i].initialized) yield return null;
				sameCostIcons[i].SetupDATA(viewType, new UnitIconButton.DATA(_data._unitSameCostTable[i]));
				// Units already in their initial location start hidden. Because the grid hides
				// inactive children, these buttons take no slot.
				sameCostIcons[i].SetActive(!_data.IsInitialLocated(_data._unitSameCostTable[i].unitParamId));
			}

			GameObject dlgRoot = GameObject.Find("2DUI/dlgPanel");
			// The cursor is created under the dialog panel with index -1 instead of a table row,
			// so it is not laid out with the icons.
			iconCursor = UnitIconButton.CreateObject(dlgRoot, -1);
			while(!iconCursor.initialized) yield return null;
			iconCursor.SetActive(false);

			yield return null;
			//-----------------------------------------//
			//	chanegViewBtn
			chanegViewBtn = ChangeViewTypeButton.CreateObject(gameObject);
			while(!chanegViewBtn.initialized) yield return null;
			chanegViewBtn.SetViewType(viewType);
			//-----------------------------------------//
			yield return null;

			//-----------------------------------------//
			obj = BattleBehaviour.SearchObject(gameObject, "Window01");
			_boxCollider = NGUITools.AddWidgetCollider(obj);
			yield return null;

			//-----------------------------------------//
			//	iconGridの初期設定
			iconGrid.repositionNow = true;
			iconGrid.hideInactive = true;
			// Every later grid reposition runs GridRePositionCallBack, which re-anchors the scroll
			// view a frame later.
			iconGrid.onReposition = GridRePositionCallBack;
			yield return null;
			//-----------------------------------------//
			while(iconGrid.enabled) yield return null;
			
			//-----------------------------------------//
			Reset(Mode.EDIT);
			initialized = true;
		}
		#endregion
		
		public void Reset(Mode _mode)
		{
			// Shows the strip and its scroll input only in EDIT mode. Any other mode deactivates
			// the object, which also stops Update.
			gameObject.SetActive(_mode == Mode.EDIT);
			buttonPanel.SetActive(_mode == Mode.EDIT);
		}

		public void Reset()
		{
			// Brings back every button, including ones hidden after placement, then requests a
			// relayout and clears the selection.
			foreach(UnitIconButton ub in sameCostIcons)
				ub.SetActive(true);

			iconGrid.repositionNow = true;
			buttonPanel.SetActive(true);
			_selectedButton = null;
		}
		
		public void RegisterTouchEvent()
		{
			_manTouch.RegisterTouchEventMethod(buttonPanel.FlickScrllViewMethod);
			_manTouch.RegisterTouchEventMethod(IconControlMethod);
		}
		
		/////////////////////////////////////////////////////////////////////////////
		// Update is called once per frame
		void Update()
		{
			if(!initialized)
				return;
			
			// Clamps scrolling at the ends. At scrollValue 0 or less a positive x move is dropped,
			// and at 1 or more a negative one is dropped; for example, scrollValue 1 with x = -3
			// gives no movement. The y part is always zeroed, so the strip scrolls horizontally
			// only.
			moveValue = buttonPanel.GetMoveValue();
			if(_scrollBar.scrollValue <= 0 &&  moveValue.x > 0)
				moveValue = Vector3.zero;
			else if(_scrollBar.scrollValue >= 1 && moveValue.x < 0)
				moveValue = Vector3.zero;
			
			moveValue = new Vector3(moveValue.x, 0.0f);
			iconScrollView.MoveRelative(moveValue);
		}

		// -----------------------------------------------------------------
		// ボタンタイプを切り替える
		private IconViewType IncrementViewType (IconViewType type)
		{
			// Cycles view types by their integer values 1 through 7, wrapping 7 back to 1; for
			// example, 3 becomes 4 and 7 becomes 1. A value of 0 steps to 1 and is never returned.
			int index = (int)type;
			index++;
			if(index >= 8)
				index = 1;

			return (IconViewType)index;
		}
		/// <summary>
		/// Builds the placement data for grid cell (posx, posy) from the selected button, or else
		/// from the visible cursor. With neither, prop becomes DATA.NONE and the result is false.
		/// The selected button stays set while dragging, so it takes priority over the cursor.
		/// </summary>
		public bool IsSelectdButton(int posx, int posy, ref ObjectBase.DATA prop)
		{
			if(_selectedButton != null){
				prop = _selectedButton.ExportObjectData(posx, posy);
				return true;
			}
			if(iconCursor != null && iconCursor.IsActive()){
				prop = iconCursor.ExportObjectData(posx, posy);
				return true;
			}

			prop = ObjectBase.DATA.NONE;
			return false;
		}
		public bool IsRegisteredUniqueId(int uid)
		{
			// Returns false until Start has filled sameCostIcons.
			if(sameCostIcons != null){
				for(int i=0; i<sameCostIcons.Length; i++){
					if(sameCostIcons[i].IsEquealUniqueId(uid))
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// flg tells whether placement succeeded. On true the selected button stays hidden and the
		/// grid is relaid to close its gap; on false the button is shown again. Either way the
		/// cursor is hidden, scrolling is re-enabled and the selection is cleared.
		/// </summary>
		public void ResetSelectd(bool flg)
		{
			if(_selectedButton != null) {
				_selectedButton.SetActive(!flg);
				_selectedButton.SetSelectedButton(false);
			}
			if(iconCursor != null)
				iconCursor.SetActive(false);

			if(flg) iconGrid.repositionNow = true;
			buttonPanel.SetActive(true);
			_selectedButton = null;
		}
		
		// --------------------------------
		// アイコンコントロール処理
		private void IconControlMethod(TouchPhase phase, Vector2 vec)
		{
			if(_maneEdit.IsLoaded) return;
			if(!gameObject.activeSelf) return;
			
			// touchStatus steps one state per call. WAIT returns to NONE, while UNIT_ICON_CHANGE
			// and IN_RANGE drop to WAIT. So after a view change, or after a panel hit whose phase
			// was not Began, two more calls pass before the panel hit test runs again.
			if(_maneEdit.touchStatus == TouchStatus.WAIT_UNIT_ICON_CONTROL)
				_maneEdit.touchStatus = TouchStatus.NONE;
			if(_maneEdit.touchStatus == TouchStatus.UNIT_ICON_CHANGE || _maneEdit.touchStatus == TouchStatus.IN_RANGE_UNIT_ICON_PANEL)
				_maneEdit.touchStatus = TouchStatus.WAIT_UNIT_ICON_CONTROL;

			//　アイコンパネルタッチ判定
			if(_maneEdit.touchStatus == TouchStatus.NONE && _boxCollider != null)
				if(ConfirmHit("GUI", _boxCollider, vec))
					_maneEdit.touchStatus = TouchStatus.IN_RANGE_UNIT_ICON_PANEL;
			
			// タッチされているパネルを選択
			if(_maneEdit.touchStatus == TouchStatus.IN_RANGE_UNIT_ICON_PANEL && phase == TouchPhase.Began){
				UnitIconButton button = GetTouchedButton(vec);

				// ・ボタンの交換(1),2,3のタッチ判定処理
				if(chanegViewBtn.ConfirmHit(vec)){
					viewType = IncrementViewType(viewType);
					foreach(UnitIconButton btn in sameCostIcons)
						btn.SetViewType(viewType);
					
					chanegViewBtn.SetViewType(viewType);
					_maneEdit.touchStatus = TouchStatus.UNIT_ICON_CHANGE;
				}

				// ・選択ボタンの切り替え
				else if(button != null){
					if(_selectedButton != null && _selectedButton != button){
						_selectedButton.SetSelectedButton(false);
						_selectedButton = null;
					}
					_selectedButton = button;
					touchStartPos = CalculateWorldPosition(vec);
					_maneEdit.touchStatus = TouchStatus.UNIT_ICON_CONTROL;
				}

				// Any Began touch in the panel that is not on the toggle enters UNIT_ICON_CONTROL,
				// even when no icon was hit, so the following Moved and Ended phases go to the
				// drag branch below.
				if(_maneEdit.touchStatus != TouchStatus.UNIT_ICON_CHANGE)
					_maneEdit.touchStatus = TouchStatus.UNIT_ICON_CONTROL;
			}
			
			// ・ドラッグ処理
			else if(_maneEdit.touchStatus == TouchStatus.UNIT_ICON_CONTROL){
				if(!iconCursor.IsActive()){
					// タッチ中に指を移動
					if(phase == TouchPhase.Moved){
						Vector2 moveVec = CalculateWorldPosition(vec);
						if(_selectedButton != null){
							Vector2 distance = moveVec - touchStartPos;
							// A drag starts only once the finger rises more than 0.2 world units
							// above where it began; for example, moving from y 0.10 to y 0.35
							// gives 0.25. Sideways motion alone starts no drag. When a drag
							// starts, the button is hidden, the cursor takes its data, the move
							// range is shown and scrolling is turned off.
							if(distance.y > 0.2f){
								UnitIconButton.DATA uiData = UnitIconButton.DATA.zero;
								_selectedButton.GetData(ref uiData);
								_selectedButton.SetActive(false);
								CreateCursor(ref uiData, moveVec);
								_manGridCell.ShowMoveRange();
								buttonPanel.SetActive(false);
							}
						}
					}
					
					// ボタンを離した
					else if(phase == TouchPhase.Ended){
						UnitIconButton button = GetTouchedButton(vec);
						if(_selectedButton != null){
							bool selected = _selectedButton.IsSelected();
							// Releasing on the same button toggles it. An unselected button
							// becomes selected and shows the move range, while an already selected
							// one, or a release elsewhere, clears the range and the selection.
							if(button != null && _selectedButton == button && !selected){
								_selectedButton.SetSelectedButton(true);
								_manGridCell.ShowMoveRange();
							}else{
								_manGridCell.Reset();
								_selectedButton.SetSelectedButton(false);
								_selectedButton = null;
							}
						}
						_maneEdit.touchStatus = TouchStatus.WAIT_UNIT_ICON_CONTROL;
					}
				}
				else{
					DragIconMethod(phase, vec);
				}
			}
		}
		
		private void CreateCursor(ref UnitIconButton.DATA uiData, Vector2 vec)
		{
			// Copies the held button's data into the cursor with the current view type, so the
			// dragged icon matches the button it stands in for.
			iconCursor.SetupDATA(viewType, uiData);
			iconCursor.SetPosition(vec);
			iconCursor.SetActive(true);
		}
		
		private void DragIconMethod(TouchPhase phase, Vector2 vec)
		{
			if(phase == TouchPhase.Moved){
				Vector2 worldPos = CalculateWorldPosition(vec);
				iconCursor.SetPosition(worldPos);
			}
			else if(phase == TouchPhase.Ended){
				// 配置決定
				var gcd = GridManager.GridCellData.NONE;
				bool flg = false;
				// Placement runs only when the release point maps to a grid cell and a selection
				// or the cursor supplies the unit. Units whose category label is 15 go to
				// SetupBarrier with the uid; all others go to CreateUnitObject. flg stays false on
				// any miss, so ResetSelectd shows the button again.
				if(_manTouch.CheckInputGridPosition(vec, ref gcd)){
					// 配置アイコンの取得
					ObjectBase.DATA prop = ObjectBase.DATA.NONE;
					if(IsSelectdButton(gcd.x, gcd.y, ref prop)){
						int category = g_db.UnitParam.get_unitCategoryLabel(prop.huid);
						if(category != 15)
							flg |= _manObj.CreateUnitObject(gcd, ref prop);
						else 
							flg |= _manObj.SetupBarrier(gcd, prop.uid);
					}
				}

				ResetSelectd(flg);
				_maneEdit.touchStatus = TouchStatus.NONE;
			}
		}

		// -----------------------------------------------------------------
		// UnitIconButton制御
		public void RemoveButton(int unitID)
		{
			// Hides the button whose uniqueId matches and ignores an unknown id. RepairButton
			// reverses this and requests a relayout so the button regains a slot.
			UnitIconButton button = GetButton(unitID);
			if(button != null){
				button.SetActive(false);
			}
		}
		
		public void RepairButton(int unitID)
		{
			UnitIconButton button = GetButton(unitID);
			if(button != null){
				button.SetActive(true);
				button.SetViewType(viewType);
				iconGrid.repositionNow = true;
			}
		}
		
		// -----------------------------------------------------------------
		private UnitIconButton GetButton(int uniqueId)
		{
			// Returns the first button whose uniqueId matches, or null. Each button's data is read
			// into one reused struct for the comparison.
			UnitIconButton.DATA prop = UnitIconButton.DATA.zero;
			foreach(UnitIconButton button in sameCostIcons){
				button.GetData(ref prop);
				if(prop.uniqueId == uniqueId)
					return button;
			}
			return null;
		}
		
		private UnitIconButton GetTouchedButton(Vector2 vec)
		{
			// The first button whose hit test passes is returned; null means the touch hit no
			// icon.
			foreach(UnitIconButton ub in sameCostIcons){
				if(ub.ConfirmHit(vec))
					return ub;
			}
			return null;
		}
		
		// -------------------------------------------------------------//
		// 変換処理
		private Vector2 CalculateWorldPosition (Vector2 mousePosition)
		{
			// Converts a screen point to world space through the camera that draws the GUI layer.
			// The Vector2 input gets z 0 and the z of the result is dropped, so positions compare
			// in the icon plane.
			Camera cam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUI"));
			return cam.ScreenToWorldPoint(mousePosition);
		}
		
		// -------------------------------------------------------------//
		// イベントハンドラ
		private void GridRePositionCallBack ()
		{
			StartCoroutine(GridRePositionCoroutine());
		}
		
		/// <summary>
		/// Runs after each grid reposition, and the one-frame wait defers the reset until after the
		/// reposition call has returned. When the view can scroll horizontally, the current scroll
		/// bar fraction becomes the reset position, so ResetPosition keeps the strip where it was
		/// instead of jumping to the start; otherwise it resets to (0, 0).
		/// </summary>
		private IEnumerator GridRePositionCoroutine()
		{
			// 1frame待って
			yield return null;
			// viewの先頭位置を再計算
			if (iconScrollView.canMoveHorizontally)
				iconScrollView.relativePositionOnReset = new Vector2(_scrollBar.scrollValue, 0);
			else
				iconScrollView.relativePositionOnReset = new Vector2(0, 0);
			iconScrollView.ResetPosition();
		}
	}
}

/// <summary>
/// Adds nothing to UnitIconController; it only gives the same behaviour a top-level internal type
/// name.
/// </summary>
internal class PvPMapEditUnitIconController : PvP.MapEdit.UnitIconController
{
}
