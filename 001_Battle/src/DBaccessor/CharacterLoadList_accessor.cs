/*
 * Parses a byte buffer into a list of CHARACTERLOADLIST records, one per fixed-size slot after a
 * header check, and returns whole records or single entries from their profileList and BGList
 * arrays.
 */
using System.Collections;

namespace DBaccessor
{
	public class CharacterLoadList_accessor : AccessorBase
	{
		public CharacterLoadList_accessor()
		{
		}

		public CharacterLoadList_accessor(byte[] indata)
		{
			attach(indata);
		}

		public override int attach(byte[] indata)
		{
			// A negative header result is returned unchanged, and the table is not rebuilt.
			int num = _attach_header(indata, "CharacterLoadList_accessor", 68);
			if (num < 0)
			{
				return num;
			}
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(indata);
			int tableDataOffset = GetTableDataOffset();
			int tableSize = GetTableSize();
			_table = new ArrayList();
			for (int i = 0; (long)i < (long)GetSize(); i++)
			{
				CHARACTERLOADLIST cHARACTERLOADLIST = new CHARACTERLOADLIST();
				// Each record is read from its own slot start, which advances by tableSize.
				memoryStream.Seek(tableDataOffset, System.IO.SeekOrigin.Begin);
				cHARACTERLOADLIST.AttachData(memoryStream, this);
				_table.Add(cHARACTERLOADLIST);
				tableDataOffset += tableSize;
			}
			return 0;
		}

		public CHARACTERLOADLIST this[int recordno]
		{
			get
			{
				try
				{
					// A bad index or any other exception is written to the console, and the type's
					// default value is returned instead.
					return (CHARACTERLOADLIST)_table[recordno];
				}
				catch (System.Exception ex)
				{
					System.Console.WriteLine(ex);
					CHARACTERLOADLIST result = default(CHARACTERLOADLIST);
					return result;
				}
			}
		}

		public int get_profileList(int rno, int point)
		{
			// Neither accessor catches exceptions, so a bad rno or point throws to the caller.
			return ((CHARACTERLOADLIST)_table[rno]).profileList[point];
		}

		public int get_BGList(int rno, int point)
		{
			return ((CHARACTERLOADLIST)_table[rno]).BGList[point];
		}
	}
}
