/*
 * Loads UnitCategory records and returns each field by record number. A record mixes ints, two
 * floats and two two-slot arrays. The node name fields, including both arrays, are text offsets
 * resolved through GetStringUTF16, while pivots, labels and the weapon flag come back as ints.
 * attach must succeed before the getters are used.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One UnitCategory record (56 bytes), fields in file order; a string field holds the offset of its text.
	public struct UNITCATEGORY
	{
		public int pivotHorizontal;
		public int pivotVertical;
		public int impactNodeName;
		/// <summary>
		/// A float in the middle of the record, at byte 12, read with ReadSingle; the reads around
		/// it stay ints.
		/// </summary>
		public float impactNodeOffset;
		public int knockNodeName;
		public int meshNodeName;
		/// <summary>
		/// childNodeNames and handNodeNames each hold two text offsets, read as two separate runs
		/// starting at bytes 24 and 32.
		/// </summary>
		public int[] childNodeNames;
		public int[] handNodeNames;
		public int unitAnimationControllerLabel;
		public int loadEffectFileGroupLabel;
		public int useMolotovcocktaiWeapon;
		/// <summary>
		/// The last field, at byte 52, read as a float.
		/// </summary>
		public float deadCameraFieldOfView;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			pivotHorizontal = r.ReadInt32();
			pivotVertical = r.ReadInt32();
			impactNodeName = r.ReadInt32();
			impactNodeOffset = r.ReadSingle();
			knockNodeName = r.ReadInt32();
			meshNodeName = r.ReadInt32();
			childNodeNames = new int[2];
			for (int k = 0; k < 2; k++) childNodeNames[k] = r.ReadInt32();
			handNodeNames = new int[2];
			for (int k = 0; k < 2; k++) handNodeNames[k] = r.ReadInt32();
			unitAnimationControllerLabel = r.ReadInt32();
			loadEffectFileGroupLabel = r.ReadInt32();
			useMolotovcocktaiWeapon = r.ReadInt32();
			deadCameraFieldOfView = r.ReadSingle();
		}
	}

	public class UnitCategory_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			// A negative header result comes back unchanged and no records are read; 56 is the
			// record size given to the check.
			int r = _attach_header(data, "UnitCategory_accessor", 56);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				UNITCATEGORY rec = new UNITCATEGORY();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public int get_pivotHorizontal(int recordno) { return ((UNITCATEGORY)_table[recordno]).pivotHorizontal; }
		public int get_pivotVertical(int recordno) { return ((UNITCATEGORY)_table[recordno]).pivotVertical; }
		public string get_impactNodeName(int recordno) { return GetStringUTF16(((UNITCATEGORY)_table[recordno]).impactNodeName); }
		public float get_impactNodeOffset(int recordno) { return ((UNITCATEGORY)_table[recordno]).impactNodeOffset; }
		public string get_knockNodeName(int recordno) { return GetStringUTF16(((UNITCATEGORY)_table[recordno]).knockNodeName); }
		public string get_meshNodeName(int recordno) { return GetStringUTF16(((UNITCATEGORY)_table[recordno]).meshNodeName); }
		/// <summary>
		/// Two lookups happen here: first the slot in childNodeNames, valid from 0 to 1, then the
		/// text for the stored offset.
		/// </summary>
		public string get_childNodeNames(int recordno, int index) { return GetStringUTF16(((UNITCATEGORY)_table[recordno]).childNodeNames[index]); }
		public string get_handNodeNames(int recordno, int index) { return GetStringUTF16(((UNITCATEGORY)_table[recordno]).handNodeNames[index]); }
		/// <summary>
		/// Returned as a raw int; unlike the node names, it is not turned into text.
		/// </summary>
		public int get_unitAnimationControllerLabel(int recordno) { return ((UNITCATEGORY)_table[recordno]).unitAnimationControllerLabel; }
		public int get_loadEffectFileGroupLabel(int recordno) { return ((UNITCATEGORY)_table[recordno]).loadEffectFileGroupLabel; }
		public int get_useMolotovcocktaiWeapon(int recordno) { return ((UNITCATEGORY)_table[recordno]).useMolotovcocktaiWeapon; }
		public float get_deadCameraFieldOfView(int recordno) { return ((UNITCATEGORY)_table[recordno]).deadCameraFieldOfView; }
	}
}
