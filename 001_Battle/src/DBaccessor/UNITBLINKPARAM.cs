using System.IO;

namespace DBaccessor
{
	// One UnitBlinkParam record (16 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITBLINKPARAM
	{
		public int type;
		public int patternID;
		public int faceTextureIndex;
		public float timeCount;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			type = r.ReadInt32();
			patternID = r.ReadInt32();
			faceTextureIndex = r.ReadInt32();
			timeCount = r.ReadSingle();
		}
	}
}
