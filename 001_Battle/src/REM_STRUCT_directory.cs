/*
 * Holds one directory entry: its id, directory_id, open state and the time it was obtained.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class REM_STRUCT_directory {

    public int id;
    public int directory_id;
    public int get_time;
    public int open_state;

    /// <summary>
    /// Leaves every field at zero for callers that fill it themselves.
    /// </summary>
    public REM_STRUCT_directory()
    {
    }
    public REM_STRUCT_directory(JsonData j)
    {
        Init(j);
    }
    public void Init(JsonData jsonData)
    {
        this.id = (int)jsonData["id"];
        this.directory_id = (int)jsonData["directory_id"];
        this.open_state = (int)jsonData["open_state"];
        // get_time is filled from the key "modified", not from "get_time".
        this.get_time = (int)jsonData["modified"];
    }
}
