using System.IO;

namespace DBaccessor
{
	// One BattleAdjustmentParam record (40 bytes), fields in file order; a string field holds the offset of its text.
	public class BATTLEADJUSTMENTPARAM
	{
		public float floatValue;
		public int sbh;
		public int[] intArrayValue;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			floatValue = r.ReadSingle();
			sbh = r.ReadInt32();
			intArrayValue = new int[8];
			for (int k = 0; k < 8; k++) intArrayValue[k] = r.ReadInt32();
		}
	}
}
