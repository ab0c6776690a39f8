/*
 * Builds ANIMATORTYPE records from a byte buffer, one per table slot, and returns them by number
 * or reads a name from them as text. attach must fill _table before any lookup.
 */
using System;
using System.IO;

namespace DBaccessor
{
  public class AnimatorType_accessor : AccessorBase
  {
    // default constructor
    public AnimatorType_accessor() {}
    // constructor
    public AnimatorType_accessor(byte[] buff) {attach(buff);}
    // attach
    override public int attach(byte[] buff)
    {
      // A negative value stops the load here and is returned to the caller.
      int l = _attach_header(buff, "AnimatorType_accessor", 4);
      if (l < 0) return l;
      MemoryStream s = new System.IO.MemoryStream(buff);
      int to = GetTableDataOffset();
      int ts = GetTableSize();
      _table = new System.Collections.ArrayList();
      for (int i = 0; i < GetSize(); ++i)
      {
        var a = new ANIMATORTYPE();
        s.Seek(to, SeekOrigin.Begin);
        a.AttachData(s, this);
        _table.Add(a);
        to += ts;
      }
      return 0;
    }
    // indexer
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public ANIMATORTYPE this[int recordno]
    {
      get
      {
        try
        {
          return (ANIMATORTYPE)_table[recordno];
        }
        catch (Exception e)
        {
          Console.WriteLine(e);
          return null;
        }
      }
    }
    // name field
    public string get_name(int recordno)
    {
      // There is no catch here, so an out-of-range recordno throws, while the indexer returns
      // null.
      ANIMATORTYPE r = (ANIMATORTYPE)_table[recordno];
      // The record keeps sbb, and the base GetStringUTF16 helper produces the name text from it.
      return GetStringUTF16(r.sbb);
    }
  }
}
