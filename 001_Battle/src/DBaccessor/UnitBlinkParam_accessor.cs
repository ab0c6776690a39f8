/*
 * Loads UNITBLINKPARAM records from a byte buffer and exposes their integer and float fields by
 * record index. The order is the same: attach first, then reads.
 */
using System;
using System.Collections;
using System.IO;

using DBaccessor;

namespace DBaccessor
{
	public class UnitBlinkParam_accessor: AccessorBase
	{
		public UnitBlinkParam_accessor()
		{
		}
		public UnitBlinkParam_accessor( byte[] fileBuffer)
		{
			// The result of attach is discarded, so a caller of this constructor cannot tell a
			// rejected header from success.
			attach(fileBuffer);
		}
		public override int attach( byte[] fileBuffer)
		{
			int res;
			UNITBLINKPARAM d;
			res = _attach_header(fileBuffer, "UnitBlinkParam_accessor",((int)(16)));
			if(res<0) return(res);
			MemoryStream mStream = new MemoryStream(fileBuffer);
			int stPos = GetTableDataOffset();
			int tableSize = GetTableSize();
			_table = new ArrayList();
			// GetSize is the record count. When it is zero the list stays empty, so each get_
			// method throws while the indexer returns an empty record.
			for(int ix=0; ix<GetSize(); ix++){
				d = new UNITBLINKPARAM();
				mStream.Seek(stPos, SeekOrigin.Begin);
				d.AttachData(mStream, this);
				_table.Add(d);
				stPos += tableSize;
			}
			return(0);
		}
		
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public UNITBLINKPARAM this[int recordno] {
		    get {
				try{
					return (UNITBLINKPARAM)_table[recordno];
				}catch (Exception ex){
					Console.WriteLine(ex);
					return new UNITBLINKPARAM();
				}
		    }
		}

		public int get_type(int index)
		{
			UNITBLINKPARAM d = (UNITBLINKPARAM)_table[index];
			return(d.type);
		}
		public int get_patternID(int index)
		{
			UNITBLINKPARAM d = (UNITBLINKPARAM)_table[index];
			return(d.patternID);
		}
		public int get_faceTextureIndex(int index)
		{
			UNITBLINKPARAM d = (UNITBLINKPARAM)_table[index];
			return(d.faceTextureIndex);
		}
		public float get_timeCount(int index)
		{
			// timeCount is the one field returned as a float; the others are ints.
			UNITBLINKPARAM d = (UNITBLINKPARAM)_table[index];
			return(d.timeCount);
		}
	}
}
