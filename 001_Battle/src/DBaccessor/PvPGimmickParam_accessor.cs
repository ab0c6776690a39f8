/*
 * Reads gimmick parameter records from a byte buffer into a list for lookup by row, and returns
 * each record's name as a UTF-16 string. attach must run before any lookup.
 */
namespace DBaccessor
{
	public class PvPGimmickParam_accessor : AccessorBase
	{
		public PvPGimmickParam_accessor()
		{
		}

		public PvPGimmickParam_accessor( byte[] buf )
		{
			// The return code from attach is dropped here, so the caller does not learn that a
			// header failed and the table was not built.
			attach( buf );
		}

		override public int attach( byte[] buf )
		{
			int ret = _attach_header( buf, "PvPGimmickParam_accessor", 4 );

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
				PVPGIMMICKPARAM param = new PVPGIMMICKPARAM();

				// Seeking to each record's start means that if AttachData reads fewer bytes than
				// the stride, later rows are not shifted.
				ms.Seek( index, System.IO.SeekOrigin.Begin );
				param.AttachData( ms, this );

				_table.Add( param );

				index += size;
			}

			return 0;
		}

		public PVPGIMMICKPARAM this [ int recordno ]
		{
			get
			{
				try
				{
					return ( PVPGIMMICKPARAM )_table[ recordno ];	
				}
				catch( System.Exception ex )
				{
					// The error is logged, and a default record is returned rather than an
					// exception being thrown.
					System.Console.WriteLine( ex );
					return new PVPGIMMICKPARAM();
				}
			}
		}

		public string get_name( int row )
		{
			PVPGIMMICKPARAM record = ( PVPGIMMICKPARAM )_table[ row ];
			return GetStringUTF16( record.name );
		}
	} // end of public class PvPGimmickParam_accessor
} // end of namespace DBaccessor
