/*
 * Holds one PvPEventParam record and reads it from a stream already positioned at its first byte:
 * three ints, a five-slot mission array, then seven ints, all little-endian.
 */
using System.IO;

namespace DBaccessor
{
	// One PvPEventParam record (60 bytes), fields in file order; a string field holds the offset of its text.
	public struct PVPEVENTPARAM
	{
		public int pid;
		public int eventName;
		public int explanation;
		public int[] pvpMissionArray;
		public int start_date;
		public int end_date;
		public int rankup_type;
		public int class_reward_set_id;
		public int league_reward_set_id;
		public int bannerAtlasLabel;
		public int bannerSpriteName;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			pid = r.ReadInt32();
			eventName = r.ReadInt32();
			explanation = r.ReadInt32();
			// A fresh array is made for each record, so records never share pvpMissionArray; (3 +
			// 5 + 7) × 4 = 60 bytes are read in all.
			pvpMissionArray = new int[5];
			for (int k = 0; k < 5; k++) pvpMissionArray[k] = r.ReadInt32();
			start_date = r.ReadInt32();
			end_date = r.ReadInt32();
			rankup_type = r.ReadInt32();
			class_reward_set_id = r.ReadInt32();
			league_reward_set_id = r.ReadInt32();
			bannerAtlasLabel = r.ReadInt32();
			bannerSpriteName = r.ReadInt32();
		}
	}
}
