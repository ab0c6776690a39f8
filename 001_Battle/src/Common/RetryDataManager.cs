/*
 * Saves, loads and clears a JSON snapshot that lets a mission be resumed at its prologue, battle,
 * epilogue or result phase. It is kept as a single static instance that CreateInstance builds and
 * Awake registers, and Awake loads any saved data right away. The Export methods build a JSON
 * string with ConvertJsonString, write it to PlayerPrefs or to a file depending on m_savemode, and
 * re-parse it into m_JsonData. Every getter reads m_JsonData, so the getters reflect the most
 * recent save or load. The static RemoveData and ImportShowData work on the stored data directly,
 * without an instance.
 */
namespace Common {
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using LitJson;
    using Battle;
    using Debug = global::Debug;

    /// <summary>
    /// リトライ用のセーブデータを管理するクラス
    /// </summary>
    public class RetryDataManager : MonoBehaviour {
        /// <summary>
        /// Also used as the GameObject name that CreateInstance searches for and creates, so
        /// renaming it changes which existing object is reused.
        /// </summary>
        private const string LOG_HEADER = "RetryDataManager";
        /// <summary>
        /// Starts with a slash because m_Path appends it directly to Application.persistentDataPath
        /// with no separator.
        /// </summary>
        private const string FILENAME = "/retry.json";
        /// <summary>
        /// An empty string under this key is treated the same as no saved data by PlayerPrefsLoad
        /// and ImportShowData.
        /// </summary>
        private const string PREF_KEY = "RetryData";

        /// <summary>
        /// Masking a phase id with 240 keeps bits 4 to 7 only, so sub-phase ids reduce to their
        /// group: 35 &amp; 240 = 32 (PHASE_BATTLE), and 64 &amp; 240 = 64 (PHASE_RESULT).
        /// </summary>
        private const int PHASE_ID_MASK = 240;
        private const int PHASE_PROLOGUE = 16;
        private const int PHASE_BATTLE = 32;
        private const int PHASE_EPILOGUE = 48;
        private const int PHASE_RESULT = 64;
        /// <summary>
        /// Fallback initial battle phase: GetInitialPhaseId returns it for 33 and any unlisted id,
        /// and GetInitialBattlePhase uses it as the default.
        /// </summary>
        private const int DEFAULT_INITIAL_PHASE = 256;

        /// <summary>
        /// Top-level keys, written by ConvertJsonString and read by the Get methods, so a key
        /// renamed here makes older saved data read as defaults.
        /// </summary>
        private struct SYSTEM_JSON_KEY {
            public const string MISSION_ID        = "MISSION_ID";
            public const string PHASE_ID          = "PHASE_ID";
            public const string RESULT_ID         = "RESULT_ID";
            public const string CONTINUE_KEY      = "CONTINUE_KEY";
            public const string PROLOGE_DATA      = "PROLOGE_DATA";
            public const string BATTLE_DATA       = "BATTLE_DATA";
        }
        /// <summary>
        /// Keys inside the PROLOGE_DATA object, written by ConvertPrologeData and read by
        /// GetSupportRegisterId and GetSupportUnitData.
        /// </summary>
        private struct PROLOGE_JSON_KEY {
            public const string SUPPORT_REGISTER_ID = "SUPPORT_REGISTER_ID";
            public const string SUPPORT_UNIT_DATA   = "SUPPORT_UNIT_DATA";
        }
        /// <summary>
        /// Keys inside the BATTLE_DATA object; each *_KEYS entry holds an ordered list of names,
        /// and the matching *_ARRAY entry maps each of those names to one object's data.
        /// </summary>
        private struct BATTLE_JSON_KEY {
            public const string INITIAL_PHASE        = "INITIAL_PHASE_INDEX";
            public const string WAVE_NO              = "WAVE_NO";
            public const string RANDOM_SEED          = "RANDOM_SEED";
            public const string RANDOM_COUNT         = "RANDOM_COUNT";
            public const string TURN_COUNT           = "TURN_COUNT";
            public const string ACQUIRE_UNITS        = "ACQUIRE_UNITS";
            public const string ACQUIRE_MEDALS       = "ACQUIRE_MEDALS";
            public const string ACQUIRE_MONEY        = "ACQUIRE_MONEY";
            public const string ACQUIRE_ELIXIR        = "ACQUIRE_ELIXIR";
            public const string REGISTER_UNIT_DATA   = "REGISTER_UNIT_DATA";
            public const string OBJECT_DATA_KEYS     = "OBJECT_DATA_KEYS";
            public const string OBJECT_DATA_ARRAY    = "OBJECT_DATA_ARRAY";
            public const string TRAP_DATA_KEYS       = "TRAP_DATA_KEYS";
            public const string TRAP_DATA_ARRAY      = "TRAP_DATA_ARRAY";
            public const string STAGE_INFLUENCE_DATA_KEYS = "STAGE_INFLUENCE_DATA_KEYS";
            public const string STAGE_INFLUENCE_DATA_ARRAY= "STAGE_INFLUENCE_DATA_ARRAY";
            public const string ACHIEVEMENT_DATA     = "ACHIEVEMENT_DATA";
            public const string KILLING_UNIT_DATA_ARRAY = "KILLING_UNIT_DATA_ARRAY";
        }
        [System.Serializable]
        private enum SaveMode {
            PLAYER_PREFS,       // PlayerPrefsに保存
            FILE_STREAM,        // FileStreanに保存
        }

