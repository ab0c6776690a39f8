/*
 * Loads a binary table of debug player unit assignment records, each holding a debug_name string
 * and a Label array. attach checks the header and then reads the records at a fixed stride into
 * the shared list, which the indexer and getters use afterwards.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	public class DebugPlayerUnitAssignParam_accessor : AccessorBase
	{
		public DebugPlayerUnitAssignParam_accessor()
		{
		}
		
		public DebugPlayerUnitAssignParam_accessor(byte[] bin)
		{
			attach(bin); 
		}
		
		public override int attach( byte[] bin )
		{
			int result;
			result = _attach_header( bin, "DebugPlayerUnitAssignParam_accessor", 28 );
			if( result < 0 ) return result;
			MemoryStream ms = new MemoryStream(bin); 
			int ofs=GetTableDataOffset();
			int size=GetTableSize();
			_table = new ArrayList();
			for(int i=0; i<GetSize(); i++) {
				DEBUGPLAYERUNITASSIGNPARAM item;
				item = new DEBUGPLAYERUNITASSIGNPARAM();
				ms.Seek(ofs, SeekOrigin.Begin);
				item.AttachData(ms, this);
				_table.Add( item );
				// Records are laid out back to back, so the offset advances by exactly one record
				// size per step, whatever AttachData consumed.
				ofs = ofs + size;
			}
			return 0;
		}
		
		public DEBUGPLAYERUNITASSIGNPARAM this[int recordno] {
			get {
				try {
					return (DEBUGPLAYERUNITASSIGNPARAM)_table[recordno];
				} catch( System.Exception e ) {
					// A bad record number is logged here and answered with an empty record.
					System.Console.WriteLine( e );
					return new DEBUGPLAYERUNITASSIGNPARAM();
				}
			}
		}
	
	// colomn accessor.

		public string get_debug_name( int recordno ) {
			DEBUGPLAYERUNITASSIGNPARAM item;
	 		item = (DEBUGPLAYERUNITASSIGNPARAM)_table[recordno];
	 		return GetStringUTF16(item.debug_name);
		}
		public int get_Label( int recordno, int luno ) {
			DEBUGPLAYERUNITASSIGNPARAM item;
	 		item = (DEBUGPLAYERUNITASSIGNPARAM)_table[recordno];
	 		// luno indexes the record's Label array directly, so a value outside that array
	 		// throws.
	 		return item.Label[luno];
		}
	}
}
