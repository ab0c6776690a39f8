/*
 * Turns a skill-parameter table held in a byte array into SKILLPARAM records and exposes their
 * fields by record number. attach checks the header through the inherited _attach_header, then
 * reads one record per table row from fixed-size slots into _table. Every getter needs attach to
 * have filled _table first. The indexer catches lookup errors and returns a default record, while
 * the get_ methods let those errors through to the caller.
 */
using System.Runtime.CompilerServices;
using LZ4s;
using System.IO;
using System;
using System.Collections;

namespace DBaccessor
{
    public class SkillParam_accessor : AccessorBase
    {
        public SkillParam_accessor()
        {
            return;
        }
        /// <summary>
        /// The return code of attach is dropped here, so a header that fails to parse leaves the
        /// object without new records and gives no signal to the caller.
        /// </summary>
        public SkillParam_accessor(byte[] data)
        {
            attach(data);
        }
      
        public override int attach(byte[] data)
        {
            // A negative result stops before _table is replaced, so any records from an earlier
            // successful attach stay in place.
            int result= _attach_header(data, "SkillParam_accessor", 148);
          
            if (result < 0)
            {
                return result;
            }
            // The stream wraps the whole buffer, so the offsets from the base class are absolute
            // positions within data.
            MemoryStream stream = new MemoryStream(data);
            
            int offset = GetTableDataOffset();
            int recordSize = GetTableSize();
          
            _table= new ArrayList();
            // Each pass builds a fresh record, so none of the entries in _table share storage with
            // each other.
            for (int i = 0; i < (uint)GetSize(); i++)
            {
            SKILLPARAM  record ;
            record = new SKILLPARAM();
           
                // The seek is from the start of the buffer, so whatever AttachData consumed for
                // the previous record has no effect on where the next one begins.
                stream.Seek(offset, (SeekOrigin) 0);
                record.AttachData(stream, this);
                _table.Add(record);
                
                // Records sit back to back: with a data offset of 32 and a record size of 20,
                // record 0 is read at 32, record 1 at 52 and record 2 at 72.
                offset=offset+ recordSize;
            }
            return 0;
        }

        /// <summary>
        /// Errors such as a record number outside the table are printed to the console and
        /// swallowed, and the default SKILLPARAM is returned.
        /// </summary>
        [IndexerName("Item")]
        public SKILLPARAM this[int recordno]
        {
            get
            { 
                try
                {
                    return (SKILLPARAM)_table[recordno];
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    var emptyRecord = default(SKILLPARAM);
                    return emptyRecord;
                }
            }
        }

        /// <summary>
        /// The record keeps a value that GetStringUTF16 resolves into text, so the string is
        /// decoded on each call.
        /// </summary>
        public string get_skillName(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return GetStringUTF16(record.skillName);
        }

        public string get_exampleText(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return GetStringUTF16(record.exampleText);
        }

        public int get_skillCategory(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.skillCategory;
        }

        public int get_LevelMax(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.levelMax;
        }

        /// <summary>
        /// An index outside the record's turnCount array throws, as in the other array getters that
        /// take an index.
        /// </summary>
        public int get_turnCount(int recordno, int index)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.turnCount[index];
        }

        public int get_initialTurnCount(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.initialTurnCount;
        }

        public int get_attack(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.attack;
        }

        public int get_skillAtkRange(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.skillAtkRange;
        }

        public int get_randomChoiseCount(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.randomChoiseCount;
        }

        public int get_targetCount(int recordno)
        {
            SKILLPARAM record= (SKILLPARAM)_table[recordno];
            return record.targetCount;
        }

        public int get_unitStatusLabels(int recordno, int index)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.unitStatusLabels[index];
        }

        public int get_unitStatusValue(int recordno, int index)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.unitStatusValue[index];
        }

        public int get_unitStatusThreshold(int recordno, int index)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.unitStatusThreshold[index];
        }

        public int get_objectParamLabels(int recordno, int index)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.objectParamLabels[index];
        }

        public int get_objectParamValue(int recordno, int index)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.objectParamValue[index];
        }

        public int get_showTextLabel(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.showTextLabel;
        }

        public int get_summonUnitId(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.summonUnitId;
        }

        public int get_summonUnitLifeValue(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.summonUnitLifeValue;
        }

        public float get_summonUnitAmbientRatio(int recordno)
        {
            SKILLPARAM record = (SKILLPARAM)_table[recordno];
            return record.summonUnitAmbientRatio;
        }
    }
}
