using UnityEngine;

namespace Battle
{
	/// <summary>
	/// Motion controller.
	/// </summary>
	public class MotionController : MonoBehaviour
	{
		/// <summary>
		/// モーション再生用のAnimator.
		/// </summary>
		[SerializeField]
		protected Animator _animator;

		/// <summary>
		/// モーション再生用データ.
		/// </summary>
		[SerializeField]
		protected MOTION_EVENT_DATA[]	_motionEventData;
		
		/// <summary>
		/// 現在再生中のモーション.
		/// </summary>
		protected MOTION_EVENT_DATA.STATE _playingState;

		/// <summary>
		/// 対応する方向インデックス.
		/// </summary>
		[SerializeField]
		protected int _direction = (int)SIDE_VALUE.NONE;
		
		/// <summary>
		/// モデルの名称.
		/// </summary>
		private string _modelName = string.Empty;
		
		/// <summary>
		/// 音声制御用コンポーネント.
		/// </summary>
		private Common.BuildInEventManager _buildInEventManager = null;
		


		protected MOTION_EVENT_DATA _playingEventData = MOTION_EVENT_DATA.NullData;
		

		/// <summary>
		/// コンポーネントの作成.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="gameObject">Game object.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static MotionController CreateComponent<T>(ModelObject owner, GameObject gameObject) where T : MotionController
		{
			// No individual means no character id, so no controller is created and the caller
			// receives null.
			if (owner.ownerObject == null)
			{
				return null;
			}

			int unitAnimationControllerLabel = g_db.UnitCategory.get_unitAnimationControllerLabel (owner.ownerObject.unitCategory);
			// A label of 0 means the character has no animation controller; the component is not
			// added.
			if (unitAnimationControllerLabel == 0)
			{
				return null;
			}

			T ret = (T)gameObject.AddComponent<T> ();
			ret.Initialize (owner.name, owner.ownerObject.unitCategory, owner.ownerObject.mainWeaponId, gameObject);
			return ret;
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="modelName">Model name.</param>
		/// <param name="charId">Char identifier.</param>
		/// <param name="styleId">Style identifier.</param>
		/// <param name="gameObject">Game object.</param>
		protected virtual void Initialize(string modelName, int charId, int styleId, GameObject gameObject )
		{
			_modelName = modelName;

			int unitAnimationControllerLabel = g_db.UnitCategory.get_unitAnimationControllerLabel (charId);
			// With a zero label the Animator and motion data stay as serialized, but the sound
			// component is still added.
			if (unitAnimationControllerLabel != 0)
			{
				_animator = gameObject.GetComponent<Animator> ();
				Object obj = BattleLoad.BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel (unitAnimationControllerLabel);
				_animator.runtimeAnimatorController = obj as RuntimeAnimatorController;

				_motionEventData = UnitMotionDatabase.Self.GetMotionEventData (charId, styleId);
			}

			_buildInEventManager = gameObject.AddComponent<Common.BuildInEventManager> ();
		}
		
		/// <summary>
		/// アニメーションを再生する
		/// </summary>
		/// <param name="animationEventType">Animation event type.</param>
		/// <param name="direction">Direction.</param>
		/// <param name="forcePlay">If set to <c>true</c> force play.</param>
		public virtual bool PlayAnimation( int animationEventType, int direction, bool forcePlay = false )
		{
			MOTION_EVENT_DATA eventData = GetMotionEventData( animationEventType );
			if( _animator != null && eventData.isValid ){
				int motionTypeDirection = direction;
				// Falls back to the current direction, then to the first non-empty state among
				// indices 0..3; motionTypeDirection receives the direction actually used.
				MOTION_EVENT_DATA.STATE playState = GetMotionState( ref eventData, direction, this._direction ,out motionTypeDirection);

				// Requesting the state already playing is a no-op unless forcePlay is set, so
				// repeated calls each frame do not restart the motion.
				if( forcePlay == false && _playingState != null && _playingState.IsEqual( playState ) ){
					return false;
				}

				// Re-enables the Animator, since StopAnimation only disables it and a disabled
				// Animator would ignore the play request.
				this._animator.enabled = true;
				
				// A non-zero transition blends from the current pose over
				// normalizedTransitionTime; zero switches instantly.
				if( playState.crossFade != 0 ){
					this._animator.CrossFade(
									playState.name, 
									playState.transitionDuration, 
									eventData.layer, 
									eventData.transitionDuration );
				} else {
					this._animator.Play(
									playState.name, 			// 再生するステート名称
									eventData.layer,				// 再生するレイヤー番号
									eventData.transitionDuration		// 再生開始のタイミング(0=start - 1=end)
									);
				}
				_playingEventData = eventData;
				_playingState = playState;
				// The resolved direction, not the requested one, becomes the current direction and
				// seeds the next fallback.
				_direction = motionTypeDirection;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// アニメーションを再開する
		/// </summary>
		public void ActiveAnimation()
		{
			if( this._animator != null ){
				this._animator.enabled = true;
			}
		}
		
		/// <summary>
		/// アニメーションを止める
		/// </summary>
		public virtual void StopAnimation()
		{
			// Assumes an Animator is assigned; unlike ActiveAnimation there is no null check.
			this._animator.enabled = false;
		}
		
		public bool IsStopedAnimation()
		{
			return !this._animator.enabled;
		}

		/// <summary>
		/// このステートのフル名称をMecanimStateに準拠した形式にして返す
		/// </summary>
		/// <param name="animator">Animator.</param>
		/// <param name="name">Name.</param>
		private string ConvertStateName(Animator animator, string name)
		{
			string format = "{0}.{1}";
			string baseLayerName;
			if( _animator != null ){
				baseLayerName = this._animator.name;
			} else {
				baseLayerName = string.Empty;
			}
			return string.Format( format, baseLayerName, name );
		}

		/// <summary>
		/// モーション状態設定.
		/// </summary>
		/// <param name="animationEvent">Animation event.</param>
		/// <param name="direction">設定希望の向き</param>
		/// <param name="playDir">現在の向き</param>
		/// <param name="playDir_out">実際に設定された向き</param>
		private MOTION_EVENT_DATA.STATE GetMotionState( ref MOTION_EVENT_DATA animationEvent, int direction, int playDir ,out int playDir_out)
		{
			// NONE is no index into call_state; it starts from an empty state and takes the fallbacks.
			MOTION_EVENT_DATA.STATE state = direction == (int)SIDE_VALUE.NONE ? MOTION_EVENT_DATA.STATE.NullData : animationEvent.call_state[ direction ];
			int retDir = direction;
			// 希望の方向が無い場合は現在の方向を選ぶ
			if( IsUsefulMotionState( ref animationEvent, retDir ) == false ){
				if( IsUsefulMotionState( ref animationEvent, playDir ) ){
					state = animationEvent.call_state[playDir];
					retDir = playDir;
				} else {
					// それも無い場合は空じゃないステートを選ぶ
					for( int i = 0;i < 4;i++ ){
						if( animationEvent.call_state[ i ].name != string.Empty ){
							state = animationEvent.call_state[ i ];
							retDir = i;
							Debug.Log( "choise motion state : " + state.name );
							break;
						}
					}
				}
			}
			playDir_out = retDir;
			return state;
		}
		
		/// <summary>
		/// モーション状態が利用可能かどうか
		/// </summary>
		/// <param name="animationEvent">Animation event.</param>
		/// <param name="direction">Direction.</param>
		private bool IsUsefulMotionState( ref MOTION_EVENT_DATA animationEvent, int direction )
		{
			// NONE is rejected before indexing, since it would be out of range as an array index.
			if( !animationEvent.isValid || 
			    direction == (int)SIDE_VALUE.NONE ){
				return false;
			}
			return animationEvent.call_state[ direction ].name != string.Empty;
		}

		/// <summary>
		/// アニメーション再生中か
		/// </summary>
		public virtual bool IsPlayingAnimation()
		{
			return this._playingEventData.isValid && 
			       this._animator != null &&
			       this._animator.enabled;
		}
		
		/// <summary>
		/// 指定モーション再生中か.
		/// </summary>
		public virtual bool IsPlayingAnimation( int animationEventType )
		{
			MOTION_EVENT_DATA eventData = GetMotionEventData( animationEventType );
			if( this._animator == null || 
			    !eventData.isValid ||
			    this._direction == (int)SIDE_VALUE.NONE ){
				return false;
			}
			// Checks the state for the last resolved direction, so a motion played with a fallback
			// direction still matches.
			MOTION_EVENT_DATA.STATE state = eventData.call_state[ this._direction ];
			string name = state.name;
			return this._animator.GetCurrentAnimatorStateInfo( eventData.layer ).IsName( name );
		}

		/// <summary>
		/// モーション再生が終了しているか
		/// </summary>
		public bool IsFinishedAnimation( int animationEventType )
		{
			if (this._animator == null) {
				return true;
			}
			MOTION_EVENT_DATA eventData = GetMotionEventData( animationEventType );
			if( !eventData.isValid ){
				return false;
			}
			// Before any motion has played none of its states is current, which counts as finished.
			if( this._direction == (int)SIDE_VALUE.NONE ){
				return true;
			}
			MOTION_EVENT_DATA.STATE state = eventData.call_state[ this._direction ];
			string name = state.name;
			AnimatorStateInfo info = this._animator.GetCurrentAnimatorStateInfo( eventData.layer );
			// If another state is current on that layer, the requested motion counts as finished.
			if( !info.IsName( name ) ){
				return true;
			}
			// normalizedTime reaches 1 at the end of the first loop and keeps rising for looping
			// states.
			return info.normalizedTime >= 1;
		}

		/// <summary>
		/// アニメーションデータを取得する
		/// </summary>
		protected MOTION_EVENT_DATA GetMotionEventData( int animationType )
		{
			if (_motionEventData != null) {
				foreach (MOTION_EVENT_DATA md in _motionEventData) {
			
					if (md.category == animationType) {
						return md;
					}
				}
			}

			// Unknown motion types yield Empty, whose loaded flag callers check before use.
			return MOTION_EVENT_DATA.NullData;
		}

		/// <summary>
		/// Gets the event data array.
		/// </summary>
		/// <returns>The event data array.</returns>
		public MOTION_EVENT_DATA[] GetEventDataArray()
		{
			return _motionEventData;
		}
		
		/// <summary>
		/// Gets the event data.
		/// </summary>
		/// <returns>The event data.</returns>
		/// <param name="index">Index.</param>
		public MOTION_EVENT_DATA GetEventData( int index )
		{
			return _motionEventData[ index ];
		}

		/// <summary>
		/// 音声制御用コンポーネントの設定
		/// </summary>
		public void SetupBulidInAudioControl(bool enable)
		{
			// Requires Initialize to have run, since the sound component is created there.
			this._buildInEventManager.IsEnable = enable;			
		}
		
		/// <summary>
		/// アニメーション由来の音声再生を止める
		/// </summary>
		public void StopBuildInAllSound()
		{
			this._buildInEventManager.StopAllSound();
		}
	}
}