        /// <summary>
        /// Set by the first Awake and cleared by OnDisable of that same component.
        /// </summary>
        private static RetryDataManager m_instance;
        [SerializeField] private SaveMode m_savemode;

        /// <summary>
        /// Parsed copy of the last data saved or loaded; null means there is no retry data, which
        /// IsRegisteredRetryData reports.
        /// </summary>
        private JsonData m_JsonData;
        /// <summary>
        /// When false, ExportJsonData and ImportJsonData return without doing anything;
        /// ResetJsonData does not check it.
        /// </summary>
        [SerializeField] private bool m_retryflag = true;


        private static string m_Path {
            get {
                return Application.persistentDataPath + FILENAME;
            }
        }

        public static RetryDataManager Instance {
            get {
                return m_instance;
            }
        }

        /// <summary>
        /// Shared signature of FileLoad and PlayerPrefsLoad, so ImportJsonData can choose one by
        /// save mode and call it the same way.
        /// </summary>
        private delegate bool LoadMethod();

        /// <summary>
        /// インスタンスを生成
        /// 基本的に起動直後に行う
        /// </summary>
        /// <param name="parent_object"> 親になるオブジェクト </param>
        /// <returns> 自身のクラス </returns>
        public static RetryDataManager CreateInstance(GameObject parent_object = null) {
            // 既に生成済みならそれを返す
            if (m_instance != null) { return m_instance; }

            // A GameObject found by name is reused as it is: it is neither re-parented nor marked
            // DontDestroyOnLoad here.
            GameObject instanceObj = GameObject.Find( LOG_HEADER );

            if (instanceObj == null) {
                instanceObj = new GameObject(LOG_HEADER);
                if (parent_object != null) {
                    instanceObj.transform.parent = parent_object.transform;
                }
                // Keeps a newly created holder across scene loads, so the retry data outlives the
                // battle scene.
                DontDestroyOnLoad(instanceObj);
            }

            // GetComponent<RetryDataManager> also matches a CommonRetryDataManager, since that
            // class derives from this one.
            RetryDataManager component = instanceObj.GetComponent<RetryDataManager>();

            if (component == null) {
                // The new GameObject is active, so Unity runs Awake inside AddComponent:
                // m_instance is set and saved data is imported before this returns.
                component = instanceObj.AddComponent<RetryDataManager>();
            }
            
            return component;
        }

        /// <summary>
        /// The same object the getters read; it is replaced, not edited, on each save, load or
        /// reset.
        /// </summary>
        public JsonData RetryJsonData {
            get {
                return m_JsonData;
            }
        }

        /// <summary>
        /// Changing the flag affects only later exports and imports; data already held in
        /// m_JsonData stays.
        /// </summary>
        public bool RetryFlag {
            get {
                return m_retryflag;
            }
            set {
                m_retryflag = value;
            }
        }
        
        /// <summary>
        /// Callback when the script instance is being loaded.
        /// </summary>
        private void Awake() {
            //----------//
            // 初期設定 //
            //----------//
            
            if (m_instance != null) { // もし、既にインスタンスがある場合はこのクラスのインスタンスを削除する。
                // Destroy(this) removes only this extra component, not the GameObject it sits on.
                Destroy(this);
                return;
            }

            m_instance = this;
            // Loading here means IsRegisteredRetryData and the getters work as soon as
            // CreateInstance returns.
            ImportJsonData();
        }

        /// <summary>
        /// Callback when the behaviour becomes disabled.
        /// </summary>
        private void OnDisable() {
            // Clearing the reference lets a later CreateInstance or Awake register a new instance
            // instead of destroying it as a duplicate.
            if (m_instance == this) { m_instance = null; }
        }

        /// <summary>
        /// PlayerPrefsにリトライデータを上書き保存
        /// </summary>
        /// <param name="data"> リトライデータ文字列 </param>
        private void PlayerPrefsSave( string data ) {
            // PlayerPrefs.Save writes to disk at once, so the data survives the app being killed
            // before a normal quit.
            PlayerPrefs.SetString( PREF_KEY, data);
            PlayerPrefs.Save();
            // Re-parsing the string just stored keeps m_JsonData identical to what a later load
            // would return.
            m_JsonData = JsonMapper.ToObject( data );
        }

