using System.IO;

namespace DBaccessor
{
	// One PvPGimmickParam record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct PVPGIMMICKPARAM
	{
		public int name;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			name = r.ReadInt32();
		}
	}
}
