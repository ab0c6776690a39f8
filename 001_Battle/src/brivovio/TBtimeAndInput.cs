/*
 * Provides per-object timers driven by a frame delta cached globally, a static touch and keyboard
 * reader, a seeded random wrapper and an Android version string. UpdateGlobalTime copies Unity's
 * frame deltas once per frame, and every TBtime.Update then adds the cached value, so the global
 * update must run first each frame. TBinput keeps one TBtime per touch slot: Iniitalize allocates
 * the slot arrays, and Update must run each frame to refresh the per-frame flags and flick results
 * that the getters only read. Flick distance and end flags are cleared at the start of each
 * Update, so they are seen only on the frame of release.
 */
using UnityEngine;

#pragma warning disable 0219
#pragma warning disable 0618

//----------------------------------------------------------------------------
/// <summary>
/// 各クラスで利用する時間管理
/// </summary>
public class TBtime
{
    protected float _time;
	protected float _signalTime;
	protected bool _signal;
	protected bool _start;
	protected bool _signalOnce;
	protected bool _useUnScaledDeltaTimeIfNotTimeScale0;

	// グローバルなの
	private static float _deltaTime = 0.0f;
	/// <summary>
	/// Both cached deltas are shared by all TBtime instances, so every timer advances by the same
	/// amount in a frame; they stay 0 until UpdateGlobalTime runs.
	/// </summary>
	private static float _unscaledDeltaTime = 0.0f;

	public TBtime()
	{
	}

	public static float deltaTime
	{
		get { return _deltaTime; }
	}

	public static float unscaledDeltaTime
	{
		get { return _unscaledDeltaTime; }
	}

	public static void InitializeGlobalTime()
	{
	}


	/// <summary>
	/// Call once per frame before any TBtime.Update, TBinput.Update included; a timer updated
	/// before it adds the previous frame's delta.
	/// </summary>
	public static void UpdateGlobalTime()
	{
		_deltaTime = Time.deltaTime;
		_unscaledDeltaTime = Time.unscaledDeltaTime;
	}


	public void Update()
	{
	    // A stopped timer keeps its time; Restart resumes from it, while StartTime resets it to 0.
	    if (_start)
	    {
			float td = 0.0f;
			if (_useUnScaledDeltaTimeIfNotTimeScale0)
			{
				td = unscaledDeltaTime;
			}
			else
			{
				td = deltaTime;
			}
			
	        this._time += td;

	        // A negative signal time never fires. Example: StartTime(0.5f) at 1/60 s per frame
	        // reaches 0.5 after about 30 updates, and the signal then stays true until the next
	        // StartTime.
	        if (this._signal == false && 0.0f <= this._signalTime && this._signalTime <= this._time)
	        {
	            this._signal = true;
	        }   
		}
	}

	public void StartTime()
	{
	    this._time = 0.0f;
		// -1 means this start never signals.
		this._signalTime = -1.0f;
	    this._signal = false;
	    this._start = true;
	}

	public void StartTime(float signalFrame)
	{
	    this._time = 0.0f;
	    this._signalTime = signalFrame;
	    this._signal = false;
	    this._start = true;
	}

	public void StopTime()
	{
	    this._start = false;
	}

	public void Restart()
	{
	    this._start = true;
	}

	public float GetTime()
	{
	    return this._time;
	}

	public bool Signal()
	{
	    return this._signal;
	}


	public bool SignalOnce()
	{
	    // Once it has returned true it keeps returning false until ClearSignalOnce, even across
	    // StartTime, which does not clear _signalOnce.
	    if (_signalOnce)
	    {
	        return false;
	    }

	    if (_signal)
	    {
			if(_signalOnce == false)
			{
				_signalOnce = true;
			}

	        // Stopping freezes the time at the frame the signal was first taken.
	        StopTime();

	        return true;
	    }

	    return false;
	}


	public void UseUnScaledDeltaTimeIfNotTimeScale0()
	{
	    // Switches this timer to the unscaled delta for good; the time scale itself is never
	    // checked here.
	    this._useUnScaledDeltaTimeIfNotTimeScale0 = true;
	}

    public void ClearSignalOnce()
	{
	    this._signalOnce = false;
	}
}

namespace brivovio
{
	//----------------------------------------------------------------------------
	/// <summary>
	/// タッチパネル関係
	/// </summary>
static public partial class TBinput
{
    public enum TouchPhase
    {
        Began,          // タップ状態へ移行した瞬間（０フレーム目）
        Moved,          // タップしたまま移動している（１フレームまたはそれ以上）
        Stationary,     // タップしたままでほとんど移動していない（１フレームまたはそれ以上）
        Ended,          // タップしていた指を離した瞬間（１フレーム）
        Canceled,       // システム側でタッチが取り消された状態
        DoNot = 5
    };