        /// <summary>
        /// PlayerPrefsからリトライデータを読み込み、パースしてJsonDataにして返す
        /// </summary>
        /// <returns> JsonData型のリトライデータ </returns>
        private bool PlayerPrefsLoad() {
            // A missing key yields string.Empty, which takes the no-data path below.
            string data = PlayerPrefs.GetString(PREF_KEY, string.Empty);

            if (data != string.Empty) {
                try {
                    m_JsonData = JsonMapper.ToObject( data );   // 自分の持ってるデータを更新
                }
                catch (JsonException) {
                    // Unparseable data is wiped so the next load does not fail on it again;
                    // PlayerPrefsReset also nulls m_JsonData.
                    PlayerPrefsReset();
                    m_JsonData = null;
                    return false;
                }

                return true;
            }

            // No stored string: report false with m_JsonData null, so IsRegisteredRetryData is
            // false.
            m_JsonData = null;

            return false;
        }

        /// <summary>
        /// PlayerPrefsのリトライデータを削除
        /// </summary>
        private void PlayerPrefsReset() {
            // The key is overwritten with an empty string rather than deleted, which
            // PlayerPrefsLoad and ImportShowData read as no data.
            PlayerPrefs.SetString( PREF_KEY, string.Empty );
            PlayerPrefs.Save();
            m_JsonData = null;
        }

        /// <summary>
        /// Fileにリトライデータを上書きで保存
        /// </summary>
        /// <param name="data"></param>
        private void FileSave( string data ) {
            JsonParser.FileSave( m_Path, data );
            m_JsonData = JsonMapper.ToObject( data );   // 自分の持ってるデータを更新
        }

