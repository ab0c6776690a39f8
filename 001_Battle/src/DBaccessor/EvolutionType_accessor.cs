/*
 * Loads EVOLUTION_TYPE records from a byte buffer into a list and lets callers read them by
 * position. attach runs the shared header check, then reads one record per table entry, and the
 * indexer and getters below look records up in that list.
 */
using System;
using System.IO;
using System.Collections;

namespace DBaccessor
{
    public class EvolutionType_accessor : AccessorBase
    {
        public EvolutionType_accessor() { }
        /// <summary>
        /// This constructor does not keep attach's status, so a rejected header leaves no sign
        /// here. Call attach directly to get the code.
        /// </summary>
        public EvolutionType_accessor(byte[] b) { attach(b); }
        public override int attach(byte[] buf)
        {
            int r = _attach_header(buf, "EvolutionType_accessor", 40);
            if (r < 0) { return r; }
            MemoryStream bufread = new MemoryStream(buf);
            int tabledataoffset = GetTableDataOffset();
            int tablesize = GetTableSize();
            _table = new ArrayList();
            for (int i = 0; i < GetSize(); i++) {
                EVOLUTION_TYPE td = new EVOLUTION_TYPE();
                bufread.Seek(tabledataoffset, SeekOrigin.Begin);
                td.AttachData(bufread, this);
                _table.Add(td);
                tabledataoffset += tablesize;
            }
            return 0;
        }
        public EVOLUTION_TYPE this[int recordno] {
            get {
                try
                {
                    return (EVOLUTION_TYPE)_table[recordno];
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return new EVOLUTION_TYPE();
                }
            }
        }
        public int get_pid(int arrayindex) { return ((EVOLUTION_TYPE)_table[arrayindex]).pid; }
        /// <summary>
        /// Both indices go straight into the ArrayList and array lookups without the indexer's
        /// catch, so a bad record or element index throws to the caller.
        /// </summary>
        public int get_itemId(int arrayindex, int itemIdArraySize1) { return ((EVOLUTION_TYPE)_table[arrayindex]).itemId[itemIdArraySize1]; }
        public int get_itemValue(int arrayindex, int itemValueArraySize1) { return ((EVOLUTION_TYPE)_table[arrayindex]).itemValue[itemValueArraySize1]; }
        public int get_needElixir(int arrayindex) { return ((EVOLUTION_TYPE)_table[arrayindex]).needElixir; }
    }
}
