/*
 * Places and removes map-edit objects on the grid. Each request looks up the cell's grid data and
 * current occupant, asks the scene's DataManager whether the action is allowed, and then either
 * applies it or opens an error dialog behind a fade. Units are built through AddUnitObject and
 * loaded asynchronously before their cell data is recorded in the GridCellManager. Barriers are
 * attached to an existing object by storing an id on it. Every helper reaches the scene through
 * mScene, so Initialize must run before any other call; CreateObject does this.
 */
using System.Collections;
using Battle;
using static unit.GridMove;

namespace PvP.MapEdit {
	public class ObjectManager : ObjectList {
		/// <summary>
		/// Result codes returned by DataManager's confirm checks. Only RESULT_OK is zero, and any
		/// code not listed in a switch below gives false with no dialog.
		/// </summary>
		private const int RESULT_OK                        = 0;
		private const int RESULT_NG_COST                   = 4353;
		private const int RESULT_NG_NO_EMPTY_POOL          = 4354;
		private const int RESULT_NG_UNIT_COUNT             = 4355;
		private const int RESULT_NG_UNIT_COUNT_OF_RARITY   = 4356;
		private const int RESULT_NG_BARRIER_NO_EMPTY_POOL  = 4609;
		private const int RESULT_NG_BARRIER_MAX_COUNT      = 4610;
		private const int RESULT_NG_BARRIER_INVALID_PARAM  = 4611;

		private MapEditScene mScene;
		public ObjectManager() { }

		/// <summary>
		/// Creates a GameObject named UnitList parented under the scene's object, adds this
		/// component and binds it to the scene in one chain.
		/// </summary>
		public static ObjectManager CreateObject( MapEditScene scene ) {
			return new UnityEngine.GameObject("UnitList") {
				transform = { parent = scene.gameObject.transform }
			}.AddComponent<ObjectManager>().Initialize( scene );
		}

		private DataManager dataManager {
			get { return mScene.dataManager; }
		}

		private GridCellManager gridCellManager {
			get { return mScene.gridCellManager; }
		}

		private UnitIconController iconController {
			get { return mScene.unitIconController; }
		}

		private ObjectManager Initialize( MapEditScene scene ) {
			mScene = scene;
			return this;
		}

		protected override IEnumerator Start() {
			yield return StartCoroutine( base.Start() );
		}

		/// <summary>
		/// Removes CPU-team objects whose uniqueId the icon controller has registered; null entries
		/// and unregistered objects are left in place.
		/// </summary>
		public void Reset() {
			var units = SearchObjects<ObjectBase>( Infomation.TeamID.CPU, false, false, false );

			for ( var i = 0; i < units.Length; i++ ) {
				if ( units[i] != null && iconController.IsRegisteredUniqueId( units[i].uniqueId ) ) {
					RemoveObject( units[i] );
				}
			}
		}

		/// <summary>
		/// Returns true only on RESULT_OK. data is passed by ref through ConfirmCanRegister and
		/// AddUnitObject, so the caller sees any changes they make, such as isColdSleep being
		/// cleared.
		/// </summary>
		public bool CreateUnitObject( GridInput.GridManager.GridCellData gridCellData, ref ObjectBase.DATA data ) {
			gridCellManager.HideMoveRange();

			var type = gridCellManager.GetGridData( gridCellData.x, gridCellData.y );
			var target = GetObject( gridCellData.ToVector3() );

			var result = dataManager.ConfirmCanRegister( target, type, ref data );

			DialogBase dialog = null;

			switch ( result ) {
				case RESULT_NG_UNIT_COUNT:
					dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 449 );
					break;

				case RESULT_NG_COST:
					dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 447 );
					break;

				case RESULT_NG_UNIT_COUNT_OF_RARITY:
					dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 450 );
					break;

