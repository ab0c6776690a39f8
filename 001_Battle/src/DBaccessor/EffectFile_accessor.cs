/*
 * Reads the EFFECTFILE table out of a byte buffer into a list and exposes each record's fields by
 * position. attach validates the header via the base class, then walks the records GetTableSize
 * bytes apart, handing each freshly positioned stream to EFFECTFILE.AttachData. Readers then use
 * either the indexer, which returns an empty record on any error, or the get_ methods, which let
 * exceptions through.
 */
using System;
using System.IO;
using System.Collections;

namespace DBaccessor
{
    public class EffectFile_accessor : AccessorBase
    {
        public EffectFile_accessor() { }
        public EffectFile_accessor(byte[] b) { attach(b); }
        public override int attach(byte[] buf)
        {
            int r = _attach_header(buf, "EffectFile_accessor", 92);
            if (r < 0) { return r; }
            MemoryStream bufread = new MemoryStream(buf);
            int tabledataoffset = GetTableDataOffset();
            int tablesize = GetTableSize();
            _table = new ArrayList();
            // GetSize is evaluated on every pass, and each record starts at the table data offset
            // plus i times the stride. For example, an offset of 64 and a stride of 12 place
            // records at 64, 76 and 88.
            for (int i = 0; i < GetSize(); i++) {
                EFFECTFILE td = new EFFECTFILE();
                bufread.Seek(tabledataoffset, SeekOrigin.Begin);
                td.AttachData(bufread, this);
                _table.Add(td);
                tabledataoffset += tablesize;
            }
            return 0;
        }
        public EFFECTFILE this[int recordno] {
            get {
                // Any exception here, such as an out-of-range recordno or a _table that was never
                // filled, is written to the console and answered with a new EFFECTFILE instead of
                // being thrown.
                try
                {
                    return (EFFECTFILE)_table[recordno];
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return new EFFECTFILE();
                }
            }
        }
        public int get_groupId(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).groupId; }
        public string get_fileName(int arrayindex) { EFFECTFILE f = (EFFECTFILE)_table[arrayindex]; return GetStringUTF16(f.fileName); }
        /// <summary>
        /// The second argument selects an element of the record's texName array, and get_matName
        /// below treats its second argument the same way for matName. The chosen element is passed
        /// through GetStringUTF16.
        /// </summary>
        public string get_texName(int arrayindex, int texNameArraySize1) { EFFECTFILE f = (EFFECTFILE)_table[arrayindex]; return GetStringUTF16(f.texName[texNameArraySize1]); }
        public string get_matName(int arrayindex, int matNameArraySize1) { EFFECTFILE f = (EFFECTFILE)_table[arrayindex]; return GetStringUTF16(f.matName[matNameArraySize1]); }
        public int get_clearStopFlag(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).clearStopFlag; }
        public float get_offset(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).offset; }
        public int get_soundId(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).soundId; }
        public float get_soundPlayTime(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).soundPlayTime; }
        public float get_randDelayTime(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).randDelayTime; }
        public float get_damageMotionDelayTime(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).damageMotionDelayTime; }
        public int get_loopFlag(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).loopFlag; }
        public int get_stopSE(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).stopSE; }
        public int get_cache(int arrayindex) { return ((EFFECTFILE)_table[arrayindex]).cache; }
    }
}
