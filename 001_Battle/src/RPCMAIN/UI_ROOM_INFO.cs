/*
 * Carries the local player's id and up to 4 unit entries for the room UI, and moves them between
 * objects and a zalvano.EndianStream. The layout is the player id, then a 4-byte count, then that
 * many UI_UNIT_INFO records.
 */
using System;
using zalvano;

namespace RPCMAIN
{
	public class UI_ROOM_INFO
	{
		public int myPlayerId;

		/// <summary>
		/// The array always has 4 allocated entries, and uiUnitInfos_len tells how many of them are
		/// serialized.
		/// </summary>
		public UI_UNIT_INFO[] uiUnitInfos;
		public uint uiUnitInfos_len;

		/// <summary>
		/// The count starts at 0, but all 4 slots are filled so that get can decode into them.
		/// </summary>
		public UI_ROOM_INFO ()
		{
			this.uiUnitInfos = new UI_UNIT_INFO[4];
			for (uint i = 0; i < 4; i++)
				this.uiUnitInfos [i] = new UI_UNIT_INFO ();
		}

		/// <summary>
		/// The source array must have at least _uiUnitInfos_len elements. Slots past the count get
		/// new defaults rather than copies.
		/// </summary>
		public UI_ROOM_INFO (int _myPlayerId, UI_UNIT_INFO[] _uiUnitInfos, uint _uiUnitInfos_len )
		{
			this.myPlayerId = _myPlayerId;
			this.uiUnitInfos_len = _uiUnitInfos_len;
			if (_uiUnitInfos_len > 4)
				throw new ArgumentOutOfRangeException ("In UI_ROOM_INFO Constructor(arg) : _uiUnitInfos_len");
			this.uiUnitInfos = new UI_UNIT_INFO[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= _uiUnitInfos_len)
					this.uiUnitInfos [i] = new UI_UNIT_INFO ();
				else
					this.uiUnitInfos [i] = new UI_UNIT_INFO (_uiUnitInfos [i]);
			}
		}

		public UI_ROOM_INFO (UI_ROOM_INFO copy)
		{
			this.myPlayerId = copy.myPlayerId;
			this.uiUnitInfos_len = copy.uiUnitInfos_len;
			if (copy.uiUnitInfos_len > 4)
				throw new ArgumentOutOfRangeException ("In UI_ROOM_INFO Constructor(copy) : uiUnitInfos_len");
			this.uiUnitInfos = new UI_UNIT_INFO[4];
			for (uint i = 0; i < 4; i++) {
				if (i >= copy.uiUnitInfos_len)
					this.uiUnitInfos [i] = new UI_UNIT_INFO ();
				else
					this.uiUnitInfos [i] = new UI_UNIT_INFO (copy.uiUnitInfos [i]);
			}
		}

		/// <summary>
		/// Returns 8 bytes plus each used unit's length. For example, two units whose names have a
		/// string length of 5 take 8 + 33 + 33 = 74 bytes.
		/// </summary>
		public static uint length (UI_ROOM_INFO param)
		{
			uint len = 0;

			len += 4; // for param.myPlayerId

			len += 4; // for param.uiUnitInfos_len
			for (uint i = 0; i < param.uiUnitInfos_len; i++)
				len += UI_UNIT_INFO.length (param.uiUnitInfos [i]);

			return len;
		}

		public static uint get (zalvano.EndianStream stream, UI_ROOM_INFO param)
		{
			uint len = 0;

			stream.get (out param.myPlayerId);
			len += 4;

			uint count;
			stream.get (out count);
			// The count is checked before it is stored, so the loop never goes past the 4
			// preallocated slots. An over-large count throws after myPlayerId has already been
			// overwritten.
			if (count > 4)
				throw new ArgumentOutOfRangeException ("In UI_ROOM_INFO get : uiUnitInfos_len");
			param.uiUnitInfos_len = count;
			len += 4;
			for (uint i = 0; i < param.uiUnitInfos_len; i++)
				len += UI_UNIT_INFO.get (stream, param.uiUnitInfos [i]);

			return len;
		}

		/// <summary>
		/// Writes in the same order get reads, using uiUnitInfos_len as it stands.
		/// </summary>
		public static uint set (zalvano.EndianStream stream, UI_ROOM_INFO param)
		{
			uint len = 0;

			stream.put (param.myPlayerId);
			len += 4;

			stream.put (param.uiUnitInfos_len);
			len += 4;
			for (uint i = 0; i < param.uiUnitInfos_len; i++)
				len += UI_UNIT_INFO.set (stream, param.uiUnitInfos [i]);

			return len;
		}
	}
}
