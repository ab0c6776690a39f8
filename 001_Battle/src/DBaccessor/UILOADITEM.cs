using System.IO;

namespace DBaccessor
{
	// One UILoadItem record (20 bytes), fields in file order; a string field holds the offset of its text.
	public struct UILOADITEM
	{
		public int LabelId;
		public int createAtOnce;
		public int readFlg;
		public int cacheNamePath;
		public int pathChange;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			LabelId = r.ReadInt32();
			createAtOnce = r.ReadInt32();
			readFlg = r.ReadInt32();
			cacheNamePath = r.ReadInt32();
			pathChange = r.ReadInt32();
		}
	}
}