    // フリック
    public enum TouchDirection
    {
        DONOT,
        LEFT,
        UP,
        RIGHT,
        DOWN
    };

	// キーページ
	public enum KEYPAGE
	{
		DEFAULT = 0,		// デフォルト
		MAX
	}

    public static bool enable
    {
        get { return _enable; }
        set { _enable = value;  }
    }

    /// <summary>
    /// Touch slots follow the index order of Input.touches, not finger IDs, and touches beyond the
    /// third are ignored.
    /// </summary>
    const int TOUCHMAX = 3;         // タッチできる本数

    static bool _enable = false;
	static bool _bDisable = false;
	static TBtime[] _TouchTimeBegan = null;    // タッチしてどれだけの時間がたったか
	static TBtime[] _TouchTimeEnd = null;		// 押し方
    static Vector2[] _TouchPosition = null;
    static bool[] _TouchPhasebegan = null;
    static bool[] _TouchPhaseMoved = null;
    static Vector2[] _TouchTameStart = null; // タッチ開始位置

    static bool[] _TouchFlagEnd = null;

    /// <summary>
    /// These describe only slot 0's last release and are zeroed at the start of each Update.
    /// </summary>
    static float _TouchMoveVelocity = 0.0f;
    static float _TouchFlickDistance = 0.0f;
    static TouchDirection _FlickDirection = TouchDirection.DONOT;

    static KEYPAGE _KeyPage = KEYPAGE.DEFAULT;

	/// <summary>
	/// Must run before Update or any getter, since the slot arrays are allocated only here; calling
	/// it again discards all touch state.
	/// </summary>
	public static void Iniitalize()
	{
	    _enable = true;
		_bDisable = false;
		_TouchTimeBegan = new TBtime[TOUCHMAX];				// ここで、タッチの情報を記憶しとく、はじめのは対峙してから押した時間
		_TouchTimeEnd = new TBtime[TOUCHMAX];				// 指を離すと、計測がおわり

        _TouchPhasebegan = new bool[TOUCHMAX];
        _TouchPhaseMoved = new bool[TOUCHMAX];
        _TouchFlagEnd = new bool[TOUCHMAX];
        _TouchPosition = new Vector2[TOUCHMAX];

        _TouchTameStart = new Vector2[TOUCHMAX];
        _TouchMoveVelocity = 0.0f;
        _TouchFlickDistance = 0.0f;
        _FlickDirection = TouchDirection.DONOT;

		for (int i = 0; i < TOUCHMAX; ++i)
		{
			_TouchTimeBegan[i] = new TBtime();
			_TouchTimeEnd[i] = new TBtime();
			_TouchPosition[i] = new Vector2(0, 0);
			_TouchPhasebegan[i] = false;
			_TouchPhaseMoved[i] = false;
			_TouchFlagEnd[i] = false;
			_TouchTameStart[i] = new Vector2(0, 0);
		}

		_KeyPage = KEYPAGE.DEFAULT;
	}

