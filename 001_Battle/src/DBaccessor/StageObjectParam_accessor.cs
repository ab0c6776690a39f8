/*
 * Reads a table of fixed-size stage object records from a byte buffer into memory and serves them
 * by record number. attach checks the header through the base class. For each record it seeks one
 * shared MemoryStream to that record's offset and lets STAGEOBJECTPARAM.AttachData read six 32-bit
 * integers into a new struct, which is appended to _table. The indexer and the get_ methods cast
 * entries of _table back to the struct, so attach must run first, either directly or through the
 * byte-array constructor. The constants name stage object IDs from 0 to 85.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

namespace DBaccessor
{
	// ステージ配置物パラメータ(1オブジェクト当たり24バイト)
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
	public struct STAGEOBJECTPARAM
	{
		/// <summary>
		/// The named IDs run consecutively from 0 to 85 with no gaps, and 0 is named as the null
		/// object.
		/// </summary>
		public const int	STAGEOBJECT_NULL = 0;
		public const int	ST000_HEALBOX_01 = 1;
		public const int	ST000_HEALBOX_01_V2 = 2;
		public const int	ST000_HEALBOX_01_V3 = 3;
		public const int	ST000_HEALBOX_01_V4 = 4;
		public const int	ST000_HEALBOX_01_V5 = 5;
		public const int	ST000_HEALBOX_01_V6 = 6;
		public const int	ST000_HEALBOX_01_V7 = 7;
		public const int	ST000_HEALBOX_01_V8 = 8;
		public const int	TOBJ_MINE_L01 = 9;
		public const int	TOBJ_MINE_L02 = 10;
		public const int	TOBJ_MINE_L03 = 11;
		public const int	TOBJ_MINE_L04 = 12;
		public const int	TOBJ_MINE_L05 = 13;
		public const int	TOBJ_MINE_L06 = 14;
		public const int	TOBJ_MINE_L07 = 15;
		public const int	TOBJ_MINE_L08 = 16;
		public const int	TOBJ_MINE_L09 = 17;
		public const int	TOBJ_MINE_L10 = 18;
		public const int	ST001_CAR_01 = 19;
		public const int	ST001_CAR_01_V2 = 20;
		public const int	ST001_CAR_01_V3 = 21;
		public const int	ST001_CAR_02 = 22;
		public const int	ST001_CAR_02_V2 = 23;
		public const int	ST001_CAR_02_V3 = 24;
		public const int	ST001_DRUM_01 = 25;
		public const int	ST001_DRUM_01_V2 = 26;
		public const int	ST001_DRUM_01_V3 = 27;
		public const int	ST001_RUBBLE_01 = 28;
		public const int	ST001_RUBBLE_01_V2 = 29;
		public const int	ST001_RUBBLE_01_V3 = 30;
		public const int	ST001_CRATER_01 = 31;
		public const int	ST001_HOUSE_01 = 32;
		public const int	ST001_HOUSE_02 = 33;
		public const int	ST002_ROCK_01 = 34;
		public const int	ST002_ROCK_01_V2 = 35;
		public const int	ST002_ROCK_01_V3 = 36;
		public const int	ST002_DRUM_01 = 37;
		public const int	ST002_DRUM_01_V2 = 38;
		public const int	ST002_DRUM_01_V3 = 39;
		public const int	ST002_BIGROCK_01 = 40;
		public const int	ST002_BIGROCK_02 = 41;
		public const int	ST002_CRATER_01 = 42;
		public const int	ST003_TANK_01 = 43;
		public const int	ST003_TANK_01_V2 = 44;
		public const int	ST003_TANK_01_V3 = 45;
		public const int	ST003_TANK_02 = 46;
		public const int	ST003_TANK_02_V2 = 47;
		public const int	ST003_TANK_02_V3 = 48;
		public const int	ST003_CONTENA_01 = 49;
		public const int	ST003_CONTENA_02 = 50;
		public const int	ST004_STUMP_01 = 51;
		public const int	ST004_STUMP_01_V2 = 52;
		public const int	ST004_STUMP_01_V3 = 53;
		public const int	ST004_DMARSH_01 = 54;
		public const int	ST004_PMARSH_01 = 55;
		public const int	ST004_POND_01 = 56;
		public const int	ST005_CAR_01 = 57;
		public const int	ST005_CAR_01_V2 = 58;
		public const int	ST005_CAR_01_V3 = 59;
		public const int	ST005_CAR_02 = 60;
		public const int	ST005_CAR_02_V2 = 61;
		public const int	ST005_CAR_02_V3 = 62;
		public const int	ST005_DRUM_01 = 63;
		public const int	ST005_DRUM_01_V2 = 64;
		public const int	ST005_DRUM_01_V3 = 65;
		public const int	ST005_RUBBLE_01 = 66;
		public const int	ST005_RUBBLE_01_V2 = 67;
		public const int	ST005_RUBBLE_01_V3 = 68;
		public const int	ST005_TANK_01 = 69;
		public const int	ST005_TANK_01_V2 = 70;
		public const int	ST005_TANK_01_V3 = 71;
		public const int	ST005_TANK_02 = 72;
		public const int	ST005_TANK_02_V2 = 73;
		public const int	ST005_TANK_02_V3 = 74;
		public const int	ST005_CONTENA_01 = 75;
		public const int	ST005_CONTENA_02 = 76;
		public const int	ST005_CRATER_01 = 77;
		public const int	ST006_DRUM_01 = 78;
		public const int	ST006_DRUM_01_V2 = 79;
		public const int	ST006_DRUM_01_V3 = 80;
		public const int	ST006_SCRAP_01 = 81;
		public const int	ST006_SCRAP_01_V2 = 82;
		public const int	ST006_SCRAP_01_V3 = 83;
		public const int	ST006_CONTENA_01 = 84;
		public const int	ST006_CONTENA_02 = 85;

		/// <summary>
		/// Six 4-byte ints with sequential layout and Pack 4 make exactly these 24 bytes, and
		/// attach passes the same 24 to _attach_header.
		/// </summary>
		public const int RECORD_SIZE = 24;
		private int layoutName; // レイアウト名
		private int unitParamLabel; // ユニット機体パラメータID
		private int canBrokenFlag; // 破壊可能か
		private int canPenetrationFlag; // 突破可能か
		private int canEntryFlag; // 進入可能か
		private int healBoxType;

		/// <summary>
		/// LayoutName holds an int, not text; get_layoutName turns it into a string through
		/// GetStringUTF16. All setters here are private, so the fields change only through
		/// AttachData, and a struct read from the table is a copy anyway.
		/// </summary>
		public int LayoutName {
			get {
				return this.layoutName;
			}
			private set {
				this.layoutName = value;
			}
		}
		// ユニット機体パラメータID
		public int UnitParamLabel {
			get {
				return this.unitParamLabel;
			}
			private set {
				this.unitParamLabel = value;
			}
		}
		// 破壊可能か
		public int CanBrokenFlag {
			get {
				return this.canBrokenFlag;
			}
			private set {
				this.canBrokenFlag = value;
			}
		}
		// 突破可能か
		public int CanPenetrationFlag {
			get {
				return this.canPenetrationFlag;
			}
			private set {
				this.canPenetrationFlag = value;
			}
		}
		// 進入可能か
		public int CanEntryFlag {
			get {
				return this.canEntryFlag;
			}
			private set {
				this.canEntryFlag = value;
			}
		}
		public int HealBoxType {
			get {
				return this.healBoxType;
			}
			private set {
				this.healBoxType = value;
			}
		}
		// 入力値の設定
		public void AttachData(Stream instream, AccessorBase accessor) {

			// The reader is not disposed, because disposing a BinaryReader closes the stream under
			// it, and attach reuses that stream for the next record. Values are read
			// little-endian, in field order.
			BinaryReader reader = new BinaryReader(instream);
			// bytes:		0-3
			layoutName = reader.ReadInt32();
			// bytes:		4-7
			unitParamLabel = reader.ReadInt32();
			// bytes:		8-11
			canBrokenFlag = reader.ReadInt32();
			// bytes:		12-15
			canPenetrationFlag = reader.ReadInt32();
			// bytes:		16-19
			canEntryFlag = reader.ReadInt32();
			// bytes:		20-23
			healBoxType = reader.ReadInt32();

			return;
		}
	}

	public class StageObjectParam_accessor : AccessorBase
	{
		/// <summary>
		/// A bad record number, or a _table that was never filled, raises an exception that is
		/// written to the console. The caller then gets a default struct with every field 0 instead
		/// of an error.
		/// </summary>
		public STAGEOBJECTPARAM this[int recordno]
		{
			get {
				try {
					return (STAGEOBJECTPARAM)_table[recordno];
				}
				catch (Exception e) {
					System.Console.WriteLine(e);
				}
				return new STAGEOBJECTPARAM();
			}
		}

		/// <summary>
		/// Unlike the indexer, the get_ methods catch nothing, so an invalid record number throws
		/// to the caller.
		/// </summary>
		public string get_layoutName(int recordno)
		{
			STAGEOBJECTPARAM data = (STAGEOBJECTPARAM)_table[recordno];
			return GetStringUTF16(data.LayoutName);
		}

		public int get_unitParamLabel(int recordno)
		{
			STAGEOBJECTPARAM data = (STAGEOBJECTPARAM)_table[recordno];
			return data.UnitParamLabel;
		}

		public int get_canBrokenFlag(int recordno)
		{
			STAGEOBJECTPARAM data = (STAGEOBJECTPARAM)_table[recordno];
			return data.CanBrokenFlag;
		}

		public int get_canPenetrationFlag(int recordno)
		{
			STAGEOBJECTPARAM data = (STAGEOBJECTPARAM)_table[recordno];
			return data.CanPenetrationFlag;
		}

		public int get_canEntryFlag(int recordno)
		{
			STAGEOBJECTPARAM data = (STAGEOBJECTPARAM)_table[recordno];
			return data.CanEntryFlag;
		}

		public int get_healBoxType(int recordno)
		{
			STAGEOBJECTPARAM data = (STAGEOBJECTPARAM)_table[recordno];
			return data.HealBoxType;
		}

		public override int attach(byte[] inbuffer)
		{
			// A negative result from the header check is returned unchanged, and no records are
			// read.
			int result = _attach_header(inbuffer, "StageObjectParam_accessor", 24);
			if (result < 0) return result;

			MemoryStream stream = new MemoryStream(inbuffer);

			int offset = GetTableDataOffset();
			int tableStride = GetTableSize();
			// _table is replaced, so calling attach again drops any records it held before.
			_table = new ArrayList();
			int recordSize;
			// Record i is read at GetTableDataOffset() + i × GetTableSize(). With an offset of 32
			// and a stride of 24, record 2 starts at byte 80. Seeking before each read means a
			// stride larger than 24 skips its extra bytes instead of shifting later records.
			for(recordSize = 0;recordSize < GetSize();recordSize++) {
				STAGEOBJECTPARAM data = new STAGEOBJECTPARAM();
				stream.Seek((long)offset, SeekOrigin.Begin);
				data.AttachData(stream, this);

				_table.Add(data);
				offset += tableStride;
			}
			return 0;
		}

		public StageObjectParam_accessor():base()
		{

		}
		/// <summary>
		/// Builds the table from the buffer at once through attach.
		/// </summary>
		public StageObjectParam_accessor(byte[] filebuffer)
		{
			attach(filebuffer);
		}
	}
}
