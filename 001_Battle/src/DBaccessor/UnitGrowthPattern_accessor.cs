/*
 * Loads a byte table into UNITGROWTHPATTERN records held in _table and offers per-field getters by
 * record number. The byte-array constructor or a direct attach call must come before any lookup,
 * since every reader goes through _table, and the constructor discards attach's result.
 */
using System;
using System.IO;
using System.Collections;

namespace DBaccessor
{
	public class UnitGrowthPattern_accessor : AccessorBase
	{
		//############################### 構築処理 #####################
		public UnitGrowthPattern_accessor(){}
		// コンストラクタ
		public UnitGrowthPattern_accessor(byte[]data){
			attach(data);
		}

		//############################### テーブル処理 #####################
		// テーブル結び付け
		public override int attach(byte[] data){
			int err = _attach_header(data, "UnitGrowthPattern_accessor", 812);
			// Returning here leaves any table from an earlier attach in place.
			if(err < 0)
				return err;
			// 一旦ストリーム化
			MemoryStream ms = new MemoryStream(data);
			UNITGROWTHPATTERN data_alias = null;
			int i,lpos = GetTableDataOffset();
			int recordsize = GetTableSize();
			// テーブルを順番に処理
			_table = new ArrayList();
			for(i = 0;i < GetSize();i++){
			    data_alias = new UNITGROWTHPATTERN();
			    // 自分のデータをマッピング
			    ms.Seek(lpos,SeekOrigin.Begin);
				data_alias.AttachData(ms, this);
			    _table.Add(data_alias);
				lpos += recordsize;
			}
		return 0;	// 正常終了
		}
		//外部データアクセッサ
		public UNITGROWTHPATTERN this[int recordno]{
		get{
		  try{
		     return(UNITGROWTHPATTERN)_table[recordno];
		  }catch(Exception e){
		     Console.WriteLine(e);
			// A bad record number gives null here, while the getters below throw.
			return null;
		  }
		}}

		//外部データアクセッサ
	    // pid
	    public int get_pid(int recordno){
		   UNITGROWTHPATTERN data_alias = (UNITGROWTHPATTERN)(_table[recordno]);
	       return data_alias.pid;
	    }
	    // dispType
	    public String get_dispType(int recordno){
		   UNITGROWTHPATTERN data_alias = (UNITGROWTHPATTERN)(_table[recordno]);
	       // The text is decoded through GetStringUTF16 on every call, not cached.
	       return GetStringUTF16(data_alias.dispType);
	    }
	    // growthRatio
	    public int get_growthRatio(int recordno, int arrayno){
		   UNITGROWTHPATTERN data_alias = (UNITGROWTHPATTERN)(_table[recordno]);
	       // arrayno is checked only by the array itself, so a value outside growthRatio throws.
	       return data_alias.growthRatio[arrayno];
	    }
	}
}
