/*
 * Holds one QuestParam record and fills it from a stream already positioned at the record's start,
 * reading eighteen ints and then a two-slot array in file order.
 */
using System.IO;

namespace DBaccessor
{
	// One QuestParam record (80 bytes), fields in file order; a string field holds the offset of its text.
	public struct QUESTPARAM
	{
		public int pid;
		public int termType;
		public int premiseQuestLabel;
		public int questTypeLabel;
		public int invisibleFlag;
		public int goalAmount;
		public int categoryMessage;
		public int missionMessage;
		public int presentSetID;
		public int receiptMessage;
		public int presentMessage;
		public int descriptionMessage;
		public int sortIndex;
		public int showIconUnitId;
		public int showIconItemId;
		/// <summary>
		/// start_date and end_date are kept as raw ints; no conversion is done here.
		/// </summary>
		public int start_date;
		public int end_date;
		public int actionButtonText;
		public int[] phrasessMessageArray;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			pid = r.ReadInt32();
			termType = r.ReadInt32();
			premiseQuestLabel = r.ReadInt32();
			questTypeLabel = r.ReadInt32();
			invisibleFlag = r.ReadInt32();
			goalAmount = r.ReadInt32();
			categoryMessage = r.ReadInt32();
			missionMessage = r.ReadInt32();
			presentSetID = r.ReadInt32();
			receiptMessage = r.ReadInt32();
			presentMessage = r.ReadInt32();
			descriptionMessage = r.ReadInt32();
			sortIndex = r.ReadInt32();
			showIconUnitId = r.ReadInt32();
			showIconItemId = r.ReadInt32();
			start_date = r.ReadInt32();
			end_date = r.ReadInt32();
			actionButtonText = r.ReadInt32();
			// Read last, at bytes 72 to 79 (18 × 4 = 72 bytes after the record start), and a new
			// array is made for each record.
			phrasessMessageArray = new int[2];
			for (int k = 0; k < 2; k++) phrasessMessageArray[k] = r.ReadInt32();
		}
	}
}
