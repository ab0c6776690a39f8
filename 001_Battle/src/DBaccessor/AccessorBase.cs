/*
 * Reads a binary table image into managed form. A header struct is marshalled from the start of
 * the byte array, two names are read from the text area it points to, and the header's record size
 * is checked against the expected size. A subclass implements attach and can call _attach, which
 * also copies every record into _table, or _attach_header, which stops after the header and names.
 * The raw bytes stay in _rawdata so GetString and GetStringUTF16 can resolve text offsets later.
 * loadFromBytes runs attach and then hands the table to g_dbCheck.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace DBaccessor
{
	public abstract class AccessorBase
	{
		/// <summary>
		/// Kept after attach so the string getters can read the text area; both return empty while
		/// it is null.
		/// </summary>
		protected byte[] _rawdata;
		/// <summary>
		/// Boxed records in file order, filled only by _attach; _attach_header leaves it unchanged.
		/// </summary>
		protected ArrayList _table;
		protected string _className;

		private table_header _header;
		private string _tablename;
		private string _groupname;
		
		public abstract int attach(byte[] data);
		
		protected AccessorBase()
		{
			
		}
		
		/// <summary>
		/// Returns 0 on success, or -3 when the header record size differs from compareSize. Bad
		/// name ranges, and an array shorter than the header, throw ArgumentException instead of
		/// returning a code. The record area is not read.
		/// </summary>
		protected int _attach_header(byte[] data,string name,int compareSize)
		{
			this._rawdata = data;
			this._className = name;
			
			this._header = new table_header();
			// The header is copied to unmanaged memory and unmarshalled there, so the table_header
			// layout must match the bytes exactly.
			int size = Marshal.SizeOf( this._header );
			IntPtr ptr = Marshal.AllocHGlobal(size);
			
			try
			{
				Marshal.Copy(data,0,ptr,size);
				this._header =(table_header)Marshal.PtrToStructure(ptr,typeof(table_header));
				Console.WriteLine( "table_number;   "+this._header.table_number );
				Console.WriteLine( "table_recordsize"+this._header.table_recordsize );
				Console.WriteLine( "textarea_start; "+this._header.textarea_start);
				Console.WriteLine( "textarea_size;  "+this._header.textarea_size);
				Console.WriteLine( "tabledata_start;"+this._header.tabledata_start);
				Console.WriteLine( "tabledata_size; "+this._header.tabledata_size);
				Console.WriteLine( "reltable_start; "+this._header.reltable_start);
				Console.WriteLine( "reltable_num;   "+this._header.reltable_num);
				Console.WriteLine( "keytable_start; "+this._header.keytable_start);
				Console.WriteLine( "tablename;      "+this._header.tablename);
				Console.WriteLine( "groupname;      "+this._header.groupname);
				Console.WriteLine( "reference;      "+this._header.reference);
				Console.WriteLine( "relocated;      "+this._header.relocated);
			}
			finally
			{
				Marshal.FreeHGlobal( ptr );
			}
			
			// Name offsets are relative to the text area, and the read runs to its end: with
			// textarea_start 64, textarea_size 32 and tablename 4, bytes 68 to 95 are copied (size
			// 28). The string stops at the first zero byte.
			size = (int)(this._header.textarea_size - this._header.tablename);
			int index = (int)(this._header.textarea_start + this._header.tablename);
			if (!_isInRange(data, index, size))
			{
				throw new ArgumentException("tablename is out of range");
			}
			// The extra byte holds the added terminator, so a name that fills the rest of the text
			// area without a zero byte still ends inside the buffer.
			ptr = Marshal.AllocHGlobal(size + 1);
			try
			{
				Marshal.Copy(data, index, ptr, size);
				Marshal.WriteByte(ptr, size, 0);
				this._tablename = Marshal.PtrToStringAnsi(ptr);
				Console.WriteLine("_tablename:" + this._tablename);
			}
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}
			
			size = (int)(this._header.textarea_size - this._header.groupname);
			index = (int)(this._header.textarea_start + this._header.groupname);
			if (!_isInRange(data, index, size))
			{
				throw new ArgumentException("groupname is out of range");
			}
			ptr = Marshal.AllocHGlobal(size + 1);
			try
			{
				Marshal.Copy(data, index, ptr, size);
				Marshal.WriteByte(ptr, size, 0);
				this._groupname = Marshal.PtrToStringAnsi(ptr);
				Console.WriteLine("_groupname:" + this._groupname);
			}
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}
			
			// The names are already set even when -3 is returned.
			if (this._header.table_recordsize != compareSize)
			{
				Console.WriteLine(this._className + "::attach(): Error: table size mismatch: " + this._header.table_recordsize + " " + compareSize);
				return -3;
			}
			
			// _header was just reread from the data, so this is the stored count plus one, not a
			// total across attaches.
			this._header.reference++;
			Console.WriteLine(this._className + "::attach(): attached successfully. reference=" + this._header.reference);
			
			return 0;
		}
		
		/// <summary>
		/// Full attach for record type t. Returns 0 on success, -2 when the header, a name or a
		/// record lies outside data, and -3 when the record size differs from Marshal.SizeOf(t).
		/// Name range failures return -2 here instead of throwing.
		/// </summary>
		protected int _attach(byte[] data,string name, Type t)
		{
			this._rawdata = data;
			this._className = name;
			
			this._header = new table_header();
			int size = Marshal.SizeOf( this._header );
			IntPtr ptr = Marshal.AllocHGlobal(size);
			
			try
			{
				Marshal.Copy(data,0,ptr,size);
				this._header =(table_header)Marshal.PtrToStructure(ptr,typeof(table_header));
				Console.WriteLine( "table_number;   "+this._header.table_number );
				Console.WriteLine( "table_recordsize"+this._header.table_recordsize );
				Console.WriteLine( "textarea_start; "+this._header.textarea_start);
				Console.WriteLine( "textarea_size;  "+this._header.textarea_size);
				Console.WriteLine( "tabledata_start;"+this._header.tabledata_start);
				Console.WriteLine( "tabledata_size; "+this._header.tabledata_size);
				Console.WriteLine( "reltable_start; "+this._header.reltable_start);
				Console.WriteLine( "reltable_num;   "+this._header.reltable_num);
				Console.WriteLine( "keytable_start; "+this._header.keytable_start);
				Console.WriteLine( "tablename;      "+this._header.tablename);
				Console.WriteLine( "groupname;      "+this._header.groupname);
				Console.WriteLine( "reference;      "+this._header.reference);
				Console.WriteLine( "relocated;      "+this._header.relocated);
            }
            catch (ArgumentException ex)
            {
                ex.ToString();  // エラーログ抑止用
                return -2;
            }
			finally
			{
				Marshal.FreeHGlobal( ptr );
			}

			size  = (int)(this._header.textarea_size - this._header.tablename);
			int   index  = (int)(this._header.textarea_start + this._header.tablename);
			if (!_isInRange(data, index, size))
			{
				return -2;
			}
			ptr   = Marshal.AllocHGlobal(size + 1);

			try
			{
				Marshal.Copy( data, index, ptr, size );
				Marshal.WriteByte(ptr, size, 0);
				this._tablename = Marshal.PtrToStringAnsi(ptr);
				Console.WriteLine( "_tablename:" + this._tablename );
            }
            catch (ArgumentException ex)
            {
                ex.ToString();  // エラーログ抑止用
                return -2;
            }
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}

			size  = (int)(this._header.textarea_size - this._header.groupname);
			index  = (int)(this._header.textarea_start + this._header.groupname);
			if (!_isInRange(data, index, size))
			{
				return -2;
			}
			ptr   = Marshal.AllocHGlobal(size + 1);

			try
			{
				Marshal.Copy( data, index, ptr, size );
				Marshal.WriteByte(ptr, size, 0);
				this._groupname = Marshal.PtrToStringAnsi(ptr);
				Console.WriteLine( "_groupname:" + this._groupname );
            }
            catch (ArgumentException ex)
            {
                ex.ToString();  // エラーログ抑止用
                return -2;
            }
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}

			// On -3, _table keeps its previous contents, because the new list is only created
			// below.
			if (this._header.table_recordsize != Marshal.SizeOf(t))
			{
				Console.WriteLine( this._className + "::attach(): Error: table size mismatch: " + this._header.table_recordsize + " " + Marshal.SizeOf(t) );
				return -3;
			}
			
			this._table = new ArrayList();
			
			try
			{
				size = Marshal.SizeOf(t);
				ptr  = Marshal.AllocHGlobal(size);
				int offset = (int)this._header.tabledata_start;
				// Records are packed back to back from tabledata_start: with size 16 and
				// table_number 3 they are read at start, start+16 and start+32. A copy past the
				// end is caught below as -2, leaving _table holding the records read so far.
				for (long i=0; i<this._header.table_number; i++)
				{
					Marshal.Copy(data,offset,ptr,size);
					this._table.Add( Marshal.PtrToStructure(ptr,t) );
					offset += size;
				}
            }
            catch (ArgumentException ex)
            {
                ex.ToString();  // エラーログ抑止用
                return -2;
            }
			finally
			{
				Marshal.FreeHGlobal( ptr );
			}
			
			this._header.reference++; 

			Console.WriteLine(this._className + "::attach(): attached successfully. reference=" + this._header.reference);
			
			return 0;
		}

		/// <summary>
		/// Copies from an absolute offset to the end of the text area and cuts at the first zero
		/// byte. An out-of-range offset gives an empty string, not an error.
		/// </summary>
		public string GetString(int offset)
		{
			if (this._rawdata == null)
			{
				return string.Empty;
			}

			string retval = string.Empty;
			// Bytes left in the text area after offset: with textarea_start 100, textarea_size 50
			// and offset 120, size is 30 and bytes 120 to 149 are copied.
			int    size   = (int)(this._header.textarea_size - (offset - this._header.textarea_start));
			if (!_isInRange(this._rawdata, offset, size))
			{
				return string.Empty;
			}
			IntPtr ptr    = Marshal.AllocHGlobal( size + 1 );

			try
			{
				int index = (int)offset;
				Marshal.Copy(this._rawdata, index, ptr, size);
				Marshal.WriteByte(ptr, size, 0);
				retval = Marshal.PtrToStringAnsi(ptr);
				Console.WriteLine("GetString:" + retval);
			}
            catch (ArgumentException ex)
            {
                ex.ToString();  // エラーログ抑止用
                return string.Empty;
            }
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}
		    
		    return retval;
		}
		
		/// <summary>
		/// Offset 0 means no string and gives empty. Unlike GetString, an out-of-range offset
		/// throws ArgumentException.
		/// </summary>
		public string GetStringUTF16(int offset)
		{
			if (this._rawdata == null || offset == 0)
			{
				return string.Empty;
			}

			string retval = string.Empty;
			int    size   = (int)(this._header.textarea_size - (offset - this._header.textarea_start));
			if (!_isInRange(this._rawdata, offset, size))
			{
				throw new ArgumentException("string offset is out of range");
			}
			// Two extra bytes hold a 16-bit zero, since PtrToStringUni reads two-byte units until
			// it meets one.
			IntPtr ptr    = Marshal.AllocHGlobal( size + 2 );

			try
			{
				int index = (int)offset;
				Marshal.Copy(this._rawdata,index,ptr,size);
				Marshal.WriteInt16(ptr, size, 0);
				retval = Marshal.PtrToStringUni(ptr);
			}
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}
		    
		    return retval;
		}

		/// <summary>
		/// The sum is done in long so index + size cannot overflow int. A negative size, from an
		/// offset past the end of the text area, also fails.
		/// </summary>
		private static bool _isInRange(byte[] data, long index, long size)
		{
			return data != null && index >= 0 && size >= 0 && index + size <= data.LongLength;
		}

		/// <summary>
		/// A table file holds the table packed as the web API packs its replies: the unpacked size
		/// as a 4-byte little-endian int, then one LZ4 block. null (a file that was not found) is
		/// passed through.
		/// </summary>
		public byte[] DecodeCompressedTable(byte[] data)
		{
			if (data == null || data.Length < 4)
			{
				return null;
			}
			// Little-endian prefix: bytes 00 10 00 00 give 0x1000, an unpacked size of 4096.
			int orgSize = data[3] << 24 | data[2] << 16 | data[1] << 8 | data[0];
			return LZ4s.LZ4Codec.Decode32(data, 4, data.Length - 4, orgSize);
		}

		/// <summary>
		/// Attaches an unpacked table and reports whether attach returned 0. A loaded table is
		/// also handed to g_dbCheck, which keeps the ones it checks under "/table/<name>.bytes".
		/// </summary>
		public bool loadFromBytes(byte[] data)
		{
			if (data == null)
			{
				return false;
			}
			try
			{
				if (attach(data) != 0)
				{
					return false;
				}
			}
			catch (ArgumentException ex)
			{
				Console.WriteLine(this._className + "::loadFromBytes(): " + ex.Message);
				return false;
			}
			// Only a table that attached successfully is registered, keyed by the _tablename the
			// last attach read.
			g_dbCheck.Add("/table/" + this._tablename + ".bytes", this, data);
			return true;
		}

		public uint GetSize()
		{
			return this._header.table_number;
		}
		
		public int GetTableSize()
		{
			return (int)this._header.table_recordsize;
		}
		
		public int GetTableDataOffset()
		{
			return (int)this._header.tabledata_start;
		}

		public string GetClassName()
		{
			return this._className;
		}
	}
}
