/*
 * Runs a PvP map-editing scene. The static StartScene methods set the mode and temporary map data
 * on the shared DataManager, then switch to the "MapEdit" scene. Start then creates databases and
 * managers one after another, loads the map data, loads 3D and 2D resources in parallel, and
 * builds the objects of the current wave before asking about the tutorial. Edits are split across
 * four managers: the DataManager holds registration state, the ObjectManager holds scene objects,
 * the GridCellManager holds cell occupancy and the UIManager handles icons, dialogs and wave
 * labels. Two flags, _allowPushEscapeKey and _relocated, are cleared while rebuilding, auto
 * placement or saving runs and set again when each finishes, and wave changes are refused while
 * input is locked or rebuild coroutines are recorded.
 */
namespace PvP {
    using Battle;
    using BattleLoad;
    using Common;
    using Common.Menu;
    using Common.Unit;
    using County.Wiz;
    using Cute;
    using MenuCommon;
    using brivovio;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Common.MathUtil;
    using LitJson;



    public partial class MapEditScene : BattleBehaviour {

        /// <summary>
        /// Serialized, but Start overwrites it with the DataManager's mode, so the inspector value
        /// only lasts until loading.
        /// </summary>
        [SerializeField]
        private MapEdit.Mode _mode;

        /// <summary>
        /// Replaced in SetupManagers by the shared DataManager object once that object reports it
        /// is initialized.
        /// </summary>
        [SerializeField]
        private DataManager _dm;
        /// <summary>
        /// Replaced in SetupObject by a freshly created ObjectManager.
        /// </summary>
        [SerializeField]
        private MapEdit.ObjectManager _om;
        /// <summary>
        /// Created in SetupObject; until then this field and gridCellManager are null.
        /// </summary>
        private MapEdit.GridCellManager _gcm;
        /// <summary>
        /// Created in SetupObject; the unitIconController, dialogManager and
        /// confirmUnitInfomationView properties all read through it, so they cannot be used before
        /// it exists.
        /// </summary>
        private MapEdit.UIManager _um;
        /// <summary>
        /// Taken from GetPvPMissionId in Start and used as the key into the PvP mission table that
        /// gives the active unit count of each wave.
        /// </summary>
        [SerializeField]
        private int _mapId;

        /// <summary>
        /// Set by Load3DResources when the battle load manager reports its category finished;
        /// LoadResource waits on this and the UI flag.
        /// </summary>
        private bool _loadedResource;
        /// <summary>
        /// Set by GameUILoadAfterBuild; LoadResource only returns once both resource flags are
        /// true.
        /// </summary>
        private bool _loadedUIResource;
        private MapEdit.TouchManager _touchmng;
        [SerializeField]
        private MapEdit.TouchStatus _touchStatus;

        /// <summary>
        /// Gates Escape handling in Update and, through IsCannotChangeWave, every wave change.
        /// Cleared while objects are rebuilt, auto placed or saved.
        /// </summary>
        private bool _allowPushEscapeKey;
        /// <summary>
        /// Replaced in Start by the DataManager's mission id; it selects the mission table, stage
        /// background, light setting and extra UI entries.
        /// </summary>
        [SerializeField]
        private int _missionId = 61;

        /// <summary>
        /// One entry per UI load-table index, filled by GameUILoad. It stays null on the
        /// editor-debug path and is set back to null once the UI is built.
        /// </summary>
        protected PairHandleLabel[] _uiLoadHandle;
        protected PairHandleLabel[] _cutinLoadHandle;

        /// <summary>
        /// Coroutines of a wave rebuild in progress. While the list is non-empty wave changes are
        /// refused; ReCreateMissionObjects clears it when done.
        /// </summary>
        private List<IEnumerator> _autoRoutineList = new List<IEnumerator>();

        /// <summary>
        /// The last dialog opened through OpenDialog; Escape cancels it when the UI manager does
        /// not consume the key.
        /// </summary>
        private MapEdit.DialogBase _activeDialog;
        private List<MapEdit.ObjectLoader> _reAllocationObjectLoaders = new List<MapEdit.ObjectLoader>();

        /// <summary>
        /// Set by the callback passed to the tutorial check at the end of Start.
        /// </summary>
        private bool _allowTutorial;

        /// <summary>
        /// Non-zero while a tutorial command from 151 to 156 is pending. OutGameTutorialCallback
        /// keeps waiting until ResetTutorialCommandId sets it back to 0.
        /// </summary>
        private int _tutorialCommandId;

        /// <summary>
        /// True when no DataManager object existed at Awake.
        /// </summary>
        private bool _release;

        /// <summary>
        /// Set once objects are rebuilt, auto placed or a dialog has closed; arrow-key wave
        /// switching in ConfirmDebugKey only works while it is true.
        /// </summary>
        private bool _relocated;

        /// <summary>
        /// Entry without a result to apply: temporary map data is imported with load type NONE
        /// before the scene switches.
        /// </summary>
        public static void StartScene(MapEdit.Mode mode) {
            var dm = DataManager.GetObject();
            dm.SetMode(mode);
            dm.ImportMapInfoFromTmpJson(DataManager.TmpLoadType.NONE);
            CommonMoveScene.MoveScene("MapEdit");
        }

        /// <summary>
        /// Entry used when returning with a result: success selects the SUCCEED import and failure
        /// the FAIL import. The menu type is stored so FinishedBackToMenu() can return to it later.
        /// </summary>
        public static void StartScene(MapEdit.Mode mode, PvPMenuType menuType, bool success) {
            var dm = DataManager.GetObject();
            dm.SetMode(mode);
            dm.ImportMapInfoFromTmpJson(success ? DataManager.TmpLoadType.SUCCEED : DataManager.TmpLoadType.FAIL);
            dm.RegisterMenuType(menuType);
            CommonMoveScene.MoveScene("MapEdit");
        }

        public MapEdit.Mode mode {
            get {
                return this._mode;
            }
        }

        public DataManager dataManager {
            get {
                return this._dm;
            }
        }

        public MapEdit.ObjectManager objectManager {
            get {
                return this._om;
            }
        }

        public MapEdit.GridCellManager gridCellManager {
            get {
                return this._gcm;
            }
        }

        /// <summary>
        /// Forwards to the UI manager, so this throws before SetupObject has created it; the next
        /// two properties do the same.
        /// </summary>
        public MapEdit.UnitIconController unitIconController {
            get {
                return this._um.iconController;
            }
        }

        public MapEdit.DialogManager dialogManager {
            get {
                return this._um.dialog;
            }
        }

