using System.IO;

namespace DBaccessor
{
	// One UIBuildInSoundTable record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct UIBUILDINSOUNDTABLE
	{
		public int soundId;
		public int labelName;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			soundId = r.ReadInt32();
			labelName = r.ReadInt32();
		}
	}
}
