/*
 * Loads a byte buffer into a list of ANIMATORASSIGNMOTIONTYPEPARAM records and serves them by
 * record number. attach checks the header and then reads one record from each fixed-size slot into
 * _table. The indexer and the get_ methods only read that list, so attach has to succeed first.
 */
using System;
using System.IO;

namespace DBaccessor
{
  public class AnimatorAssignMotionTypeParam_accessor : AccessorBase
  {
    // default constructor
    public AnimatorAssignMotionTypeParam_accessor() {}
    // constructor
    public AnimatorAssignMotionTypeParam_accessor(byte[] buff) {attach(buff);}
    // attach
    override public int attach(byte[] buff)
    {
      // A negative result means the header was rejected; it is passed back unchanged, and _table
      // keeps whatever it held before.
      int l = _attach_header(buff, "AnimatorAssignMotionTypeParam_accessor", 24);
      if (l < 0) return l;
      MemoryStream s = new System.IO.MemoryStream(buff);
      int to = GetTableDataOffset();
      int ts = GetTableSize();
      _table = new System.Collections.ArrayList();
      for (int i = 0; i < GetSize(); ++i)
      {
        var a = new ANIMATORASSIGNMOTIONTYPEPARAM();
        // Seeking before each record keeps every read on its own slot, whatever AttachData
        // consumes. With offset 64 and stride 16, the records start at 64, 80 and 96.
        s.Seek(to, SeekOrigin.Begin);
        a.AttachData(s, this);
        _table.Add(a);
        to += ts;
      }
      return 0;
    }
    // indexer
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public ANIMATORASSIGNMOTIONTYPEPARAM this[int recordno]
    {
      get
      {
        try
        {
          return (ANIMATORASSIGNMOTIONTYPEPARAM)_table[recordno];
        }
        catch (Exception e)
        {
          Console.WriteLine(e);
          return null;
        }
      }
    }
    // animatorType field
    public int get_animatorType(int recordno) {return ((ANIMATORASSIGNMOTIONTYPEPARAM)_table[recordno]).animatorType;}
    // motionCategory field
    public int get_motionCategory(int recordno) {return ((ANIMATORASSIGNMOTIONTYPEPARAM)_table[recordno]).saz;}
    // call_state field
    public int get_call_state(int recordno, int a) {return ((ANIMATORASSIGNMOTIONTYPEPARAM)_table[recordno]).call_state[a];}
  }
}