        public MapEdit.ConfirmUnitInfomationView confirmUnitInfomationView {
            get {
                return this._um.confirmUnitInfomation;
            }
        }

        public MapEdit.TouchManager touchManager {
            get {
                return this._touchmng;
            }
        }

        /// <summary>
        /// Writable by other editor components; Escape resets it to NONE.
        /// </summary>
        public MapEdit.TouchStatus touchStatus {
            get {
                return this._touchStatus;
            }
            set {
                this._touchStatus = value;
            }
        }
        public bool isAllowTutorial {
            get {
                return this._allowTutorial;
            }
        }

        public bool isAllowEscapeKey {
            get {
                return this._allowPushEscapeKey;
            }
        }

        public int tutorialCommandId {
            get {
                return this._tutorialCommandId;
            }
        }

        private void LoadDebugRequestInfo() {

        }



        /// <summary>
        /// Creates the BrivoVio instance if the scene is entered without one, and records whether a
        /// DataManager object is already present.
        /// </summary>
        protected void Awake() {

            if (BrivoVioInstance.Instance == null) {
                BrivoVioInstance.CreateInstance();
            }



            this._release = (DataManager.ConfirmObject() == null);


        }

        /// <summary>
        /// Startup order matters: managers come first, then the map data, then resources that
        /// depend on that data, then scene objects. Only after all of that are touch handlers,
        /// Update and the tutorial enabled.
        /// </summary>
        protected IEnumerator Start() {
            // Frame rate is uncapped while loading and capped at 30 again once the scene is ready.
            Application.targetFrameRate = -1;

            var fadeout = new FadeOutController();
            // A black full-screen fade covers the loading steps and is deleted after the loading
            // UI stops.
            fadeout.CreateFadeOutCustom("2DUI/dlgPanel", 90, 0f, float.PositiveInfinity, 1f, Color.black);




            // Later steps call into the BrivoVio instance, so startup waits until its initialisation
            // has finished.
            while (!(BrivoVioInstance.Instance.IsInitialize())) {
                yield return null;
            }

            // Must come before reading the mode and ids below, because _dm is only assigned and
            // initialized inside SetupManagers.
            yield return StartCoroutine(this.SetupManagers());


            if (UIMgr.BattleUIManager.Instance != null) {
                UIMgr.BattleUIManager.Instance.LoadWithTips();
            }


            this._mode = this._dm.GetMode();

            this._mapId = this._dm.GetPvPMissionId();
            this._missionId = this._dm.GetMissionId();
            // Map data has to be loaded first: Load3DResources reads the registered unit list and
            // _cloudyUnits from it.
            yield return StartCoroutine(this._dm.LoadMapData(this._mapId, this._missionId));
            // The mission table feeds GetAllWaveObjectArray in Load3DResources and the per-wave
            // object arrays used when rebuilding.
            MissionDatabase.Instance.LoadMissionTable(this._missionId);

            yield return StartCoroutine(this.LoadResource());



            yield return StartCoroutine(this.SetupObject());

            // Waits one frame so the loading UI can receive the stop request before waiting on it.
            yield return null;
            yield return StartCoroutine(UIMgr.BattleUIManager.Instance.WaitStopLoading());

            fadeout.DeleteFade();
            fadeout = null;


            // Needs _um and _gcm, so it can only run after SetupObject; it also refreshes the wave
            // and unit labels.
            this.ResetTouchEvent();
            Application.targetFrameRate = 30;


            yield return null;

            TBaudio.Play(244);

            // Lets Update start handling Escape.
            this.initialized = true;




            System.Action<bool> tutorialCallback = delegate (bool flag) {

                this._allowTutorial = flag;
            };

            // Runs the map-edit tutorial check. The callback stores whether the tutorial is
            // allowed, and tutorial commands are routed to OutGameTutorialCallback.
            yield return StartCoroutine(PvP.Menu.SceneManager.ConfirmTutorialForMapEdit(this.dataManager, tutorialCallback, new Tutorial.OutGameTutorialSystem.PvPCallbackMethod(this.OutGameTutorialCallback)));
        }

        /// <summary>
        /// Creates each singleton and yields frame by frame until it reports ready before creating
        /// the next. Later ones, such as the UI resource manager, are created only after the
        /// databases, DataManager, touch, load and light managers exist.
        /// </summary>
        private IEnumerator SetupManagers() {

            CreateGameObject<MissionDatabase>("MissionDatabase", this.gameObject);
            while(MissionDatabase.Instance == null) {
                yield return null;
            }

            CreateGameObject<UnitMotionDatabase>("UnitMotionDatabase", this.gameObject);
            while (UnitMotionDatabase.Self == null) {
                yield return null;
            }

            CreateGameObject<UnitEffectDatabase>("UnitEffectDatabase", this.gameObject);
            while (UnitEffectDatabase._instance == null) {
                yield return null;
            }

            CreateGameObject<EffectLoadDataManager>("EffectLoadDatabase", this.gameObject);
            while (EffectLoadDataManager.Instance == null) {
                yield return null;
            }

            // The scene is expected to contain a "GameCameraRoot" object; the main camera manager
            // is attached to it here.
            GameObject gameCameraObject = GameObject.Find("GameCameraRoot");
            gameCameraObject.AddComponent<GameCameraMgr.MainCameraManager>();






            Common.Unit.BlinkDatabase.CreateInstance(null);
            UnitVoiceDataManager.CreateInstance(null);




            // Switches _dm from the serialized reference to the shared DataManager, which the
            // static StartScene methods have already configured.
            this._dm = DataManager.GetObject();
            while (!this._dm.initialized) {
                yield return null;
            }

            this._touchmng = MapEdit.TouchManager.CreateObject(this.gameObject, this);
            while (!this._touchmng.initialized) {
                yield return null;
            }
            BattleLoadManager.CreateInstance();
            while (!BattleLoadManager.Instance.IsInitialized) {
                yield return null;
            }
            LightSettingManager.CreateInstance(this.gameObject);
            while (!LightSettingManager.Instance.initialized) {
                yield return null;
            }


            MapEdit.UIResourceManager.CreateInstance(null);
            while (MapEdit.UIResourceManager.GetInstance() == null) {
                yield return null;
            }
        }
        /// <summary>
        /// Starts both loaders side by side and polls their flags until both finish; nothing is
        /// returned from either coroutine directly.
        /// </summary>
        private IEnumerator LoadResource() {
            StartCoroutine(this.Load3DResources());
            StartCoroutine(this.Load2DResources());
            while (!this._loadedResource || !this._loadedUIResource) {
                yield return null;
            }
        }
        private IEnumerator Load3DResources() {
            // Loads effect groups 1 through 104; the loop stops before 105.
            int effectLoadStart = 1;
            while (effectLoadStart < 105) {
                TBeffect.LoadGroup(effectLoadStart);
                effectLoadStart++;
            }

            BattleLoadManager.Instance.LoadCommon();
            BattleLoadManager.Instance.LoadStageBG(g_db.MissionBattleParam.get_missionStageBGType(this._missionId));

            // The mission database was already created in SetupManagers; this wait only matters if
            // it is not yet present.
            while (MissionDatabase.Instance == null) {
                yield return null;
            }
            // Loads the model of every mission object in every wave, then every unit registered in
            // the map data, then every cloudy unit. Duplicate ids are passed along as they come.
            ObjectBase.DATA[] allObjectDataArray = MissionDatabase.Instance.GetAllWaveObjectArray();
            for (int i = 0; i < allObjectDataArray.Length; i++) {
                BattleLoadManager.Instance.LoadUnit(allObjectDataArray[i].huid);
            }
            var registendUnitIdList = this._dm.GetRegisteredUnitList();
            foreach (int unitId in registendUnitIdList) {
                BattleLoadManager.Instance.LoadUnit(unitId);
            }
            foreach (UNIT_DATA data in this._dm._cloudyUnits) {
                BattleLoadManager.Instance.LoadUnit(data.unitId);
            }
            // Starts loading everything queued above and polls until that category reports
            // finished.
            BattleLoadManager.Instance.LoadResourceByBATTLECaregory();
            while (!BattleLoadManager.Instance.CheckFinishLoadByBATTLECaregory()) {
                yield return null;
            }
            this._loadedResource = true;

        }

