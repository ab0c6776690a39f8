/*
 * Stores debug unit lists as JSON files: DEBUG builds the file locations, and DebugManager's
 * static helpers save, load and delete them through JsonParser. Saving and removing only touch the
 * copy under persistentDataPath, while the copy under Resources in dataPath is only read.
 */
using Battle;
using Battle.AI;
using Battle.Modules;
using Battle.Network;
using Battle.View;
using Common;
using Common.Menu.Scroll;
using Common.Popup;
using DebutTool;
using DebutTool.GraphicMaker;
using DebutTool.UnitCheckerItem;
using Global;
using LitJson;
using LZ4s;
using ZALVANOClient;
using P31RestKit;
using P31RestKit.Network;
using PvP.Layout;
using UICommon;
using UnityEngine;

namespace PvP
{
    public static class DEBUG
    {
        /// <summary>
        /// Starts with a slash because the Unity base paths it is appended to have no trailing
        /// separator.
        /// </summary>
        private const string debug_file_name = "/pvp_debug_units.json";
        public static string Path 
        {
            get { return Application.persistentDataPath + debug_file_name; }
        }
        public static string DefaultPath
        {
            get { return Application.dataPath + "/Resources/Debug/PvP" + debug_file_name; }
        }
    }
    public class DebugManager : BattleBehaviour
    {
        public static void FileSaveUnit(JsonData data)
        {
            JsonParser.FileSave(DEBUG.Path, data.ToJson());
        }
        /// <summary>
        /// Fills data by reference and returns JsonParser's bool result unchanged.
        /// </summary>
        public static bool FileLoadUnitList(ref JsonData data)
        {
            return JsonParser.FileLoad(DEBUG.Path, ref data);
        }
        public static bool FileLoadDebugUnitList(ref JsonData data)
        {
            return JsonParser.FileLoad(DEBUG.DefaultPath, ref data);
        }
        public static void FileRemoveUnit()
        {
            JsonParser.FileRemove(DEBUG.Path);
        }

        /// <summary>
        /// Deletes the debug unit file together with DataManager's save file and replay save file.
        /// </summary>
        public static void ResetFiles()
        {
            JsonParser.FileRemove(DEBUG.Path);
            JsonParser.FileRemove(DataManager.SaveDataPath);
            JsonParser.FileRemove(DataManager.ReplaySaveDataPath);
        }
    }
}
