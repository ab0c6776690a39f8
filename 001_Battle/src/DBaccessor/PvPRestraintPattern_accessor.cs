/*
 * Parses restraint pattern records from a byte buffer into a row-indexed list and returns each
 * record's text as a UTF-16 string. The indexer and get_text read only what attach stored.
 */
namespace DBaccessor
{
	public class PvPRestraintPattern_accessor : AccessorBase
	{
		public PvPRestraintPattern_accessor()
		{
		}

		public PvPRestraintPattern_accessor( byte[] buf )
		{
			attach( buf );
		}

		override public int attach( byte[] buf )
		{
			int ret = _attach_header( buf, "PvPRestraintPattern_accessor", 4 );

			if( ret < 0 )
			{
				return ret;
			}

			System.IO.MemoryStream ms    = new System.IO.MemoryStream( buf );
			int                    index = GetTableDataOffset();
			int                    size  = GetTableSize();

			// A fresh list replaces any table left from an earlier attach.
			_table = new System.Collections.ArrayList();

			// With zero records the list stays empty, so every indexer lookup falls back to a
			// default record.
			for( int i = 0; i < GetSize(); i++ )
			{
				PVPRESTRAINTPATTERN param = new PVPRESTRAINTPATTERN();

				ms.Seek( index, System.IO.SeekOrigin.Begin );
				param.AttachData( ms, this );

				_table.Add( param );

				index += size;
			}

			return 0;
		}

		public PVPRESTRAINTPATTERN this [ int recordno ]
		{
			get
			{
				try
				{
					return ( PVPRESTRAINTPATTERN )_table[ recordno ];	
				}
				catch( System.Exception ex )
				{
					System.Console.WriteLine( ex );
					return new PVPRESTRAINTPATTERN();
				}
			}
		}

		public string get_text( int row )
		{
			// An out-of-range row throws here, because only the indexer catches errors.
			PVPRESTRAINTPATTERN record = ( PVPRESTRAINTPATTERN )_table[ row ];
			return GetStringUTF16( record.text );
		}
	} // end of public class PvPRestraintPattern_accessor
} // end of namespace DBaccessor
