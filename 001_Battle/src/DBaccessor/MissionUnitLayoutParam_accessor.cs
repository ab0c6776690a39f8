/*
 * Loads a binary table of mission unit layout records and returns their fields by record number
 * and slot. The accessor checks the header through its base class. It then seeks to each record's
 * offset, stepping by the table's record size, and has the struct read five arrays of eight 32-bit
 * integers in their declared order. Records are kept in the base class's _table list, so attach
 * must run before any indexer or getter is called.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
namespace DBaccessor {
/// <summary>
/// Each record holds 5 arrays of 8 ints at 4 bytes each, so 160 bytes are read per record.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode)]
public struct MISSIONUNITLAYOUTPARAM {
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
	int[] unitLabelMark;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
	int[] objectStringMark;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
	int[] mineStringMark;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
	int[] linkNo;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=8)]
	int[] activeTurn;

	public int[] UnitLabelMark {
		get { return unitLabelMark;	}
	private set { unitLabelMark = value;	}}
	public int[] ObjectStringMark {
		get { return objectStringMark;	}
	private set { objectStringMark = value;	}}
	public int[] MineStringMark {
		get { return mineStringMark;	}
	private set { mineStringMark = value;	}}
	public int[] LinkNo {
		get { return linkNo;	}
	private set { linkNo = value;	}}
	public int[] ActiveTurn {
		get { return activeTurn;	}
	private set { activeTurn = value;	}}

	/// <summary>
	/// Reads from the stream's current position in field order. BinaryReader throws
	/// EndOfStreamException if the data ends before all 40 ints are read.
	/// </summary>
	public void AttachData(Stream istream, AccessorBase def)
	{
		var reader = new BinaryReader(istream);
		unitLabelMark = new int[8];
		for (int i = 0; i < 8; ++i) {
			unitLabelMark[i] = reader.ReadInt32();
		}
		objectStringMark = new int[8];
		for (int i = 0; i < 8; ++i) {
			objectStringMark[i] = reader.ReadInt32();
		}
		mineStringMark = new int[8];
		for (int i = 0; i < 8; ++i) {
			mineStringMark[i] = reader.ReadInt32();
		}
		linkNo = new int[8];
		for (int i = 0; i < 8; ++i) {
			linkNo[i] = reader.ReadInt32();
		}
		activeTurn = new int[8];
		for (int i = 0; i < 8; ++i) {
			activeTurn[i] = reader.ReadInt32();
		}
	}
}

public class MissionUnitLayoutParam_accessor : AccessorBase
{
	public MissionUnitLayoutParam_accessor(){}
	public MissionUnitLayoutParam_accessor(byte[] data)
	{
		attach(data);
	}
	public override int attach(byte[] data)
	{
		int result = _attach_header(data, "MissionUnitLayoutParam_accessor", 0xA0);
		// A negative header result is returned unchanged, and no records are loaded.
		if (result < 0) {
			return result;
		}
		MemoryStream stream = new MemoryStream(data);
		int offset = this.GetTableDataOffset();
		int size = this.GetTableSize();
		_table = new ArrayList();
		for (var i=0ul; i < this.GetSize(); ++i)
		{	MISSIONUNITLAYOUTPARAM record;
			record = new MISSIONUNITLAYOUTPARAM();
			// Seeking before each record lets the table's record size exceed the bytes read. For
			// example, with size 176, record 2 starts 352 bytes past the first offset.
			stream.Seek(offset, SeekOrigin.Begin);
			record.AttachData(stream, this);
			_table.Add (record);
			offset += size;
		}
		return 0;
	}
	public MISSIONUNITLAYOUTPARAM this[int recordno] { get {
		// A bad index is caught and logged, and a default struct with null arrays is returned.
		try {
			return (MISSIONUNITLAYOUTPARAM)_table[recordno];
		} catch(Exception e) {
			Console.WriteLine(e);
			return default(MISSIONUNITLAYOUTPARAM);
		}
	}}
	/// <summary>
	/// These getters throw on a bad recordno or on an initNo outside 0 to 7, unlike the indexer.
	/// </summary>
	public int get_unitLabelMark (int recordno, int initNo ) {
		return ((MISSIONUNITLAYOUTPARAM)_table[recordno]).UnitLabelMark[initNo];
	}
	public int get_objectStringMark (int recordno, int initNo ) {
		return ((MISSIONUNITLAYOUTPARAM)_table[recordno]).ObjectStringMark[initNo];
	}
	public int get_mineStringMark (int recordno, int initNo ) {
		return ((MISSIONUNITLAYOUTPARAM)_table[recordno]).MineStringMark[initNo];
	}
	public int get_linkNo (int recordno, int initNo ) {
		return ((MISSIONUNITLAYOUTPARAM)_table[recordno]).LinkNo[initNo];
	}
	public int get_activeTurn (int recordno, int initNo ) {
		return ((MISSIONUNITLAYOUTPARAM)_table[recordno]).ActiveTurn[initNo];
	}
}
}
