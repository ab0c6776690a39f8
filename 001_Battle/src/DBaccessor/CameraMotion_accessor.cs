/*
 * Loads 8-byte CameraMotion records, a motion-name text offset followed by an int priority, and
 * serves them by record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One CameraMotion record (8 bytes), fields in file order; a string field holds the offset of its text.
	public struct CAMERAMOTION
	{
		public int motName;
		public int priority;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			motName = r.ReadInt32();
			priority = r.ReadInt32();
		}
	}

	public class CameraMotion_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "CameraMotion_accessor", 8);
			// A negative header result ends attach before _table is assigned, so this call leaves
			// the previous table in place.
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				CAMERAMOTION rec = new CAMERAMOTION();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// Turns the stored offset into text on every call; nothing is cached.
		/// </summary>
		public string get_motName(int recordno) { return GetStringUTF16(((CAMERAMOTION)_table[recordno]).motName); }
		/// <summary>
		/// The priority comes back as stored, with no range check.
		/// </summary>
		public int get_priority(int recordno) { return ((CAMERAMOTION)_table[recordno]).priority; }
	}
}
