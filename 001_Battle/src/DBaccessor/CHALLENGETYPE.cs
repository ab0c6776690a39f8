using System.IO;

namespace DBaccessor
{
	// One ChallengeType record (4 bytes), fields in file order; a string field holds the offset of its text.
	public struct CHALLENGETYPE
	{
		public int type;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			type = r.ReadInt32();
		}
	}
}
