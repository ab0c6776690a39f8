/*
 * Reads one MissionChallengeParam record from a stream placed at the record's start: four ints,
 * then five arrays of sixteen ints each, read one whole array after another.
 */
using System.IO;

namespace DBaccessor
{
	// One MissionChallengeParam record (368 bytes), fields in file order; a string field holds the offset of its text.
	public struct MISSIONCHALLENGEPARAM
	{
		public int titleName;
		public int detail;
		public int type;
		public int value;
		public int[] baseRatio;
		public int[] itemDropValue;
		public int[] itemRatio;
		public int[] unitDropValue;
		public int[] unitRatio;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			titleName = r.ReadInt32();
			detail = r.ReadInt32();
			type = r.ReadInt32();
			value = r.ReadInt32();
			// Each array is filled in full before the next starts, so baseRatio[k] and
			// itemRatio[k] lie 128 bytes apart, not side by side.
			baseRatio = new int[16];
			for (int k = 0; k < 16; k++) baseRatio[k] = r.ReadInt32();
			itemDropValue = new int[16];
			for (int k = 0; k < 16; k++) itemDropValue[k] = r.ReadInt32();
			itemRatio = new int[16];
			for (int k = 0; k < 16; k++) itemRatio[k] = r.ReadInt32();
			unitDropValue = new int[16];
			for (int k = 0; k < 16; k++) unitDropValue[k] = r.ReadInt32();
			unitRatio = new int[16];
			for (int k = 0; k < 16; k++) unitRatio[k] = r.ReadInt32();
		}
	}
}
