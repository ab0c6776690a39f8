/*
 * Loads UIParam records from a byte image and returns each field by record number. A record holds
 * seven ints, seven floats and a four-slot int array. bundleName, ObjectName and parentName are
 * text offsets resolved through GetStringUTF16; everything else is returned as read. attach has to
 * succeed first, since every getter indexes _table.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UIParam record (72 bytes), fields in file order; a string field holds the offset of its text.
	public struct UIPARAM
	{
		/// <summary>
		/// get_bundleType returns this as an int, unlike bundleName, which comes back as text.
		/// </summary>
		public int bundleType;
		public int bundleName;
		public int ObjectName;
		public int parentName;
		public int baseParam;
		public int charaDataFlg;
		public int playSound;
		public float LaterSeconds;
		public float offsetX;
		public float offsetY;
		public float offsetZ;
		public float offsetX2;
		public float offsetY2;
		public float offsetZ2;
		public int[] atlasComponent;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			bundleType = r.ReadInt32();
			bundleName = r.ReadInt32();
			ObjectName = r.ReadInt32();
			parentName = r.ReadInt32();
			baseParam = r.ReadInt32();
			charaDataFlg = r.ReadInt32();
			playSound = r.ReadInt32();
			// From here the record switches to floats: LaterSeconds sits at byte 28, then the two
			// offset triples fill bytes 32 to 55, each read with ReadSingle.
			LaterSeconds = r.ReadSingle();
			offsetX = r.ReadSingle();
			offsetY = r.ReadSingle();
			offsetZ = r.ReadSingle();
			offsetX2 = r.ReadSingle();
			offsetY2 = r.ReadSingle();
			offsetZ2 = r.ReadSingle();
			// The array starts at byte 56 and ends at byte 71, filling the record: 7 × 4 + 7 × 4 +
			// 4 × 4 = 72.
			atlasComponent = new int[4];
			for (int k = 0; k < 4; k++) atlasComponent[k] = r.ReadInt32();
		}
	}

	public class UIParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "UIParam_accessor", 72);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				UIPARAM rec = new UIPARAM();
				// Each record is read from its own computed offset, so a read that stops short of
				// the stride does not shift later records.
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_bundleType(int recordno) { return ((UIPARAM)_table[recordno]).bundleType; }
		public string get_bundleName(int recordno) { return GetStringUTF16(((UIPARAM)_table[recordno]).bundleName); }
		public string get_ObjectName(int recordno) { return GetStringUTF16(((UIPARAM)_table[recordno]).ObjectName); }
		public string get_parentName(int recordno) { return GetStringUTF16(((UIPARAM)_table[recordno]).parentName); }
		public int get_baseParam(int recordno) { return ((UIPARAM)_table[recordno]).baseParam; }
		public int get_charaDataFlg(int recordno) { return ((UIPARAM)_table[recordno]).charaDataFlg; }
		public int get_playSound(int recordno) { return ((UIPARAM)_table[recordno]).playSound; }
		public float get_LaterSeconds(int recordno) { return ((UIPARAM)_table[recordno]).LaterSeconds; }
		public float get_offsetX(int recordno) { return ((UIPARAM)_table[recordno]).offsetX; }
		public float get_offsetY(int recordno) { return ((UIPARAM)_table[recordno]).offsetY; }
		public float get_offsetZ(int recordno) { return ((UIPARAM)_table[recordno]).offsetZ; }
		public float get_offsetX2(int recordno) { return ((UIPARAM)_table[recordno]).offsetX2; }
		public float get_offsetY2(int recordno) { return ((UIPARAM)_table[recordno]).offsetY2; }
		public float get_offsetZ2(int recordno) { return ((UIPARAM)_table[recordno]).offsetZ2; }
		/// <summary>
		/// index must be 0 to 3, matching the four ints read into atlasComponent.
		/// </summary>
		public int get_atlasComponent(int recordno, int index) { return ((UIPARAM)_table[recordno]).atlasComponent[index]; }
	}
}
