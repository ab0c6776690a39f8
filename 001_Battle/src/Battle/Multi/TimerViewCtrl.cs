/*
 * Counts down a time in seconds on a cloned timer and draws the whole seconds left on two number
 * sprites. CreateObject clones the template and calls Initialize before Start runs; Start finds
 * the sprites, and only then does Update subtract real frame time, redraw the digits and, at zero,
 * stop and call the callback once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle.Multi
{
	/// <summary>
	/// Timer view ctrl.
	/// </summary>
	internal class TimerViewCtrl : BattleBehaviour
	{
		private const    int		TIME_OBJECT_NUMBER = 2;
		private float			_time;
		private bool			_stop;
		private GameObject[]	_srcObjectTimeList	 = new GameObject[TIME_OBJECT_NUMBER];
		private bool			_play;
		private System.Action			_callback;

		static readonly string[] TIMEMNUM_NAME_TABLE = new string[]{
			"Num_0",
			"Num_10"
		};

		public static TimerViewCtrl CreateObject()
		{
			// Passes play false, so Update never counts down and there is no callback.
			return CreateObject( 0f, null, false );
		}

		public static TimerViewCtrl CreateObject( float time, System.Action callback, bool play = true )
		{
			GameObject timer_res = UIMgr.BattleUIManager.Instance.SearchInGameUI( "Multi_Timer_Set01" );
			GameObject parent    = GameObject.Find( "2DUI/dlgPanel" );

			GameObject timer_new = UnityEngine.Object.Instantiate( timer_res ) as GameObject;
			timer_new.transform.parent = parent.transform;
			timer_new.transform.localPosition = Vector3.zero;
			timer_new.SetActive( true );

			// Initialize runs here, before Start, so its values are in place for the first Update.
			return timer_new.AddComponent<TimerViewCtrl>().Initialize( time, callback, play );
		}

		TimerViewCtrl Initialize( float time, System.Action callback, bool play )
		{
			_time = time;
			_stop = false;
			_play = play;
			_callback = callback;
			return this;
		}

		/// <summary>
		/// <i>MonoBehaviour</i> override.<br>
		/// </summary>
		protected void Start()
		{
			for( int i = 0; i < TIME_OBJECT_NUMBER; ++i )
				_srcObjectTimeList[ i ] = SearchObject( gameObject, TIMEMNUM_NAME_TABLE[ i ] );

			UIMgr.BattleUIManager.Instance.SettingRodinFont( gameObject );
			
			_updateInitialized = true;
		}

		protected void Update()
		{
			if( !_updateInitialized || _stop || !_play)
				return;
			
			_time -= RealTime.deltaTime;

			// After reaching zero the timer stops, so the callback is called once.
			if( _time <= 0 ){
				_stop = true;
				if (_callback != null) {
					_callback ();
				}
				_time = 0;
			}

			// The cast drops the fraction, so 3.7 seconds left shows as 3.
			SetTimeValue( (int)_time );
		}

		public void Remove()
		{
			UnityEngine.Object.Destroy( gameObject );
		}

		public void ReStart()
		{
			// Clears only the stop flag; after zero, the next Update takes _time below zero and
			// calls the callback again.
			_stop = false;
		}

		public void Stop()
		{
			_stop = true;
		}
		/// <summary>
		/// Sets the time value.
		/// </summary>
		/// <param name="time">Time.</param>
		public void SetTimeValue( int time )
		{
			int[] ary = UIMgr.BattleUIManager.Instance.NumberNumData( time );

			// An empty digit array becomes a single zero, so the sprites show 0.
			if( ary.Length == 0 )
				ary = new int[1];

			int value = 0;

			for( int i = 0; i < _srcObjectTimeList.Length; ++i )
			{
				// Element i goes to the sprite at table slot i; sprites past the array's end show
				// 0.
				value = ( i < ary.Length ) ? ary[i] : 0;
				SetupSpriteNumber( _srcObjectTimeList[i].GetComponent<UISprite>(), value );
			}
		}

		/// <summary>
		/// Sets up sprite number.
		/// </summary>
		/// <param name="srcSprite">Source sprite.</param>
		/// <param name="num">Number.</param>
		/// <param name="num_max_digit">Number max digit.</param>
		void SetupSpriteNumber( UISprite srcSprite , int num , int num_max_digit = 3 )
		{
			string name = srcSprite.spriteName;
			// Cuts the old zero-padded number off the sprite name and appends the new one; with
			// the default 3 the format is "D03", so 7 becomes "007".
			name = name.Remove(name.Length - num_max_digit , num_max_digit);

			string fillStr = string.Format ("D0{0}" , num_max_digit);
			srcSprite.spriteName = name + num.ToString (fillStr);
		}
	}
}

internal class MultiTimerViewCtrl : MonoBehaviour
{
}
