/*
 * Loads a byte table into UNITFACETEXTUREINDEX records held in _table, looked up by record number.
 * attach must run first, through the byte-array constructor or a direct call, because the indexer
 * and get_name both read _table.
 */
using System;
using System.IO;
using System.Collections;

namespace DBaccessor
{
	public class UnitFaceTextureIndex_accessor : AccessorBase
	{
		//############################### 構築処理 #####################
		public UnitFaceTextureIndex_accessor(){}
		// コンストラクタ
		public UnitFaceTextureIndex_accessor(byte[]data){
			attach(data);
		}

		//############################### テーブル処理 #####################
		// テーブル結び付け
		public override int attach(byte[] data){
			int err = _attach_header(data, "UnitFaceTextureIndex_accessor", 4);
			// A negative header result is returned as is, before _table is touched.
			if(err < 0)
				return err;
			// 一旦ストリーム化
			MemoryStream ms = new MemoryStream(data);
			UNITFACETEXTUREINDEX data_alias = null;
			int i,lpos = GetTableDataOffset();
			int recordsize = GetTableSize();
			// テーブルを順番に処理
			_table = new ArrayList();
			for(i = 0;i < GetSize();i++){
			    data_alias = new UNITFACETEXTUREINDEX();
			    // 自分のデータをマッピング
			    ms.Seek(lpos,SeekOrigin.Begin);
				data_alias.AttachData(ms, this);
			    _table.Add(data_alias);
				// Each record starts recordsize bytes after the previous one, so record 2 begins
				// at the data offset plus two record sizes.
				lpos += recordsize;
			}
		return 0;	// 正常終了
		}
		//外部データアクセッサ
		public UNITFACETEXTUREINDEX this[int recordno]{
		get{
		  try{
		     return(UNITFACETEXTUREINDEX)_table[recordno];
		  }catch(Exception e){
		     Console.WriteLine(e);
			return null;
		  }
		}}
		//外部データアクセッサ
	    public String get_name(int recordno){
		   // Unlike the indexer, a bad record number here throws.
		   UNITFACETEXTUREINDEX data_alias = (UNITFACETEXTUREINDEX)(_table[recordno]);
	       return GetStringUTF16(data_alias.name);
	    }
	}
}
