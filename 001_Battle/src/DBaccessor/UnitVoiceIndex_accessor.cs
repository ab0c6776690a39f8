/*
 * Reads fixed-size unit voice index records from a binary table into a list once the header check
 * passes, then returns them by record number or decodes a record's sqd field as UTF-16.
 */
using System;
using System.IO;
using System.Collections;


namespace DBaccessor
{
	public class UnitVoiceIndex_accessor : AccessorBase
	{
		public UnitVoiceIndex_accessor ()
		{
		}
		
		public UnitVoiceIndex_accessor( byte[] bin )
		{
			attach( bin );
		}
		
		public override int attach(byte[] aTarget)
		{
			int ret = _attach_header( aTarget, "UnitVoiceIndex_accessor", 4 );
			// A negative header result is passed back and no records are read.
			if ( ret < 0 )
				return ret;
			MemoryStream stream = new MemoryStream(aTarget);
			
			int offset  = GetTableDataOffset();
			int sz		= GetTableSize();
			
			_table = new ArrayList();
			for( int i=0; i<(long)GetSize(); i++ )
			{
				UNITVOICEINDEX instance = new UNITVOICEINDEX();
				
				stream.Seek(offset, SeekOrigin.Begin);
				instance.AttachData( stream, this );
				_table.Add(instance);
				
				// Records sit back to back, so record i starts at the data offset plus i times the
				// record size.
				offset += sz;
			}
			return 0;
		}
		
		public UNITVOICEINDEX this[int recordno]
		{
			get{
				try{
					return (UNITVOICEINDEX)_table[recordno];
				}catch( Exception e){
					Console.WriteLine( e );
					return default(UNITVOICEINDEX);
				}
			}
		}
		
		/**
		 *	get name of instance
		 */
		public string get_IndexName( int recordno )
		{
			// Unlike the indexer, a bad record number throws here.
			UNITVOICEINDEX data = (UNITVOICEINDEX)_table[recordno];
			return GetStringUTF16(data.sqd);
		}
	}
}
