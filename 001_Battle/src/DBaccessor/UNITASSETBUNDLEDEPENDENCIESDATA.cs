using System.IO;

namespace DBaccessor
{
	// One UnitAssetBundleDependenciesData record (40 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITASSETBUNDLEDEPENDENCIESDATA
	{
		public int labelName;
		public int resourceFolderPathName;
		public int resourceFileName;
		public int resourceFileExtensionName;
		public int mainName;
		public int[] loadNames;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			labelName = r.ReadInt32();
			resourceFolderPathName = r.ReadInt32();
			resourceFileName = r.ReadInt32();
			resourceFileExtensionName = r.ReadInt32();
			mainName = r.ReadInt32();
			loadNames = new int[5];
			for (int k = 0; k < 5; k++) loadNames[k] = r.ReadInt32();
		}
	}
}
