/*
 * Loads class parameter records from a byte buffer and serves them by row, with UTF-16 strings for
 * each record's class name, short name and icon sprite name. attach must run first, because it
 * fills the record list that the indexer and getters read.
 */
namespace DBaccessor
{
	public class PvPClassParam_accessor : AccessorBase
	{
		public PvPClassParam_accessor()
		{
		}

		public PvPClassParam_accessor( byte[] buf )
		{
			attach( buf );
		}

		override public int attach( byte[] buf )
		{
			// A negative header result is returned unchanged, and the record list is not rebuilt.
			int ret = _attach_header( buf, "PvPClassParam_accessor", 12 );

			if( ret < 0 )
			{
				return ret;
			}

			System.IO.MemoryStream ms    = new System.IO.MemoryStream( buf );
			int                    index = GetTableDataOffset();
			int                    size  = GetTableSize();

			_table = new System.Collections.ArrayList();

			for( int i = 0; i < GetSize(); i++ )
			{
				PVPCLASSPARAM param = new PVPCLASSPARAM();

				// Each record is read at a fixed stride. With a data offset of 16 and a size of 8,
				// row 2 is read from byte 32.
				ms.Seek( index, System.IO.SeekOrigin.Begin );
				param.AttachData( ms, this );

				_table.Add( param );

				index += size;
			}

			return 0;
		}

		public PVPCLASSPARAM this [ int recordno ]
		{
			get
			{
				try
				{
					return ( PVPCLASSPARAM )_table[ recordno ];	
				}
				catch( System.Exception ex )
				{
					System.Console.WriteLine( ex );
					return new PVPCLASSPARAM();
				}
			}
		}

		public string get_className( int row )
		{
			// Unlike the indexer, these getters let a bad row throw.
			PVPCLASSPARAM record = ( PVPCLASSPARAM )_table[ row ];
			return GetStringUTF16( record.className );
		}

		public string get_shortClassName( int row )
		{
			PVPCLASSPARAM record = ( PVPCLASSPARAM )_table[ row ];
			return GetStringUTF16( record.shortClassName );
		}

		public string get_iconSpriteName( int row )
		{
			PVPCLASSPARAM record = ( PVPCLASSPARAM )_table[ row ];
			return GetStringUTF16( record.iconSpriteName );
		}
	} // end of public class PvPClassParam_accessor
} // end of namespace DBaccessor
