/*
 * Loads the skill-type table from a byte array into SKILLTYPE records in the same way as the
 * skill-parameter accessor, and exposes each record and its two integer fields.
 */
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using LZ4s;
using System;

namespace DBaccessor
{
    public class SkillType_accessor : AccessorBase
    {
        public SkillType_accessor()
        {
            return;
        }
        /// <summary>
        /// The result of attach is not checked, so a failed header leaves no new records behind.
        /// </summary>
        public SkillType_accessor(byte[] data)
        {
            attach(data);
        }
 
        public override int attach(byte[] data)
        {
            // A negative result returns early and leaves _table as it was.
            int result = _attach_header(data, "SkillType_accessor", 8);
           
           
            if (result < 0)
            {
                return result;
            }
            MemoryStream stream = new MemoryStream(data);
        
            int offset = GetTableDataOffset();
            int recordSize = GetTableSize();
           
          
            _table= new ArrayList();
            for (int i = 0; i < (uint)GetSize(); i++)
            {
            SKILLTYPE record ;
            record = new SKILLTYPE();
           
                stream.Seek(offset, (SeekOrigin) 0);
                record.AttachData(stream, this);
                _table.Add(record);
                
                // Each record starts one record size after the previous one, measured from the
                // table data offset.
                offset= offset + recordSize;
            }
            return 0;
        }

        [IndexerName("Item")]
        public SKILLTYPE this[int recordno]
        {
            get
            {
                // Lookup errors are printed and a default SKILLTYPE is returned in place of the
                // record.
                try
                {
                    return (SKILLTYPE)_table[recordno];
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    var emptyRecord = default(SKILLTYPE);
                    return emptyRecord;
                }

            }
        }

        /// <summary>
        /// Unlike the indexer, the getters do not catch errors, so a bad record number throws to
        /// the caller.
        /// </summary>
        public int get_isCure(int recordno)
        {
            SKILLTYPE record = (SKILLTYPE)_table[recordno];
            return record.isCure;
        }

        public int get_limitCount(int recordno)
        {
            SKILLTYPE record = (SKILLTYPE)_table[recordno];
            return record.limitCount;
        }
    }
}
