/*
 * Reads one 112-byte MyPageUnitParam record: eight floats for position, scale, Y rotation and
 * total time, then ten pairs of an int action pattern and a float action time.
 */
using System.IO;

namespace DBaccessor
{
	// One MyPageUnitParam record (112 bytes), fields in file order; a string field holds the offset of its text.
	public struct MYPAGEUNITPARAM
	{
		public float posX;
		public float posY;
		public float posZ;
		public float scaleX;
		public float scaleY;
		public float scaleZ;
		public float rotationY;
		public float totalTime;
		/// <summary>
		/// The ten pattern and time pairs are separate named fields rather than arrays, so code
		/// that walks them must name each one.
		/// </summary>
		public int actionPattern1;
		public float actionTime1;
		public int actionPattern2;
		public float actionTime2;
		public int actionPattern3;
		public float actionTime3;
		public int actionPattern4;
		public float actionTime4;
		public int actionPattern5;
		public float actionTime5;
		public int actionPattern6;
		public float actionTime6;
		public int actionPattern7;
		public float actionTime7;
		public int actionPattern8;
		public float actionTime8;
		public int actionPattern9;
		public float actionTime9;
		public int actionPattern10;
		public float actionTime10;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			// Position and scale are read as X, Y, Z; only the Y rotation is stored.
			posX = r.ReadSingle();
			posY = r.ReadSingle();
			posZ = r.ReadSingle();
			scaleX = r.ReadSingle();
			scaleY = r.ReadSingle();
			scaleZ = r.ReadSingle();
			rotationY = r.ReadSingle();
			totalTime = r.ReadSingle();
			// Pairs are interleaved, pattern then time, so pair n starts at byte 32 + 8 × (n − 1)
			// of the record; pair 10 starts at byte 104 and ends at 112.
			actionPattern1 = r.ReadInt32();
			actionTime1 = r.ReadSingle();
			actionPattern2 = r.ReadInt32();
			actionTime2 = r.ReadSingle();
			actionPattern3 = r.ReadInt32();
			actionTime3 = r.ReadSingle();
			actionPattern4 = r.ReadInt32();
			actionTime4 = r.ReadSingle();
			actionPattern5 = r.ReadInt32();
			actionTime5 = r.ReadSingle();
			actionPattern6 = r.ReadInt32();
			actionTime6 = r.ReadSingle();
			actionPattern7 = r.ReadInt32();
			actionTime7 = r.ReadSingle();
			actionPattern8 = r.ReadInt32();
			actionTime8 = r.ReadSingle();
			actionPattern9 = r.ReadInt32();
			actionTime9 = r.ReadSingle();
			actionPattern10 = r.ReadInt32();
			actionTime10 = r.ReadSingle();
		}
	}
}
