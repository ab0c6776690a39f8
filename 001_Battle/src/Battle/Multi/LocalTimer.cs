/*
 * Counts a float down by RealTime.deltaTime on each Update call and, when it reaches zero or
 * below, runs its callback once and goes inactive. The generic subclass sends that single expiry
 * to a typed handler along with a stored target. Remove stops the countdown and drops the callback
 * references.
 */
namespace Battle.Multi
{
	public class LocalTimer
	{
		public delegate void TimeOutMethod();
		public delegate void TimeOutMethod<T>(T t) where T : class;

		protected float _count;
		protected bool _active;
		protected bool _isTimeOut;
		protected TimeOutMethod _defaultCallback;

		public LocalTimer(float count) : this(count, null)
		{
		}

		/// <summary>
		/// Takes its start count from g_db.BattleMultiTimerParam for the given difficultType.
		/// </summary>
		public LocalTimer(int difficultType, TimeOutMethod t)
		: this(g_db.BattleMultiTimerParam.get_recieveLocalTimeCount(difficultType), t)
		{
		}

		public LocalTimer(float count, TimeOutMethod t)
		{
			_count = count;
			_active = true;
			_isTimeOut = false;
			_defaultCallback = t;
		}

		public float currentCount
		{
			get { return _count; }
		}

		virtual public void Remove()
		{
			_active = false;
			_defaultCallback = null;
		}

		public void Update()
		{
			if (!_active)
			{
				return;
			}

			// Nothing ticks the timer but this call, so the owner must call Update each frame;
			// with count 3 and deltaTime 0.5, the sixth call expires it.
			_count -= RealTime.deltaTime;

			if (_count <= 0)
			{
				// The callback runs before _isTimeOut is set, so IsTimeOut still returns false
				// inside it.
				if (_defaultCallback != null)
				{
					_defaultCallback();
				}

				_isTimeOut = true;
				_active = false;
			}
		}

		public void SetTimeOutCallback(TimeOutMethod c)
		{
			_defaultCallback = c;
		}

		public bool IsTimeOut()
		{
			return _isTimeOut;
		}
	}

	public class LocalTimer<T> : LocalTimer where T : class
	{
		T		_target;
		TimeOutMethod<T> _callback;

		public LocalTimer(float count, T t, TimeOutMethod<T> d)
		: base(count, null)
		{
			_target = t;
			_callback = d;

			// EndCallback takes the slot of the base callback, so calling SetTimeOutCallback later
			// replaces the typed callback.
			_defaultCallback = EndCallback;
		}

		override public void Remove()
		{
			_target = null;
			_callback = null;

			base.Remove();
		}

		protected void EndCallback()
		{
			if (_callback != null)
			{
				_callback(_target);
			}
		}
	}

}
