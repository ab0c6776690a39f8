/*
 * Does the same work for terrain objects, whose 16-byte records hold four 32-bit integers. attach
 * checks the header, seeks a shared MemoryStream to each record's offset, lets
 * TERRAINOBJECTPARAM.AttachData fill a struct, and adds it to _table for the indexer and get_
 * methods to read back.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

namespace DBaccessor
{
	/// <summary>
	/// Four ints at Pack 4 make the 16-byte record size that attach passes to _attach_header.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
	public struct TERRAINOBJECTPARAM
	{
		private int layoutName; // レイアウト名
		private int unitParamLabel; // ユニットパラメータID
		private int canPenetrationFlag; // 突破可能か
		private int canEntryFlag; // 進入可能か

		public int LayoutName {
			get {
				return this.layoutName;
			}
			private set {
				this.layoutName = value;
			}
		}
		// ユニットパラメータID
		public int UnitParamLabel {
			get {
				return this.unitParamLabel;
			}
			private set {
				this.unitParamLabel = value;
			}
		}
		// 突破可能か
		public int CanPenetrationFlag {
			get {
				return this.canPenetrationFlag;
			}
			private set {
				this.canPenetrationFlag = value;
			}
		}
		// 進入可能か
		public int CanEntryFlag {
			get {
				return this.canEntryFlag;
			}
			private set {
				this.canEntryFlag = value;
			}
		}
		public void AttachData(Stream stream, AccessorBase accessor) {
			// bytes:		0-3
			// bytes:		4-7
			// bytes:		8-11
			// bytes:		12-15
			BinaryReader binaryReader = new BinaryReader(stream);
			// The read order must follow the byte layout listed above. Unlike stage objects, there
			// is no destroyable flag or heal box type. The reader is left undisposed so the shared
			// stream stays open for the next record.
			layoutName = binaryReader.ReadInt32();
			unitParamLabel = binaryReader.ReadInt32();
			canPenetrationFlag = binaryReader.ReadInt32();
			canEntryFlag = binaryReader.ReadInt32();
			return;
		}
	}

	public class TerrainObjectParam_accessor : AccessorBase
	{
		/// <summary>
		/// On a bad record number the exception is logged, and a default struct with all four
		/// fields 0 is returned.
		/// </summary>
		public TERRAINOBJECTPARAM this[int recordno]
		{
			get {
				try {
					return (TERRAINOBJECTPARAM)_table[recordno];
				}
				catch (Exception e) {
					System.Console.WriteLine(e);
				}
				return new TERRAINOBJECTPARAM();
			}
		}

		public string get_layoutName(int recordno)
		{
			// These getters have no exception handling, so an invalid record number throws.
			return GetStringUTF16(((TERRAINOBJECTPARAM)_table[recordno]).LayoutName);
		}

		public int get_unitParamLabel(int recordno)
		{
			return ((TERRAINOBJECTPARAM)_table[recordno]).UnitParamLabel;
		}

		public int get_canPenetrationFlag(int recordno)
		{
			return ((TERRAINOBJECTPARAM)_table[recordno]).CanPenetrationFlag;
		}

		public int get_canEntryFlag(int recordno)
		{
			return ((TERRAINOBJECTPARAM)_table[recordno]).CanEntryFlag;
		}

		public override int attach(byte[] inbuffer)
		{
			int result = _attach_header(inbuffer, "TerrainObjectParam_accessor", 16);
			if (result < 0) return result;

			MemoryStream stream = new MemoryStream(inbuffer);

			int offset = GetTableDataOffset();
			int tableStride = GetTableSize();
			_table = new ArrayList();
			int recordSize;
			// Record i starts at GetTableDataOffset() + i × GetTableSize(). Seeking each time
			// keeps records aligned even when the stride exceeds 16 bytes.
			for(recordSize = 0;recordSize < GetSize();recordSize++) {
				TERRAINOBJECTPARAM data = new TERRAINOBJECTPARAM();
				stream.Seek((long)offset, SeekOrigin.Begin);
				data.AttachData(stream, this);

				_table.Add(data);
				offset += tableStride;
			}
			return 0;
		}

		public TerrainObjectParam_accessor():base()
		{

		}
		public TerrainObjectParam_accessor(byte[] filebuffer)
		{
			attach(filebuffer);
		}
	}
}
