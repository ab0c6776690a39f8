/*
 * Forwards the active pointer's phase and screen position each frame to registered handlers, and
 * converts screen points to grid cells by ray casting onto the Stage layer. Start finds the
 * GameCamera, waits one frame, then attaches a TouchPanelEvent adapter. Update forwards nothing
 * until Start sets initialized.
 */
using Battle;
using game;
using GridInput;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PvP.MapEdit {
	public class TouchManager : BattleBehaviour {
		private const string OBJECT_NAME = "TouchManager";

		private GameCamera   mCamera;
		private MapEditScene mScene;

		private MapEdit.TouchItem.TouchEventAdapter mAdapter;

		public TouchManager() { }

		public delegate void TouchEventMethod( TouchPhase first, Vector2 second );

		private event TouchEventMethod _touchEventMethod;

		public static TouchManager CreateObject( MapEditScene scene ) {
			var temp1 = new GameObject( OBJECT_NAME );
			return temp1.AddComponent<TouchManager>().Initialize( scene );
		}

		/// <summary>
		/// Attaches to the given GameObject, or to a new one named TouchManager when it is null.
		/// </summary>
		public static TouchManager CreateObject( GameObject gameObject, MapEditScene scene ) {
			GameObject temp1;
			if ( gameObject != default(Object) ) {
				temp1 = gameObject;
			}
			else {
				temp1 = new GameObject( OBJECT_NAME );
			}

			var temp2 = temp1;
			return temp2.AddComponent<TouchManager>().Initialize( scene );
		}

		private TouchManager Initialize( MapEditScene scene ) {
			mScene = scene;
			return this;
		}

		private System.Collections.IEnumerator Start() {
			mCamera = GameObject.Find( "GameCamera" ).GetComponent<GameCamera>();
			yield return null;

			mAdapter = gameObject.AddComponent<TouchItem.TouchPanelEvent>();

			initialized = true;
		}

		private void Update() {
			// Events also stop while the scene disables touch or while the adapter reports no
			// active pointer.
			if ( !initialized || !mScene.IsTouchEnabled || !mAdapter.IsActive() ) {
				return;
			}

			if ( _touchEventMethod != null ) {
				_touchEventMethod( mAdapter.first, mAdapter.second );
			}
		}

		public void RegisterTouchEventMethod( TouchEventMethod method ) {
			// Handlers accumulate; ClearTouchEventMethod drops all of them at once.
			_touchEventMethod += method;
		}

		public void ClearTouchEventMethod() {
			_touchEventMethod = null;
		}

		/// <summary>
		/// Casts a ray at depth 500 from pos. On a grid hit, result takes the cell with x from
		/// world x and y from world z, and true is returned; otherwise result stays NO_HIT and
		/// false is returned.
		/// </summary>
		public bool CheckInputGridPosition( Vector2 pos, ref GridManager.GridCellData result ) {
			var isHit = false;
			result = GridManager.GridCellData.NO_HIT;

			var screenPosition = new Vector3( pos.x, pos.y, 500f );
			var hitPosition = Vector3.zero;

			if ( mCamera.GetMainCameraRayHitTest( screenPosition, LayerMask.NameToLayer( "Stage" ), out hitPosition ) ) {
				var gridPosition = Vector3.zero;

				if ( GridManager.Instance.GetWorldToGridMap( hitPosition, out gridPosition ) ) {
					result = new GridManager.GridCellData( (int) gridPosition.x, (int) gridPosition.z );
					isHit = true;
				}
			}

			return isHit;
		}
	}
}
