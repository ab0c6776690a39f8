/*
 * Loads 32-byte MissionStageBGType records, two int labels followed by two RGB colours stored as
 * floats, one for the grid off state and one for on, and returns each component by record number.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One MissionStageBGType record (32 bytes), fields in file order; a string field holds the offset of its text.
	public struct MISSIONSTAGEBGTYPE
	{
		public int frontABLabel;
		public int groundABLabel;
		/// <summary>
		/// The off colour's three components come before the on colour's, each in R, G, B order, so
		/// the on colour starts at byte 20 of the record.
		/// </summary>
		public float gridOffColorR;
		public float gridOffColorG;
		public float gridOffColorB;
		public float gridOnColorR;
		public float gridOnColorG;
		public float gridOnColorB;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			frontABLabel = r.ReadInt32();
			groundABLabel = r.ReadInt32();
			gridOffColorR = r.ReadSingle();
			gridOffColorG = r.ReadSingle();
			gridOffColorB = r.ReadSingle();
			gridOnColorR = r.ReadSingle();
			gridOnColorG = r.ReadSingle();
			gridOnColorB = r.ReadSingle();
		}
	}

	public class MissionStageBGType_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// 32 is two ints plus six floats: 8 × 4 bytes.
			int r = _attach_header(data, "MissionStageBGType_accessor", 32);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				MISSIONSTAGEBGTYPE rec = new MISSIONSTAGEBGTYPE();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		/// <summary>
		/// Both labels are returned as stored ints, not resolved to text.
		/// </summary>
		public int get_frontABLabel(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).frontABLabel; }
		public int get_groundABLabel(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).groundABLabel; }
		/// <summary>
		/// Each colour component has its own getter, so a caller builds one colour from three calls
		/// on the same record number.
		/// </summary>
		public float get_gridOffColorR(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).gridOffColorR; }
		public float get_gridOffColorG(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).gridOffColorG; }
		public float get_gridOffColorB(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).gridOffColorB; }
		public float get_gridOnColorR(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).gridOnColorR; }
		public float get_gridOnColorG(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).gridOnColorG; }
		public float get_gridOnColorB(int recordno) { return ((MISSIONSTAGEBGTYPE)_table[recordno]).gridOnColorB; }
	}
}
