using System.IO;

namespace DBaccessor
{
	// One BattleDebugCommand record (16 bytes), fields in file order; a string field holds the offset of its text.
	public struct BATTLEDEBUGCOMMAND
	{
		public int teamId;
		public int commandId;
		public int buttonText;
		public int active;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			teamId = r.ReadInt32();
			commandId = r.ReadInt32();
			buttonText = r.ReadInt32();
			active = r.ReadInt32();
		}
	}
}
