/*
 * Loads UNITATTRIBUTEPARAM records in the same way. attach checks the header and builds the record
 * list, and get_abilitys then reads one integer from a record's abilitys by record and slot.
 */
using System;
using System.Collections;
using System.IO;

using DBaccessor;

namespace DBaccessor
{
	public class UnitAttributeParam_accessor: AccessorBase
	{
		public UnitAttributeParam_accessor()
		{
		}
		public UnitAttributeParam_accessor( byte[] fileBuffer)
		{
			attach(fileBuffer);
		}
		public override int attach( byte[] fileBuffer)
		{
			int res;
			UNITATTRIBUTEPARAM d;
			res = _attach_header(fileBuffer, "UnitAttributeParam_accessor",((int)(8)));
			// A negative result from the header check is returned before _table is replaced, so a
			// table loaded earlier stays in use.
			if(res<0) return(res);
			MemoryStream mStream = new MemoryStream(fileBuffer);
			int stPos = GetTableDataOffset();
			int tableSize = GetTableSize();
			_table = new ArrayList();
			for(int ix=0; ix<GetSize(); ix++){
				d = new UNITATTRIBUTEPARAM();
				mStream.Seek(stPos, SeekOrigin.Begin);
				d.AttachData(mStream, this);
				_table.Add(d);
				stPos += tableSize;
			}
			return(0);
		}
		
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public UNITATTRIBUTEPARAM this[int recordno] {
		    get {
				try{
					return (UNITATTRIBUTEPARAM)_table[recordno];
				}catch (Exception ex){
					Console.WriteLine(ex);
					return new UNITATTRIBUTEPARAM();
				}
		    }
		}

		public int get_abilitys(int index, int __1)
		{
			UNITATTRIBUTEPARAM d = (UNITATTRIBUTEPARAM)_table[index];
			// Neither index nor __1 is checked here, and either one out of range throws.
			return(d.abilitys[__1]);
		}
	}
}
