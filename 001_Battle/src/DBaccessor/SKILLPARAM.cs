using System.IO;

namespace DBaccessor
{
	// One SkillParam record (148 bytes), fields in file order; a string field holds the offset of its text.
	public struct SKILLPARAM
	{
		public int ࠁ;
		public int ࢮ;
		public int ࣅ;
		public int skj;
		public int[] ࢷ;
		public int skk;
		public int skl;
		public int ࡀ;
		public int ࡶ;
		public int ࡎ;
		public int[] ࠑ;
		public int[] ࡿ;
		public int[] skm;
		public int[] skn;
		public int[] sko;
		public int skp;
		public int ࠎ;
		public int skq;
		public float ࡵ;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			ࠁ = r.ReadInt32();
			ࢮ = r.ReadInt32();
			ࣅ = r.ReadInt32();
			skj = r.ReadInt32();
			ࢷ = new int[5];
			for (int k = 0; k < 5; k++) ࢷ[k] = r.ReadInt32();
			skk = r.ReadInt32();
			skl = r.ReadInt32();
			ࡀ = r.ReadInt32();
			ࡶ = r.ReadInt32();
			ࡎ = r.ReadInt32();
			ࠑ = new int[5];
			for (int k = 0; k < 5; k++) ࠑ[k] = r.ReadInt32();
			ࡿ = new int[5];
			for (int k = 0; k < 5; k++) ࡿ[k] = r.ReadInt32();
			skm = new int[5];
			for (int k = 0; k < 5; k++) skm[k] = r.ReadInt32();
			skn = new int[2];
			for (int k = 0; k < 2; k++) skn[k] = r.ReadInt32();
			sko = new int[2];
			for (int k = 0; k < 2; k++) sko[k] = r.ReadInt32();
			skp = r.ReadInt32();
			ࠎ = r.ReadInt32();
			skq = r.ReadInt32();
			ࡵ = r.ReadSingle();
		}
	}
}
