using System.IO;

namespace DBaccessor
{
	// One PvPRestraintPattern record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct PVPRESTRAINTPATTERN
	{
		public int text;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			text = r.ReadInt32();
		}
	}
}
