/*
 * Holds one system message: an NG word event table id, its decoded text and a repeat count,
 * stamped with the server-offset time when built; only loopCount can change after construction,
 * and Equals compares all four values.
 */
namespace Battle.Multi
{
	struct SystemMessageData
	{
		public const int INFINITE_LOOP = -1;
		
		/// <summary>
		/// 空データ
		/// </summary>
		public static readonly SystemMessageData NONE = new SystemMessageData();
		
		/// <summary>
		/// 表示系NGWordEventTableID
		/// </summary>
		public int ngWordEventID { get; private set; }
		
		/// <summary>
		/// デコードされた言語文言
		/// </summary>
		public string systemMessageString { get; private set; }
		
		/// <summary>
		/// 繰り返し回数
		/// </summary>
		public int loopCount { get; set; }

		/// <summary>
		/// サーバー時刻基準での生成時刻を保持する
		/// </summary>
		public int serverUnixTime { get; private set; }

		/// <summary>
		/// The : this() call zeroes every field before the property setters run; the stamp comes
		/// from the server-offset clock, so two messages with equal id, text and count built at
		/// different times do not compare equal.
		/// </summary>
		public SystemMessageData(int ngWordEventID, string systemMessageString, int loopCount) : this()
		{
			this.ngWordEventID      = ngWordEventID;
			this.systemMessageString = systemMessageString;
			this.loopCount           = loopCount;
			this.serverUnixTime      = Common.UnixTime.NowServerOffetUnixTime();
		}

		public override bool Equals(object obj)
		{
			SystemMessageData castObj = (SystemMessageData)obj;
			if(castObj.ngWordEventID        == this.ngWordEventID
			&& castObj.systemMessageString  == this.systemMessageString
			&& castObj.loopCount            == this.loopCount
			&& castObj.serverUnixTime       == this.serverUnixTime)
			{
				return true;
			}

			return false;
		}
	}
}
