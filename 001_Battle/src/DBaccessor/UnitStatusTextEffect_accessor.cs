/*
 * Turns a byte buffer into a list of UNITSTATUSTEXTEFFECT records and exposes them by index.
 * attach checks the header first, then reads fixed-size records from the table data offset into
 * _table. The indexer and the get_ methods all read that list, so attach must run first; the
 * parameterless constructor does not call it.
 */
using System;
using System.Collections;
using System.IO;
using DBaccessor;

namespace DBaccessor
{
    public class UnitStatusTextEffect_accessor : AccessorBase
    {
        public UnitStatusTextEffect_accessor() {}
        public UnitStatusTextEffect_accessor(byte[] data) : base()
        {
            attach(data);
        }

        public override int attach(byte[] a)
        {
            int result = _attach_header(a, "UnitStatusTextEffect_accessor", 16);
            // A negative header result stops parsing before _table is replaced, and is passed back
            // to the caller.
            if (result < 0)
            {
                return result;
            }

            MemoryStream stream = new MemoryStream(a);

            int offset = GetTableDataOffset();
            int recordSize = GetTableSize();

            _table = new ArrayList();

            for (int i = 0; i < GetSize(); ++i)
            {
                UNITSTATUSTEXTEFFECT v;
                v = new UNITSTATUSTEXTEFFECT();
                // Seeking each time makes record i start at the data offset plus i times
                // recordSize, however many bytes AttachData reads; for example, record 2 starts at
                // offset + 2 * recordSize.
                stream.Seek(offset, SeekOrigin.Begin);
                v.AttachData(stream, this);

                _table.Add(v);
                offset += recordSize;
            }

            return 0;
        }

        public UNITSTATUSTEXTEFFECT this[int recordno]
        {
            get
            {
                // An out-of-range index is logged and yields the type's default value instead of
                // throwing; the get_ methods below have no such guard.
                try
                {
                    return (UNITSTATUSTEXTEFFECT)_table[recordno];
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    return default(UNITSTATUSTEXTEFFECT); }
            }

            set { _table[recordno] = value; }
        }

        public string get_fontEffectSpriteName(int index)
        {
            UNITSTATUSTEXTEFFECT record = (UNITSTATUSTEXTEFFECT)_table[index];
            return GetStringUTF16(record.fontEffectSpriteName);
        }

        public string get_fettleIconSpriteName(int index)
        {
            UNITSTATUSTEXTEFFECT record = (UNITSTATUSTEXTEFFECT)_table[index];
            return GetStringUTF16(record.fettleIconSpriteName);
        }

        public float get_toggleTimer(int index)
        {
            return ((UNITSTATUSTEXTEFFECT)_table[index]).toggleTimer;
        }

        public int get_dispOrder(int index)
        {
            return ((UNITSTATUSTEXTEFFECT)_table[index]).dispOrder;
        }
    }
}