    public static void Update()
    {
		_TouchMoveVelocity = 0.0f;
		_TouchFlickDistance = 0.0f;

		for (int i = 0; i < TOUCHMAX; ++i)
        {
            _TouchPhasebegan[i] = false;
			_TouchFlagEnd[i] = false;
			// The press timer advances before the phase is read, so on a Began frame StartTime
			// leaves it at 0, and on an Ended frame it already includes this frame's delta.
			_TouchTimeBegan[i].Update();

			// An absent touch or disabled input reads as Canceled, so an empty slot takes the
			// Canceled branch every frame.
			UnityEngine.TouchPhase phase = GetTouchLawPhase(i);

			if( phase == UnityEngine.TouchPhase.Began )
			{
				_TouchTimeBegan[i].StartTime();
				// Only the start position is stored on Began; _TouchPosition keeps its old value
				// until the touch moves or ends.
				GetTouchPosition(i, ref _TouchTameStart[i]);
				_TouchPhasebegan[i] = true;
				_TouchPhaseMoved[i] = false;
				_FlickDirection = TouchDirection.DONOT;
			}
			else if (phase == UnityEngine.TouchPhase.Moved)
			{
				_TouchPhaseMoved[i] = true;
				GetTouchPosition(i, ref _TouchPosition[i]);
			}
			else if (phase == UnityEngine.TouchPhase.Ended)
            {
                _TouchTimeBegan[i].StopTime();	// 指を話したらとめる

                GetTouchPosition(i, ref _TouchPosition[i]);
	
				_TouchFlagEnd[i] = true;

				if (i == 0)
                {
					if (_TouchPhaseMoved[i])
                    {
                        // Flick data is computed only for slot 0 and only when it moved at least
                        // once; a release without movement leaves distance and velocity at 0.
                        _TouchFlickDistance = Vector2.Distance(_TouchTameStart[i], _TouchPosition[i]);         // ためたのがいつかvector型で

                        if (_TouchTimeBegan[i].GetTime() > 0.0f)
                        {
                            // Velocity is distance over hold time, e.g. 120 over 0.2 s gives 600
                            // per second; a zero hold time gives 0 instead of dividing by zero.
                            _TouchMoveVelocity = _TouchFlickDistance / _TouchTimeBegan[i].GetTime();
                        }
						else
                        {
                            _TouchMoveVelocity = 0.0f;
                        }

						// フリック計算
                            
                        float dx = _TouchPosition[0].x - _TouchTameStart[0].x;
                        float dy = _TouchPosition[0].y - _TouchTameStart[0].y;

                        // The larger axis decides, and equal sizes leave the direction DONOT as
                        // set on Began. Example: start (100,100) and end (40,130) give dx -60 and
                        // dy 30, so LEFT.
                        if ( Mathf.Abs(dy) < Mathf.Abs(dx) )
                        {
                            if (dx < 0)
                            {
                                _FlickDirection = TouchDirection.LEFT;
                            }
                            else
                            {
                                _FlickDirection = TouchDirection.RIGHT;
                            }
                        }
                        else if ( Mathf.Abs(dx) < Mathf.Abs(dy) )
                        {
                            // Unity touch positions grow upward from the bottom of the screen, so
                            // a negative dy is a downward flick.
                            if (dy < 0)
                            {
                                _FlickDirection = TouchDirection.DOWN;
                            }
                            else
                            {
                                _FlickDirection = TouchDirection.UP;
                            }
                        }
                    }
                }

                _TouchPhaseMoved[i] = false;
            }
			else if( phase == UnityEngine.TouchPhase.Canceled )
			{
				_TouchTimeBegan [i].StopTime ();
				_TouchPhaseMoved [i] = false;
			}
			
                
        }
    }

    public static bool GetEnable()
    {
        return _enable;
    }

    static bool GetInputEnable()
    {
        if (_enable == true && _bDisable == false)
        {
            return true;
        }

        return false;
    }

    public static int GetTouchCount()
    {
        if (GetInputEnable())
        {
            return Input.touchCount;
        }
        return 0;
    }

	public static bool GetTouch(int t)
	{
		if (GetInputEnable() && t < TOUCHMAX)
		{
			// A tap is a touch released this frame after less than 0.25 s held.
			if (_TouchFlagEnd[t] == true && _TouchTimeBegan[t].GetTime() < 0.25f)
			{
                return true;
            }
		}

		return false;
	}

    public static bool GetEnd(int t)
    {
        if (GetInputEnable() && t < TOUCHMAX)
        {
            if (_TouchFlagEnd[t] == true)
            {
                return true;
            }
        }

        return false;
    }

    static UnityEngine.TouchPhase GetTouchLawPhase(int t)
    {
        if (GetInputEnable() && t < Input.touchCount)
        {
            return Input.touches[t].phase;
        }

        return UnityEngine.TouchPhase.Canceled;
    }

	public static TouchPhase GetTouchPhase(int t)
    {
        // Checks run in the order Began, Moved, Ended, then Unity's own Canceled or Stationary; a
        // touch that moved keeps reporting Moved while stationary, since that flag is cleared only
        // on begin, end or cancel.
        if (GetInputEnable() && t < Input.touchCount && t < TOUCHMAX)
        {
            if (_TouchPhasebegan[t])
            {
                return TouchPhase.Began;
            }
            else if (_TouchPhaseMoved[t])
            {
                return TouchPhase.Moved;
            }
            else if (_TouchFlagEnd[t])
            {
                return TouchPhase.Ended;
            }
            else if (Input.touches[t].phase == UnityEngine.TouchPhase.Canceled)
            {
                return TouchPhase.Canceled;
            }
			else if (Input.touches [t].phase == UnityEngine.TouchPhase.Stationary) 
			{
				return TouchPhase.Stationary;	
			}
        }
        return TouchPhase.DoNot;
    }

	public static float GetTouchTime( int t )
	{
		// Unlike the other getters this ignores the input-enable state, and after release it
		// returns the timer frozen at the hold length.
		if( t < TOUCHMAX )
		{
			return _TouchTimeBegan[t].GetTime();
		}

		return 0.0f;
	}

    public static bool GetFlick(ref TouchDirection direction, float flickTime)
    {
        // The 100-unit threshold is in touch-position units; since distance is reset each Update,
        // this is true only on the release frame, and only if the hold time is also under
        // flickTime.
        if (_TouchFlickDistance > 100.0f)
        {
            if (_TouchTimeBegan[0].GetTime() < flickTime)
            {
                direction = _FlickDirection;
                return true;
            }
        }

        direction = TouchDirection.DONOT;
        return false;
    }

