using System.IO;

namespace DBaccessor
{
	// One BattleAdjustmentParam record (40 bytes), fields in file order; a string field holds the offset of its text.
	public class BATTLEADJUSTMENTPARAM
	{
		public float ࢁ;
		public int sbh;
		public int[] ࣀ;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			ࢁ = r.ReadSingle();
			sbh = r.ReadInt32();
			ࣀ = new int[8];
			for (int k = 0; k < 8; k++) ࣀ[k] = r.ReadInt32();
		}
	}
}
