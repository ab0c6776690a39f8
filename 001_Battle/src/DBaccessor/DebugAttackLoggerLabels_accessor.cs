/*
 * Loads a binary table of debug attack logger label records and exposes each record's key and
 * calcType by record number. attach checks the header and fills the shared record list from
 * fixed-size records, and the indexer and getters below read from that list.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	public class DebugAttackLoggerLabels_accessor : AccessorBase
	{
		public DebugAttackLoggerLabels_accessor()
		{
		}
		
		public DebugAttackLoggerLabels_accessor(byte[] bin)
		{
			attach(bin); 
		}
		
		public override int attach( byte[] bin )
		{
			int result;
			result = _attach_header( bin, "DebugAttackLoggerLabels_accessor", 8 );
			if( result < 0 ) return result;
			MemoryStream ms = new MemoryStream(bin); 
			int ofs=GetTableDataOffset();
			int size=GetTableSize();
			_table = new ArrayList();
			for(int i=0; i<GetSize(); i++) {
				DEBUGATTACKLOGGERLABELS item;
				item = new DEBUGATTACKLOGGERLABELS();
				// The stream is repositioned for every record, so the reading does not rely on
				// where the previous AttachData stopped.
				ms.Seek(ofs, SeekOrigin.Begin);
				item.AttachData(ms, this);
				_table.Add( item );
				ofs = ofs + size;
			}
			return 0;
		}
		
		public DEBUGATTACKLOGGERLABELS this[int recordno] {
			get {
				try {
					return (DEBUGATTACKLOGGERLABELS)_table[recordno];
				} catch( System.Exception e ) {
					System.Console.WriteLine( e );
					return new DEBUGATTACKLOGGERLABELS();
				}
			}
		}
	
	// colomn accessor.

		public string get_key( int recordno ) {
			DEBUGATTACKLOGGERLABELS item;
	 		item = (DEBUGATTACKLOGGERLABELS)_table[recordno];
	 		// The key is stored raw and decoded as UTF-16 text on each call.
	 		return GetStringUTF16(item.key);
		}
		public int get_calcType( int recordno ) {
			DEBUGATTACKLOGGERLABELS item;
	 		item = (DEBUGATTACKLOGGERLABELS)_table[recordno];
	 		return item.calcType;
		}
	}
}