        /// <summary>
        /// Queues the UI load, waits for all handles, then builds the UI objects;
        /// GameUILoadAfterBuild sets _loadedUIResource.
        /// </summary>
        private IEnumerator Load2DResources() {

            this.GameUILoad();

            while (!this.GameUILoadIsLoaded()) {
                yield return null;
            }
            this.GameUILoadAfterBuild();
        }

        /// <summary>
        /// Builds the list of UI load-table indices. Example: with the flag false,
        /// INGameUIResident2 false, a non-coop battle and mission 61, it returns 0 to 32 plus 63 to
        /// 69, which is 40 indices. When the flag is true, meaning the resident set was reused, the
        /// first block is skipped entirely.
        /// </summary>
        private List<int> UIloadListCheck(bool inGameUIResidentFlag) {
            List<int> loadList = new List<int>();

            if (inGameUIResidentFlag == false) {

                // Resident layout 2 needs only indices 56 to 61 here instead of the full range 0
                // to 32.
                if (UIMgr.BattleUIManager.Instance.INGameUIResident2()) {
                    loadList.Add(56);
                    loadList.Add(57);
                    loadList.Add(58);
                    loadList.Add(59);
                    loadList.Add(60);
                    loadList.Add(61);
                }
                else {
                    for (int i = 0; i < 33; i++) {
                        loadList.Add(i);
                    }
                }
            }
            // Indices 63 to 69 are added in every case.
            for (int i = 63; i < 70; i++) {
                loadList.Add(i);
            }

            if (BattleDataInfo.InitBattleDataInfo.GetInitBattleType() == BattleDataInfo.BATTLE_TYPE_ENUM.COOP_BATTELE) {
                for (int j = 33; j < 41; j++) {
                    loadList.Add(j);
                }
            }


            // Missions 68 and 69 add indices 42 to 45.
            if (this._missionId == 68 || this._missionId == 69) {
                loadList.Add(42);
                loadList.Add(43);
                loadList.Add(44);
                loadList.Add(45);

            }

            return loadList;
        }

