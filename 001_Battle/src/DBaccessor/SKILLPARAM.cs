/*
 * Holds one SkillParam record and fills it from a stream positioned at its start. The record holds
 * scalar ints, five-slot arrays for turn counts and for unit status labels, values and thresholds,
 * two-slot object parameter arrays, and one float at the end.
 */
using System.IO;

namespace DBaccessor
{
	// One SkillParam record (148 bytes), fields in file order; a string field holds the offset of its text.
	public struct SKILLPARAM
	{
		public int skillName;
		public int exampleText;
		public int skillCategory;
		public int levelMax;
		public int[] turnCount;
		public int initialTurnCount;
		public int attack;
		public int skillAtkRange;
		public int randomChoiseCount;
		public int targetCount;
		/// <summary>
		/// unitStatusLabels, unitStatusValue and unitStatusThreshold are read as three separate
		/// runs of five ints, not interleaved slot by slot.
		/// </summary>
		public int[] unitStatusLabels;
		public int[] unitStatusValue;
		public int[] unitStatusThreshold;
		public int[] objectParamLabels;
		public int[] objectParamValue;
		public int showTextLabel;
		public int summonUnitId;
		public int summonUnitLifeValue;
		public float summonUnitAmbientRatio;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			skillName = r.ReadInt32();
			exampleText = r.ReadInt32();
			skillCategory = r.ReadInt32();
			levelMax = r.ReadInt32();
			turnCount = new int[5];
			for (int k = 0; k < 5; k++) turnCount[k] = r.ReadInt32();
			initialTurnCount = r.ReadInt32();
			attack = r.ReadInt32();
			skillAtkRange = r.ReadInt32();
			randomChoiseCount = r.ReadInt32();
			targetCount = r.ReadInt32();
			unitStatusLabels = new int[5];
			for (int k = 0; k < 5; k++) unitStatusLabels[k] = r.ReadInt32();
			unitStatusValue = new int[5];
			for (int k = 0; k < 5; k++) unitStatusValue[k] = r.ReadInt32();
			unitStatusThreshold = new int[5];
			for (int k = 0; k < 5; k++) unitStatusThreshold[k] = r.ReadInt32();
			objectParamLabels = new int[2];
			for (int k = 0; k < 2; k++) objectParamLabels[k] = r.ReadInt32();
			objectParamValue = new int[2];
			for (int k = 0; k < 2; k++) objectParamValue[k] = r.ReadInt32();
			showTextLabel = r.ReadInt32();
			summonUnitId = r.ReadInt32();
			summonUnitLifeValue = r.ReadInt32();
			// The only float in the record, read with ReadSingle as a little-endian IEEE 754 value
			// from the last 4 bytes at offset 144 (36 ints × 4).
			summonUnitAmbientRatio = r.ReadSingle();
		}
	}
}
