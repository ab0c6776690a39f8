/*
 * Parses a byte buffer into a list of CHALLENGETYPE records, one per fixed-size slot after a
 * header check, and returns them by record number or as a UTF-16 type string.
 */
using System.Collections;

namespace DBaccessor
{
	public class ChallengeType_accessor : AccessorBase
	{
		public ChallengeType_accessor()
		{
		}

		public ChallengeType_accessor(byte[] indata)
		{
			attach(indata);
		}

		public override int attach(byte[] indata)
		{
			// A negative header result is returned unchanged, and no table is built.
			int num = _attach_header(indata, "ChallengeType_accessor", 4);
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
				CHALLENGETYPE cHALLENGETYPE = new CHALLENGETYPE();
				// Seeking to each slot's start keeps records aligned whatever AttachData reads.
				// With offset 100 and size 8, records begin at 100, 108 and 116.
				memoryStream.Seek(tableDataOffset, System.IO.SeekOrigin.Begin);
				cHALLENGETYPE.AttachData(memoryStream, this);
				_table.Add(cHALLENGETYPE);
				tableDataOffset += tableSize;
			}
			return 0;
		}

		public CHALLENGETYPE this[int recordno]
		{
			get
			{
				try
				{
					return (CHALLENGETYPE)_table[recordno];
				}
				catch (System.Exception ex)
				{
					System.Console.WriteLine(ex);
					CHALLENGETYPE result = default(CHALLENGETYPE);
					return result;
				}
			}
		}

		public string get_type(int rno)
		{
			// Unlike the indexer, a bad record number throws here.
			CHALLENGETYPE cHALLENGETYPE = (CHALLENGETYPE)_table[rno];
			return GetStringUTF16(cHALLENGETYPE.type);
		}
	}
}
