/*
 * Loads a binary quest-parameter table into a list of QUESTPARAM records and exposes each field by
 * record index. attach checks the header through the base class, then steps through fixed-size
 * rows from the table data offset, and each record reads its own fields from the shared stream.
 * Text getters pass the stored field to the base class's GetStringUTF16.
 */
using System;
using System.Collections;
using System.IO;

namespace DBaccessor
{
  public class QuestParam_accessor : DBaccessor.AccessorBase
  {
    public QuestParam_accessor()
    : base() {
    }

    public QuestParam_accessor(byte[] data)
    : base() {
      attach(data);
    }

    public override int attach(byte[] data)
    {
      // A negative header result is returned unchanged, and _table is not touched.
      int p=_attach_header(data,"QuestParam_accessor",0x50);
      if (p<0) return p;

      MemoryStream ms=new MemoryStream(data);

      int offset  = GetTableDataOffset();
      int tsize  = GetTableSize();

      // A new list replaces any earlier one, so attaching again discards the previous records.
      _table=new ArrayList();
      QUESTPARAM zaib;
      for (int i=0;i<(long)GetSize();i++) {
        zaib=new QUESTPARAM();
	// The stream is moved to each row's start before it is read, so a record that reads more or
	// fewer than tsize bytes cannot shift the next row. For example, offset 100 and tsize 40 place
	// rows at 100, 140 and 180.
	ms.Seek(offset,SeekOrigin.Begin);
	zaib.AttachData(ms,this);
	_table.Add(zaib);
	offset+=tsize;
      }

      return 0;
    }

    [System.Runtime.CompilerServices.IndexerName("Record")]
    public QUESTPARAM  this[int recordno] {
      get {
        // For an out-of-range index, the exception is printed and an empty QUESTPARAM is returned
        // instead of throwing.
        try {
	  return (QUESTPARAM)_table[recordno];
	} catch (Exception e) {
          Console.WriteLine(e);
	  return new QUESTPARAM();
	}
      }
    }
    /// <summary>
    /// Unlike the indexer, these getters do not catch bad indices.
    /// </summary>
    public int get_pid(int i) { return ((QUESTPARAM)_table[i]).pid; }
    public int get_termType(int i) { return ((QUESTPARAM)_table[i]).termType; }
    public int get_premiseQuestLabel(int i) { return ((QUESTPARAM)_table[i]).premiseQuestLabel; }
    public int get_questTypeLabel(int i) { return ((QUESTPARAM)_table[i]).questTypeLabel; }
    public int get_invisibleFlag(int i) { return ((QUESTPARAM)_table[i]).invisibleFlag; }
    public int get_goalAmount(int i) { return ((QUESTPARAM)_table[i]).goalAmount; }
    public string get_categoryMessage(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.categoryMessage); }
    public string get_missionMessage(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.missionMessage); }
    public int get_presentSetID(int i) { return ((QUESTPARAM)_table[i]).presentSetID; }
    public string get_receiptMessage(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.receiptMessage); }
    public string get_presentMessage(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.presentMessage); }
    public string get_descriptionMessage(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.descriptionMessage); }
    public int get_sortIndex(int i) { return ((QUESTPARAM)_table[i]).sortIndex; }
    public int get_showIconUnitId(int i) { return ((QUESTPARAM)_table[i]).showIconUnitId; }
    public int get_showIconItemId(int i) { return ((QUESTPARAM)_table[i]).showIconItemId; }
    public string get_start_date(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.start_date); }
    public string get_end_date(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.end_date); }
    public string get_actionButtonText(int i) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.actionButtonText); }
    /// <summary>
    /// j indexes the record's phrase array and is not range-checked here.
    /// </summary>
    public string get_phrasessMessageArray(int i, int j) { QUESTPARAM d=(QUESTPARAM)_table[i]; return GetStringUTF16(d.phrasessMessageArray[j]); }
  }
}
