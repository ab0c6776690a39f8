using System.IO;

namespace DBaccessor
{
	// One AnimatorTypeAssignTable record (12 bytes), fields in file order; a string field holds the offset of its text.
	public class ANIMATORTYPEASSIGNTABLE
	{
		public int sbc;
		public int ࡽ;
		public int ࡆ;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			sbc = r.ReadInt32();
			ࡽ = r.ReadInt32();
			ࡆ = r.ReadInt32();
		}
	}
}
