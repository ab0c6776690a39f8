//****************************************************************************//
//  File: PVP_ABILITYPARM.cs                                                   //
//  Summary: PVP_ABILITYPARMテーブルアクセス												  //
//****************************************************************************//
//
// Generate by ts2cs
//

using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace DBaccessor
{
	// バイナリファイルのフィールド構造体
	// テーブル定義が変更されたらここを書き換えます(順番大事)
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=4)]
	public struct ABILITYPARAM
	{
		/// <summary>
		/// Both counts equal the SizeConst of the matching marshalled arrays and the literal 5 used
		/// by the loops in AttachData, so a change to either column count must update all three
		/// places together.
		/// </summary>
		public const int PARAMETERLABELS_NUMBER=5;
		public const int CORRECTIONVALUES_NUMBER=5;
		/// <summary>
		/// ABILITY_NULL through ABILITY40004 take consecutive values from 0 to 286 in declaration
		/// order, not in the order of each name's numeric suffix; for example ABILITY75002 is 273
		/// and the next one, ABILITY30004, is 274.
		/// </summary>
		public const int ABILITY_NULL=0;
		public const int ABILITY10001=1;
		public const int ABILITY10002=2;
		public const int ABILITY10003=3;
		public const int ABILITY10004=4;
		public const int ABILITY10005=5;
		public const int ABILITY10006=6;
		public const int ABILITY10007=7;
		public const int ABILITY10008=8;
		public const int ABILITY10009=9;
		public const int ABILITY10010=10;
		public const int ABILITY10101=11;
		public const int ABILITY10102=12;
		public const int ABILITY10103=13;
		public const int ABILITY10104=14;
		public const int ABILITY10105=15;
		public const int ABILITY10106=16;
		public const int ABILITY10107=17;
		public const int ABILITY10108=18;
		public const int ABILITY10109=19;
		public const int ABILITY10110=20;
		public const int ABILITY11001=21;
		public const int ABILITY11002=22;
		public const int ABILITY11003=23;
		public const int ABILITY11004=24;
		public const int ABILITY11005=25;
		public const int ABILITY11006=26;
		public const int ABILITY11007=27;
		public const int ABILITY11008=28;
		public const int ABILITY11009=29;
		public const int ABILITY11010=30;
		public const int ABILITY11101=31;
		public const int ABILITY11102=32;
		public const int ABILITY11103=33;
		public const int ABILITY11104=34;
		public const int ABILITY11105=35;
		public const int ABILITY11106=36;
		public const int ABILITY11107=37;
		public const int ABILITY11108=38;
		public const int ABILITY11109=39;
		public const int ABILITY11110=40;
		public const int ABILITY12001=41;
		public const int ABILITY12002=42;
		public const int ABILITY12003=43;
		public const int ABILITY12004=44;
		public const int ABILITY12005=45;
		public const int ABILITY12006=46;
		public const int ABILITY12007=47;
		public const int ABILITY12008=48;
		public const int ABILITY12009=49;
		public const int ABILITY12010=50;
		public const int ABILITY12101=51;
		public const int ABILITY12102=52;
		public const int ABILITY12103=53;
		public const int ABILITY12104=54;
		public const int ABILITY12105=55;
		public const int ABILITY12106=56;
		public const int ABILITY12107=57;
		public const int ABILITY12108=58;
		public const int ABILITY12109=59;
		public const int ABILITY12110=60;
		public const int ABILITY13001=61;
		public const int ABILITY13002=62;
		public const int ABILITY13003=63;
		public const int ABILITY13004=64;
		public const int ABILITY13005=65;
		public const int ABILITY13006=66;
		public const int ABILITY13007=67;
		public const int ABILITY13008=68;
		public const int ABILITY13009=69;
		public const int ABILITY13010=70;
		public const int ABILITY13101=71;
		public const int ABILITY13102=72;
		public const int ABILITY13103=73;
		public const int ABILITY13104=74;
		public const int ABILITY13105=75;
		public const int ABILITY13106=76;
		public const int ABILITY13107=77;
		public const int ABILITY13108=78;
		public const int ABILITY13109=79;
		public const int ABILITY13110=80;
		public const int ABILITY14001=81;
		public const int ABILITY14002=82;
		public const int ABILITY14003=83;
		public const int ABILITY14004=84;
		public const int ABILITY14005=85;
		public const int ABILITY14006=86;
		public const int ABILITY14007=87;
		public const int ABILITY14008=88;
		public const int ABILITY14009=89;
		public const int ABILITY14010=90;
		public const int ABILITY14101=91;
		public const int ABILITY14102=92;
		public const int ABILITY14103=93;
		public const int ABILITY14104=94;
		public const int ABILITY14105=95;
		public const int ABILITY14106=96;
		public const int ABILITY14107=97;
		public const int ABILITY14108=98;
		public const int ABILITY14109=99;
		public const int ABILITY14110=100;
		public const int ABILITY15001=101;
		public const int ABILITY15002=102;
		public const int ABILITY15003=103;
		public const int ABILITY15004=104;
		public const int ABILITY15005=105;
		public const int ABILITY15006=106;
		public const int ABILITY15007=107;
		public const int ABILITY15008=108;
		public const int ABILITY15009=109;
		public const int ABILITY15010=110;
		public const int ABILITY15101=111;
		public const int ABILITY15102=112;
		public const int ABILITY15103=113;
		public const int ABILITY15104=114;
		public const int ABILITY15105=115;
		public const int ABILITY15106=116;
		public const int ABILITY15107=117;
		public const int ABILITY15108=118;
		public const int ABILITY15109=119;
		public const int ABILITY15110=120;
		public const int ABILITY16001=121;
		public const int ABILITY16002=122;
		public const int ABILITY16003=123;
		public const int ABILITY16004=124;
		public const int ABILITY16005=125;
		public const int ABILITY16006=126;
		public const int ABILITY16007=127;
		public const int ABILITY16008=128;
		public const int ABILITY16009=129;
		public const int ABILITY16010=130;
		public const int ABILITY16101=131;
		public const int ABILITY16102=132;
		public const int ABILITY16103=133;
		public const int ABILITY16104=134;
		public const int ABILITY16105=135;
		public const int ABILITY16106=136;
		public const int ABILITY16107=137;
		public const int ABILITY16108=138;
		public const int ABILITY16109=139;
		public const int ABILITY16110=140;
		public const int ABILITY17001=141;
		public const int ABILITY17002=142;
		public const int ABILITY17003=143;
		public const int ABILITY17004=144;
		public const int ABILITY17005=145;
		public const int ABILITY17006=146;
		public const int ABILITY17007=147;
		public const int ABILITY17008=148;
		public const int ABILITY17009=149;
		public const int ABILITY17010=150;
		public const int ABILITY17101=151;
		public const int ABILITY17102=152;
		public const int ABILITY17103=153;
		public const int ABILITY17104=154;
		public const int ABILITY17105=155;
		public const int ABILITY17106=156;
		public const int ABILITY17107=157;
		public const int ABILITY17108=158;
		public const int ABILITY17109=159;
		public const int ABILITY17110=160;
		public const int ABILITY18001=161;
		public const int ABILITY18002=162;
		public const int ABILITY18003=163;
		public const int ABILITY18004=164;
		public const int ABILITY18005=165;
		public const int ABILITY18006=166;
		public const int ABILITY18007=167;
		public const int ABILITY18008=168;
		public const int ABILITY18009=169;
		public const int ABILITY18010=170;
		public const int ABILITY20001=171;
		public const int ABILITY20002=172;
		public const int ABILITY20003=173;
		public const int ABILITY20004=174;
		public const int ABILITY20005=175;
		public const int ABILITY20006=176;
		public const int ABILITY20007=177;
		public const int ABILITY20008=178;
		public const int ABILITY20009=179;
		public const int ABILITY20010=180;
		public const int ABILITY20101=181;
		public const int ABILITY20102=182;
		public const int ABILITY20103=183;
		public const int ABILITY20104=184;
		public const int ABILITY20105=185;
		public const int ABILITY20106=186;
		public const int ABILITY20107=187;
		public const int ABILITY20108=188;
		public const int ABILITY20109=189;
		public const int ABILITY20110=190;
		public const int ABILITY21001=191;
		public const int ABILITY21002=192;
		public const int ABILITY21003=193;
		public const int ABILITY21004=194;
		public const int ABILITY21005=195;
		public const int ABILITY21006=196;
		public const int ABILITY21007=197;
		public const int ABILITY21008=198;
		public const int ABILITY21009=199;
		public const int ABILITY21010=200;
		public const int ABILITY21101=201;
		public const int ABILITY21102=202;
		public const int ABILITY21103=203;
		public const int ABILITY21104=204;
		public const int ABILITY21105=205;
		public const int ABILITY21106=206;
		public const int ABILITY21107=207;
		public const int ABILITY21108=208;
		public const int ABILITY21109=209;
		public const int ABILITY21110=210;
		public const int ABILITY30001=211;
		public const int ABILITY30002=212;
		public const int ABILITY30003=213;
		public const int ABILITY31001=214;
		public const int ABILITY31002=215;
		public const int ABILITY31003=216;
		public const int ABILITY32001=217;
		public const int ABILITY32002=218;
		public const int ABILITY32003=219;
		public const int ABILITY33001=220;
		public const int ABILITY33002=221;
		public const int ABILITY33003=222;
		public const int ABILITY34001=223;
		public const int ABILITY34002=224;
		public const int ABILITY34003=225;
		public const int ABILITY35001=226;
		public const int ABILITY35002=227;
		public const int ABILITY35003=228;
		public const int ABILITY80001=229;
		public const int ABILITY80002=230;
		public const int ABILITY80003=231;
		public const int ABILITY81001=232;
		public const int ABILITY81002=233;
		public const int ABILITY81003=234;
		public const int ABILITY82001=235;
		public const int ABILITY82002=236;
		public const int ABILITY82003=237;
		public const int ABILITY70001=238;
		public const int ABILITY70002=239;
		public const int ABILITY70003=240;
		public const int ABILITY71001=241;
		public const int ABILITY71002=242;
		public const int ABILITY71003=243;
		public const int ABILITY72001=244;
		public const int ABILITY72002=245;
		public const int ABILITY72003=246;
		public const int ABILITY73001=247;
		public const int ABILITY73002=248;
		public const int ABILITY73003=249;
		public const int ABILITY74001=250;
		public const int ABILITY74002=251;
		public const int ABILITY74003=252;
		public const int ABILITY40001=253;
		public const int ABILITY40002=254;
		public const int ABILITY40003=255;
		public const int ABILITY50001=256;
		public const int ABILITY50002=257;
		public const int ABILITY50003=258;
		public const int ABILITY51001=259;
		public const int ABILITY51002=260;
		public const int ABILITY51003=261;
		public const int ABILITY52001=262;
		public const int ABILITY52002=263;
		public const int ABILITY52003=264;
		public const int ABILITY53001=265;
		public const int ABILITY53002=266;
		public const int ABILITY53003=267;
		public const int ABILITY60001=268;
		public const int ABILITY61001=269;
		public const int ABILITY62001=270;
		public const int ABILITY63001=271;
		public const int ABILITY75001=272;
		public const int ABILITY75002=273;
		public const int ABILITY30004=274;
		public const int ABILITY30005=275;
		public const int ABILITY30006=276;
		public const int ABILITY30007=277;
		public const int ABILITY33004=278;
		public const int ABILITY33005=279;
		public const int ABILITY34004=280;
		public const int ABILITY34005=281;
		public const int ABILITY31004=282;
		public const int ABILITY31005=283;
		public const int ABILITY32004=284;
		public const int ABILITY32005=285;
		public const int ABILITY40004=286;
		/// <summary>
		/// ABILITY_MAX is one past the last named value, 287, so it equals the count of named
		/// values including ABILITY_NULL and works as an exclusive upper bound.
		/// </summary>
		public const int ABILITY_MAX=287;
		/// <summary>
		/// Byte size of one record as AttachData reads it: 4 scalar ints, 5 + 5 array ints and 2
		/// trailing ints make 16 Int32 values, and 16 × 4 = 64 bytes. attach passes this value to
		/// _attach_header for the header check.
		/// </summary>
		public const int RECORD_SIZE=64;

		/// <summary>
		/// Declaration order here matches the read order in AttachData. With Sequential layout at
		/// Pack=4 every field is a 4-byte int, so the marshalled layout has no padding. Reordering
		/// these fields makes the marshalled view and the stream read disagree.
		/// </summary>
		private int _abilityType;
		private int _name;
		private int _categoryName;
		private int _text;
		/// <summary>
		/// Marshalled inline as exactly five ints. AttachData allocates a fresh five-element array
		/// for every record, while a default-constructed struct leaves the array null.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		private int[] _parameterLabels;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
		private int[] _correctionValues;
		private int _correctionValue;
		private int _sortOrder;

		/// <summary>
		/// AttachData writes the backing fields directly and does not use these private setters, so
		/// outside code can only read. The array properties return the struct's own array objects.
		/// A struct read from the table is a copy, but its arrays are shared, so writing an element
		/// through a copy changes the stored record as well.
		/// </summary>
		public int abilityType		{get{return _abilityType;}		private set{_abilityType = value;}}
		public int name				{get{return _name;}				private set{_name = value;}}
		public int categoryName		{get{return _categoryName;}		private set{_categoryName = value;}}
		public int text				{get{return _text;}				private set{_text = value;}}
		public int[] parameterLabels	{get{return _parameterLabels;}	private set{_parameterLabels = value;}}
		public int[] correctionValues	{get{return _correctionValues;}	private set{_correctionValues = value;}}
		public int correctionValue	{get{return _correctionValue;}	private set{_correctionValue = value;}}
		public int sortOrder		{get{return _sortOrder;}		private set{_sortOrder = value;}}

		/// <summary>
		/// Reads one record starting at the stream's current position: 16 consecutive little-endian
		/// Int32 values, which consume 64 bytes and leave the position just past the record. The
		/// caller must seek to the record start first, and attach does so before every call. A
		/// stream that ends before the record does makes BinaryReader throw EndOfStreamException,
		/// which propagates out of attach.
		/// </summary>
		public void AttachData(System.IO.Stream fs, AccessorBase accessor)
		{
			// A new reader wraps the shared stream for each record and is not disposed, so the
			// MemoryStream stays open for the next record's Seek.
			BinaryReader reader=new BinaryReader(fs);
			// フィールドをリトルエンディアンで取得
			_abilityType=reader.ReadInt32();
			_name=reader.ReadInt32();
			_categoryName=reader.ReadInt32();
			_text=reader.ReadInt32();
			// Five label ints follow the four scalar fields, then five correction ints, then the
			// two trailing scalars. Both loop bounds must stay equal to the SizeConst values
			// above.
			_parameterLabels=new int[5];
			for(int i=0; i<5; ++i){
				_parameterLabels[i]=reader.ReadInt32();
			}
			_correctionValues=new int[5];
			for(int i=0; i<5; ++i){
				_correctionValues[i]=reader.ReadInt32();
			}
			_correctionValue=reader.ReadInt32();
			_sortOrder=reader.ReadInt32();
		}
	}

	// ファイルアクセッサクラス
	public class AbilityParam_accessor : AccessorBase
	{
		/// <summary>
		/// Builds no table; records become readable only after attach has run.
		/// </summary>
		public AbilityParam_accessor ()
		{
			return;
		}

		/// <summary>
		/// Parses the data at once through attach and ignores its result code. When the header
		/// check fails, _table is not rebuilt.
		/// </summary>
		public AbilityParam_accessor (byte[] fileData)
		{
			attach(fileData);
			return;
		}


		/// <summary>
		/// Checks the header against the accessor name and RECORD_SIZE, then rebuilds _table from
		/// scratch with one ABILITYPARAM per record. A negative header result is returned unchanged
		/// and leaves _table untouched; success returns 0.
		/// </summary>
		public override int attach( byte[] fileData )
		{
			//-----------------------------
			// ヘッダ部の解析とチェック
			//-----------------------------
			int result = _attach_header( fileData, "AbilityParam_accessor", ABILITYPARAM.RECORD_SIZE );

			// チェックでエラーがあればここで終了
			if (result < 0)	return result;

			// ストリーム変換(これ以降は標準のFileStream読み込みと同じ
			MemoryStream fs = new MemoryStream(fileData);

			//-----------------------------
			// データ部の取得
			//-----------------------------
			int offset = GetTableDataOffset();
			// The stride between records comes from the header through GetTableSize, not from
			// RECORD_SIZE. AttachData reads only the first 64 bytes of each stride.
			int tableSize = GetTableSize();

			// A fresh ArrayList replaces any table from an earlier attach, so attaching twice does
			// not append duplicate records.
			_table = new System.Collections.ArrayList();

			// GetSize gives the record count. A count of 0 runs the loop no times and leaves the
			// table empty.
			for(uint i=0; i<GetSize(); ++i)
			{
				ABILITYPARAM data =new ABILITYPARAM();
				// Seeking to each computed offset before reading means bytes in a stride beyond
				// the 64 read do not shift later records. For example, a first offset of 16 and a
				// stride of 64 put records at 16, 80, 144, and so on.
				fs.Seek(offset, SeekOrigin.Begin);
				data.AttachData(fs, this);
				// ABILITYPARAM is a struct, so Add boxes a copy of the values just read. The local
				// is created anew on the next pass.
				_table.Add(data);
				offset += tableSize;
			}
			return 0;
		}

		/// <summary>
		/// Returns the record at recordno. If the lookup throws, as it does for an index below 0,
		/// an index at or above the record count, or a table that was never attached, the exception
		/// is written to the console and a default ABILITYPARAM is returned instead. That default
		/// has every int at 0 and both arrays null, so indexing its parameterLabels throws
		/// NullReferenceException.
		/// </summary>
		public ABILITYPARAM this[int recordno]
		{
			get{
				try{
					return (ABILITYPARAM)_table[recordno];
				}catch(Exception e){
					Console.WriteLine(e);
					return new ABILITYPARAM();
				}
			}
		}

		// abilityType取出し
		public int get_ability_type( int record )
		{
			// Unlike the indexer, the get_ methods catch nothing, so an out-of-range record throws
			// ArgumentOutOfRangeException from the ArrayList.
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			return param.abilityType;
		}
		// name取出し
		public string get_name( int record )
		{
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			// The name field holds an int, not text. GetStringUTF16 from AccessorBase turns that
			// value into the string, and get_categoryName and get_text do the same with their own
			// fields.
			return GetStringUTF16(param.name);
		}
		// categoryName取出し
		public string get_categoryName( int record )
		{
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			return GetStringUTF16(param.categoryName);
		}
		// text取出し
		public string get_text( int record )
		{
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			return GetStringUTF16(param.text);
		}
		// parameterLabels取出し
		public int get_parameterLabels( int record, int index )
		{
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			// index must be 0 to 4; any other value throws IndexOutOfRangeException from the
			// five-element array.
			return param.parameterLabels[index];
		}
		// correctionValues取出し
		public int get_correctionValues( int record, int index )
		{
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			// Takes the same index range, 0 to 4, as get_parameterLabels.
			return param.correctionValues[index];
		}
		// correctionValue取出し
		public int get_correctionValue( int record )
		{
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			// A single int stored separately from the five-element correctionValues array; each
			// record carries both.
			return param.correctionValue;
		}
		// sortOrder取出し
		public int get_sortOrder( int record )
		{
			ABILITYPARAM param =(ABILITYPARAM)_table[ record ];
			// Returns the stored sort key as read. attach keeps records in file order and does not
			// sort _table by this value.
			return param.sortOrder;
		}

	}
}
