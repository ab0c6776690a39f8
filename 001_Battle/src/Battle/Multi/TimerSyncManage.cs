/*
 * Tracks the state of one synchronized timer, named by a timer type and an integer value packed
 * into a single string of the form "TYPE:value". The static helpers build that string, parse it
 * back and map a type to a sync number. StartSync parses a name and puts the instance into the
 * waiting state; Cancel, TimeOut and Verifield then overwrite the status, and the IsWaitSync,
 * IsTimeOut and IsEqualStatus queries read it back. Only one timer is held at a time, so a later
 * successful StartSync replaces the tracked type and value.
 */
namespace Battle.Multi
{
    /// <summary>
    /// タイマーを同期するためのマネージャ。
    /// strName     : 例 REACHED_FIXED_POINT:
    /// strTimerVal : 例 123（123は時間を指している整数。）
    /// strTimer    : 例 REACHED_FIXED_POINT:123
    /// </summary>
    internal class TimerSyncManage
    {
        /// <summary>
        /// タイマーが開始していない。
        /// </summary>
        public const int STATUS_NONE = 0;

        /// <summary>
        /// タイマーが同期中である。
        /// </summary>
        public const int STATUS_WAIT = 1;

        /// <summary>
        /// タイマーが停止した。
        /// </summary>
        public const int STATUS_CANCEL = 2;

        /// <summary>
        /// タイマーが時間切れを起こした。
        /// </summary>
        public const int STATUS_TIME_OUT = 3;

        /// <summary>
        /// タイマーが同期し終わった。
        /// </summary>
        public const int STATUS_VERIFIED = 4;

        /// <summary>
        /// タイマーの種類。
        /// </summary>
        private TimerType _tType;
        /// <summary>
        /// Value part of the tracked timer name, kept from the last successful StartSync and
        /// compared together with the type in IsTimeOut(name, val).
        /// </summary>
        private int _tVal;
        /// <summary>
        /// Holds one of the STATUS_ constants; it starts at 0, which is STATUS_NONE, and changes
        /// only through the Status setter.
        /// </summary>
        private int _status;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public TimerSyncManage ()
        {
        }

        /// <summary>
        /// タイマーの名前を結合して返します。
        /// </summary>
        public static string ConvertTimerName (TimerType name, int val)
        {
            // For example, TimerType.REACHED_FIXED_POINT with val 123 gives
            // "REACHED_FIXED_POINT:123", the same form that ParseInfo and ParseTimerType read
            // back.
            return string.Format ("{0}:{1}", name.ToString (), val);
        }

        /// <summary>
        /// 文字列をタイマータイプに変換する。
        /// </summary>
        /// <param name="tname">文字列。</param>
        /// <returns>変換結果。</returns>
        public static TimerType ParseTimerType(string tname)
		{
			TimerType ret = TimerType.NONE;

			// The name must split on ':' into exactly two parts, so "A:B:C" or a string with no
			// colon returns NONE; a null tname throws before any check is reached.
			string[] split = tname.Split(new char[] { ':' });
			if (split == null || split.Length != 2)
			{
				return ret;
			}

			try
			{
				// Only the type part is read, and the value part is never validated, so
				// "REACHED_FIXED_POINT:abc" still yields the type; Enum.Parse is case-sensitive
				// and also accepts a numeric string.
				ret = (TimerType)System.Enum.Parse(typeof(TimerType), split[0]);
			}
			catch (System.Exception)
			{
				return ret;
			}

			return ret;
		}

