/*
 * Loads UNITEFFECTPARAM records from a byte buffer and serves their fields by record index.
 * nodeName comes back as a string and the other fields as integers.
 */
using System;
using System.Collections;
using System.IO;

using DBaccessor;

namespace DBaccessor
{
	public class UnitEffectParam_accessor: AccessorBase
	{
		public UnitEffectParam_accessor()
		{
		}
		public UnitEffectParam_accessor( byte[] fileBuffer)
		{
			attach(fileBuffer);
		}
		public override int attach( byte[] fileBuffer)
		{
			int res;
			UNITEFFECTPARAM d;
			// The header check receives the class name and a fixed integer. Only the sign of its
			// result is used here, and a negative value is returned unchanged.
			res = _attach_header(fileBuffer, "UnitEffectParam_accessor",((int)(16)));
			if(res<0) return(res);
			MemoryStream mStream = new MemoryStream(fileBuffer);
			int stPos = GetTableDataOffset();
			int tableSize = GetTableSize();
			_table = new ArrayList();
			for(int ix=0; ix<GetSize(); ix++){
				d = new UNITEFFECTPARAM();
				mStream.Seek(stPos, SeekOrigin.Begin);
				d.AttachData(mStream, this);
				_table.Add(d);
				// stPos advances by the stride from GetTableSize, not by what AttachData read, so
				// where each record starts depends only on the header values.
				stPos += tableSize;
			}
			return(0);
		}
		
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public UNITEFFECTPARAM this[int recordno] {
		    get {
				try{
					return (UNITEFFECTPARAM)_table[recordno];
				}catch (Exception ex){
					Console.WriteLine(ex);
					return new UNITEFFECTPARAM();
				}
		    }
		}

		public int get_unitCategory(int index)
		{
			UNITEFFECTPARAM d = (UNITEFFECTPARAM)_table[index];
			return(d.unitCategory);
		}
		public int get_effectID(int index)
		{
			UNITEFFECTPARAM d = (UNITEFFECTPARAM)_table[index];
			return(d.effectID);
		}
		public string get_nodeName(int index)
		{
			UNITEFFECTPARAM d = (UNITEFFECTPARAM)_table[index];
			return(GetStringUTF16(d.nodeName));
		}
		public int get_Follow(int index)
		{
			UNITEFFECTPARAM d = (UNITEFFECTPARAM)_table[index];
			return(d.Follow);
		}
	}
}
