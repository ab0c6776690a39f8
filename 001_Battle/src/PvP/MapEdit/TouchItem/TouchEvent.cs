/*
 * Reads the primary pointer each frame and exposes it as a touch phase (first) and a screen
 * position (second) behind one abstract adapter. The mouse version turns left-button state into
 * touch phases, and the touch-screen version reads the first touch.
 */
using Battle;
using UnityEngine;

namespace PvP.MapEdit.TouchItem {
	abstract class TouchEventAdapter : BattleBehaviour {
		protected abstract void Update();
		public abstract bool IsActive();
		protected TouchEventAdapter() { }

		public virtual Vector2 second {
			get { return Vector2.zero; }
		}

		public virtual TouchPhase first {
			get { return TouchPhase.Canceled; }
		}
	}

	class MouseEvent : TouchEventAdapter {
		[SerializeField]
		private TouchPhase mPhase;

		/// <summary>
		/// Off-screen sentinel that means no previous press; it is reset on release so the next
		/// press starts fresh.
		/// </summary>
		private Vector3 mPrevPosition = new Vector3( -10000f, -10000f );
		private bool mIsActive;

		public MouseEvent() { }

		public override Vector2 second {
			get { return Input.mousePosition; }
		}

		public override TouchPhase first {
			get { return mPhase; }
		}

		protected override void Update() {
			var position = Input.mousePosition;
			position.Set( position.x, position.y, 0f );

			// Order matters: the down frame also satisfies GetMouseButton, so Began must be
			// checked first. The release frame keeps mIsActive true so listeners see Ended once;
			// the next idle frame clears it.
			if ( Input.GetMouseButtonDown( 0 ) ) {
				mPhase = TouchPhase.Began;
				mPrevPosition = position;
				mIsActive = true;
			}
			else if ( Input.GetMouseButton( 0 ) ) {
				// Z was zeroed above, so only screen x and y decide between Moved and Stationary.
				mPhase = position != mPrevPosition ? TouchPhase.Moved : TouchPhase.Stationary;
				mPrevPosition = position;
			}
			else if ( Input.GetMouseButtonUp( 0 ) ) {
				mPrevPosition = new Vector3( -10000f, -10000f );
				mPhase = TouchPhase.Ended;
			}
			else {
				mIsActive = false;
			}
		}

		public override bool IsActive() {
			return mIsActive;
		}
	}

	class TouchPanelEvent : TouchEventAdapter {
		private Touch mTouch;
		private bool mIsActive;

		public TouchPanelEvent() { }

		public override Vector2 second {
			get { return IsActive() ? mTouch.position : new Vector2( -10000f, -10000f ); }
		}

		public override TouchPhase first {
			get { return IsActive() ? mTouch.phase : TouchPhase.Canceled; }
		}

		protected override void Update() {
			// Cleared every frame, so with no touches first reports Canceled and second reports
			// the off-screen sentinel.
			mIsActive = false;

			if ( Input.touchCount > 0 ) {
				mTouch = Input.GetTouch( 0 );
				mIsActive = true;
			}
		}

		public override bool IsActive() {
			return mIsActive;
		}
	}
}
