/*
 * Holds a room's owner character id and mission id, and writes them to or reads them from a
 * zalvano.EndianStream as two 4-byte fields, owner id first.
 */
using zalvano;

namespace RPCMAIN
{
	public class BRIEF_ROOM_INFO
	{
		public uint owner_character_id;
		public int mission_id;

		public BRIEF_ROOM_INFO ()
		{

		}

		public BRIEF_ROOM_INFO (uint _owner_character_id , int _mission_id )
		{
			this.owner_character_id = _owner_character_id;
			this.mission_id = _mission_id;
		}

		public BRIEF_ROOM_INFO (BRIEF_ROOM_INFO copy)
		{
			this.owner_character_id = copy.owner_character_id;
			this.mission_id = copy.mission_id;
		}

		/// <summary>
		/// The size is fixed at 4 + 4 = 8 bytes, whatever the field values are.
		/// </summary>
		public static uint length (BRIEF_ROOM_INFO param)
		{
			uint len = 0;

			len += 4; // for param.owner_character_id
			len += 4; // for param.mission_id
			return len;
		}

		/// <summary>
		/// Fills an existing instance, reading in the same order that set writes, and returns 8.
		/// </summary>
		public static uint get (zalvano.EndianStream stream, BRIEF_ROOM_INFO param)
		{
			uint len = 0;

			stream.get (out param.owner_character_id);
			len += 4;
			stream.get (out param.mission_id);
			len += 4;
			return len;
		}

		public static uint set (zalvano.EndianStream stream, BRIEF_ROOM_INFO param)
		{
			uint len = 0;

			stream.put (param.owner_character_id);
			len += 4;
			stream.put (param.mission_id);
			len += 4;
			return len;
		}
	}
}