    public static float GetFlickVelocity()
    {
        if ( _TouchFlickDistance > 100.0f)
        {
            return _TouchMoveVelocity;
        }
        else
        {
            return 0.0f;
        }
    }

    public static Vector2 GetInputDistance(int fingerId)            // 入力があったところからいっぴき
    {
        Vector2 ret = Vector2.zero;

        if (fingerId < TOUCHMAX)
        {
            // The argument indexes touch slots; the result is the last stored position minus the
            // start, which stays stale after release until the slot moves again.
            return _TouchPosition[fingerId] - _TouchTameStart[fingerId];	// タッチした位置を引く
        }

        return ret;
    }


		// キーボード
		public static KEYPAGE GetKeyPage()
		{
			return _KeyPage;
		}
		
		public static bool GetKeyDown(KEYPAGE page, KeyCode key, bool leftShift, bool rightShift, bool ctrl, bool alt)
		{
			// Iniitalize sets the page to DEFAULT, so a request for any other page returns false
			// unless the page is changed.
			if(page != _KeyPage)
			{
				return false;
			}

			if(Input.GetKeyDown(key))
			{
				bool _leftShift = Input.GetKey(KeyCode.LeftShift);
				bool _rightShift = Input.GetKey(KeyCode.RightShift);
				bool _ctrl = (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));
				bool _alt = (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt));

				// Modifiers must match exactly, with left and right Shift checked separately; e.g.
				// key A asked with ctrl true and the rest false fails if either Shift is also
				// held.
				if
				(
					_leftShift == leftShift &&
					_rightShift == rightShift &&
					_ctrl == ctrl &&
					_alt == alt
				)
				{
					return true;
				}
			}

			return false;
		}

		public static bool GetKeyUp(KEYPAGE page, KeyCode key, bool shift, bool ctrl, bool alt)
		{
			if(page != _KeyPage)
			{
				return false;
			}

			if(Input.GetKeyUp(key))
			{
				// Unlike GetKeyDown, either Shift key satisfies shift here.
				bool _shift = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
				bool _ctrl = (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));
				bool _alt = (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt));

				if
					(
					 _shift == shift &&
					 _ctrl == ctrl &&
					 _alt == alt
					)
				{
					return true;
				}
			}
			
			return false;
		}

	 	public static bool GetKey(KEYPAGE page, KeyCode key)
		{
			if(page != _KeyPage)
			{
				return false;
			}

			return Input.GetKey(key);
		}
}

	//----------------------------------------------------------------------------
	/// <summary>
	/// 乱数
	/// </summary>
	public class TBrand
	{
		private System.Random _random;

		public TBrand(int seed)
		{
			// The same seed always yields the same sequence from System.Random.
			_random = new System.Random(seed);
		}

		/// <summary>
		/// Seeding from TickCount means instances made in the same millisecond share a sequence.
		/// </summary>
		public TBrand()
			:
			this(System.Environment.TickCount)
		{
		}

		public int Random()
		{
			return _random.Next();
		}

		public int Random(int max)
		{
			// Upper bounds are exclusive: Random(10) returns 0 to 9, and Random(min, max) never
			// returns max.
			return _random.Next(max);
		}

		public float Random(float range)
		{
			// Returns a value from 0 up to but not including range.
			return range * (float)_random.NextDouble();
		}

		public int Random(int min, int max)
		{
			return _random.Next(min, max);
		}
	}

	// バージョンに付けるスタンプ
	public static class TBversion
	{
		private static string _app_version = "a";
		private static string _version = null;
		
		public static string GetAppVersionName_Android()
		{
			AndroidJavaObject packageInfo = GetPackageInfo();
			string versionName = packageInfo.Get<string>("versionName");
			return versionName;
		}
		
		private static AndroidJavaObject GetPackageInfo()
		{
			AndroidJavaClass  player    = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity  = player.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject pm        = activity.Call<AndroidJavaObject>("getPackageManager");
			// Calls PackageManager.getPackageInfo through JNI for the running activity's package,
			// passing the GET_ACTIVITIES flag.
			AndroidJavaObject pkg_info  = pm.Call<AndroidJavaObject>("getPackageInfo",activity.Call<string>("getPackageName"), pm.GetStatic<int>("GET_ACTIVITIES"));
			return pkg_info;
		}
		
		public static string GetAppVersion()
		{
			// The string is built once and cached as "a_" plus the package versionName plus "_"
			// plus _app_version.
			if(_version == null)
			{
				// デフォルトバージョン
				string version = "0.0.0";
				version = "a_" + GetAppVersionName_Android() + "_" + _app_version;
				_version = version;
			}
			
			return _version;
		}
	}
}








#pragma warning restore 0219
#pragma warning restore 0618
