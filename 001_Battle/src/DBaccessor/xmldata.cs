/*
 * Three accessor classes each turn a byte array into a list of row objects and return rows by
 * record number. Each attach first has the inherited _attach_header check the data against the
 * class's own name string and a number. It then walks the rows, seeking to each row's offset and
 * letting the row object read its own fields from the stream. The rows go into the inherited
 * _table, which the indexer and the get_ methods read, so attach must succeed before any lookup.
 * The indexer swallows a failed lookup, while the get_ methods let it throw.
 */
namespace DBaccessor {
 public class MotionType_accessor:AccessorBase {
   public MotionType_accessor() {
   }
   /// <summary>
   /// The status code from attach is dropped here, so a caller that needs to know whether the
   /// header check failed should use the empty constructor and call attach itself.
   /// </summary>
   public MotionType_accessor(byte[] data) {
     attach(data); // Call overridden attach.
   }
   public  override int attach(byte[] data) {
     //验证文件格式.
     int r = _attach_header(data,"MotionType_accessor",4);
     // A negative code from the header check is passed straight back, and _table is left as it was
     // before this call.
     if (r < 0) { return r; }
     System.IO.MemoryStream st = new System.IO.MemoryStream(data);

     // 分配装载数据表所需内存.
     int table_data_offset = GetTableDataOffset();
     int table_data_size   = GetTableSize();
     // 一条条读出数据填充内存.
     _table = new System.Collections.ArrayList();
     // GetSize() gives the row count and is read again on every pass; if it is zero the list stays
     // empty and attach still returns 0.
     for (int i = 0; i < GetSize();i++) {
       MOTIONTYPE row_data; row_data = new MOTIONTYPE();
       // Seeking before each row keeps the rows aligned even if AttachData reads more or fewer
       // bytes than GetTableSize().
       st.Seek((int)table_data_offset,System.IO.SeekOrigin.Begin);
       row_data.AttachData(st,this);
       _table.Add(row_data);
       table_data_offset +=  table_data_size;
     }
     return 0;
   }
   /// <summary>
   /// Any failure, such as a record number outside 0 to Count-1, is written to the console and
   /// becomes default(MOTIONTYPE), which is null if MOTIONTYPE is a class, so callers must check
   /// the result.
   /// </summary>
   public  MOTIONTYPE this[int recordno]{
     get{
       try{
         return  (MOTIONTYPE)_table[recordno];
       }
       catch(System.Exception ex) {
         System.Console.WriteLine(ex); // データがありません。
         return default(MOTIONTYPE);
       }
     }
   }
   /// <summary>
   /// Unlike the indexer, this has no catch, so an out-of-range record number throws
   /// ArgumentOutOfRangeException from the ArrayList.
   /// </summary>
   public  System.String get_name(System.Int32 recordno) {
       MOTIONTYPE h = (MOTIONTYPE)_table[recordno];
       // The row's name field is handed to the inherited GetStringUTF16 helper, whose string is
       // returned.
       return GetStringUTF16(h.name);
   }
 }
 public class MyPageMotionPattern_accessor:AccessorBase {
   public MyPageMotionPattern_accessor() {
   }
   public MyPageMotionPattern_accessor(byte[] data) {
     attach(data); // Call overridden attach.
   }
   public  override int attach(byte[] data) {
     // Verify file format.
     int r = _attach_header(data,"MyPageMotionPattern_accessor",4);
     if (r < 0) { return r; }
     System.IO.MemoryStream st = new System.IO.MemoryStream(data);

     // 分配装载数据表所需内存.
     int table_data_offset = GetTableDataOffset();
     int table_data_size   = GetTableSize();
     // 一条条读出数据填充内存.
     _table = new System.Collections.ArrayList();
     for (int i = 0; i < GetSize();i++) {
       MYPAGEMOTIONPATTERN row_data; row_data = new MYPAGEMOTIONPATTERN();
       st.Seek((int)table_data_offset,System.IO.SeekOrigin.Begin);
       row_data.AttachData(st,this);
       _table.Add(row_data);
       table_data_offset +=  table_data_size;
     }
     return 0;
   }
   public  MYPAGEMOTIONPATTERN this[int recordno]{
     get{
       try{
         return  (MYPAGEMOTIONPATTERN)_table[recordno];
       }
       catch(System.Exception ex) {
         System.Console.WriteLine(ex); // データがありません。
         return default(MYPAGEMOTIONPATTERN);
       }
     }
   }
   /// <summary>
   /// The row is read straight from _table with no catch, so a bad record number throws instead of
   /// returning a default.
   /// </summary>
   public  System.Int32 get_stateNo(System.Int32 recordno) {
       MYPAGEMOTIONPATTERN h = (MYPAGEMOTIONPATTERN)_table[recordno];
       return h.stateNo;
   }
 }
 public class MyPageUnitParam_accessor:AccessorBase {
   public MyPageUnitParam_accessor() {
   }
   public MyPageUnitParam_accessor(byte[] data) {
     attach(data); // Call overridden attach.
   }
   public  override int attach(byte[] data) {
     // 验证文件格式.
     int r = _attach_header(data,"MyPageUnitParam_accessor",112);
     if (r < 0) { return r; }
     System.IO.MemoryStream st = new System.IO.MemoryStream(data);

     // 分配装载数据表所需内存.
     int table_data_offset = GetTableDataOffset();
     int table_data_size   = GetTableSize();
     // 一条条读出数据填充内存.
     _table = new System.Collections.ArrayList();
     for (int i = 0; i < GetSize();i++) {
       MYPAGEUNITPARAM row_data; row_data = new MYPAGEUNITPARAM();
       st.Seek((int)table_data_offset,System.IO.SeekOrigin.Begin);
       row_data.AttachData(st,this);
       _table.Add(row_data);
       table_data_offset +=  table_data_size;
     }
     return 0;
   }
   /// <summary>
   /// A failed lookup is logged and yields default(MYPAGEUNITPARAM) instead of throwing, as in the
   /// other indexers.
   /// </summary>
   public  MYPAGEUNITPARAM this[int recordno]{
     get{
       try{
         return  (MYPAGEUNITPARAM)_table[recordno];
       }
       catch(System.Exception ex) {
         System.Console.WriteLine(ex); // データがありません。
         return default(MYPAGEUNITPARAM);
       }
     }
   }
   /// <summary>
   /// Each get_ method below casts the row at recordno and returns one field unchanged; none of
   /// them catches, so an index outside the loaded rows throws.
   /// </summary>
   public  System.Single get_posX(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.posX;
   }
   public  System.Single get_posY(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.posY;
   }
   public  System.Single get_posZ(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.posZ;
   }
   public  System.Single get_scaleX(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.scaleX;
   }
   public  System.Single get_scaleY(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.scaleY;
   }
   public  System.Single get_scaleZ(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.scaleZ;
   }
   public  System.Single get_rotationY(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.rotationY;
   }
   public  System.Single get_totalTime(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.totalTime;
   }
   /// <summary>
   /// The action fields come in ten numbered pairs, an Int32 actionPatternN and a Single
   /// actionTimeN, and each field is read by its own getter.
   /// </summary>
   public  System.Int32 get_actionPattern1(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern1;
   }
   public  System.Single get_actionTime1(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime1;
   }
   public  System.Int32 get_actionPattern2(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern2;
   }
   public  System.Single get_actionTime2(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime2;
   }
   public  System.Int32 get_actionPattern3(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern3;
   }
   public  System.Single get_actionTime3(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime3;
   }
   public  System.Int32 get_actionPattern4(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern4;
   }
   public  System.Single get_actionTime4(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime4;
   }
   public  System.Int32 get_actionPattern5(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern5;
   }
   public  System.Single get_actionTime5(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime5;
   }
   public  System.Int32 get_actionPattern6(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern6;
   }
   public  System.Single get_actionTime6(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime6;
   }
   public  System.Int32 get_actionPattern7(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern7;
   }
   public  System.Single get_actionTime7(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime7;
   }
   public  System.Int32 get_actionPattern8(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern8;
   }
   public  System.Single get_actionTime8(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime8;
   }
   public  System.Int32 get_actionPattern9(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern9;
   }
   public  System.Single get_actionTime9(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime9;
   }
   public  System.Int32 get_actionPattern10(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionPattern10;
   }
   public  System.Single get_actionTime10(System.Int32 recordno) {
       MYPAGEUNITPARAM h = (MYPAGEUNITPARAM)_table[recordno];
       return h.actionTime10;
   }
 }
}
