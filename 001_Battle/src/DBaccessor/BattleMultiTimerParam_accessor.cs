using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	// One BattleMultiTimerParam record (12 bytes), fields in file order; a string field holds the offset of its text.
	public struct BATTLEMULTITIMERPARAM
	{
		public float recieveLocalTimeCount;
		public float sendLocalTimeCount;
		public float serverTimeCount;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			recieveLocalTimeCount = r.ReadSingle();
			sendLocalTimeCount = r.ReadSingle();
			serverTimeCount = r.ReadSingle();
		}
	}

	public class BattleMultiTimerParam_accessor : AccessorBase
	{
		public override int attach(byte[] data)
		{
			int r = _attach_header(data, "BattleMultiTimerParam_accessor", 12);
			if (r < 0) return r;
			MemoryStream ms = new MemoryStream(data);
			int offset = GetTableDataOffset();
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); i++)
			{
				BATTLEMULTITIMERPARAM rec = new BATTLEMULTITIMERPARAM();
				ms.Seek(offset, SeekOrigin.Begin);
				rec.AttachData(ms, this);
				_table.Add(rec);
				offset += GetTableSize();
			}
			return 0;
		}

		public float get_recieveLocalTimeCount(int recordno) { return ((BATTLEMULTITIMERPARAM)_table[recordno]).recieveLocalTimeCount; }
		public float get_sendLocalTimeCount(int recordno) { return ((BATTLEMULTITIMERPARAM)_table[recordno]).sendLocalTimeCount; }
		public float get_serverTimeCount(int recordno) { return ((BATTLEMULTITIMERPARAM)_table[recordno]).serverTimeCount; }
	}
}
