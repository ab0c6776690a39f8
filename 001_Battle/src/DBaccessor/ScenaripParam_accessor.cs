/*
 * Parses fixed-size SCENARIPPARAM records from a byte buffer into a list and reads each record's
 * value, label and string. The getters read the list that attach fills.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor {
public class ScenaripParam_accessor : AccessorBase
{
	public ScenaripParam_accessor() : base() {}
	public ScenaripParam_accessor(byte[] data) : base() { attach(data); }

	public override int attach(byte[] data)
	{
		// A negative header result is returned before any record is parsed.
		int ret = _attach_header(data, "ScenaripParam_accessor", 12);
		if (ret<0) return ret;

		MemoryStream ms = new MemoryStream(data);
		int offset = GetTableDataOffset();
		int step = GetTableSize();
		_table = new ArrayList();

		for(int i=0; i<GetSize(); i++) {
			SCENARIPPARAM rec = new SCENARIPPARAM();
			// Seeking each time places record i at offset plus i times step, e.g. offset 100, step
			// 16 gives record 2 at 132.
			ms.Seek((long)offset, SeekOrigin.Begin);
			rec.AttachData(ms, this);
			_table.Add(rec);    
			offset += step;
		}
		return 0;
	}

	public SCENARIPPARAM this[int recordno] {
		// Unlike the get_ methods, a bad index is logged and yields an empty record instead of
		// throwing.
		get { try{ return (SCENARIPPARAM)_table[ recordno ]; }catch(Exception ex){ Console.WriteLine(ex); return new SCENARIPPARAM();} }
	}

	public int get_value( int recordno )
	{
		return ((SCENARIPPARAM)_table[ recordno ]).value;
	}

	public string get_stringVal( int recordno )
	{
		SCENARIPPARAM rec = (SCENARIPPARAM)_table[ recordno ];
		return GetStringUTF16( rec.stringVal );
	}

	public int get_paramLbl( int recordno )
	{
		return ((SCENARIPPARAM)_table[ recordno ]).paramLbl;
	}
}
}
