using System.IO;

namespace DBaccessor
{
	// One AnimatorAssignMotionTypeParam record (24 bytes), fields in file order; a string field holds the offset of its text.
	public class ANIMATORASSIGNMOTIONTYPEPARAM
	{
		public int ࠁ;
		public int saz;
		public int[] ࡷ;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			ࠁ = r.ReadInt32();
			saz = r.ReadInt32();
			ࡷ = new int[4];
			for (int k = 0; k < 4; k++) ࡷ[k] = r.ReadInt32();
		}
	}
}
