using System.IO;

namespace DBaccessor
{
	// One EvolutionType record (40 bytes), fields in file order; a string field holds the offset of its text.
	public struct EVOLUTION_TYPE
	{
		public int pid;
		public int[] itemId;
		public int[] itemValue;
		public int needElixir;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			pid = r.ReadInt32();
			itemId = new int[4];
			for (int k = 0; k < 4; k++) itemId[k] = r.ReadInt32();
			itemValue = new int[4];
			for (int k = 0; k < 4; k++) itemValue[k] = r.ReadInt32();
			needElixir = r.ReadInt32();
		}
	}
}
