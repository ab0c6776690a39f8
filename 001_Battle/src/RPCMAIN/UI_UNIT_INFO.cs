/*
 * Describes one unit slot as the room UI shows it: owner id, owner name, owner rank, unit ids,
 * level and ready flag. It also writes this data to or reads it from a zalvano.EndianStream, with
 * the name handled by zalvano.cRPC_ID's string helpers between fixed 4-byte ints.
 */
using zalvano;

namespace RPCMAIN
{
	public class UI_UNIT_INFO
	{
		public int ownerPlayerId;

		public string ownerName;
		/// <summary>
		/// This is a separate byte length that travels with ownerName. length, set and get all use
		/// this value rather than measuring the string.
		/// </summary>
		public uint ownerName_strlen;

		public int ownerRank;

		public int unitDbId;

		public int unitId;

		public int unitLv;

		public int isReady;

		/// <summary>
		/// The name starts empty rather than null, and ownerName_strlen starts at 0.
		/// </summary>
		public UI_UNIT_INFO ()
		{
			this.ownerName = string.Empty;
		}

		/// <summary>
		/// The string and its length are both taken as given. Neither constructor computes one from
		/// the other.
		/// </summary>
		public UI_UNIT_INFO (int _ownerPlayerId, string _ownerName , uint _ownerName_strlen , int _ownerRank , int _unitDbId, int _unitId , int _unitLv , int _isReady )
		{
			this.ownerPlayerId = _ownerPlayerId;
			this.ownerName_strlen = _ownerName_strlen;
			this.ownerName = _ownerName;
			this.ownerRank = _ownerRank;
			this.unitDbId = _unitDbId;
			this.unitId = _unitId;
			this.unitLv = _unitLv;
			this.isReady = _isReady;
		}

		public UI_UNIT_INFO (UI_UNIT_INFO copy)
		{
			this.ownerPlayerId = copy.ownerPlayerId;
			this.ownerName_strlen = copy.ownerName_strlen;
			this.ownerName = copy.ownerName;
			this.ownerRank = copy.ownerRank;
			this.unitDbId = copy.unitDbId;
			this.unitId = copy.unitId;
			this.unitLv = copy.unitLv;
			this.isReady = copy.isReady;
		}

		/// <summary>
		/// Returns 28 bytes plus ownerName_strlen: six 4-byte ints, plus the string counted as its
		/// length value plus 4. A name length of 5 gives 33.
		/// </summary>
		public static uint length (UI_UNIT_INFO param)
		{
			uint len = 0;

			len += 4; // for param.ownerPlayerId

			len += param.ownerName_strlen + 4; // for param.ownerName_strlen

			len += 4; // for param.ownerRank
			len += 4; // for param.unitDbId
			len += 4; // for param.unitId
			len += 4; // for param.unitLv
			len += 4; // for param.isReady
			return len;
		}

		public static uint get (zalvano.EndianStream stream, UI_UNIT_INFO param)
		{
			uint len = 0;

			stream.get (out param.ownerPlayerId);
			len += 4;

			// The string helper sets both the name and its length, and returns the bytes it
			// consumed. That return value, not a fixed size, is what is added to len.
			len += zalvano.cRPC_ID.GetStringFromStream (out param.ownerName, stream, out param.ownerName_strlen);
			stream.get (out param.ownerRank);
			len += 4;
			stream.get (out param.unitDbId);
			len += 4;
			stream.get (out param.unitId);
			len += 4;
			stream.get (out param.unitLv);
			len += 4;
			stream.get (out param.isReady);
			len += 4;
			return len;
		}

		public static uint set (zalvano.EndianStream stream, UI_UNIT_INFO param)
		{
			uint len = 0;

			stream.put (param.ownerPlayerId);
			len += 4;

			// The name is written with the stored ownerName_strlen, so that field must match what
			// length expects for the totals to agree.
			len += zalvano.cRPC_ID.SetStringToStream (param.ownerName, stream, param.ownerName_strlen);

			stream.put (param.ownerRank);
			len += 4;
			stream.put (param.unitDbId);
			len += 4;
			stream.put (param.unitId);
			len += 4;
			stream.put (param.unitLv);
			len += 4;
			stream.put (param.isReady);
			len += 4;
			return len;
		}
	}
}