				case RESULT_NG_NO_EMPTY_POOL:
					dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 448 );
					break;

				case RESULT_OK:
					target = AddUnitObject( ref data );
					// The cell data is recorded in the loader's completion callback, so the grid
					// only learns of the unit once loading finishes, not when this method returns.
					ObjectLoader.CreateLoader( gameObject, target, () => { gridCellManager.AddObjectData( target ); } );
					break;
			}

			// The fade is shown with the dialog; a click closes the dialog and its close callback
			// hides the fade again.
			if ( dialog != null ) {
				mScene.ShowDialogFade();
				dialog.SetClickCallback( ( sender, action ) => { dialog.Close(); } );
				dialog.RegisterCloseCallback( () => { mScene.HideDialogFade(); } );
			}

			return result == RESULT_OK;
		}

		/// <summary>
		/// Attaches a barrier to whatever object occupies the given cell; all three barrier
		/// failures open the same error dialog.
		/// </summary>
		public bool SetupBarrier( GridInput.GridManager.GridCellData gridCellData, int unique ) {
			gridCellManager.HideMoveRange();

			var type = gridCellManager.GetGridData( gridCellData.x, gridCellData.y );
			var target = GetObject( gridCellData.ToVector3() );

			var result = dataManager.ConfirmCanSetupBarrier( target, type );

			DialogBase dialog = null;

			switch ( result ) {
				case RESULT_NG_BARRIER_NO_EMPTY_POOL:
					dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 448 );
					break;

				case RESULT_NG_BARRIER_INVALID_PARAM:
					dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 448 );
					break;

				case RESULT_NG_BARRIER_MAX_COUNT:
					dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 448 );
					break;

				case RESULT_OK:
					// unique is stored on the target; RemoveUnitObject later reads it back through
					// GetBarrierDurability as an id and treats zero as no barrier.
					target.SetBarrierDurability( unique );
					dataManager.RegisterUnitDataToMap( target );
					break;
			}

			if ( dialog != null ) {
				mScene.ShowDialogFade();
				dialog.SetClickCallback( ( sender, action ) => { dialog.Close(); } );
				dialog.RegisterCloseCallback( () => { mScene.HideDialogFade(); } );
			}

			return result == RESULT_OK;
		}

		/// <summary>
		/// Same check as the cell overload, but the cell comes from the target's next grid
		/// position. showDialog false silences the errors while a successful result is still
		/// applied.
		/// </summary>
		public bool SetupBarrier( ObjectBase target, int unique, bool showDialog = true ) {
			gridCellManager.HideMoveRange();

			var gridCellData = GridInput.GridManager.GridCellData.FromVector3( target.GetNextGridPosition() );
			var type = gridCellManager.GetGridData( gridCellData.x, gridCellData.y );
			var result = dataManager.ConfirmCanSetupBarrier( target, type );

			if ( showDialog ) {
				DialogBase dialog = null;

				switch ( result ) {
					case RESULT_NG_BARRIER_NO_EMPTY_POOL:
						dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 448 );
						break;

					case RESULT_NG_BARRIER_INVALID_PARAM:
						dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 448 );
						break;

					case RESULT_NG_BARRIER_MAX_COUNT:
						dialog = mScene.OpenErrorDialog( DialogType.COMMON_SINGLE, 448 );
						break;

					case RESULT_OK:
						break;
				}

				if ( dialog != null ) {
					mScene.ShowDialogFade();
					dialog.SetClickCallback( ( sender, action ) => { dialog.Close(); } );
					dialog.SetCloseCallback( () => { mScene.HideDialogFade(); } );
				}
			}

			if ( result == RESULT_OK ) {
				target.SetBarrierDurability( unique );
				dataManager.RegisterUnitDataToMap( target );
				return true;
			}

			return false;
		}

		public ObjectBase AddUnitObject( ref ObjectBase.DATA data ) {
			// Written through the ref, so the caller's data also ends with isColdSleep false.
			data.isColdSleep = false;

			var target = CreateUnitObject( data );

			// The registered count rises only when registration succeeds and kind is 1;
			// RemoveUnitObject lowers it under the same condition, which keeps the two in step.
			if ( dataManager.RegisterUnitDataToMap( target ) && target.kind == 1 ) {
				dataManager.AddRegisterdCount();
			}

			mScene.UpdateInfomation();

			return target;
		}

		/// <summary>
		/// Does nothing when unique is unknown. Otherwise it restores the icon buttons, unregisters
		/// the data, drops the grid data, removes the object, resets the grid and refreshes the
		/// scene's information.
		/// </summary>
		public void RemoveUnitObject( int unique ) {
			var target = GetObject( unique );

			if ( target != null ) {
				iconController.RepairButton( unique );

				// A nonzero value is the id stored by SetBarrierDurability; that barrier's button
				// and unit data are released together with the unit.
				var id = target.GetBarrierDurability();

				if ( id != 0 ) {
					iconController.RepairButton( id );
					dataManager.RemoveUnitData( id );
				}

				if ( dataManager.RemoveUnitDataFromMap( target ) && target.kind == 1 ) {
					dataManager.SubtractRegisterdCount();
				}

				gridCellManager.RemoveObjectData( target );

				RemoveObject( target );
				gridCellManager.Reset();
				mScene.UpdateInfomation();
			}
		}

		public bool IsCreatedUnitObject( int unique ) {
			return GetObject( unique ) != null;
		}
	}
}
