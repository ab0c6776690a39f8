using System.IO;

namespace DBaccessor
{
	// One OutgameTutorialParam record (40 bytes), fields in file order; a string field holds the offset of its text.
	public struct OUTGAMETUTORIALPARAM
	{
		public int nextLbl;
		public int command;
		public int message;
		public float loaclPosX;
		public float loaclPosY;
		public float IconRotateZ;
		public int SelectParam;
		public int intVal;
		public int tasktype;
		public int startlabel;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			nextLbl = r.ReadInt32();
			command = r.ReadInt32();
			message = r.ReadInt32();
			loaclPosX = r.ReadSingle();
			loaclPosY = r.ReadSingle();
			IconRotateZ = r.ReadSingle();
			SelectParam = r.ReadInt32();
			intVal = r.ReadInt32();
			tasktype = r.ReadInt32();
			startlabel = r.ReadInt32();
		}
	}
}
