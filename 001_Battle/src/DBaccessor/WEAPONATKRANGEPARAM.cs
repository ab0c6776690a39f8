/*
 * Defines and reads the 512-byte WeaponAtkRangeParam record. AttachData fills eight 16-int arrays
 * in the order normal, slot1, slot2, slot3, each pair being a Range0xValue run followed by a
 * RangeCheckValue run.
 */
using System.IO;

namespace DBaccessor
{
	// One WeaponAtkRangeParam record (512 bytes), fields in file order; a string field holds the offset of its text.
	public struct WEAPONATKRANGEPARAM
	{
		public int[] normalRange0xValue;
		public int[] normalRangeCheckValue;
		public int[] slot1Range0xValue;
		public int[] slot1RangeCheckValue;
		public int[] slot2Range0xValue;
		public int[] slot2RangeCheckValue;
		public int[] slot3Range0xValue;
		public int[] slot3RangeCheckValue;

		/// <summary>
		/// Each run is 64 bytes, so slot1Range0xValue starts at byte 128, slot2Range0xValue at 256
		/// and slot3RangeCheckValue at 448. The caller must seek to the record start first, and the
		/// reader is not disposed so the stream stays open.
		/// </summary>
		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			normalRange0xValue = new int[16];
			for (int k = 0; k < 16; k++) normalRange0xValue[k] = r.ReadInt32();
			normalRangeCheckValue = new int[16];
			for (int k = 0; k < 16; k++) normalRangeCheckValue[k] = r.ReadInt32();
			slot1Range0xValue = new int[16];
			for (int k = 0; k < 16; k++) slot1Range0xValue[k] = r.ReadInt32();
			slot1RangeCheckValue = new int[16];
			for (int k = 0; k < 16; k++) slot1RangeCheckValue[k] = r.ReadInt32();
			slot2Range0xValue = new int[16];
			for (int k = 0; k < 16; k++) slot2Range0xValue[k] = r.ReadInt32();
			slot2RangeCheckValue = new int[16];
			for (int k = 0; k < 16; k++) slot2RangeCheckValue[k] = r.ReadInt32();
			slot3Range0xValue = new int[16];
			for (int k = 0; k < 16; k++) slot3Range0xValue[k] = r.ReadInt32();
			slot3RangeCheckValue = new int[16];
			for (int k = 0; k < 16; k++) slot3RangeCheckValue[k] = r.ReadInt32();
		}
	}
}
