using System.IO;

namespace DBaccessor
{
	// One UnitAttributeParam record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITATTRIBUTEPARAM
	{
		public int[] abilitys;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			abilitys = new int[2];
			for (int k = 0; k < 2; k++) abilitys[k] = r.ReadInt32();
		}
	}
}
