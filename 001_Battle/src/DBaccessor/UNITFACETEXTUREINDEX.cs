using System.IO;

namespace DBaccessor
{
	// One UnitFaceTextureIndex record (4 bytes), fields in file order; a string field holds the offset of its text.
	public class UNITFACETEXTUREINDEX
	{
		public int name;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			name = r.ReadInt32();
		}
	}
}
