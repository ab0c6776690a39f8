/*
 * Tracks a one-finger drag over an NGUI UIPanel and exposes the per-frame movement in the panel's
 * local space through GetMoveValue. It does not move anything itself. A touch that begins inside
 * the panel's clip range is converted from screen to world through the UI camera, then to local
 * space. Each Moved frame stores the delta since the previous frame. After release the deltas
 * decay toward zero to give inertia. Update does nothing until Start has set initialized and
 * SetActive(true) has been called.
 */
using UnityEngine;

using System.Collections;



namespace Common.Menu.Scroll
{

	/// <summary>
	/// set ScrollPanel and 
	/// </summary>
	///
	class ScrollPanel : BaseComponent
	{
		[SerializeField] private UIPanel _panel = null;
		[SerializeField] private Camera _camera = null;
		
		[SerializeField] private bool _isTouched = false;
		[SerializeField] private bool _isScroll = false;
		[SerializeField] private Vector3 _startTouch = Vector3.zero;
		[SerializeField] private Vector3 _oldWorldTouch = Vector3.zero;
		[SerializeField] private Vector3 _oldTouch = Vector3.zero;
		[SerializeField] private Vector3 _touch = Vector3.zero;
		[SerializeField] private Vector3 _oldWorldPos = Vector3.zero;
		[SerializeField] private Vector3 _scrollValue = Vector3.zero;
		[SerializeField] private Vector3 _moveValue = Vector3.zero;
		[SerializeField] private Vector3 _cursorPos = Vector3.zero;
		
		/// <summary>
		/// Countdown in seconds between decay steps during inertia.
		/// </summary>
		private float _scrollFrame;

		public float SCROLLBAR_SIZE{
			get{return _panel.clipOffset.y;}
		}
		public float BOUND_SIZE{
			get{ return _panel.finalClipRegion.w;}
		}
		/// <summary>
		/// Width of the panel's visible (clipped) area; BOUND_SIZE is its height.
		/// </summary>
		public float viewWidth{
			get{ return _panel.finalClipRegion.z;}
		}

		protected override IEnumerator Start()
		{
			_panel = GetComponent<UIPanel>();

			int layer = gameObject.layer;
			UICamera uiCamera = UICamera.FindCameraForLayer( layer );
			// Prefers the UICamera registered for this object's layer, otherwise any camera that
			// renders the layer.
			_camera = uiCamera != null ? uiCamera.cachedCamera : NGUITools.FindCameraForLayer(layer);
			
			_scrollValue = Vector3.zero;
			
			_initialized = true;
			
			yield break;
		}

		public void RefreshPanel()
		{
			_panel.RebuildAllDrawCalls();
		}

		void Update(){
			if( !initialized || !_active ) return;
			
			//計算初期化
			_cursorPos = Vector3.zero;
			// Cleared every frame, so _cursorPos and _touch only describe the current frame's
			// touch.
			_touch = Vector3.zero;
			Vector2 touch = Vector2.zero;

			switch( brivovio.TBinput.GetTouchPhase(0) )
			{
			case brivovio.TBinput.TouchPhase.Began:
				{
					Bounds bounds = GetBounds();
					// A new touch is only considered when the panel's IsRectRangeBounds check on
					// the 2DUI widget bounds returns false.
					if( !_panel.IsRectRangeBounds( bounds.min, bounds.max ) )
					{
						brivovio.TBinput.GetBeganPosition(0, ref touch);
						_cursorPos = touch;
						
						_startTouch = _camera.ScreenToWorldPoint( new Vector3( touch.x,  touch.y ) );
						_touch = transform.InverseTransformPoint( _startTouch );// world -> local
						
						// The world-space touch point must lie strictly inside the clip corners;
						// touches outside leave _isTouched false, so the following Moved frames
						// are ignored.
						if( _panel.clipRange[0].x < _startTouch.x && _startTouch.x < _panel.clipRange[2].x &&
						   _panel.clipRange[0].y < _startTouch.y && _startTouch.y < _panel.clipRange[2].y)
						{	// 範囲内をタッチしたら初期化
							_moveValue = Vector3.zero;
							_scrollValue = Vector3.zero;
							
							_oldTouch = _cursorPos;
							_oldWorldTouch = _startTouch;
							_oldWorldPos = _touch;
							
							_isTouched = true;
							_isScroll = false;
						}
					}
					break;
				}
			case brivovio.TBinput.TouchPhase.Moved:
				{
					if( _isTouched )
					{
						brivovio.TBinput.GetMovePosition( 0, ref touch);
						_cursorPos = touch;
						// _scrollValue is the screen-pixel delta since the last frame, and
						// _moveValue is the same movement in local space; both old positions are
						// then advanced for the next frame.
						_scrollValue = _cursorPos - _oldTouch;
						
						_startTouch = _camera.ScreenToWorldPoint( new Vector3( touch.x,  touch.y ) );
						_touch = transform.InverseTransformPoint( _startTouch );// world -> local
						
						_moveValue = _touch - _oldWorldPos;

						
						_oldTouch = _cursorPos;
						_oldWorldTouch = _startTouch;
						_oldWorldPos = _touch;
					}
					
					break;
				}
			case brivovio.TBinput.TouchPhase.Ended:
				{
					// Release switches to inertia using whatever deltas the last Moved frame left.
					_isTouched = false;
					_isScroll = true;
					
					break;
				}
			}
			
			if( _isScroll )
			{	// 移動イベントがあった時
				// The timer resets to 0.001 s, shorter than any frame, so the deltas shrink by 0.8
				// about once per frame. A 20-pixel delta falls below 1 after 14 steps, since 20 ×
				// 0.8^14 ≈ 0.88.
				_scrollFrame -= Time.deltaTime;
				if( _scrollFrame <= 0)
				{
					_moveValue *= 0.8f;
					_scrollValue *= 0.8f;
					// 物理的に1/1000秒下がったとき
					_scrollFrame = 0.001f;
				}
				
				// Once the screen delta is under one pixel, inertia stops, both deltas are zeroed
				// and the panel's draw calls are rebuilt.
				if( Mathf.Abs( _scrollValue.magnitude ) < 1 )
				{	// この値以下になったらイベントを終了させる
					_moveValue = Vector3.zero;
					_scrollValue = Vector3.zero;
					_isScroll = false;
					_panel.RebuildAllDrawCalls();
				}
			}
		}

