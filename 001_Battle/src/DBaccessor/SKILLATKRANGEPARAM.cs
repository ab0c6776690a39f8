using System.IO;

namespace DBaccessor
{
	// One SkillAtkRangeParam record (64 bytes), fields in file order; a string field holds the offset of its text.
	public struct SKILLATKRANGEPARAM
	{
		public int[] rangeValue;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			rangeValue = new int[16];
			for (int k = 0; k < 16; k++) rangeValue[k] = r.ReadInt32();
		}
	}
}
