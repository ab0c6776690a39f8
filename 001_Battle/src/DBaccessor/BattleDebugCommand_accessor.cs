/*
 * Loads a binary table of battle debug command records and gives read access to them by record
 * number. attach checks the header, then copies each fixed-size record into an in-memory list that
 * the indexer and column getters read from, so attach has to succeed before any lookup.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace DBaccessor
{
	public class BattleDebugCommand_accessor : AccessorBase
	{
		public BattleDebugCommand_accessor()
		{
		}
		
		public BattleDebugCommand_accessor(byte[] bin)
		{
			attach(bin); 
		}
		
		public override int attach( byte[] bin )
		{
			int result;
			result = _attach_header( bin, "BattleDebugCommand_accessor", 16 );
			// A negative header result is returned unchanged, and the record list is then not
			// built.
			if( result < 0 ) return result;
			MemoryStream ms = new MemoryStream(bin); 
			int ofs=GetTableDataOffset();
			int size=GetTableSize();
			_table = new ArrayList();
			for(int i=0; i<GetSize(); i++) {
				BATTLEDEBUGCOMMAND item;
				item = new BATTLEDEBUGCOMMAND();
				// Each record is read at the data offset plus its index times the record size;
				// with offset 100 and size 16, the third record starts at 132.
				ms.Seek(ofs, SeekOrigin.Begin);
				item.AttachData(ms, this);
				_table.Add( item );
				ofs = ofs + size;
			}
			return 0;
		}
		
		public BATTLEDEBUGCOMMAND this[int recordno] {
			get {
				try {
					return (BATTLEDEBUGCOMMAND)_table[recordno];
				} catch( System.Exception e ) {
					System.Console.WriteLine( e );
					return new BATTLEDEBUGCOMMAND();
				}
			}
		}
	
	// colomn accessor.

		public int get_teamId( int recordno ) {
			BATTLEDEBUGCOMMAND item;
	 		item = (BATTLEDEBUGCOMMAND)_table[recordno];
	 		return item.teamId;
		}
		public int get_commandId( int recordno ) {
			BATTLEDEBUGCOMMAND item;
	 		item = (BATTLEDEBUGCOMMAND)_table[recordno];
	 		return item.commandId;
		}
		public string get_buttonText( int recordno ) {
			BATTLEDEBUGCOMMAND item;
	 		item = (BATTLEDEBUGCOMMAND)_table[recordno];
	 		// The stored field is turned into a string by decoding it as UTF-16.
	 		return GetStringUTF16(item.buttonText);
		}
		public int get_active( int recordno ) {
			BATTLEDEBUGCOMMAND item;
	 		item = (BATTLEDEBUGCOMMAND)_table[recordno];
	 		return item.active;
		}
	}
}
