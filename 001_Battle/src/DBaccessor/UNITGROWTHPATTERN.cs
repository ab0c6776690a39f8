using System.IO;

namespace DBaccessor
{
	// One UnitGrowthPattern record (812 bytes), fields in file order; a string field holds the offset of its text.
	public class UNITGROWTHPATTERN
	{
		public int pid;
		public int dispType;
		public int[] growthRatio;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			pid = r.ReadInt32();
			dispType = r.ReadInt32();
			growthRatio = new int[201];
			for (int k = 0; k < 201; k++) growthRatio[k] = r.ReadInt32();
		}
	}
}
