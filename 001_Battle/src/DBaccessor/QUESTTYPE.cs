/*
 * Reads one QuestType record from the stream's current position as twelve little-endian 32-bit
 * ints: pid, three mission labels, six single ints, then two browse values.
 */
using System.IO;

namespace DBaccessor
{
	// One QuestType record (48 bytes), fields in file order; a string field holds the offset of its text.
	public struct QUESTTYPE
	{
		public int pid;
		public int[] missionBattleParamLabel;
		public int showShortage;
		public int showShortageGoalIs1;
		public int postType;
		public int comparisonType;
		public int clientTrigger;
		public int browseType;
		public int[] browseURL;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			pid = r.ReadInt32();
			missionBattleParamLabel = new int[3];
			for (int k = 0; k < 3; k++) missionBattleParamLabel[k] = r.ReadInt32();
			showShortage = r.ReadInt32();
			showShortageGoalIs1 = r.ReadInt32();
			postType = r.ReadInt32();
			comparisonType = r.ReadInt32();
			clientTrigger = r.ReadInt32();
			browseType = r.ReadInt32();
			browseURL = new int[2];
			// The stream now sits 48 bytes past its start (4 + 12 + 24 + 8).
			for (int k = 0; k < 2; k++) browseURL[k] = r.ReadInt32();
		}
	}
}
