/*
 * Loads StageParam records, each a stage name text offset followed by four floats, and returns
 * them by record number. attach fills _table from the byte image; get_stageName resolves the
 * offset through GetStringUTF16, while the position getters return the floats as stored.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One StageParam record (20 bytes), fields in file order; a string field holds the offset of its text.
	public struct STAGEPARAM
	{
		public int stageName;
		public float scrPosX;
		public float scrPosY;
		public float centerPosX;
		public float centerPosY;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			stageName = r.ReadInt32();
			// The four floats follow the name offset at bytes 4, 8, 12 and 16 and are read with
			// ReadSingle, not as ints.
			scrPosX = r.ReadSingle();
			scrPosY = r.ReadSingle();
			centerPosX = r.ReadSingle();
			centerPosY = r.ReadSingle();
		}
	}

	public class StageParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "StageParam_accessor", 20);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				STAGEPARAM rec = new STAGEPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// The text is looked up on each call from the stored offset.
		/// </summary>
		public string get_stageName(int recordno) { return GetStringUTF16(((STAGEPARAM)_table[recordno]).stageName); }
		public float get_scrPosX(int recordno) { return ((STAGEPARAM)_table[recordno]).scrPosX; }
		public float get_scrPosY(int recordno) { return ((STAGEPARAM)_table[recordno]).scrPosY; }
		public float get_centerPosX(int recordno) { return ((STAGEPARAM)_table[recordno]).centerPosX; }
		public float get_centerPosY(int recordno) { return ((STAGEPARAM)_table[recordno]).centerPosY; }
	}
}
