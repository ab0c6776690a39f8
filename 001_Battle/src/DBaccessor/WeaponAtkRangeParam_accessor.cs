  /*
   * Loads a binary table of weapon attack range records and serves them by record number. attach
   * first checks the header through the base class, then reads GetSize() records from fixed-size
   * slots that start at GetTableDataOffset() and are GetTableSize() bytes apart. Each record reads
   * its own fields from the shared stream, given this accessor. The indexer and the typed getters
   * read the list that attach built.
   */
  namespace DBaccessor
  {
      public class WeaponAtkRangeParam_accessor : AccessorBase
      {
          public WeaponAtkRangeParam_accessor()
          {
          }

          /// <summary>
          /// Parses the buffer at once, but the result code from attach is not passed back to the
          /// caller.
          /// </summary>
          public WeaponAtkRangeParam_accessor(byte[] data)
          {
              attach(data);
          }

          public override int attach(byte[] data)
          {
              // A negative header result stops parsing before _table is replaced.
              int ret = _attach_header(data, "WeaponAtkRangeParam_accessor", 512);
              if (ret < 0)
                  return ret;

              System.IO.MemoryStream ms = new System.IO.MemoryStream(data);
              int posTableData = GetTableDataOffset();
              int szTable = GetTableSize();
              _table = new System.Collections.ArrayList();
              for (int ix = 0; ix < GetSize(); ix++)
              {
                  WEAPONATKRANGEPARAM tableData = new WEAPONATKRANGEPARAM();

                  // Seeking before each record starts every read at its own slot, however many
                  // bytes AttachData consumes; with offset 100 and size 24, records start at 100,
                  // 124 and 148.
                  ms.Seek(posTableData, System.IO.SeekOrigin.Begin);
                  tableData.AttachData(ms, this);
                  _table.Add(tableData);

                  posTableData += szTable;
              }

              return 0;
          }

          public WEAPONATKRANGEPARAM this[int recordno]
          {
              get
              {
                  try
                  {
                      // A bad record number or a failed cast is written to the console, and the
                      // type's default value is returned.
                      return (WEAPONATKRANGEPARAM)_table[recordno];
                  }
                  catch (System.Exception e)
                  {
                      System.Console.WriteLine(e);
                  }
                  return default(WEAPONATKRANGEPARAM);
              }
          }

          /// <summary>
          /// These getters catch nothing, so an out-of-range recordno or index throws to the
          /// caller.
          /// </summary>
          public int get_normalRange0xValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).normalRange0xValue[index];
          }
          public int get_normalRangeCheckValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).normalRangeCheckValue[index];
          }
          public int get_slot1Range0xValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).slot1Range0xValue[index];
          }
          public int get_slot1RangeCheckValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).slot1RangeCheckValue[index];
          }
          public int get_slot2Range0xValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).slot2Range0xValue[index];
          }
          public int get_slot2RangeCheckValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).slot2RangeCheckValue[index];
          }
          public int get_slot3Range0xValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).slot3Range0xValue[index];
          }
          public int get_slot3RangeCheckValue(int recordno, int index)
          {
              return ((WEAPONATKRANGEPARAM)_table[recordno]).slot3RangeCheckValue[index];
          }
      }
  }
