using System.IO;

namespace DBaccessor
{
	// One MyPageMotionPattern record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct MYPAGEMOTIONPATTERN
	{
		public int stateNo;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			stateNo = r.ReadInt32();
		}
	}
}
