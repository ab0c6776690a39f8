using System;
using System.IO;
using System.Collections;

namespace DBaccessor
{
	/// <summary>
	/// Accessor for the skill attack-range table; every record is parsed once in attach, and later
	/// lookups only read the cached list.
	/// </summary>
	public class SkillAtkRangeParam_accessor : AccessorBase
	{

		//! コンストラクタです。
		public SkillAtkRangeParam_accessor() : base() { }

		//! コンストラクタです。
		public SkillAtkRangeParam_accessor(byte[] a) : base() { this.attach(a); }

		//! ゲームテーブルデータを得た後、DB accessor object を作成する
		/*! param[in] a: game table data
			@return 0: success
			@return -x: error
		*/
		public override int attach(byte[] a)
		{
			// Header check
			int ret = this._attach_header(a, "SkillAtkRangeParam_accessor", 64);
			if (ret < 0)
				return ret;


			MemoryStream mst = new MemoryStream(a);
			int data_offset = this.GetTableDataOffset();
			int tbl_size = this.GetTableSize();

			this._table = new ArrayList();
			for (int ix1 = 0; ix1 < this.GetSize(); ix1++) 
			{
				SKILLATKRANGEPARAM aryst;
				aryst = new SKILLATKRANGEPARAM();

				// Seek to each record's offset explicitly, so a record that reads fewer bytes than
				// the table size cannot shift the next one.
				mst.Seek(data_offset, System.IO.SeekOrigin.Begin);
				aryst.AttachData(mst, this);
				this._table.Add(aryst);

				data_offset += tbl_size;
			}

			return 0;
		}
		//! recordno(行番号)を指定して、対象レコードにアクセスする
		/*! param[in] recordno: record no
			@return NG: NULL
			@return OK: target record
		*/
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public SKILLATKRANGEPARAM this[Int32 recordno]
		{
			get
			{
				// An out-of-range row number is caught and logged, and yields the default value
				// instead of throwing.
				try {
					return (SKILLATKRANGEPARAM)this._table[recordno];

				} catch (Exception e) {
					Console.WriteLine(e);
					return default(SKILLATKRANGEPARAM);
				}
			}
		}
		/*! param[in] recordno: record no
			param[in] column_count: element count
		*/
		public int get_rangeValue(int recordno, int column_count)
		{
			// Unlike the indexer, a bad row or column number throws here.
			return (((SKILLATKRANGEPARAM)this._table[recordno]).rangeValue[column_count]);
		}

	}
}
