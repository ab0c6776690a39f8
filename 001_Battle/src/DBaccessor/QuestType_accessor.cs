using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace DBaccessor
{
	public class QuestType_accessor : AccessorBase
	{
		public QuestType_accessor()
		{
		}

		public QuestType_accessor(byte[] data)
		{
			this.attach(data);
		}

		/// <summary>
		/// Returns the header parser's negative code unchanged on failure and 0 once every record
		/// is loaded; the previous table is replaced, not appended to.
		/// </summary>
		public override int attach(byte[] data)
		{
			int num = this._attach_header(data, "QuestType_accessor", 48);
			bool flag = num < 0;
			int result;
			if (flag)
			{
				result = num;
			}
			else
			{
				// Records sit back to back, so record i starts at the table data offset plus i
				// times the table size, e.g. offset 100 and size 40 put record 2 at 180.
				MemoryStream memoryStream = new MemoryStream(data);
				int num2 = this.GetTableDataOffset();
				int num3 = this.GetTableSize();
				this._table = new ArrayList();
				for (int i = 0; i < this.GetSize(); i++)
				{
					QUESTTYPE questtype = new QUESTTYPE();
					// Each record is sought from the stream's start, so a record that reads fewer
					// bytes than the stride does not shift the next one.
					memoryStream.Seek((long)num2, SeekOrigin.Begin);
					questtype.AttachData(memoryStream, this);
					this._table.Add(questtype);
					num2 += num3;
				}
				result = 0;
			}
			return result;
		}

		[IndexerName("Record")]
		public QUESTTYPE this[int recordno]
		{
			get
			{
				QUESTTYPE result;
				try
				{
					result = (QUESTTYPE)this._table[recordno];
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
					result = default(QUESTTYPE);
				}
				return result;
			}
		}

		/// <summary>
		/// Unlike the indexer, these getters throw on a bad record number or index.
		/// </summary>
		public int get_pid(int recordNo)
		{
			return ((QUESTTYPE)this._table[recordNo]).pid;
		}

		public int get_missionBattleParamLabel(int recordNo, int index)
		{
			return ((QUESTTYPE)this._table[recordNo]).missionBattleParamLabel[index];
		}

		public int get_showShortage(int recordNo)
		{
			return ((QUESTTYPE)this._table[recordNo]).showShortage;
		}

		public int get_showShortageGoalIs1(int recordNo)
		{
			return ((QUESTTYPE)this._table[recordNo]).showShortageGoalIs1;
		}

		public int get_postType(int recordNo)
		{
			return ((QUESTTYPE)this._table[recordNo]).postType;
		}

		public int get_comparisonType(int recordNo)
		{
			return ((QUESTTYPE)this._table[recordNo]).comparisonType;
		}

		public int get_clientTrigger(int recordNo)
		{
			return ((QUESTTYPE)this._table[recordNo]).clientTrigger;
		}

		public int get_browseType(int recordNo)
		{
			return ((QUESTTYPE)this._table[recordNo]).browseType;
		}

		public string get_browseURL(int recordNo, int index)
		{
			QUESTTYPE questtype = (QUESTTYPE)this._table[recordNo];
			// The stored entry is passed to GetStringUTF16 to produce the returned string.
			return this.GetStringUTF16(questtype.browseURL[index]);
		}
	}
}
