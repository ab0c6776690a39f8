using System.IO;

namespace DBaccessor
{
	// One DebugPlayerUnitAssignParam record (28 bytes), fields in file order; a string field holds the offset of its text.
	public struct DEBUGPLAYERUNITASSIGNPARAM
	{
		public int debug_name;
		public int[] Label;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			debug_name = r.ReadInt32();
			Label = new int[6];
			for (int k = 0; k < 6; k++) Label[k] = r.ReadInt32();
		}
	}
}
