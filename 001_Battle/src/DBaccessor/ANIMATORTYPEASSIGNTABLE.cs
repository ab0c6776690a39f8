using System.IO;

namespace DBaccessor
{
	// One AnimatorTypeAssignTable record (12 bytes), fields in file order; a string field holds the offset of its text.
	public class ANIMATORTYPEASSIGNTABLE
	{
		public int sbc;
		public int unitCategoryLabel;
		public int firstWeponAnimatorType;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			sbc = r.ReadInt32();
			unitCategoryLabel = r.ReadInt32();
			firstWeponAnimatorType = r.ReadInt32();
		}
	}
}
