/*
 * Parses a binary table of PvP event records from a byte array and serves each record's fields by
 * record number. attach checks the header through _attach_header, then reads GetSize() records one
 * after another, each starting at the table data offset plus its index times the record size, and
 * lets each PVPEVENTPARAM fill itself from the stream. Every getter reads the _table list that
 * attach builds, so a successful attach must come first. String fields are stored in raw form and
 * turned into text by GetStringUTF16 on each call.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace DBaccessor
{
	/// <summary>
	/// PvPEventParam_accessor
	/// </summary>
	public class PvPEventParam_accessor : AccessorBase
	{
		public PvPEventParam_accessor()
		{
		}

		public PvPEventParam_accessor( byte[] data )
		{
			attach( data );
		}

		public override int attach(byte[] data)
		{
			int iRet;
			iRet = _attach_header( data, "PvPEventParam_accessor", 60 );
			// A negative result from the header check is passed straight back, and _table is left
			// as it was.
			if( iRet < 0 )
				return iRet;

			MemoryStream stream = new MemoryStream( data );

			int iOffset = GetTableDataOffset();
			int iRecordSize = GetTableSize();

			// A new list on each call means attaching again replaces all earlier records rather
			// than adding to them.
			_table = new ArrayList();
			for (int i = 0; i < GetSize(); ++i)
			{
				PVPEVENTPARAM obj;
				obj = new PVPEVENTPARAM();
				// Seeking before each record keeps a fixed stride however many bytes AttachData
				// reads; with offset 100 and record size 40, records start at 100, 140 and 180.
				stream.Seek( iOffset, SeekOrigin.Begin );
				obj.AttachData( stream, this );
				_table.Add( obj );
				iOffset += iRecordSize;
			}
			return 0;
		}

		/// <summary>
		/// 構造体を返します。
		/// </summary>
		[IndexerName("Item")]
		public DBaccessor.PVPEVENTPARAM this[int recordno]
		{
			get
			{
				// A bad record number, or a call before attach, is logged and yields an empty
				// default record instead of an exception.
				try
				{
					return (DBaccessor.PVPEVENTPARAM)_table[recordno];
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
					return new DBaccessor.PVPEVENTPARAM();
				}
			}
		}

		/// <summary>
		/// pid 
		/// </summary>
		public int get_pid(int recordno)
		{
			// Unlike the indexer, these getters throw on an out-of-range record number.
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];
			return work.pid;
		}

		/// <summary>
		/// eventName 
		/// </summary>
		public string get_eventName(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];						
			return GetStringUTF16( work.eventName );
		}

		/// <summary>
		/// explanation 
		/// </summary>
		public string get_explanation(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];						
			return GetStringUTF16( work.explanation );
		}

		/// <summary>
		/// pvpMissionArray 
		/// </summary>
		public int get_pvpMissionArray(int recordno, int no)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];
			// The second index picks one entry of the record's mission array and throws when it is
			// out of range.
			return work.pvpMissionArray[no];
		}

		/// <summary>
		/// start_date 
		/// </summary>
		public string get_start_date(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];						
			return GetStringUTF16( work.start_date );
		}

		/// <summary>
		/// end_date 
		/// </summary>
		public string get_end_date(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];						
			return GetStringUTF16( work.end_date );
		}

		/// <summary>
		/// rankup_type 
		/// </summary>
		public int get_rankup_type(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];
			return work.rankup_type;
		}

		/// <summary>
		/// class_reward_set_id 
		/// </summary>
		public int get_class_reward_set_id(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];
			return work.class_reward_set_id;
		}

		/// <summary>
		/// league_reward_set_id 
		/// </summary>
		public int get_league_reward_set_id(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];
			return work.league_reward_set_id;
		}

		/// <summary>
		/// bannerAtlasLabel 
		/// </summary>
		public int get_bannerAtlasLabel(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];
			return work.bannerAtlasLabel;
		}

		/// <summary>
		/// bannerSpriteName 
		/// </summary>
		public string get_bannerSpriteName(int recordno)
		{
			DBaccessor.PVPEVENTPARAM work = (DBaccessor.PVPEVENTPARAM)_table[recordno];						
			return GetStringUTF16( work.bannerSpriteName );
		}
	}
}