        /// <summary>
        /// Fileからリトライデータを読み込み、パースしてJsonDataにして返す
        /// </summary>
        /// <returns> JsonData型のリトライデータ </returns>
        private bool FileLoad() {
            // JsonParser.FileLoad fills m_JsonData through the ref argument; on false the file is
            // removed and FileRemove sets m_JsonData back to null.
            if ( !JsonParser.FileLoad( m_Path, ref m_JsonData ) ) {
                FileRemove();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fileにあるリトライデータを削除
        /// </summary>
        private void FileRemove() {
            JsonParser.FileRemove( m_Path );
            m_JsonData = null;
        }
        /// <summary>
        /// JsonファイルにExport(出力)する
        /// </summary>
        /// <param name="data"> バトルにおける情報を詰め込んだセーブバッファ </param>
        private void ExportJsonData( int phase_id, int mission_id, int result_id, int continue_key, DataAccessor data = null )
        {
            if (!m_retryflag) { return; }

            // 実際にセーブするデータを作る
            string data_str = ConvertJsonString( phase_id, mission_id, result_id, continue_key, data);
            // Logs the whole string on every export.
            Debug.Log(string.Format("save data : {0}", data_str));

            // Each SaveMode value has a case, so a save always goes to exactly one store.
            switch (m_savemode) {
                case SaveMode.FILE_STREAM:
                    FileSave( data_str );
                    break;
                
                case SaveMode.PLAYER_PREFS:
                    PlayerPrefsSave( data_str );
                    break;
            }
        }

        /// <summary>
        /// プロローグフェーズの初期情報をJsonデータ出力する
        /// </summary>
        public void ExportJsonDataToProloge( int mission_id ) {
            // Passes no DataAccessor; a prologue phase only builds PROLOGE_DATA, which does not
            // read it.
            ExportJsonData(PHASE_PROLOGUE, mission_id, BattleDataInfo.InitBattleDataInfo.GetResultId(), BattleDataInfo.InitBattleDataInfo.GetContinueKey());
        }

        /// <summary>
        /// バトルフェーズの途中情報をJsonデータを出力する
        /// </summary>
        /// <param name="data"> バトルシステム全体のセーブバッファ(objectListは除く)</param>
        public void ExportJsonDataToBattle( DataAccessor data, int battle_phase_id ) {
            // Only a single battle of a mission that allows it (MissionBattleParam.isCanUseRetry) is kept to resume.
            if (BattleDataInfo.InitBattleDataInfo.battleMode != Battle.Mode.SINGLE || !IsCanUse(data.MissionID)) { return; }
            // 実際にセーブするデータを作る
            ExportJsonData( battle_phase_id, data.MissionID, BattleDataInfo.InitBattleDataInfo.GetResultId(), BattleDataInfo.InitBattleDataInfo.GetContinueKey(), data);
        }

        /// <summary>
        /// 結果画面フェーズの結果情報をJsonデータを出力する
        /// </summary>
        public void ExportJsonDataToResult( int mission_id ) {
            // Phase 64 matches neither the prologue nor the battle branch of ConvertJsonString, so
            // only the four system keys are saved.
            ExportJsonData(PHASE_RESULT, mission_id, BattleDataInfo.InitBattleDataInfo.GetResultId(), BattleDataInfo.InitBattleDataInfo.GetContinueKey());
        }

        /// <summary>
        /// エピローグフェーズの演出と会話の再生状況をJsonデータを出力する
        /// </summary>
        public void ExportJsonDataToEpiloge( int mission_id ) {
            // Phase 48 likewise saves only the system keys, mission, result id and continue key.
            ExportJsonData(PHASE_EPILOGUE, mission_id, BattleDataInfo.InitBattleDataInfo.GetResultId(), BattleDataInfo.InitBattleDataInfo.GetContinueKey());
        }

        /// <summary>
        /// Jsonファイルからデータを読み込む
        /// </summary>
        public void ImportJsonData() {
            if (!m_retryflag) { return; }

            LoadMethod load = null;
            switch (m_savemode) {
                case SaveMode.FILE_STREAM:
                    load = new LoadMethod( FileLoad );
                    break;

                case SaveMode.PLAYER_PREFS:
                    load = new LoadMethod( PlayerPrefsLoad );
                    break;
            }

            if (load != null) {
                // The log runs only on success, because m_JsonData is null after a failed load.
                if( load() ) {
                    Debug.Log( m_JsonData.ToJson() );
                }
            }
        }

        /// <summary>
        /// Json出力したファイル等を削除する
        /// </summary>
        public void ResetJsonData() {
            // Clears only the store of the current mode and nulls m_JsonData; the static
            // RemoveData clears both stores.
            switch (m_savemode) {
                case SaveMode.FILE_STREAM:
                    FileRemove();
                    break;

                case SaveMode.PLAYER_PREFS:
                    PlayerPrefsReset();
                    break;
            }
        }

        /// <summary>
        /// リトライが使用可能なミッションか判定する
        /// </summary>
        public static bool IsCanUse(int mission_id) {
            // Any nonzero value of the isCanUseRetry column for the mission counts as allowed.
            return g_db.MissionBattleParam.get_isCanUseRetry(mission_id) != 0;
        }

        /// <summary>
        /// リトライデータをJsonDataに変換する
        /// </summary>
        /// <param name="data"> バトルにおける情報を詰め込んだセーブバッファ（missionbattledataから取ってくる） </param>
        /// <returns> リトライデータのJsonData </returns>
        public string ConvertJsonString( int phase_id, int mission_id, int result_id, int continue_key, DataAccessor data) {
            JsonData jsondata = new JsonData();

            // システム情報
            JsonParser.SetDataToJsonData(ref jsondata, SYSTEM_JSON_KEY.PHASE_ID, phase_id);
            // The four system keys are written for every phase, so GetMissionId, GetResultId and
            // GetContinueKey work whatever phase was saved.
            JsonParser.SetDataToJsonData(ref jsondata, SYSTEM_JSON_KEY.MISSION_ID, mission_id);
            JsonParser.SetDataToJsonData(ref jsondata, SYSTEM_JSON_KEY.RESULT_ID, result_id);
            JsonParser.SetDataToJsonData(ref jsondata, SYSTEM_JSON_KEY.CONTINUE_KEY, continue_key);

            // Sub-phases are compared after masking, so any id from 16 to 31 adds the prologue
            // data.
            if ((phase_id & PHASE_ID_MASK) == PHASE_PROLOGUE) {
                JsonParser.SetDataToJsonData(ref jsondata, SYSTEM_JSON_KEY.PROLOGE_DATA, ConvertPrologeData());
            }

            // Battle ids from 32 to 47 add BATTLE_DATA; here data must be non-null, since
            // ConvertBattleJsonData reads its fields, e.g. phase 35 yields 32 and builds it with
            // 35.
            if ((phase_id & PHASE_ID_MASK) == PHASE_BATTLE) {
                JsonParser.SetDataToJsonData(ref jsondata, SYSTEM_JSON_KEY.BATTLE_DATA, ConvertBattleJsonData( data, phase_id ));
            }

            return jsondata.ToJson();
        }

        /// <summary>
        /// リトライフェーズに到達したか？
        /// </summary>
        /// <returns></returns>
        public bool IsRegisteredRetryData() {
            // True after a successful load or any save made while the retry flag is on; false
            // after a failed load or a reset.
            return m_JsonData != null;
        }

        /// <summary>
        /// バトルシーン復帰判定
        /// </summary>
        /// <returns></returns>
        public bool IsBattlePhase() {
            // A missing PHASE_ID reads as 0, and 0 & 240 = 0, so data without a phase is never
            // taken as a battle resume.
            return (IsRegisteredRetryData() && (GetRetryPhaseId() & PHASE_ID_MASK) == PHASE_BATTLE);
        }

        /// <summary>
        /// フェーズIDの取得
        /// </summary>
        /// <returns></returns>
        public int GetRetryPhaseId() {
            // This and the three getters below use 0 as the default argument when the key is
            // absent.
            return JsonParser.GetIntFromJsonData( m_JsonData, SYSTEM_JSON_KEY.PHASE_ID, 0);
        }

        /// <summary>
        /// ミッションIDの取得
        /// </summary>
        /// <returns></returns>
        public int GetMissionId() {
            return JsonParser.GetIntFromJsonData( m_JsonData, SYSTEM_JSON_KEY.MISSION_ID, 0);
        }

        /// <summary>
        /// リザルトIDの取得
        /// </summary>
        /// <returns></returns>
        public int GetResultId() {
            return JsonParser.GetIntFromJsonData( m_JsonData, SYSTEM_JSON_KEY.RESULT_ID, 0);
        }

        /// <summary>
        /// コンテニュー回数を獲得させる
        /// </summary>
        /// <returns></returns>
        public int GetContinueKey() {
            return JsonParser.GetIntFromJsonData( m_JsonData, SYSTEM_JSON_KEY.CONTINUE_KEY, 0);
        }

        /// <summary>
        /// プロローグで指定した支援キャラを登録する
        /// </summary>
        public JsonData ConvertPrologeData() {
            JsonData json_data = new JsonData();

            // Takes the register id of the Help post from UnitComposeManager, then asks UserInfo
            // for the support unit stored under that id.
            int register_id = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.GetRegist((int)ComposeMgr.UnitComposeManager.RegistPostType.Help);
            REM_STRUCT_other_user unit_data = TBsingletonMonoBehaviour<UserInfo>.Instance.GetSupportData( register_id );

            JsonParser.SetDataToJsonData(ref json_data, PROLOGE_JSON_KEY.SUPPORT_REGISTER_ID, register_id);
            // The unit is stored as nested JSON, which GetSupportUnitData turns back into a
            // REM_STRUCT_other_user.
            JsonParser.SetDataToJsonData(ref json_data, PROLOGE_JSON_KEY.SUPPORT_UNIT_DATA, unit_data.ExportJsonData());

            return json_data;
        }

        /// <summary>
        /// 支援ユニットの登録番号を獲得する
        /// </summary>
        public int GetSupportRegisterId() {

            // Reads the nested PROLOGE_DATA object first; the register id is not stored at the top
            // level.
            JsonData prologe_data = JsonParser.GetJsonData(m_JsonData, SYSTEM_JSON_KEY.PROLOGE_DATA);

            return JsonParser.GetIntFromJsonData(prologe_data, PROLOGE_JSON_KEY.SUPPORT_REGISTER_ID, 0);
        }

        /// <summary>
        /// 支援ユニットのデータを親クラスに転送するために取得する
        /// </summary>
        public REM_STRUCT_other_user GetSupportUnitData() {

            JsonData prologe_data = JsonParser.GetJsonData(m_JsonData, SYSTEM_JSON_KEY.PROLOGE_DATA);

            // Builds a fresh REM_STRUCT_other_user from the nested object on every call.
            return new REM_STRUCT_other_user(JsonParser.GetJsonData(prologe_data, PROLOGE_JSON_KEY.SUPPORT_UNIT_DATA));
        }

        #region BATTLE JSON GET AND SET

        /// <summary>
        /// Battle.DataAccessorの保存情報をJsonDataに変換する
        /// </summary>
        /// <param name="data">保存バッファ</param>
        /// <param name="battle_phase_id">バトルフェーズID</param>
        /// <returns>バトル情報のJsonData</returns>
        public JsonData ConvertBattleJsonData( DataAccessor data, int battle_phase_id ) {

            // Fields are read from several live singletons as well as from data, so this must run
            // while the battle UI, unit data manager and StageInfluenceManager exist.
            JsonData BattleJsonData = new JsonData();

            // 初期フェーズをバトルフェーズにする
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.INITIAL_PHASE, GetInitialPhaseId(battle_phase_id));

            // WaveNo
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.WAVE_NO, data.WaveNumber);

            // TotalTurn
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.TURN_COUNT, data.totalTurnCount);

