/*
 * Turns a byte buffer into a list of UNITASSETBUNDLEDEPENDENCIESDATA records and serves their
 * string fields by record index. attach must run first, either directly or through the buffer
 * constructor. The indexer and every getter then read the list that attach builds.
 */
using System;
using System.Collections;
using System.IO;

using DBaccessor;

namespace DBaccessor
{
	public class UnitAssetBundleDependenciesData_accessor: AccessorBase
	{
		public UnitAssetBundleDependenciesData_accessor()
		{
		}
		public UnitAssetBundleDependenciesData_accessor( byte[] fileBuffer)
		{
			attach(fileBuffer);
		}
		public override int attach( byte[] fileBuffer)
		{
			int res;
			UNITASSETBUNDLEDEPENDENCIESDATA d;
			res = _attach_header(fileBuffer, "UnitAssetBundleDependenciesData_accessor",((int)(40)));
			if(res<0) return(res);
			MemoryStream mStream = new MemoryStream(fileBuffer);
			int stPos = GetTableDataOffset();
			int tableSize = GetTableSize();
			_table = new ArrayList();
			for(int ix=0; ix<GetSize(); ix++){
				d = new UNITASSETBUNDLEDEPENDENCIESDATA();
				// Seeking before each record keeps each start offset exact, whatever AttachData
				// consumes. With a data offset of 64 and a stride of 24, records start at 64, 88
				// and 112.
				mStream.Seek(stPos, SeekOrigin.Begin);
				d.AttachData(mStream, this);
				_table.Add(d);
				stPos += tableSize;
			}
			return(0);
		}
		
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public UNITASSETBUNDLEDEPENDENCIESDATA this[int recordno] {
		    get {
				try{
					return (UNITASSETBUNDLEDEPENDENCIESDATA)_table[recordno];
				}catch (Exception ex){
					Console.WriteLine(ex);
					return new UNITASSETBUNDLEDEPENDENCIESDATA();
				}
		    }
		}

		public string get_labelName(int index)
		{
			// The getters do not catch, so a bad index throws to the caller.
			UNITASSETBUNDLEDEPENDENCIESDATA d = (UNITASSETBUNDLEDEPENDENCIESDATA)_table[index];
			return(GetStringUTF16(d.labelName));
		}
		public string get_resourceFolderPathName(int index)
		{
			UNITASSETBUNDLEDEPENDENCIESDATA d = (UNITASSETBUNDLEDEPENDENCIESDATA)_table[index];
			return(GetStringUTF16(d.resourceFolderPathName));
		}
		public string get_resourceFileName(int index)
		{
			UNITASSETBUNDLEDEPENDENCIESDATA d = (UNITASSETBUNDLEDEPENDENCIESDATA)_table[index];
			return(GetStringUTF16(d.resourceFileName));
		}
		public string get_resourceFileExtensionName(int index)
		{
			UNITASSETBUNDLEDEPENDENCIESDATA d = (UNITASSETBUNDLEDEPENDENCIESDATA)_table[index];
			return(GetStringUTF16(d.resourceFileExtensionName));
		}
		public string get_mainName(int index)
		{
			UNITASSETBUNDLEDEPENDENCIESDATA d = (UNITASSETBUNDLEDEPENDENCIESDATA)_table[index];
			return(GetStringUTF16(d.mainName));
		}
		public string get_loadName(int index, int __1)
		{
			UNITASSETBUNDLEDEPENDENCIESDATA d = (UNITASSETBUNDLEDEPENDENCIESDATA)_table[index];
			// __1 picks one entry of the record's loadNames, and that entry is passed through
			// GetStringUTF16.
			return(GetStringUTF16(d.loadNames[__1]));
		}
	}
}
