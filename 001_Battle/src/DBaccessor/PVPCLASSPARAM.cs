using System.IO;

namespace DBaccessor
{
	// One PvPClassParam record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct PVPCLASSPARAM
	{
		public int className;
		public int shortClassName;
		public int iconSpriteName;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			className = r.ReadInt32();
			shortClassName = r.ReadInt32();
			iconSpriteName = r.ReadInt32();
		}
	}
}
