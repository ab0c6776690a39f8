/*
 * Reads BATTLEADJUSTMENTPARAM records out of a byte buffer into _table and exposes them by record
 * number. Each record holds a float, an int and an int array. attach walks the slots in order, and
 * later lookups only read the resulting list.
 */
using System;
using System.IO;

namespace DBaccessor
{
  public class BattleAdjustmentParam_accessor : AccessorBase
  {
    // default constructor
    public BattleAdjustmentParam_accessor() {}
    // constructor
    public BattleAdjustmentParam_accessor(byte[] buff) {attach(buff);}
    // attach
    override public int attach(byte[] buff)
    {
      // If the header is rejected, the error code is returned and no records are read.
      int l = _attach_header(buff, "BattleAdjustmentParam_accessor", 40);
      if (l < 0) return l;
      MemoryStream s = new System.IO.MemoryStream(buff);
      int to = GetTableDataOffset();
      int ts = GetTableSize();
      _table = new System.Collections.ArrayList();
      for (int i = 0; i < GetSize(); ++i)
      {
        var a = new BATTLEADJUSTMENTPARAM();
        s.Seek(to, SeekOrigin.Begin);
        a.AttachData(s, this);
        _table.Add(a);
        // The next slot comes from the table size, not from the bytes read, so record i begins at
        // the data offset plus i times the size; with offset 32 and size 8, record 2 begins at 48.
        to += ts;
      }
      return 0;
    }
    // indexer
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public BATTLEADJUSTMENTPARAM this[int recordno]
    {
      get
      {
        try
        {
          return (BATTLEADJUSTMENTPARAM)_table[recordno];
        }
        catch (Exception e)
        {
          // The exception is only logged, and the caller receives null instead of an error.
          Console.WriteLine(e);
          return null;
        }
      }
    }
    // floatValue field
    public float get_floatValue(int recordno) {return ((BATTLEADJUSTMENTPARAM)_table[recordno]).floatValue;}
    // intValue field
    public int get_intValue(int recordno) {return ((BATTLEADJUSTMENTPARAM)_table[recordno]).sbh;}
    // intArrayValue field
    public int get_intArrayValue(int recordno, int a) {return ((BATTLEADJUSTMENTPARAM)_table[recordno]).intArrayValue[a];}
  }
}
