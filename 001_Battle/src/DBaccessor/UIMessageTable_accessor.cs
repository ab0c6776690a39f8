/*
 * Builds an in-memory list of UI message records from a binary table and returns each record's
 * message, header and left, right and centre button texts by record number. attach checks the
 * header, then reads every fixed-size record into _table; the indexer and getters read from that
 * list.
 */
using System;
using System.Collections;
using System.IO;
using LitJson;
using DBaccessor;
using System.Net.Sockets;
using UnityEngine;
using P31;
using Binding;
using GameFramework;
using System.Runtime.CompilerServices;

namespace DBaccessor
{
	//--------------------------------------------------------------------
	// table accessor functions
	//--------------------------------------------------------------------
	public class UIMessageTable_accessor : AccessorBase
	{
		public UIMessageTable_accessor(){
		}

		public UIMessageTable_accessor(byte[] data){
			attach (data);
		}
		
		public override int attach(byte[] data){
			// A negative header result is returned unchanged and leaves _table untouched.
			int res = _attach_header (data, "UIMessageTable_accessor", 20);
		if (res < 0) {
				return res;
			}

			System.IO.MemoryStream io = new System.IO.MemoryStream (data);
			int offsetsize = GetTableDataOffset ();
			int record_size = GetTableSize ();
			_table = new ArrayList ();
			// Seeking to each record's own start makes every read independent of how many bytes
			// AttachData consumed. With a data offset of 64 and a record size of 24, record 2 is
			// read from 112.
			for (int i = 0; i < GetSize (); i++) {
				UIMESSAGETABLE uiMessageTable;
				uiMessageTable = new UIMESSAGETABLE ();
				io.Seek (offsetsize, SeekOrigin.Begin);
				uiMessageTable.AttachData (io, this);
				_table.Add (uiMessageTable);
				offsetsize = offsetsize + record_size;
			}
			return 0;
		}

		public UIMESSAGETABLE this[int recordno]
		{
			get 
			{
				// An out-of-range index is logged and yields an empty record instead of throwing.
				try{
				return (UIMESSAGETABLE)_table [recordno];
				}
				catch(Exception ex)
				{
					Console.WriteLine(ex);
					return new UIMESSAGETABLE();
				}
			}
		}

		public string get_message(int def_id){
			UIMESSAGETABLE uiMessageTable;
			// Unlike the indexer, the getters cast straight from the list, so a bad def_id throws.
			// Records store offsets that GetStringUTF16 resolves to text.
			uiMessageTable = (UIMESSAGETABLE)_table [def_id];
			return this.GetStringUTF16 (uiMessageTable.message_ofs);
		}
		public string get_header(int def_id ){
			UIMESSAGETABLE uiMessageTable;
			uiMessageTable = (UIMESSAGETABLE)_table [def_id];
			return GetStringUTF16 (uiMessageTable.header_ofs);
		}
		public string get_btnL_Text(int def_id ){
			var uiMessageTable = (UIMESSAGETABLE)_table [def_id];
			return GetStringUTF16 (uiMessageTable.btnL_Text_ofs);
		}
		public string get_btnR_Text(int def_id ){
			var uiMessageTable = (UIMESSAGETABLE)_table [def_id];
			return GetStringUTF16 (uiMessageTable.btnR_Text_ofs);
		}
		public string get_btnC_Text(int def_id ){
			var uiMessageTable = (UIMESSAGETABLE)_table [def_id];
			return GetStringUTF16 (uiMessageTable.btnC_Text_ofs);
		}
	}


}//namespace DBaccessor