            // RandomSeed
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.RANDOM_SEED, BattleDataInfo.InitBattleDataInfo.GetInitRandamSeed() );

            // RandomCount
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.RANDOM_COUNT, data.systemInfomation.RandomNumberGenerator.GetCount());

            // ACQUIRE_UNITS
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.ACQUIRE_UNITS, UIMgr.BattleUIManager.Instance.GetWaveInfoUnit());

            // ACQUIRE_MEDALS
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.ACQUIRE_MEDALS, UIMgr.BattleUIManager.Instance.GetWaveInfoEvolution());

            // ACQUIRE_MONEY
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.ACQUIRE_MONEY, UIMgr.BattleUIManager.Instance.GetWaveInfoGold());

            // ACQUIRE_ELIXIR
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.ACQUIRE_ELIXIR, UIMgr.BattleUIManager.Instance.GetWaveInfoElixir());

            // REGISTER_UNIT_DATA
            JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.REGISTER_UNIT_DATA, SystemInfomation.Instance.unitDataManager.ExportJsonData() );


            // Names go into an ordered key list, and data into an object keyed by those names, so
            // GetObjectListDataArray can restore the objects in list order.
            JsonData object_data_key_array = new JsonData();
            JsonData object_data_array = new JsonData();

            // GameObjectList
            ObjectBase[] objects = data.objectList.GetObjects();
            if (objects.Length > 0) {
                for (int i = 0; i < objects.Length; ++i) {

                    ObjectBase obj = objects[i];

                    if (obj != null) {
                        // The GameObject name is the key; if two objects share a name, the name is
                        // listed twice, and on reading both entries look up the same key.
                        string obj_name = obj.name;
                        object_data_key_array.Add(obj_name);

                        JsonParser.SetDataToJsonData(ref object_data_array, obj_name, obj.ExportJsonData());
                    }
                }

                // The pair is written only when at least one non-null object was found, and the
                // readers return an empty array when the pair is absent.
                if (object_data_key_array.Count > 0) {
                    JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.OBJECT_DATA_KEYS, object_data_key_array);
                    JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.OBJECT_DATA_ARRAY, object_data_array);
                }
            }

            // TrapList
            ObjectBase[] trap_objects = data.trapManager.GetInstalledTrapObjects();
            // Traps use the same key-list and keyed-object layout, read back by
            // GetRegisterdTrapDataArray.
            if (trap_objects.Length > 0) {

                JsonData trap_data_key_array = new JsonData();
                JsonData trap_data_array = new JsonData();

                for (int i = 0; i < trap_objects.Length; ++i) {

                    ObjectBase obj = trap_objects[i];

                    if (obj != null) {
                        string obj_name = obj.name;
                        trap_data_key_array.Add(obj_name);

                        JsonParser.SetDataToJsonData(ref trap_data_array, obj_name, obj.ExportJsonData());
                    }
                }

                if (trap_data_key_array.Count > 0) {
                    JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.TRAP_DATA_KEYS, trap_data_key_array);
                    JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.TRAP_DATA_ARRAY, trap_data_array);
                }
            }

            // StageInfluenceObjectList
            if (TBsingletonMonoBehaviour<StageInfluenceManager>.Instance.IsExistObject()) {
                // Stage influence objects are not keyed by GameObject name but given generated
                // names.
                JsonData stageinfluence_data_key_array = new JsonData();
                JsonData stageinfluence_data_array = new JsonData();

                int cnt = 0;
                foreach (var obstackfield in TBsingletonMonoBehaviour<StageInfluenceManager>.Instance.GetStageInfluenceObjectList()) {

                    if (obstackfield != null) {
                        // cnt grows only for non-null entries, so the names run Influence0,
                        // Influence1 and so on without gaps even when nulls are skipped.
                        string obj_name = "Influence" + cnt.ToString();
                        stageinfluence_data_key_array.Add(obj_name);

                        JsonParser.SetDataToJsonData(ref stageinfluence_data_array, obj_name, obstackfield.ExportJsonData());

                        cnt++;
                    }
                }

                if (stageinfluence_data_key_array.Count > 0) {
                    JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.STAGE_INFLUENCE_DATA_KEYS, stageinfluence_data_key_array);
                    JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.STAGE_INFLUENCE_DATA_ARRAY, stageinfluence_data_array);
                }
            }

            // Achievements
            if (data.CurrentAchievementManager != null) {
                // Omitted when there is no achievement manager, in which case GetAchievements has
                // nothing to return.
                JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.ACHIEVEMENT_DATA, data.CurrentAchievementManager.ConvertJsonData());
            }

            // KILLING_UNIT_DATA_ARRAY
            JsonData killenemydata = TBsingletonMonoBehaviour<UserInfo>.Instance.ExportKillingList();

            // The kill list is stored only when UserInfo returns one; SetupKillEnemyList feeds it
            // back on resume.
            if (killenemydata != null) {
                JsonParser.SetDataToJsonData(ref BattleJsonData, BATTLE_JSON_KEY.KILLING_UNIT_DATA_ARRAY, killenemydata);
            }

            return BattleJsonData;
        }

        /// <summary>
        /// リトライデータからフェーズのキーを取得する
        /// </summary>
        /// <param name="battle_phase_id"> 現在のフェーズ </param>
        /// <returns> 保存する戦闘開始フェーズ </returns>
        private int GetInitialPhaseId( int battle_phase_id ) {
            // Fixed lookup from the battle phase being saved to the phase the battle resumes at:
            // e.g. 35 gives 773, and both 34 and 36 give 768.
            switch (battle_phase_id) {
                case 33:
                    return DEFAULT_INITIAL_PHASE;
                case 34:
                case 36:
                    return 768;
                case 35:
                    return 773;
                case 37:
                    return 257;
                case 38:
                    return 258;
                case 39:
                    return 259;
            }
            // Any id not listed, and 33, resumes at DEFAULT_INITIAL_PHASE.
            return DEFAULT_INITIAL_PHASE;
        }

        /// <summary>
        /// リトライデータからバトル情報を取得する
        /// </summary>
        /// <returns> バトル情報のJsonData </returns>
        private JsonData GetBattleJsonData() {
            // Every battle getter below goes through this nested lookup, so none of them works
            // without BATTLE_DATA in the saved data.
            return JsonParser.GetJsonData( m_JsonData, SYSTEM_JSON_KEY.BATTLE_DATA );
        }

        /// <summary>
        /// 保存したウェーブ番号を取得する
        /// </summary>
        /// <returns> ウェーブ番号 </returns>
        public int GetBattleWaveNo() {
            // The default argument is 1 here, unlike the other counters, which use 0.
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.WAVE_NO, 1);
        }

        /// <summary>
        /// 保存したターン数を取得する
        /// </summary>
        /// <returns> トータルターン数 </returns>
        public int GetBattleTotalTurnCount() {
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.TURN_COUNT, 0);
        }

        /// <summary>
        /// 保存した乱数のシードを取得する
        /// </summary>
        /// <returns> 乱数のシード </returns>
        public int GetBattleRandomSeed() {
            // The seed uses -1 as its default argument, not 0.
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.RANDOM_SEED, -1);
        }

        /// <summary>
        /// 保存した乱数の呼び出し回数を取得する
        /// </summary>
        /// <returns> 乱数の呼び出し回数 </returns>
        public int GetBattleRandomCount() {
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.RANDOM_COUNT, 0);
        }

        /// <summary>
        /// 獲得させていたユニット数を取得する
        /// </summary>
        /// <returns> 獲得ユニット数 </returns>
        public int GetBattleAcquireUnits() {
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.ACQUIRE_UNITS, 0);
        }

        /// <summary>
        /// 獲得させていたメダル数を取得する
        /// </summary>
        /// <returns> 獲得メダル数 </returns>
        public int GetBattleAcquireMedals() {
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.ACQUIRE_MEDALS, 0);
        }

        /// <summary>
        /// 獲得させていたお金の数を取得する
        /// </summary>
        /// <returns> 獲得ゴールド数 </returns>
        public int GetBattleAcquireMoney() {
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.ACQUIRE_MONEY, 0);
        }

        /// <summary>
        /// 獲得させていたエリクサー数を取得する
        /// </summary>
        /// <returns> 獲得エリクサー数 </returns>
        public int GetBattleAcquireElixir() {
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.ACQUIRE_ELIXIR, 0);
        }

        /// <summary>
        /// 保存したユニットセットのユニットデータ情報を取得する
        /// </summary>
        /// <returns> 登録ユニットデータのJsonData </returns>
        public JsonData GetRegisteredUnitData() {
            return JsonParser.GetJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.REGISTER_UNIT_DATA );
        }

        /// <summary>
        /// コールするべきフェーズを取得
        /// </summary>
        /// <returns></returns>
        public int GetInitialBattlePhase() {
            // Uses DEFAULT_INITIAL_PHASE as the default argument when no initial phase was stored.
            return JsonParser.GetIntFromJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.INITIAL_PHASE, DEFAULT_INITIAL_PHASE);
        }

        /// <summary>
        /// gameObjectListのExportArrayを取得する(中身をRETRY_BATTLE_OBJECTで包んでから使う)
        /// </summary>
        /// <returns></returns>
        public RETRY_BATTLE_OBJECT.EXPORT_DATA[] GetObjectListDataArray() {
            List<RETRY_BATTLE_OBJECT.EXPORT_DATA> obj_list = new List<RETRY_BATTLE_OBJECT.EXPORT_DATA>();

            JsonData battle_data_obj = GetBattleJsonData();
            if (battle_data_obj != null) {
                JsonData key_list = JsonParser.GetJsonData( battle_data_obj, BATTLE_JSON_KEY.OBJECT_DATA_KEYS);
                JsonData array_list = JsonParser.GetJsonData( battle_data_obj, BATTLE_JSON_KEY.OBJECT_DATA_ARRAY);

                // If either the key list or the keyed object is absent, the result is an empty
                // array rather than null.
                if (key_list == null || array_list == null) { return obj_list.ToArray(); }

                for (int i = 0; i < key_list.Count; ++i) {
                    // Reads each name with an empty-string default; the trap and influence readers
                    // below cast the element to string instead.
                    string key = JsonParser.GetStringFromJsonData( key_list, i, string.Empty);

                    // Names listed with no matching entry are skipped, so the result can be
                    // shorter than the key list.
                    JsonData obj_data = JsonParser.GetJsonData( array_list, key );
                    if (obj_data != null) {
                        RETRY_BATTLE_OBJECT.EXPORT_DATA add_data = new RETRY_BATTLE_OBJECT.EXPORT_DATA( obj_data );
                        obj_list.Add( add_data );
                    }
                }
            }

            return obj_list.ToArray();
        }

        /// <summary>
        /// trap.gameObjectListのExportArrayを取得する(中身をRETRY_BATTLE_OBJECTで包んでから使う)
        /// </summary>
        /// <returns></returns>
        public ObjectBase.DATA[] GetRegisterdTrapDataArray() {
            List<ObjectBase.DATA> datas = new List<ObjectBase.DATA>();

            JsonData battle_data_obj = GetBattleJsonData();
            if (battle_data_obj != null) {
                JsonData key_list = JsonParser.GetJsonData( battle_data_obj, BATTLE_JSON_KEY.TRAP_DATA_KEYS);
                JsonData array_list = JsonParser.GetJsonData( battle_data_obj, BATTLE_JSON_KEY.TRAP_DATA_ARRAY);

                // Same empty-array rule as for the object list.
                if (key_list == null || array_list == null) { return datas.ToArray(); }

                for (int i = 0; i < key_list.Count; ++i) {
                    string key = (string)JsonParser.GetJsonData( key_list, i);

                    JsonData data = JsonParser.GetJsonData( array_list, key );
                    if (data != null) {
                        // Each entry is turned into ObjectBase.DATA by ObjectBase.ConvertJsonData,
                        // in key-list order.
                        datas.Add( ObjectBase.ConvertJsonData( data ));
                    }
                }
            }

            return datas.ToArray();
        }


        /// <summary>
        /// stageInfluence.gameObjectListのExportArrayを取得する(中身をRETRY_BATTLE_OBJECTで包んでから使う)
        /// </summary>
        /// <returns></returns>
        public StageInfluenceObject.ObjectData[] GetRegisterdStageInfluenceDataArray() {
            List<StageInfluenceObject.ObjectData> datas = new List<StageInfluenceObject.ObjectData>();

            JsonData battle_data_obj = GetBattleJsonData();
            if (battle_data_obj != null) {
                JsonData key_list = JsonParser.GetJsonData( battle_data_obj, BATTLE_JSON_KEY.STAGE_INFLUENCE_DATA_KEYS);
                JsonData array_list = JsonParser.GetJsonData( battle_data_obj, BATTLE_JSON_KEY.STAGE_INFLUENCE_DATA_ARRAY);

                // Same empty-array rule; the names are the generated Influence0, Influence1 and so
                // on.
                if (key_list == null || array_list == null) { return datas.ToArray(); }

                for (int i = 0; i < key_list.Count; ++i) {
                    string key = (string)JsonParser.GetJsonData( key_list, i);

                    JsonData data = JsonParser.GetJsonData( array_list, key );
                    if (data != null) {
                        datas.Add( StageInfluenceObject.ConvertJsonData( data ));
                    }
                }
            }

            return datas.ToArray();
        }

        /// <summary>
        /// Achievement達成条件を取得
        /// </summary>
        /// <returns></returns>
        public JsonData GetAchievements() {
            return JsonParser.GetJsonData(GetBattleJsonData(), BATTLE_JSON_KEY.ACHIEVEMENT_DATA);
        }

        /// <summary>
        /// 取得している撃退したエネミーIDのリストをセットアップする。
        /// </summary>
        public void SetupKillEnemyList() {

            // Without a stored kill list nothing is added.
            JsonData killenemydata = JsonParser.GetJsonData( GetBattleJsonData(), BATTLE_JSON_KEY.KILLING_UNIT_DATA_ARRAY );
            if (killenemydata != null) {

                // If UserInfo has no instance, the stored ids are skipped rather than queued.
                if (TBsingletonMonoBehaviour<UserInfo>.Instance != null) {

                    int retry_unit_id = 0;
                    for (int index = 0; index < killenemydata.Count; ++index) {
                        // Each element is read as an int with 0 as the default argument, and each
                        // is passed to AddDropUnitData in stored order.
                        retry_unit_id = JsonParser.GetIntFromJsonData(killenemydata, index, 0);
                        TBsingletonMonoBehaviour<UserInfo>.Instance.AddDropUnitData(retry_unit_id);
                    }
                }
            }
        }

        #endregion

		/// <summary>
		/// Static: clears both the PlayerPrefs string and the file, whatever the save mode, and
		/// does not touch the m_JsonData of a live instance.
		/// </summary>
		public static void RemoveData() {
			PlayerPrefs.SetString(PREF_KEY, string.Empty); 
			try{
				File.Delete(m_Path);
			}catch(FileNotFoundException){}
		}

		/// <summary>
		/// Static read for display without an instance; it does not set m_JsonData.
		/// </summary>
		public static JsonData ImportShowData() {
			//──────────────────────────
			// 保存されているリトライデータを読み込む
			//──────────────────────────
			string data = PlayerPrefs.GetString( PREF_KEY, string.Empty );
			// A non-empty PlayerPrefs string wins over the file, and only the file branch below is
			// inside the try.
			if(data != string.Empty) {
				return JsonMapper.ToObject( data );
			}
			try {
				using(StreamReader sr = new StreamReader(m_Path)){
					// Only the first line of the file is parsed, so the JSON has to be written on
					// a single line.
					JsonData tmp = JsonMapper.ToObject(sr.ReadLine());					
					sr.Close();	
					return tmp;
				}
			}catch( FileNotFoundException ) {
				Debug.LogWarning("not found file.");
			}catch( JsonException ex ) {
				Debug.LogWarning(string.Format("RetryData :\n {0}",ex.ToString()));
			}
			// Reached when the file is missing or unparseable.
			return null;
		}

	}
}

/// <summary>
/// Adds no members; CreateInstance's GetComponent&lt;RetryDataManager&gt; would also return an
/// instance of this class.
/// </summary>
internal class CommonRetryDataManager : Common.RetryDataManager {
}
