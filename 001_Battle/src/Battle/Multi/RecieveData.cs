/*
 * Holds one received multiplayer command parsed from LitJson data: the header keys CMD, spId, tc,
 * ts and rc, plus a log index. Each key is read with 0 passed as the fallback value. Setters are
 * private, so the values stay fixed after construction. The fields carry SerializeField so Unity
 * can serialize them. The nested MoveUnitData class parses a unit's rId, x and z values in the
 * same way.
 */
using UnityEngine;

namespace Battle.Multi
{
	[System.Serializable]
	public class RecieveData
	{
		/// <summary>
		/// Parses the rId, x and z keys, each with fallback 0, and keeps them read-only after
		/// construction.
		/// </summary>
		public class MoveUnitData
		{
			int _reinforceId;
			int _posIndexX;
			int _posIndexZ;

			public MoveUnitData(LitJson.JsonData jsonData)
			{
				reinforceId = Common.JsonParser.GetIntFromJsonData(jsonData, "rId", 0);
				posIndexX = Common.JsonParser.GetIntFromJsonData(jsonData, "x", 0);
				posIndexZ = Common.JsonParser.GetIntFromJsonData(jsonData, "z", 0);
			}

			public int reinforceId
			{
				get { return _reinforceId; }
				private set { _reinforceId = value; }
			}

			public int posIndexX
			{
				get { return _posIndexX; }
				private set { _posIndexX = value; }
			}

			public int posIndexZ
			{
				get { return _posIndexZ; }
				private set { _posIndexZ = value; }
			}
		}

		[SerializeField]
		protected int _commandId;
		[SerializeField]
		protected int _turnCount;
		[SerializeField]
		protected int _timeStamp;
		[SerializeField]
		protected int _randomCount;
		/// <summary>
		/// Only the JSON constructor sets this text; the protected constructor leaves it empty.
		/// </summary>
		[SerializeField]
		private string jsSerializeText = "";
		/// <summary>
		/// The JSON constructor always overwrites this -1 with the parsed spId, which is 0 when it
		/// falls back.
		/// </summary>
		[SerializeField]
		protected int _senderPlayerId = -1;
		/// <summary>
		/// Stays -1 unless a log index is passed in; the protected constructor never sets it.
		/// </summary>
		[SerializeField]
		protected int _logIndex = -1;

		public RecieveData(LitJson.JsonData json, int li = -1)
		: this(Common.JsonParser.GetIntFromJsonData(json, "CMD", 0),
			Common.JsonParser.GetIntFromJsonData(json, "spId", 0),
			Common.JsonParser.GetIntFromJsonData(json, "tc", 0),
			Common.JsonParser.GetIntFromJsonData(json, "ts", 0),
			Common.JsonParser.GetIntFromJsonData(json, "rc", 0))
		{
			logIndex = li;
			// Runs after the chained constructor because it reads the values that constructor set;
			// li=5, spId=2 and CMD=10 give "5 : playerId=2, command=10".
			jsSerializeText = string.Format("{0} : playerId={1}, command={2}", li, senderPlayerId, commandId);
		}

		/// <summary>
		/// Takes values that are already parsed and sets every header field except the log index.
		/// </summary>
		protected RecieveData(int cmdId, int spId, int tc, int ts, int rc)
		{
			this.commandId = cmdId;
			this.senderPlayerId = spId;
			this.turnCount = tc;
			this.timeStamp = ts;
			this.randomCount = rc;
		}

		/// <summary>
		/// Reads only the CMD key, with the same fallback of 0 as the constructor, without creating
		/// an instance.
		/// </summary>
		public static int ConvertCommandId(LitJson.JsonData json)
		{
			return Common.JsonParser.GetIntFromJsonData(json, "CMD", 0);
		}

		public int commandId
		{
			get { return _commandId; }
			private set { _commandId = value; }
		}

		public int senderPlayerId
		{
			get { return _senderPlayerId; }
			private set { _senderPlayerId = value; }
		}

		public int turnCount
		{
			get { return _turnCount; }
			private set { _turnCount = value; }
		}

		public int timeStamp
		{
			get { return _timeStamp; }
			private set { _timeStamp = value; }
		}

		public int randomCount
		{
			get { return _randomCount; }
			private set { _randomCount = value; }
		}

		public int logIndex
		{
			get { return _logIndex; }
			private set { _logIndex = value; }
		}

		public override string ToString()
		{
			return string.Format("[RecieveData: cid={0}, spid={1}, tc={2}, ts={3}, rc={4}, li={5}]", this.commandId, this.senderPlayerId, this.turnCount, this.timeStamp, this.randomCount, this.logIndex);
		}
	}
}
