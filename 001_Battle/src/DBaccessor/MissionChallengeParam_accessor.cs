/*
 * Parses a binary table of mission challenge records and exposes each record and its fields. The
 * attach method checks the header, then reads GetSize() records into _table, starting at
 * GetTableDataOffset() and stepping GetTableSize() bytes per record. Every reader casts entries
 * from _table, so attach must succeed first. Text fields are decoded through GetStringUTF16.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	public class MissionChallengeParam_accessor : AccessorBase
	{
		public MissionChallengeParam_accessor()
		{
		}

		public MissionChallengeParam_accessor(byte[] a)
		{
			attach(a);
		}

		public override int attach(byte[] a)
		{
			int res = _attach_header(a, "MissionChallengeParam_accessor", 368);
			// A negative header result is passed back unchanged, and no records are read.
			if (res < 0) {
				return res;
			}
			MemoryStream ms = new MemoryStream(a);
			int offset = GetTableDataOffset();
			int rsz = GetTableSize();
			_table = new ArrayList();
			for(int i = 0; i < GetSize(); i++) {
				MISSIONCHALLENGEPARAM o = new MISSIONCHALLENGEPARAM();
				// Seeking before each record keeps records aligned even if AttachData reads a
				// different length. For example, offset 100 and rsz 40 give starts at 100, 140 and
				// 180.
				ms.Seek(offset, SeekOrigin.Begin);
				o.AttachData(ms, this);
				_table.Add(o);
				offset += rsz;
			}
			return 0;
		}

		public MISSIONCHALLENGEPARAM this[int recordno]
		{
			get {
				// A bad index is printed and yields a new empty record instead of throwing.
				try {
					MISSIONCHALLENGEPARAM o = (MISSIONCHALLENGEPARAM)_table[recordno];
					return o;
				} catch (Exception e) {
					Console.WriteLine(e);
					return new MISSIONCHALLENGEPARAM();
				}
			}
		}

		public string get_titleName(int rec) {
			// Unlike the indexer, these getters let an out-of-range rec throw.
			MISSIONCHALLENGEPARAM o = (MISSIONCHALLENGEPARAM)_table[rec];
			return GetStringUTF16(o.titleName);
		}

		public string get_detail(int rec) {
			MISSIONCHALLENGEPARAM o = (MISSIONCHALLENGEPARAM)_table[rec];
			return GetStringUTF16(o.detail);
		}

		public int get_type(int rec) {
			return ((MISSIONCHALLENGEPARAM)_table[rec]).type;
		}

		public int get_value(int rec) {
			return ((MISSIONCHALLENGEPARAM)_table[rec]).value;
		}

		public int get_baseRatio(int rec, int Ivalue) {
			// Ivalue indexes the record's array and is not range-checked here.
			return ((MISSIONCHALLENGEPARAM)_table[rec]).baseRatio[Ivalue];
		}

		public int get_itemDropValue(int rec, int Ivalue) {
			return ((MISSIONCHALLENGEPARAM)_table[rec]).itemDropValue[Ivalue];
		}

		public int get_itemRatio(int rec, int Ivalue) {
			return ((MISSIONCHALLENGEPARAM)_table[rec]).itemRatio[Ivalue];
		}

		public int get_unitDropValue(int rec, int Ivalue) {
			return ((MISSIONCHALLENGEPARAM)_table[rec]).unitDropValue[Ivalue];
		}

		public int get_unitRatio(int rec, int Ivalue) {
			return ((MISSIONCHALLENGEPARAM)_table[rec]).unitRatio[Ivalue];
		}

	}
}
