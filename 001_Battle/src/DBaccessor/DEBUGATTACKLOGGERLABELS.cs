using System.IO;

namespace DBaccessor
{
	// One DebugAttackLoggerLabels record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct DEBUGATTACKLOGGERLABELS
	{
		public int key;
		public int calcType;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			key = r.ReadInt32();
			calcType = r.ReadInt32();
		}
	}
}