		#region public function
		
		/// <summary>
		/// Stops any drag or inertia but keeps _moveValue and the stored old positions; Reset below
		/// clears those too.
		/// </summary>
		public void ResetTouchInfo()
		{
			_scrollValue = Vector3.zero;
			_isTouched = false;
			_isScroll = false;
		}
		
		public void Reset()
		{
			_cursorPos	= Vector3.zero;
			_touch		= Vector3.zero;
			_oldTouch = Vector3.zero;
			_oldWorldPos	= Vector3.zero;
			_moveValue	= Vector3.zero;
			_scrollValue	= Vector3.zero;
			_isTouched	= false;
			_isScroll	= false;
		}
		#endregion
		
		/// <summary>
		/// フィールド座標に合わせてBounds(メモリ使い捨てだからいやだけどほかに方法ないのかなあ)
		/// char(2k byte)*10 per frame
		/// </summary>
		/// <returns>The bounds.</returns>
		Bounds GetBounds(){
			//2Dportraitでの座標を取るにはNGUITools.FindのrootにHUDがひっかかるみたい
			GameObject go = GameObject.Find("2DUI");
			// Needs an object named 2DUI in the scene and returns the bounds of its widgets
			// relative to this panel.
			return NGUIMath.CalculateRelativeWidgetBounds( go.transform, transform, true);
		}

		/// <summary>
		/// Local-space movement of the last Moved frame, or its decaying value during inertia; zero
		/// when idle.
		/// </summary>
		public Vector3 GetMoveValue(){
			return _moveValue;
		}

		/// <summary>
		/// Deactivating clears the touch state so a drag or inertia does not resume when the panel
		/// is reactivated.
		/// </summary>
		public override void SetActive( bool active ){
			if( !active ){
				ResetTouchInfo();
			}
			base.SetActive( active );
		}
	}


	/// <summary>
	/// Size holder with chainable setters. The generic forms cast this to T and throw
	/// InvalidCastException if the instance is not a T. The virtual properties let subclasses
	/// supply their own width and height.
	/// </summary>
	[System.Serializable]
	public class DATA
	{
		//--------------------
		// private
		//--------------------
	
		float _width;
		float _height;
	
		//--------------------
		// public virtual
		//--------------------
	
		public virtual float width
		{
			get{ return _width; }
			protected set{ _width = value; }
		}
	
		public virtual float height
		{
			get{ return _height; }
			protected set{ _height = value; }
		}
	
		//--------------------
		// public
		//--------------------
	
		public DATA SetWidth( float f )
		{
			width = f;
			return this;
		}
	
		public DATA SetHeight( float f )
		{
			height = f;
			return this;
		}

		public T SetWidth<T>( float f  )where T : DATA
		{
			width = f;
			return (T)this;
		}
	
		public T SetHeight<T>( float f  )where T : DATA
		{
			height = f;
			return (T)this;
		}
	}

	
	
}
