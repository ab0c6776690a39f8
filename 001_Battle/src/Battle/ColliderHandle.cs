/*
 * Turns this object's box collider into a detector for taps, triggers and collisions, and passes
 * each event to a callback given to Initialize. Start makes sure a kinematic Rigidbody and a
 * BoxCollider exist, disables the collider, and looks up a camera by name. SetupTargetCamera can
 * replace that camera. In each frame with exactly one touch, a tap is cast as a ray against this
 * object's collider, and a hit calls the start callback. Trigger enter and stay go to the hit
 * callback, and collision enter goes to the knock callback.
 */
using UnityEngine;

namespace Battle
{
	public class ColliderHandle : BattleBehaviour
	{
		//! MainCameraの名称
		private const string CameraName = "GameCamera";
		
		public delegate void HitCallback( object obj );

		//! 用途の種類
		[System.Serializable]
		public enum Type:int
		{
			NONE = -1,		//! 無し
			
			HIT,			//! 通常攻撃ヒット判定用コライダー
			KNOCK,			//! 攻撃予兆判定用コライダー
		}
		
		/// <summary>
		/// 現在の用途の種類
		/// </summary>
		public Type type
		{
			get{
				return this._type;
			}
			private set{
				this._type = value; 
			}
		}
		
		/// <summary>
		/// コリジョン復帰.
		/// </summary>
		public BoxCollider boxCollider
		{
			get{
				return this._boxCollider;
			}
		}
		
		/// <summary>
		/// 制御対象のゲームオブジェクト
		/// </summary>
		public GameObject targetGameObject
		{
			get{
				return this._parentGameObject;
			}
		}
		
		/// <summary>
		/// 制御対象のゲームオブジェクトの設定
		/// </summary>
		public void SetParentGameObject( GameObject gameObject )
		{
			this._parentGameObject = gameObject;
		}

		/// <summary>
		/// Any callback may be null, because each one is checked before it is called.
		/// </summary>
		public void Initialize(Type type, HitCallback hitedStartCallback, HitCallback hitedCallback, HitCallback knockCallback )
		{
			this.type = type;
			this._hitedStartCallback = hitedStartCallback;
			this._hitedCallback = hitedCallback;
			this._knockCallback = knockCallback;
		}

		void Start()
		{
			Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
			if (rigidbody == null) {
				rigidbody = gameObject.AddComponent<Rigidbody>();
			}
			// Kinematic keeps physics from moving the object, while the Rigidbody still lets
			// trigger and collision messages reach it.
			rigidbody.isKinematic = true;

			this._boxCollider = gameObject.collider as BoxCollider;
			if( this._boxCollider == null ){
				this._boxCollider = gameObject.AddComponent<BoxCollider>();
			}
			// The collider starts disabled, so no trigger or collision callback fires until it is
			// enabled.
			this._boxCollider.enabled = false;
			
			// ThroughCheckのために高さを補正する
			if( this._boxCollider.size.y <= 0.0f ){
				this._boxCollider.size = new Vector3( this._boxCollider.size.x, 5.0f, this._boxCollider.size.z );
			}

			// If no object has this name, the camera keeps whatever SetupTargetCamera set, and
			// taps are ignored while it is null.
			GameObject cameraObject = GameObject.Find( CameraName );
			if( cameraObject != null ){
				_targetCamera = cameraObject.GetComponent<Camera>();
			}

			this.initialized = true;
		}

		void Update()
		{
			bool isClick = false;
			Vector2 position = Vector2.zero;
			// Frames with zero touches or with several touches are skipped.
			if( brivovio.TBinput.GetTouchCount() != 1 ){
				return ;
			}
			
			isClick = brivovio.TBinput.GetTap(0, ref position); 				//クリックされた瞬間だけ。
			
			if( isClick ){
				this.ConfirmClick( position, this.OnClickEnter );
			}
		}

		/// <summary>
		/// Confirms the click.
		/// </summary>
		/// <param name="screenPosition">Screen position.</param>
		/// <param name="onClickCallback">On click callback.</param>
		private void ConfirmClick( Vector2 screenPosition, System.Action onClickCallback )
		{
			if( this._targetCamera != null ){
				Ray ray = this._targetCamera.ScreenPointToRay( screenPosition );
				
				RaycastHit hit;
				// The ray is tested only against this object's own collider, up to 1000 units.
				if( collider.Raycast( ray, out hit, 1000.0f ) ){
					onClickCallback();
				}
			}
		}
		

		
		/// <summary>
		/// 対象カメラの設定
		/// </summary>
		public void SetupTargetCamera (Camera targetCamera)
		{
			this._targetCamera = targetCamera;
		}
		
		//クリック時
		void OnClickEnter(){
			if( _hitedStartCallback != null ){
				// A tap has no other collider, so null is passed.
				_hitedStartCallback(null);
			}
		}

		void OnTriggerEnter(Collider other)
		{
			if( _hitedCallback != null ){
				_hitedCallback( other );
			}
		}
		
		/// <summary>
		/// This runs every physics step while the overlap lasts, so the hit callback repeats for
		/// the same collider.
		/// </summary>
		void OnTriggerStay(Collider other)
		{
			if( _hitedCallback != null ){
				_hitedCallback( other );
			}
		}

		void OnCollisionEnter(Collision col)
		{
			if( _knockCallback != null ){
				_knockCallback( col );
			}
		}

		//! MainCamera
		private Camera	_targetCamera;
		
		//! クリックされたら呼び出されるコールバック
		[SerializeField]
		private HitCallback	_hitedStartCallback;
		
		//! ヒットしたら呼び出されるコールバック
		[SerializeField]
		private HitCallback	_hitedCallback;
		
		//! 予兆ヒットしたら呼び出されるコールバック
		[SerializeField]
		private HitCallback	_knockCallback;

		//! 現在の種類
		[SerializeField]
		private Type _type = Type.NONE;
	
		//! 当たり判定用コライダー
		[SerializeField]
		private BoxCollider _boxCollider;

		//! 制御対象となるゲームオブジェクト
		[SerializeField]
		private GameObject _parentGameObject;
	}
}
