using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends three parallel lists, file names, CRC strings and file sizes, so the server can check
/// resource files. Each list is set by its own setter and stored by reference, with no copy.
/// setRequestData logs and returns false if any list is still null, and otherwise joins each list
/// into a comma-separated string.
/// </summary>
public class RQM_DATA_resource_check_crc_resource {
  List<string> check_file_list = null;
  List<string> crc_list = null;
  List<uint> file_size_list = null;
  public RQM_DATA_resource_check_crc_resource() {}

  public void setFileList(List<string> _check_file_list)
  {
    check_file_list = _check_file_list;
  }

  public void setCrcList(List<string> _crc_list)
  {
    crc_list = _crc_list;
  }
  public void setFileSizeList(List<uint> _file_size_list)
  {
    file_size_list = _file_size_list;
  }

  public bool setRequestData(ref WWWClient client)
  {
    // The null checks all come before the first AddData, so a missing list leaves the client
    // without any of the three fields.
    if( check_file_list == null  )  {
      Debug.Log("RQM_DATA_resource_check_crc_resources:check_file_list no set");
      return false;
    }

    if( crc_list == null )  {
      Debug.Log("RQM_DATA_resource_check_crc_resources:crc_list no set");
      return false;
    }

    if( file_size_list == null ) {
      Debug.Log("RQM_DATA_resource_check_crc_resources:file_size_list no set");
      return false;
    }

    // Every entry gets a trailing comma that is kept. For example, files ["a","b"] with sizes
    // [10,20] give "a,b," and "10,20,"; an empty list gives an empty string.
    string file_list_string = string.Empty;
    foreach( var file in check_file_list ) {
      file_list_string += file + ",";
    }
    string crc_list_string = string.Empty;
    foreach( var crc in crc_list ) {
      crc_list_string += crc + ",";
    }
    string size_list_string = string.Empty;
    foreach( var size in file_size_list ) {
      size_list_string += size + ",";
    }
    
    client.AddData("file_list", file_list_string);
    client.AddData("crc_list", crc_list_string);
    client.AddData("size_list", size_list_string);
    
    return true;
  }
}
