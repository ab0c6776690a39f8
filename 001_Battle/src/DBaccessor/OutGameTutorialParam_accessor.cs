/*
 * Reads a binary table of tutorial parameter records into a list and then serves fields by record
 * number. attach checks the header through the base class and reads one record per entry at
 * fixed-size steps. The indexer and the get_ methods only read that list, so attach has to run
 * first.
 */
using System;
using System.IO;
using System.Collections;

namespace DBaccessor 
{
	public class OutGameTutorialParam_accessor : AccessorBase 
	{
		public OutGameTutorialParam_accessor() : base()
		{
		}

		public OutGameTutorialParam_accessor(byte[] a) : base()
		{
			attach(a);
		}

		public override int attach(byte[] a)
		{
			int offset;
			// A negative result means the header was rejected; it is returned unchanged and no
			// table is built.
			offset = _attach_header(a,"OutGameTutorialParam_accessor",40);
			if(offset < 0)
			{
				return offset;
			}
			else
			{
				MemoryStream st = new MemoryStream(a);

				int dataOffset =  GetTableDataOffset();
				int tableSize = GetTableSize();

				_table = new System.Collections.ArrayList();
			
				for(int i=0; i<GetSize(); ++i){
					OUTGAMETUTORIALPARAM rec = new OUTGAMETUTORIALPARAM();
					// The stream is moved to each record's start no matter how far AttachData
					// read. With offset 100 and size 32, the records start at 100, 132 and 164.
					st.Seek(dataOffset, SeekOrigin.Begin);
					rec.AttachData(st,this);
					
					_table.Add(rec);
					dataOffset += tableSize;
				}

				return 0;
			}
		}

		[System.Runtime.CompilerServices.IndexerName("Item")]
		public OUTGAMETUTORIALPARAM this[int recordno]
		{
			get
			{
				// An out-of-range index is caught and logged, and the type's default value is
				// returned.
				try{
					return (OUTGAMETUTORIALPARAM) _table[ recordno ];
				}catch(System.Exception ex){
					Console.WriteLine(ex);
					return default(OUTGAMETUTORIALPARAM);
				}
			}
		}

		/// <summary>
		/// Unlike the indexer, these getters throw on a bad recno.
		/// </summary>
		public int get_nextLbl( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).nextLbl;
		}

		public int get_command( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).command;
		}

		public string get_message(int recno) {
			OUTGAMETUTORIALPARAM rec = (OUTGAMETUTORIALPARAM)_table[recno];
			// The raw message field becomes a string only through GetStringUTF16.
			return GetStringUTF16(rec.message);
		}

		public float get_loaclPosX( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).loaclPosX;
		}

		public float get_loaclPosY( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).loaclPosY;
		}

		public float get_IconRotateZ( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).IconRotateZ;
		}

		public int get_SelectParam( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).SelectParam;
		}

		public int get_intVal( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).intVal;
		}

		public int get_tasktype( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).tasktype;
		}

		public int get_startlabel( int recno ) {
			return ((OUTGAMETUTORIALPARAM)_table[recno]).startlabel;
		}
	}
}
