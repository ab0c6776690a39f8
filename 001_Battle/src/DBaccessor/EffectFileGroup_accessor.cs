/*
 * Builds a list of EFFECTFILEGROUP records from a byte buffer and serves them by position. attach
 * checks the header through the base class, then reads one record per table entry at a fixed
 * stride, and the indexer and get_ methods read from the list it fills, so attach must succeed
 * before any lookup.
 */
using System;
using System.IO;
using System.Collections;

namespace DBaccessor
{
    public class EffectFileGroup_accessor : AccessorBase
    {
        public EffectFileGroup_accessor() { }
        public EffectFileGroup_accessor(byte[] b) { attach(b); }
        public override int attach(byte[] buf)
        {
            // A negative result from the header check is passed straight back before _table is
            // replaced, so any earlier table stays in place.
            int r = _attach_header(buf, "EffectFileGroup_accessor", 8);
            if (r < 0) { return r; }
            MemoryStream bufread = new MemoryStream(buf);
            int tabledataoffset = GetTableDataOffset();
            int tablesize = GetTableSize();
            _table = new ArrayList();
            for (int i = 0; i < GetSize(); i++) {
                EFFECTFILEGROUP td = new EFFECTFILEGROUP();
                // Seeking to each record's start keeps every record aligned to the stride,
                // whatever AttachData reads.
                bufread.Seek(tabledataoffset, SeekOrigin.Begin);
                td.AttachData(bufread, this);
                _table.Add(td);
                tabledataoffset += tablesize;
            }
            return 0;
        }
        public EFFECTFILEGROUP this[int recordno] {
            get {
                try
                {
                    return (EFFECTFILEGROUP)_table[recordno];
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return new EFFECTFILEGROUP();
                }
            }
        }
        public int get_groupId(int arrayindex) { return ((EFFECTFILEGROUP)_table[arrayindex]).groupId; }
        public string get_packFileName(int arrayindex) { EFFECTFILEGROUP f = (EFFECTFILEGROUP)_table[arrayindex]; return GetStringUTF16(f.packFileName); }
    }
}
