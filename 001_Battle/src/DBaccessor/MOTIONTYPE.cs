using System.IO;

namespace DBaccessor
{
	// One MotionType record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct MOTIONTYPE
	{
		public int name;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			name = r.ReadInt32();
		}
	}
}
