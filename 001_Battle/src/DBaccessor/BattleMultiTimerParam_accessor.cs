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
		public int serverTimeCount;

		public void AttachData(Stream fs, AccessorBase accessor)
		{
			BinaryReader r = new BinaryReader(fs);
			recieveLocalTimeCount = r.ReadSingle();
			sendLocalTimeCount = r.ReadSingle();
			serverTimeCount = r.ReadInt32();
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

		// Records are addressed by number or by the row names below.
		public float get_recieveLocalTimeCount(int recordno) { return ((BATTLEMULTITIMERPARAM)_table[recordno]).recieveLocalTimeCount; }
		public float get_recieveLocalTimeCount(LOCAL_TABLE_INFO._Index recordno) { return get_recieveLocalTimeCount((int)recordno); }
		public float get_sendLocalTimeCount(LOCAL_TABLE_INFO._Index recordno) { return ((BATTLEMULTITIMERPARAM)_table[(int)recordno]).sendLocalTimeCount; }
		public int get_serverTimeCount(SERVER_TABLE_INFO._Index recordno) { return ((BATTLEMULTITIMERPARAM)_table[(int)recordno]).serverTimeCount; }
	}
}

/// <summary>
/// Row names of the BattleMultiTimerParam table for its local (client) timers.
/// </summary>
public static class LOCAL_TABLE_INFO
{
	public enum _Index
	{
		SyncMultiTimeMissionStart,
		SyncMultiTimeBtlPlayerInit,
		SyncMultiTimeMissionEnd,
		SyncMultiTimePhaseStart,
		SyncMultiTimePlayerInput,
		SyncMultiTimeBtlSkillStart,
		SyncMultiTimeBtlSkillEnd,
		SyncMultiTimePlayerContinueStart,
		SyncMultiTimePlayerContinueEnd,
		SyncMultiTimePlayerInputCurrent,
		SyncMultiTimePlayerInputWait,
		SyncMultiTimePlayerInputAutoRun,
		SyncMultiTimePlayerInputAutoRunWait,
	}
}

/// <summary>
/// Row names of the BattleMultiTimerParam table for its server timers (the first nine rows).
/// </summary>
public static class SERVER_TABLE_INFO
{
	public enum _Index
	{
		SyncMultiTimeMissionStart,
		SyncMultiTimeBtlPlayerInit,
		SyncMultiTimeMissionEnd,
		SyncMultiTimePhaseStart,
		SyncMultiTimePlayerInput,
		SyncMultiTimeBtlSkillStart,
		SyncMultiTimeBtlSkillEnd,
		SyncMultiTimePlayerContinueStart,
		SyncMultiTimePlayerContinueEnd,
	}
}
