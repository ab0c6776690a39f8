/*
 * Turns a byte buffer into ANIMATORTYPEASSIGNTABLE records that can be fetched by position. The
 * header is checked, and then each slot from the table data offset onward becomes one entry in
 * _table. The indexer and the getters work only on that filled list.
 */
using System;
using System.IO;

namespace DBaccessor
{
  public class AnimatorTypeAssignTable_accessor : AccessorBase
  {
    // default constructor
    public AnimatorTypeAssignTable_accessor() {}
    // constructor
    public AnimatorTypeAssignTable_accessor(byte[] buff) {attach(buff);}
    // attach
    override public int attach(byte[] buff)
    {
      // A failed header check returns early, before _table is rebuilt or the stream is created.
      int l = _attach_header(buff, "AnimatorTypeAssignTable_accessor", 12);
      if (l < 0) return l;
      MemoryStream s = new System.IO.MemoryStream(buff);
      int to = GetTableDataOffset();
      int ts = GetTableSize();
      _table = new System.Collections.ArrayList();
      // GetSize() sets the record count. With zero, _table stays empty, the indexer returns null,
      // and the getters throw.
      for (int i = 0; i < GetSize(); ++i)
      {
        var a = new ANIMATORTYPEASSIGNTABLE();
        s.Seek(to, SeekOrigin.Begin);
        a.AttachData(s, this);
        _table.Add(a);
        to += ts;
      }
      return 0;
    }
    // indexer
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public ANIMATORTYPEASSIGNTABLE this[int recordno]
    {
      get
      {
        try
        {
          return (ANIMATORTYPEASSIGNTABLE)_table[recordno];
        }
        catch (Exception e)
        {
          // A bad record number or an element of the wrong type is printed to the console and
          // becomes null, so callers must check the result.
          Console.WriteLine(e);
          return null;
        }
      }
    }
    // unitCategoryLabel field
    public int get_unitCategoryLabel(int recordno) {return ((ANIMATORTYPEASSIGNTABLE)_table[recordno]).unitCategoryLabel;}
    // firstWeponAnimatorType field
    public int get_firstWeponAnimatorType(int recordno) {return ((ANIMATORTYPEASSIGNTABLE)_table[recordno]).firstWeponAnimatorType;}
    // animatorType field
    public int get_animatorType(int recordno) {return ((ANIMATORTYPEASSIGNTABLE)_table[recordno]).sbc;}
  }
}
