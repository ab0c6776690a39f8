using System.IO;

namespace DBaccessor
{
	// One AnimatorAssignMotionTypeParam record (24 bytes), fields in file order; a string field holds the offset of its text.
	public class ANIMATORASSIGNMOTIONTYPEPARAM
	{
		public int animatorType;
		public int saz;
		public int[] call_state;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			animatorType = r.ReadInt32();
			saz = r.ReadInt32();
			call_state = new int[4];
			for (int k = 0; k < 4; k++) call_state[k] = r.ReadInt32();
		}
	}
}