        /// <summary>
        /// 文字列をタイマーの種類と値に変換する。
        /// </summary>
        /// <remarks>
        /// REACHED_FIXED_POINT:123 を変換します。
        /// type はタイマーの種類。
        /// val は タイマーの値を int に変換したもの。
        /// </remarks>
        /// <param name="val">変換したい文字列。</param>
        /// <param name="type">変換先のタイマーのタイプ。</param>
        /// <param name="intVal">変換先のタイマーの値。</param>
        /// <returns>成功の有無を true, false で返却する。</returns>
        public static bool	ParseInfo(string val, out TimerType type, out int intVal)
        {
            // Follows the same two-part rule as ParseTimerType; on every failure path both out
            // values are reset to NONE and 0, so a caller never sees a half-filled result.
            string[] split = val.Split(new char[] { ':' });
            if (split == null || split.Length != 2)
            {
                type = TimerType.NONE;
                intVal = 0;
                return false;
            }

            try
            {
                type	= (TimerType)System.Enum.Parse(typeof(TimerType), split[0]);
                // Either parse may throw: "REACHED_FIXED_POINT:123" gives the type, 123 and true,
                // while a non-numeric or out-of-range value part falls into the catch below.
                intVal	= int.Parse(split[1]);
            }
            catch (System.Exception)
            {
                type	= TimerType.NONE;
                intVal	= 0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// TimerType列挙を int に変換して返します。
        /// </summary>
        /// <remarks>
        /// 8192 + (int)TimerType を返却します。
        /// </remarks>
        public static int ConvertSyncType(TimerType _tType)
        {
            // Offsets the enum's numeric value by 8192, so an enum value of 3 yields 8195 and an
            // enum value of 0 yields 8192.
            return 8192 + (int)_tType;
        }

        private TimerType TimerType
        {
            get
            {
                return _tType;
            }

            set
            {
                _tType = value;
            }
        }

        private int TimerVal
        {
            get
            {
                return _tVal;
            }

            set
            {
                _tVal = value;
            }
        }

        private int Status
        {
            get
            {
                return _status;
            }

            set
            {
                _status = value;
            }
        }

        /// <summary>
        /// タイマーの同期を開始します。
        /// </summary>
        /// <param name="timerName">タイマー名。</param>
        public void StartSync (string timerName)
        {
            TimerType	t	= TimerType.NONE;
            int			v	= 0;
            // On failure only the status drops to NONE, and the previous type and value stay in
            // place; every type- or value-specific query also checks the status, so they report
            // false.
            if (ParseInfo(timerName, out t, out v)) {
                this.TimerType	= t;
                this.TimerVal	= v;
                this.Status		= STATUS_WAIT;
            }
            else {
                this.Status		= STATUS_NONE;
            }
        }

        /// <summary>
        /// タイマーが同期途中かを取得します。
        /// </summary>
        public bool IsWaitSync (TimerType name)
        {
            // A matching type alone is not enough; the status must also still be STATUS_WAIT, so a
            // cancelled or timed-out timer of the same type returns false.
            if (this.TimerType == name) {
                return this.Status == STATUS_WAIT;
            }
            return false;
        }

        /// <summary>
        /// タイマーが同期途中かを取得します。
        /// </summary>
        public bool IsWaitSync ()
        {
            return this.Status == STATUS_WAIT;
        }

        /// <summary>
        /// タイマーをキャンセルします。
        /// </summary>
        public void Cancel ()
        {
            // Cancel, TimeOut and Verifield set the status unconditionally, whatever it currently
            // is, so the most recent of these calls always wins.
            this.Status = STATUS_CANCEL;
        }

        /// <summary>
        /// タイマーの時間切れを起こします。
        /// </summary>
        public void TimeOut ()
        {
            this.Status = STATUS_TIME_OUT;
        }

        /// <summary>
        /// タイマーの時間切れかを取得します。
        /// </summary>
        public bool IsTimeOut ()
        {
            return this.Status == STATUS_TIME_OUT;
        }

        /// <summary>
        /// 指定したタイマーの時間切れかを取得します。
        /// </summary>
        public bool IsTimeOut (TimerType name, int val)
        {
            // Both the type and the value must match the last successful StartSync; the same type
            // with a different value, such as 124 instead of 123, returns false.
            if (this.TimerType == name && this.TimerVal == val) {
                return this.Status == STATUS_TIME_OUT;
            }
            return false;
        }

        /// <summary>
        /// タイマーが同期しきったフラグを立てます。
        /// </summary>
        public void Verifield ()
        {
            this.Status = STATUS_VERIFIED;
        }

        /// <summary>
        /// ステータスが等しいかを取得します。
        /// </summary>
        public bool IsEqualStatus (int status)
        {
            // Pass one of the STATUS_ constants; for example, IsEqualStatus(STATUS_VERIFIED) is
            // true only after Verifield and before any later status change.
            return this.Status == status;
        }
    }
}