        /// <summary>
        /// Decides which UI table entries to load and either builds them directly (editor debug) or
        /// queues asset-bundle loads whose handles GameUILoadIsLoaded polls.
        /// </summary>
        private void GameUILoad() {

            var canvasRoot = GameObject.Find("2DUI");

            bool uiResiFlag = false;
            GameObject residentUI = null;


            // If resident layout 2 is used and a cached in-game UI set exists, that set is moved
            // under "2DUI" with its local transform reset and reused. The flag then passed to
            // UIloadListCheck skips the resident range.
            if (UIMgr.BattleUIManager.Instance.INGameUIResident2()) {

                if (UIToolCommon.IsCacheInGameUISet()) {
                    var UIResidentObject = GameObject.Find("UIResident");


                    residentUI = UIResidentObject.transform.FindChild("IngameUI_Set02").gameObject;
                    residentUI.transform.parent = canvasRoot.transform;
                    residentUI.transform.localPosition = Vector3.zero;
                    residentUI.transform.localScale = Vector3.one;
                    residentUI.SetActive(true);
                    uiResiFlag = true;
                    UIMgr.BattleUIManager.Instance._loadIngameUIresident = true;

                }
                else {

                    UIMgr.BattleUIManager.Instance._loadIngameUIresident = false;
                }
            }

            List<int> loadList = UIloadListCheck(uiResiFlag);

            // Eight fixed indices are added after the list check regardless of layout or mission.
            loadList.Add(49);
            loadList.Add(50);
            loadList.Add(51);
            loadList.Add(53);
            loadList.Add(54);
            loadList.Add(55);
            loadList.Add(47);
            loadList.Add(48);

            // Editor-debug path: objects are built straight from the tables with no bundle
            // handles. _uiLoadHandle stays null, so GameUILoadIsLoaded returns true at once and
            // GameUILoadAfterBuild only sets the flag.
            if (UIMgr.BattleUIManager.Instance.IsEditorDebug()) {

                foreach (int unloadIdx in loadList) {
                    int itemLabelIndex = g_db.UILoadItem.get_LabelId(unloadIdx);
                    int bundleType = g_db.UIParam.get_bundleType(itemLabelIndex);



                    // Only bundle type 0 is handled on this path; other types are skipped.
                    if (bundleType == 0) {
                        int at_once = g_db.UILoadItem.get_createAtOnce(unloadIdx);
                        if (at_once == 1) {
                            UIMgr.BattleUIManager.Instance.CreateObjectFromTable(itemLabelIndex);
                        }
                        else if (at_once == 2 || at_once == 3) {

                            string str = g_db.UILoadItem.get_cacheNamePath(unloadIdx);

                            Transform CacheChild = canvasRoot.transform.FindChild(str);

                            if (g_db.UILoadItem.get_pathChange(unloadIdx) > 0) {
                                string parentName = g_db.UIParam.get_parentName(itemLabelIndex);
                                GameObject uiParent = GameObject.Find(parentName);

                                if (uiParent == null) {
                                    Debug.Log("null");
                                }
                                if (CacheChild == null) {
                                    Debug.Log("null");
                                }
                                CacheChild.parent = uiParent.transform;

                            }
                            if (at_once == 3) {
                                CacheChild.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else {
                // One entry per index in the same order as loadList. Only entries with
                // createAtOnce below 2 request a bundle; the others keep a null handle, which
                // counts as loaded.
                _uiLoadHandle = new PairHandleLabel[loadList.Count];
                int idx = 0;
                foreach (int unloadIdx in loadList) {


                    TBassetBundleHandle handle = null;
                    int at_once = g_db.UILoadItem.get_createAtOnce(unloadIdx);

                    if (at_once < 2) {
                        int itemLabelIndex = g_db.UILoadItem.get_LabelId(unloadIdx);
                        handle = UIMgr.BattleUIManager.Instance.GetUIBundle().AddBundleLoad(itemLabelIndex);
                    }
                    this._uiLoadHandle[idx]._label = unloadIdx;
                    this._uiLoadHandle[idx]._tbhandle = handle;
                    idx++;
                }

            }



        }

        /// <summary>
        /// A null array means nothing is pending. Otherwise it returns false at the first handle
        /// that exists and is not done.
        /// </summary>
        private bool GameUILoadIsLoaded() {
            if (this._uiLoadHandle == null) {
                return true;
            }
            bool isLoaded = true;
            foreach (PairHandleLabel handle in this._uiLoadHandle) {
                isLoaded &= handle._tbhandle == null || handle._tbhandle.IsDone();
                if (!isLoaded) {
                    break;
                }
            }

            return isLoaded;

        }
        /// <summary>
        /// Turns each loaded table entry into scene objects or resources according to its bundle
        /// type, then clears the handle array so another call only sets the flag.
        /// </summary>
        private void GameUILoadAfterBuild() {

            if (this._uiLoadHandle == null) {
                this._loadedUIResource = true;
                return;
            }




            var canvasRoot = GameObject.Find("2DUI");


            foreach (PairHandleLabel pair in this._uiLoadHandle) {
                int idx = pair._label;
                TBassetBundleHandle b = pair._tbhandle;

                int labelIdx = g_db.UILoadItem.get_LabelId(idx);
                int bundleType = g_db.UIParam.get_bundleType(labelIdx);
                int at_once = g_db.UILoadItem.get_createAtOnce(idx);
                // Bundle types other than 0, 1, 3, 5 and 7 are ignored.
                switch (bundleType) {
                    case 0: {
                            if (at_once == 1) {
                                GameObject ui = UIMgr.BattleUIManager.Instance.GetUIBundle().CreateBundleGameObjectFromTable(labelIdx);
                                string name = ui.name;
                                // Strips Unity's "(Clone)" suffix so the object keeps its table
                                // name.
                                ui.name = name.Replace("(Clone)", string.Empty);
                                // Local scale and position are captured before reparenting and
                                // written back afterwards. Setting transform.parent keeps world
                                // placement, which would otherwise change these local values.
                                Vector3 scale = ui.transform.localScale;
                                Vector3 localP = ui.transform.localPosition;
                                string parentName = g_db.UIParam.get_parentName(labelIdx);
                                // With an empty parent name the object stays where it was
                                // instantiated.
                                if (parentName != string.Empty) {
                                    GameObject uiParent = GameObject.Find(parentName);
                                    ui.transform.parent = uiParent.transform;
                                    ui.transform.localScale = scale;
                                    ui.transform.localPosition = localP;
                                }




                            }
                            else if (at_once == 2 || at_once == 3) {

                                string str = g_db.UILoadItem.get_cacheNamePath(idx);

                                Transform CacheChild = canvasRoot.transform.FindChild(str);

                                if (g_db.UILoadItem.get_pathChange(idx) > 0) {

                                    string parentName = g_db.UIParam.get_parentName(labelIdx);
                                    GameObject uiParent = GameObject.Find(parentName);

                                    if (uiParent == null) {
                                        Debug.Log("null");
                                    }
                                    if (CacheChild == null) {
                                        Debug.Log("null");
                                    }

                                    CacheChild.parent = uiParent.transform;
                                }
                                if (at_once == 3) {
                                    if (CacheChild == null) {
                                        Debug.Log("null !!!!111!!!!    " + labelIdx);
                                    }
                                    CacheChild.gameObject.SetActive(false);
                                }
                            }
                            else {
                                GameObject ui = UIMgr.BattleUIManager.Instance.GetUIBundle().CreateBundleGameObjectFromTable(labelIdx);
                                UIMgr.BattleUIManager.Instance.GetUIBundle().AddGameObject(labelIdx, ui);
                                ui.SetActive(false);
                            }
                            break;
                        }
                    case 1: {
                            // Texture entries are instantiated, stored in the UI manager's texture
                            // list under their label, and then their bundle object is unloaded.
                            Texture2D Icon = UIMgr.BattleUIManager.Instance.GetUIBundle().CreateBundleObjectFromTable(labelIdx) as Texture2D;

                            UIMgr.BattleUIManager.Instance.AddTextureList(labelIdx, Icon);

                            UIMgr.BattleUIManager.Instance.GetUIBundle().BundleObjectUnload(labelIdx);
                            break;
                        }

                    // Bundle types 3, 5 and 7 are passed on as atlas materials together with their
                    // type.
                    case 3:
                    case 5:
                    case 7:
                        UIMgr.BattleUIManager.Instance.SetAtlasMaterial(labelIdx, bundleType);
                        break;
                }


            }
            this._uiLoadHandle = null;

            this._loadedUIResource = true;
        }


        /// <summary>
        /// Creation order matters. The ObjectManager comes first. The UI resources are initialized
        /// before the UIManager is created, the grid is created before the stage background, and
        /// the wave's objects are rebuilt last so they can be added to the grid.
        /// </summary>
        private IEnumerator SetupObject() {

            this._om = MapEdit.ObjectManager.CreateObject(this);
            while (!this._om.initialized) {
                yield return null;
            }

            LightSettingManager.Instance.SetBattleLightSettingType(g_db.MissionBattleParam.get_battleLightSettingType(this._missionId));

            MapEdit.UIResourceManager.GetInstance().Initialize();

            this._um = MapEdit.UIManager.CreateObject(this.gameObject, this);
            while (!this._um.initialized) {
                yield return null;
            }
            // The arrow buttons pass a direction index on to ChangeWave: 0 for the previous wave
            // and 1 for the next.
            this._um.RegisterArrowCallback(delegate (int idx) {
                this.ChangeWave(idx);
            });

            this._gcm = MapEdit.GridCellManager.CreateObject(this.gameObject, this);
            while (!this._gcm.initialized) {
                yield return null;
            }
            Battle.StageBGManager battleStageBG = Battle.StageBGManager.CreateInstance(this.gameObject);
            while (!battleStageBG.isInitialized) {
                yield return null;
            }
            battleStageBG.CreateStageBG(g_db.MissionBattleParam.get_missionStageBGType(this._missionId));
            battleStageBG.GridDisplayON();
            // In EDIT mode all registrations, objects, grid cells and icons are cleared before the
            // wave is built.
            if (this.mode == MapEdit.Mode.EDIT) {
                this.ResetLocationData();
            }
            yield return StartCoroutine(this.ReCreateMissionObjects());

            // Refreshes the unit and wave labels once the objects exist.
            this.UpdateInfomation();
        }


        /// <summary>
        /// Nothing runs until Start has finished; afterwards only Escape is checked here.
        /// </summary>
        private void Update() {
            if (!this.initialized) {
                return;
            }




            this.ConfirmPushEscapeKey();
        }

        /// <summary>
        /// Records the opened dialog as the active one so Escape can cancel it.
        /// </summary>
        public MapEdit.DialogBase OpenDialog(MapEdit.DialogType type, int messageId, bool isError = false, System.Action closeCallback = null) {
            var dialog = this._um.dialog.OpenDialog(type, messageId, closeCallback);
            this._activeDialog = dialog;
            return dialog;
        }

        /// <summary>
        /// Disables the menu button while the error dialog is open. The added close callback clears
        /// the active dialog and enables the button again.
        /// </summary>
        public MapEdit.DialogBase OpenErrorDialog(MapEdit.DialogType type, int messageId, System.Action closeCallback = null) {
            var dialog = this.OpenDialog(type, messageId, true, closeCallback);
            this._um.SetMenuButtonEnabled(false);


            dialog.RegisterCloseCallback(delegate () {
                this._activeDialog = null;
                this._um.SetMenuButtonEnabled(true);
            });

            return dialog;
        }
        public void ShowDialogFade() {
            this._um.dialog.ShowFade();
        }
        public void HideDialogFade() {
            this._um.SetupClosedDialog();
        }



        /// <summary>
        /// Reports true through the callback at once when every object is registered. Otherwise it
        /// shows message 439, waits until the dialog closes and reports false. Closing also
        /// restores the editing UI and _relocated.
        /// </summary>
        public IEnumerator ConfirmGoToTestPlay(System.Action<bool> callback) {

            if (this._dm.IsRegisteredAllObjects()) {
                callback(true);
                yield break;
            }
            this._allowPushEscapeKey = true;
            this._um.ShowDialog(MapEdit.DialogType.COMMON_SINGLE, 439, delegate (MapEdit.DialogBase dialog, int idx) {
                this._um.CloseDialog(delegate () {
                    this._um.SetupClosedDialog();
                    this._um.SetupActive();
                    this._relocated = true;
                });
            });
            while (this._um.IsActiveDialog()) {
                yield return null;
            }
            callback(false);
            yield break;

        }


        /// <summary>
        /// Locks input and wave changes, then starts GoToTestPlayMode with the requested battle
        /// type.
        /// </summary>
        public void FinishedGoToTestPlayMode(Battle.Mode nextBattleType = Mode.NONE) {
            this._relocated = false;
            this._allowPushEscapeKey = false;
            StartCoroutine(this.GoToTestPlayMode(nextBattleType));
        }



        /// <summary>
        /// Returns to the menu type stored by StartScene.
        /// </summary>
        public void FinishedBackToMenu() {
            this.FinishedBackToMenu(this._dm.GetMenuType());
        }
        /// <summary>
        /// Destroys effects and resets the edit data before the menu scene starts, so nothing of
        /// this session carries over.
        /// </summary>
        public void FinishedBackToMenu(PvPMenuType menu) {
            TBeffect.DestroyAllEffect();
            this._dm.ResetEditInfomation();
            this.HideDialogFade();
            PvP.Menu.SceneManager.StartScene(menu);
        }



        /// <summary>
        /// 自動マッピング開始
        /// </summary>
        public void StartAutoMappingObjects() {
            // Input and wave changes stay locked until AutoMappingObjects finishes and sets both
            // flags again.
            this._allowPushEscapeKey = false;
            this._relocated = false;

            this._um.ShowAutoPlaceText();

            this._um.SetMenuButtonEnabled(false);
            StartCoroutine(this.AutoMappingObjects());
        }

        /// <summary>
        /// Places units for every wave, then gimmicks for every wave, then barriers, then rebuilds
        /// the current wave's objects so the placements appear. It finishes by restoring the UI and
        /// input.
        /// </summary>
        private IEnumerator AutoMappingObjects() {

            this._um.iconController.ResetSelectd(false);

            // Waves are filled from the last one down to 1, so the last wave gets first pick of
            // the free units and cells.
            for (int waveNo = this._dm._waveMax; waveNo >= 1; --waveNo) {
                yield return StartCoroutine(this.AutoMappingUnits(waveNo));
            }
            for (int waveNo = this._dm._waveMax; waveNo >= 1; --waveNo) {
                yield return StartCoroutine(this.AutoMappingGimmicks(waveNo));
            }
            yield return StartCoroutine(this.AutoMappingBarrier());

            if (this._um.confirmUnitInfomation != null) {
                this._um.confirmUnitInfomation.SetUnitData(null);
            }

            this.UpdateInfomation();
            // Clears the grid's cell state before the objects are rebuilt.
            this._gcm.Reset();

            yield return StartCoroutine(this.ReCreateMissionObjects());

            this._um.HideAutoPlaceText();
            this._um.SetupClosedDialog();
            this._um.SetupActive();

            this._allowPushEscapeKey = true;
            this._relocated = true;

            this._um.SetMenuButtonEnabled(true);
            // Releases any tutorial step that is waiting in OutGameTutorialCallback.
            this.ResetTutorialCommandId();

        }



        /// <summary>
        /// Fills one wave up to its active unit count. Each round takes the first free unit, an
        /// optional free barrier and the first free cell, registers them together and removes their
        /// icons. Example: a limit of 5 with 3 registered gives two rounds, unless units or cells
        /// run out first.
        /// </summary>
        private IEnumerator AutoMappingUnits(int waveNo) {

            // Waves are numbered from 1 here, but the PvP mission table is indexed from 0.
            int mappingWaveNo = waveNo - 1;

            int iconCount = this._dm.GetRegisterdCount(waveNo);

            int maxUnitCount = g_db.PvPMissionParam.get_activeUnitCount(this._mapId, mappingWaveNo);
            // A wave already at its limit is skipped. A count above the limit also places nothing,
            // because the while condition fails.
            if (iconCount == maxUnitCount) {
                yield break;
            }
            while (iconCount < maxUnitCount) {
                UNIT_DATA registData = null;
                UNIT_DATA barrierData = null;
                if (!this.GetFreeUnitData(waveNo, ref registData)) {
                    break;
                }

                // A unit is placed even without a free barrier; barrierData then stays null and 0
                // is passed as the barrier id.
                this.GetFreeBarrierData(ref barrierData);


                int x, z;

                x = z = 0;

                // If no grid cell is free, the wave stays short of maxUnitCount, as when no unit is
                // left.
                if (!this.GetFreeGridCell(waveNo, ref x, ref z)) {
                    break;
                }

                this._dm.RegisterUnitDataToMap(waveNo, x, z, ref registData, (barrierData != null ? barrierData.uniqueId : 0));

                this._um.iconController.RemoveButton(registData.uniqueId);

                if (barrierData != null) {
                    this._um.iconController.RemoveButton(barrierData.uniqueId);
                }

                this._dm.AddRegisterdCount(waveNo);
                iconCount++;

            }


        }



        /// <summary>
        /// Walks every trap type key of _unitDatas, from a copy taken once, and places that type's
        /// gimmicks for this wave one type at a time.
        /// </summary>
        private IEnumerator AutoMappingGimmicks(int waveNo) {

            int[] keyArray = new int[this._dm._unitDatas.Keys.Count];
            this._dm._unitDatas.Keys.CopyTo(keyArray, 0);

            for (int keyi = 0; keyi < keyArray.Length; keyi++) {
                yield return StartCoroutine(this.AutoMappingGimmicks(keyArray[keyi], waveNo));
            }

        }

        /// <summary>
        /// Places unregistered gimmicks of one trap type into free cells until the wave's
        /// registered count reaches that type's border count. It yields one frame after each
        /// placement.
        /// </summary>
        private IEnumerator AutoMappingGimmicks(int trapId, int waveNo) {
            if (this._dm.GetRegisteredTrapGimmickCount(waveNo, trapId) >= this._dm.GetTrapGimmickBorderCount(waveNo, trapId)) {
                yield break;
            }

            List<UNIT_DATA> unitDataList = this._dm._unitDatas[trapId];

            UNIT_DATA data = null;
            for (int datai = 0; datai < unitDataList.Count; datai++) {
                data = unitDataList[datai];
                if (!data.isRegisterd) {
                    // The inner loop exits through the break after a successful registration; with no
                    // grid cell free, no trap of this type is placed.
                    while (true) {




                        int x, z;

                        x = z = 0;

                        if (!this.GetFreeGridCell(waveNo, ref x, ref z)) {
                            // Ends this trap type for the wave as soon as no cell is free.
                            yield break;
                        }

                        this._dm.RegisterUnitDataToMap(waveNo, x, z, ref data);

                        this._um.iconController.RemoveButton(data.uniqueId);

                        this._dm.AddRegisteredTrapGimmick(waveNo, trapId);
                        break;
                    }


                    yield return null;
                }

                if (this._dm.GetRegisteredTrapGimmickCount(waveNo, trapId) >= this._dm.GetTrapGimmickBorderCount(waveNo, trapId)) {
                    break;
                }

            }
        }

        /// <summary>
        /// Gives each free barrier to the first CPU-team object that accepts it and removes the
        /// barrier's icon. The loop stops when no barrier is free or when no object accepts the
        /// current one.
        /// </summary>
        private IEnumerator AutoMappingBarrier() {

            UNIT_DATA barrierData = null;
            ObjectBase[] castleArray = this._om.SearchObjects<ObjectBase>(Infomation.TeamID.CPU, false, false, false);
            List<ObjectBase> castleList = new List<ObjectBase>(castleArray);


            // Puts inverted objects first. For a inverted and b not, the result is 0 - 1 = -1, so
            // a sorts ahead; two objects with the same flag compare equal.
            castleList.Sort(delegate (ObjectBase a, ObjectBase b) {
                int aa = a.isInverted ? 1 : 0;
                int bb = b.isInverted ? 1 : 0;
                

                return bb - aa;
            });

            barrierData = null;
            // Runs until no free barrier is left, or until no object takes the free one; the
            // barriers left then stay in the strip.
            while (true) {
                if (!this.GetFreeBarrierData(ref barrierData)) {
                    break;
                }

                int casn = 0;
                for (; casn < castleList.Count; casn++) {
                    if (this._om.SetupBarrier(castleList[casn], barrierData.uniqueId)) {

                        this._um.iconController.RemoveButton(barrierData.uniqueId);

                        break;
                    }
                }
                if (casn == castleList.Count) {
                    break;
                }

            }
            yield break;


        }







        /// <summary>
        /// Returns the first unregistered unit in list order. Units with registerMax 1 are only
        /// handed out for the last wave. Example: with _waveMax 3, wave 2 skips them and wave 3 may
        /// take them.
        /// </summary>
        private bool GetFreeUnitData(int wave, ref UNIT_DATA data) {

            foreach (UNIT_DATA _data in this._dm._units) {
                if (!_data.isRegisterd) {
                    if (_data.registerMax == 1 && wave != this._dm._waveMax) {
                        continue;
                    }
                    data = _data;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first unregistered barrier. When none is free, data is left unchanged and
        /// false is returned.
        /// </summary>
        private bool GetFreeBarrierData(ref UNIT_DATA data) {
            foreach (UNIT_DATA _data in this._dm._barriers) {
                if (!_data.isRegisterd) {
                    data = _data;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans x from 8 down to 1 and, within each x, z from 4 down to 1, so the first candidate
        /// is (8,4), then (8,3). If column 8 is full, (7,4) comes next.
        /// </summary>
        private bool GetFreeGridCell(int wave, ref int x, ref int z) {




            for (int i = 8; i >= 1; --i) {
                for (int j = 4; j >= 1; --j) {
                    if (this._dm.IsCanRegisterGrid(wave, i, j)) {
                        x = i;
                        z = j;
                        return true;
                    }
                }

            }
            return false;
        }




        /// <summary>
        /// Clears all objects and grid state and then rebuilds the current wave. The coroutine is
        /// recorded in _autoRoutineList so wave changes are refused until the rebuild clears the
        /// list.
        /// </summary>
        private void StartReCreateMissionObjects() {
            this._allowPushEscapeKey = false;
            this._relocated = false;
            this._om.RemoveObjects();
            this._gcm.Reset();
            IEnumerator coroutine = this.ReCreateMissionObjects();
            this._autoRoutineList.Add(coroutine);
            this.StartCoroutine(coroutine);
        }

        /// <summary>
        /// Rebuilds the current wave in three steps. First come mission objects not already
        /// created, each loaded and added to the grid. Then come the unit and gimmick entries saved
        /// in the mission JSON for this wave. Finally the frame-rate cap and input are restored.
        /// </summary>
        private IEnumerator ReCreateMissionObjects() {
            Application.targetFrameRate = -1;
            ObjectBase.DATA[] dataArray = MissionDatabase.Instance.GetWaveObjectArray(this._dm._waveNo);
            int i = 0;
            for(; i < dataArray.Length; ++i) {
                // Objects that already exist are skipped, so calling this again only adds what is
                // missing.
                if(this._om.IsCreatedUnitObject(dataArray[i].uid)) {
                    continue;
                }
                ObjectBase target = this._om.CreateUnitObject(dataArray[i]);
                MapEdit.ObjectLoader loader = MapEdit.ObjectLoader.CreateLoader(this.gameObject, target);
                while(loader != null) {
                    yield return null;
                }
                this._gcm.AddObjectData(target);
            }

            // Entries in "UNIT_DATA_ARRAY" and "GIMMICK_DATA_ARRAY" are recreated only when the
            // mission JSON has that key.
            JsonData unitJsonArray = JsonParser.GetJsonData(this._dm.GetMissionJsonData(), "UNIT_DATA_ARRAY");
            if (unitJsonArray != null) {
                IEnumerator useroutine = this.ConfirmReallocationData(this._dm._waveNo, unitJsonArray);
                yield return this.StartCoroutine(useroutine);
                this._autoRoutineList.Add(useroutine);
            }

            JsonData gimmickJsonArray = JsonParser.GetJsonData(this._dm.GetMissionJsonData(), "GIMMICK_DATA_ARRAY");
            if (gimmickJsonArray != null) {
                IEnumerator geroutine = this.ConfirmReallocationData(this._dm._waveNo, gimmickJsonArray);
                yield return this.StartCoroutine(geroutine);
                this._autoRoutineList.Add(geroutine);

            }

            Application.targetFrameRate = 30;

            this._allowPushEscapeKey = true;
            this._relocated = true;
            this._autoRoutineList.Clear();
        }

        /// <summary>
        /// Recreates the JSON entries whose WAVE_NO matches the wave; a missing WAVE_NO reads as 0.
        /// Entries whose UNIQUE_ID already has an object, or that fail to create, are skipped.
        /// Every created object is loaded and then added to the grid.
        /// </summary>
        private IEnumerator ConfirmReallocationData(int waveNo, JsonData unitJsonData) {
            if (this._om == null) {
                yield break;
            }
            for (int unitDataIdx = 0; unitDataIdx < unitJsonData.Count; unitDataIdx++) {
                int data_waveNo = JsonParser.GetIntFromJsonData(unitJsonData[unitDataIdx], "WAVE_NO", 0);
                if (waveNo != data_waveNo) {
                    continue;
                }
                int unit_uniqueID = JsonParser.GetIntFromJsonData(unitJsonData[unitDataIdx], "UNIQUE_ID", 0);
                ObjectBase unitObject = this._om.GetObject(unit_uniqueID);
                if (unitObject != null) {
                    continue;
                }
                ObjectBase.DATA unitObjectData = JSON_DATA.ConvertJsonData(unitJsonData[unitDataIdx]);
                unitObject = this._om.CreateUnitObject(ref unitObjectData);
                if (unitObject == null) {
                    continue;
                }
                MapEdit.ObjectLoader loader = MapEdit.ObjectLoader.CreateLoader(this.gameObject, unitObject);
                this._reAllocationObjectLoaders.Add(loader);

                while (loader != null) {


                    yield return null;
                }
                this._reAllocationObjectLoaders.Clear();
                this._gcm.AddObjectData(unitObject);

            }


            // Input is unlocked here as well, independently of the caller.
            this._allowPushEscapeKey = true;
            this._relocated = true;
            yield break;
        }

        /// <summary>
        /// Left and right arrow keys, with the modifier flags passed to TBinput, step one wave back
        /// or forward. They are ignored until objects have been placed.
        /// </summary>
        private void ConfirmDebugKey() {


            if (!this._relocated) {
                return;
            }



            if (TBinput.GetKeyDown(TBinput.KEYPAGE.DEFAULT, KeyCode.LeftArrow, false, false, true, false)) {

                this.GoToPrevWave();

            }
            else if (TBinput.GetKeyDown(TBinput.KEYPAGE.DEFAULT, KeyCode.RightArrow, false, false, true, false)) {

                this.GoToNextWave();

            }

        }



        /// <summary>
        /// Pushes the restricted count and its maximum plus the current and last wave number to the
        /// UI, then resets the UI to EDIT mode.
        /// </summary>
        public void UpdateInfomation() {
            this._um.SetUnitInfo(this._dm._restricted, this._dm._maxRestricted);
            this._um.SetWaveInfo(this._dm._waveNo, this._dm._waveMax);
            this._um.Reset(MapEdit.Mode.EDIT);
        }

        /// <summary>
        /// Clears the registration data, scene objects, grid cells and unit icons, then refreshes
        /// the labels.
        /// </summary>
        public void ResetLocationData() {
            this.dataManager.Reset();
            this.objectManager.Reset();
            this.gridCellManager.Reset();
            this.unitIconController.Reset();
            this.UpdateInfomation();
        }

        /// <summary>
        /// All touch handlers are cleared first, then the UI and the grid register theirs again;
        /// the grid's handlers depend on the current mode.
        /// </summary>
        private void ResetTouchEvent() {
            this._touchmng.ClearTouchEventMethod();

            this._um.ResetTouchEvent();
            this._gcm.ResetTouchEvent(this._mode);
            this.UpdateInfomation();
        }

        public void ChangeMode(MapEdit.Mode mode, ObjectBase obj) {
            this._um.ChangeMode(mode, obj);

        }

        /// <summary>
        /// Input stays locked until RegisterMapData shows a dialog or leaves the scene.
        /// </summary>
        public void StartRegisterMapData() {
            this._allowPushEscapeKey = false;
            this._relocated = false;

            this.StartCoroutine(this.RegisterMapData());
        }

        /// <summary>
        /// Saves the map. If anything is unregistered, error message 439 is shown and editing
        /// resumes after it closes. Otherwise the mission JSON is sent and the request is waited
        /// on. On success message 440 is shown, and closing it returns to the menu.
        /// </summary>
        private IEnumerator RegisterMapData() {
            MapEdit.DialogBase dialog = null;
            this._um.SetMenuButtonEnabled(false);
            if (!this._dm.IsRegisteredAllObjects()) {
                this._allowPushEscapeKey = true;
                dialog = this.OpenErrorDialog(MapEdit.DialogType.COMMON_SINGLE, 439);
                dialog.SetClickCallback(delegate (MapEdit.DialogBase _dialog, int idx) {
                    dialog.Close();
                });
                dialog.RegisterCloseCallback(delegate () {
                    this._um.SetupClosedDialog();
                    this._um.SetupActive();
                    this._relocated = true;
                });
                while (this._um.IsActiveDialog()) {
                    yield return null;
                }
                yield break;
            }
            // Stays null if the request callback never ran, which leads to the generic error
            // dialog below.
            NetworkManager.ResultData resultData = null;
            NetworkManager.Handler handler = NHSetMapData.SetupRequest(this, this._dm.GetMissionJsonData(), delegate (NetworkManager.ResultData data) {
                resultData = data;
            });
            NetworkManager.instance.RegisterClient(handler);
            NetworkManager.instance.StartRequest();

            while (NetworkManager.instance.IsRunning()) {
                yield return null;
            }
            if (resultData == null) {
                ErrorDlgManager.instance.SetError(string.Empty, 2, 3, delegate (int idx) {
                    TBeffect.DestroyAllEffect();
                }, 0);
                yield break;
            }
            if (!resultData.result) {
                yield return this.StartCoroutine(PvP.Error.DialogManage.ShowErrorDialog(this, resultData, false, delegate (int errorCode) {
                    // Error codes 17 and 20 return to the top menu; any other failure returns to
                    // the event info view.
                    if (errorCode == 17 || errorCode == 20) {
                        this.FinishedBackToMenu(PvPMenuType.TOP);
                    }
                    else {
                        this.FinishedBackToMenu(PvPMenuType.EVENT_INFO_VIEW);
                    }
                }));
                yield break;
            }

            // Once the server has accepted the map, the locally kept interruption data is removed.
            this._dm.RemoveInterruptionEditData();
            this._allowPushEscapeKey = true;

            this._um.SetMenuButtonEnabled(false);
            dialog = this.OpenDialog(MapEdit.DialogType.COMMON_SINGLE, 440, false);
            dialog.RegisterClickCallback(delegate (MapEdit.DialogBase dialogBase, int pushIdx) {
                dialog.Close();
            });
            dialog.RegisterCloseCallback(delegate () {
                this.FinishedBackToMenu();
            });

        }




        /// <summary>
        /// Escape clears the grid state, the icon selection and the touch status first. The UI
        /// manager then gets the first chance to handle the key, and only if it does not is the
        /// active dialog cancelled.
        /// </summary>
        private void ConfirmPushEscapeKey() {


            if (!this._allowPushEscapeKey) {
                return;
            }

            if (TBinput.GetKeyDown(TBinput.KEYPAGE.DEFAULT, KeyCode.Escape)) {
                this._gcm.Reset();
                this._um.iconController.ResetSelectd(false);
                this._touchStatus = MapEdit.TouchStatus.NONE;
                if (this._um.ConfirmPushEscapeKey()) {
                    return;


                }
                if (this._activeDialog != null) {
                    this._activeDialog.Cancel();

                }


            }
        }




        /// <summary>
        /// Direction 0 moves back one wave and 1 moves forward. Any other value changes no wave but
        /// still refreshes the labels and rebuilds the objects.
        /// </summary>
        private void ChangeWave(int direction) {
            if (this.IsCannotChangeWave()) {
                return;
            }
            switch (direction) {
                case 0: {
                        this._dm.SubtractWaveCount();
                        break;
                    }
                case 1: {
                        this._dm.AddWaveCount();
                        break;
                    }
            }


            this.UpdateInfomation();
            this.StartReCreateMissionObjects();
        }


        /// <summary>
        /// Also clears the unit information panel, which ChangeWave leaves as it is.
        /// </summary>
        private void GoToNextWave() {
            if (this.IsCannotChangeWave()) {
                return;
            }

            this._allowPushEscapeKey = false;
            this._dm.AddWaveCount();

            if (this._um.confirmUnitInfomation != null) {
                this._um.confirmUnitInfomation.SetUnitData(null);
            }

            this.UpdateInfomation();
            this.StartReCreateMissionObjects();

        }


        private void GoToPrevWave() {
            if (this.IsCannotChangeWave()) {
                return;
            }
            this._allowPushEscapeKey = false;
            this._dm.SubtractWaveCount();
            if (this._um.confirmUnitInfomation != null) {
                this._um.confirmUnitInfomation.SetUnitData(null);

            }


            this.UpdateInfomation();
            this.StartReCreateMissionObjects();
        }












        /// <summary>
        /// Wave changes are refused while input is locked or while a rebuild is still recorded.
        /// </summary>
        private bool IsCannotChangeWave() {
            if (!this._allowPushEscapeKey || this._autoRoutineList.Count > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Releases a pending tutorial step so OutGameTutorialCallback can return.
        /// </summary>
        public void ResetTutorialCommandId() {
            this._tutorialCommandId = 0;
        }

        /// <summary>
        /// Commands 151 to 156 are stored and the coroutine waits until the id is reset to 0. Other
        /// commands return at once unless an earlier stored command is still pending, in which case
        /// they wait as well.
        /// </summary>
        private IEnumerator OutGameTutorialCallback(int command) {
            switch (command) {
                case 151:
                case 152:
                case 153:
                case 154:
                case 155:
                case 156:
                    this._tutorialCommandId = command;
                    break;
            }


            while (this._tutorialCommandId != 0) {
                yield return null;
            }
        }



        /// <summary>
        /// Pairs a UI load-table index with its bundle handle; the handle is null when no bundle
        /// load was requested for that index.
        /// </summary>
        protected struct PairHandleLabel {
            public int _label;
            public TBassetBundleHandle _tbhandle;
        }









    }
}
