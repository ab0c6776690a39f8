using System.IO;

namespace DBaccessor
{
	// One AnimatorType record (4 bytes), fields in file order; a string field holds the offset of its text.
	public class ANIMATORTYPE
	{
		public int sbb;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			sbb = r.ReadInt32();
		}
	}
}
