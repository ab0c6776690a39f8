using System.IO;

namespace DBaccessor
{
	// One CharacterLoadList record (68 bytes), fields in file order; a string field holds the offset of its text.
	public struct CHARACTERLOADLIST
	{
		public int[] profileList;
		public int[] BGList;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			profileList = new int[12];
			for (int k = 0; k < 12; k++) profileList[k] = r.ReadInt32();
			BGList = new int[5];
			for (int k = 0; k < 5; k++) BGList[k] = r.ReadInt32();
		}
	}
}
