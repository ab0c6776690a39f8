/*
 * Drives the in-battle 2D UI from one scene component that other code reaches through the static
 * Instance lookup. Awake builds the containers. Initialize caches the cameras and UI roots, and
 * must run before SearchObject or the in-game searches. Setup creates the wave display that every
 * wave getter and setter forwards to. Update runs each frame: it counts down the minimum loading
 * time, ticks the cut-in scene and UITool, steps the turn-result exit, drives the multiplayer
 * countdown and fires a one-shot Escape handler, while most other methods forward to UITool or
 * clone named objects under the in-game UI root and then adjust sprites, tweens and the four
 * shared face panels.
 */
using UnityEngine;
using Battle;
using static g_db;
using comboUI;
using System.Collections;
using BattleFinishUI;
using System.Collections.Generic;
using System.Linq;

namespace UIMgr
{
    /// <summary>
    /// 戦場で使用するUIを管理するクラス
    /// インゲーム限定の2DUI描画、操作はこのクラスに集約する
    /// このクラスの他にインゲームUIを描画する所を作らない
    /// バトルUIの作成はモードによって上手く動作しないおそれがあるため、モードチェックを行わない
    /// 距離があったり、条件が有ったりしても良いと思われる箇所はモードチェックを行う
    /// </summary>	

    public class BattleUIManager : MonoBehaviour
    {
        /// <summary>
        /// HP表示するUI数
        /// </summary>
        private const int NUM_HPDISPLAY = 4;
        /// <summary>
        /// Created in Awake and released in OnDisable; the many wrappers below forward straight to
        /// it, so calls made after OnDisable find it null.
        /// </summary>
        private UITool _uiTool;                                         // uiのゲームオブジェクト作成する時に使用する
        /// <summary>
        /// Seconds of loading display still owed; LoadWithTips arms it, Update counts it down and
        /// clamps it to exactly 0, and WaitMinLoadingTime waits until it reaches 0.
        /// </summary>
        private float _MinLoadingedTime = 0.0f;                         // 読み込み開始時間.
        //------------
        //	アニメ
        //------------
        // UI上のアニメーションの処理を取りまとめる
        /// <summary>
        /// UI上のアニメーションの再生状態
        /// </summary>
        public enum ANIMESTATE
        {
            NONE,       // 何もしていなかったら
            PLAYING,    // アニメーションから移動できる
            END,        // 終了した
        }
        /// <summary>
        /// UIアニメの再生情報.
        /// </summary>
        public class UIANIMEINFO
        {
            /// <summary>
            /// An entry is identified by the pair of Target and Index, which is the pair
            /// SetAnimeEnd, PlayingAnimeState and EraseAnimeList match on, so one GameObject can
            /// have several entries with different indices.
            /// </summary>
            private GameObject _obj;
            private int _aniIndex;
            private ANIMESTATE _state;
            public GameObject Target
            {
                get { return _obj; }
                set { _obj = value; }
            }
            public int Index
            {
                get { return _aniIndex; }
                set { _aniIndex = value; }
            }
            public ANIMESTATE State
            {
                get { return _state; }
                set { _state = value; }
            }
        }

        /// <summary>
        /// スロット演出の終了を管理する
        /// </summary>
        public class SlotEndManage
        {
            /// <summary>
            /// Handle of the sound started in the constructor, kept so SetSlotEnd can stop exactly
            /// that sound and no other.
            /// </summary>
            private brivovio.TBaudio.Handle _seHandle;
            private int _slotNum;
            /// <summary>
            /// Number of slots reported finished so far; the sound stops at the moment this count
            /// equals _slotNum, and later reports change nothing more.
            /// </summary>
            private int _endCount;

            public delegate void SlotEndCallBack();

            /// <summary>
            /// Each new SlotEndManage starts its own sound; StartSlot and StartSlot2 hand
            /// SetSlotEnd to every face panel as the signal that one slot has stopped.
            /// </summary>
            public SlotEndManage(int slotNum)
            {
                _slotNum = slotNum;
                _seHandle = brivovio.TBaudio.Play(138);
            }

            // 全スロットが止まったらSEを止める
            public void SetSlotEnd()
            {
                // Example: with four panels, the fourth report makes the count 4 and stops the
                // sound; a fifth report makes it 5 and does nothing.
                _endCount++;
                if (_endCount == _slotNum)
                {
                    brivovio.TBaudio.Stop(_seHandle);
                }
            }
        }

        /// <summary>
        /// Only grows, apart from the reset to 0 in Initialize, so each started animation gets a
        /// fresh Index and a reused GameObject can still be told apart from its earlier runs.
        /// </summary>
        protected int _animeIndexCount;
        /// <summary>
        /// Entries stay here until EraseAnimeList or ClearData removes them; finishing an animation
        /// only marks its entry END.
        /// </summary>
        protected List<UIANIMEINFO> _uiAnimeList;
        // HP表示する敵ユニット
        private List<UIUnitInfo> _hpUnitList;
        /// <summary>
        /// Created by Setup; every SetWaveInfo and GetWaveInfo wrapper and the PvP setters
        /// dereference it, so Setup must run before any of them.
        /// </summary>
        private Wave.WaveInfo _waveInfo;
        // カットイン
        private CutInScene _cutInScene;
        /// <summary>
        /// Created by ComboInitialize; CreateAtkUp skips its work while this is null, but
        /// IsComboAnimeEnd reads it directly and so needs ComboInitialize first.
        /// </summary>
        private BattleComboCtrl _battleCombo;
        /// <summary>
        /// Set by InitializeBossFinish and dropped when its OnEndedTween reports true, so
        /// CreateBossFinish does nothing until InitializeBossFinish runs again.
        /// </summary>
        private BattleFinishCtrl _battleFinishCtrl;
        /// <summary>
        /// Created lazily by CreateCharCutin; PlayComboCutinTween empties it and refills it with
        /// the tweens of a single group before restarting them.
        /// </summary>
        protected List<UITweener> _comboTweenList;
        /// <summary>
        /// Left or right cut-in root chosen by the last CreateCharCutin call that passed its
        /// checks; PlayComboCutinTween and StopComboCutinTween act only on it and do nothing while
        /// it is null.
        /// </summary>
        private Transform _comboObject;
        /// <summary>
        /// Both cameras are cached in Initialize and looked up again by name in the coordinate
        /// helpers whenever they read null.
        /// </summary>
        protected Camera _mainCam;
        protected Camera _uiCam;
        // 2DUI用ルートオブジェクト
        protected GameObject _root2DObject;
        //--------------
        //	ターンリザルトの作成
        //--------------
        public struct TURN_RESULT
        {
            public int _killCount;	            // キル数
            public int _comboCount;	            // コンボ数
            public int _totalDamage;            // トータルダメージ
            /// <summary>
            /// Gates every add and set below; while it is false, damage, combo and kill counts stay
            /// unchanged, and the skipped values are not kept for later.
            /// </summary>
            public bool _myTurn;
        }
        /// <summary>
        /// Tallies for the current turn; ClearTurnResult zeroes them and clears _myTurn, so
        /// SetMyTurn(true) must follow before anything is counted.
        /// </summary>
        private TURN_RESULT _turnResult;
        /// <summary>
        /// Slots 0, 1 and 2 receive the kill, combo and damage objects in that order from
        /// TurnResultCoroutine; Update watches slot 2 and IsEndTurnResult checks all three.
        /// </summary>
        protected GameObject[] _turnResultObj;      // ターンリザルトのオブジェクト
        protected bool _createTurnResult;           // ターンリザルトを生成したかどうか

        // ユニット画像
        protected UnitFacePanel[] _facePanel;

        // ユニットの情報画面
        public GameObject _unitInfoObj;




        //----------
        //	敵出現マーカー
        //----------
        protected int _createCount;                                             // 敵ユニット出現マーカ―を作った数
        protected int _exitCount;                                               // 敵ユニットの出現マーカ―が退場させた数
        /// <summary>
        /// Work queue for the breadth-first SearchObject; one queue shared by all searches, created
        /// in Initialize and emptied at the start of each search.
        /// </summary>
        protected Queue<Transform> _serchObjectQueue;


        // インゲームのUI　ボトム以外(中身に依存しない位置にあるUI)
        private GameObject _gameUIObject;
        /// <summary>
        /// Tutorial UI root that SearchTutorialUIInstatiate clones from; found by name in
        /// Initialize and null if the scene has no such object.
        /// </summary>
        private GameObject _turopialObject;

        // マルチプレイヤーのターン開始タイマー
        private GameObject _mutliInputTimer;
        /// <summary>
        /// Number currently shown on the multiplayer timer; set to 9 on creation and decremented
        /// once per one-second signal.
        /// </summary>
        protected int _multiTimer_Num;
        // ストップ後の再開フラグ
        protected bool _multiTimerStopFlg;
        // ストップ命令が出ているフラグ
        protected bool _multiTimerStopOrder;
        /// <summary>
        /// Signature of the callback MultiPlayTimer_StopOrder stores and runs at the moment a
        /// pending stop takes effect.
        /// </summary>
        public delegate void CallStopMultiTimerAnimation();
        private CallStopMultiTimerAnimation _callback_MultiTimerAnimation;
        /// <summary>
        /// One-second interval timer; each Signal moves the countdown one step, and that step
        /// either rearms the interval or stops it.
        /// </summary>
        private TBtime _multiTimerTime;

        // 共通ダイアログ
        private GameObject _commonDlgObj = null;

        /// <summary>
        /// Callback stored by the common dialog creators and run by EndCallBackFromDlg once the
        /// open dialog has ended.
        /// </summary>
        public delegate void UI_CommonDlg_EndCallback();
        private UI_CommonDlg_EndCallback _commonDlgEndCallback = null;

        /// <summary>
        /// Step of the turn-result exit run in Update: 0 waits for the damage object, 1 sends every
        /// result object out, and any higher value does nothing until RequestTurnReault sets it
        /// back to 0.
        /// </summary>
        private int _strMessageUISep;


        /// <summary>
        /// The continue or give-up dialog created last; CloseContinueDialog and DecideContinueDlg
        /// each act on it once and then forget it.
        /// </summary>
        private GameObject _continueDlgObj;

        /// <summary>
        /// dlgPanel root found in Initialize; GetMenuButtonSetObject searches it first because
        /// LoadAfterSetting moves MenuBtn_Set under this panel.
        /// </summary>
        private GameObject _dlgRoot = null;
        /// <summary>
        /// Created in Awake and nulled in OnDisable; CreateFadeOut does nothing without it, and
        /// DeleteFadeOut then takes its fallback path.
        /// </summary>
        private MenuCommon.ScreenFade _screenFade;
        /// <summary>
        /// Cached scene instance; filled on the first Instance access and cleared in OnDisable so
        /// the next access searches the scene again.
        /// </summary>
        protected static BattleUIManager instance;

        /// <summary>
        /// Readable by anyone, but writable only through the protected setter of
        /// NotifyLoadFinished, so only this class and subclasses change it.
        /// </summary>
        private bool _notifyLoadFinished;
        private bool _isNotifiedLoadFinish;

        public delegate void EscapeInput();
        /// <summary>
        /// One-shot Escape handler: Update calls it on an unblocked Escape press and clears it
        /// right after, so it must be registered again before it can fire again.
        /// </summary>
        public EscapeInput _escapeInput;

        /// <summary>
        /// Replaced on each StartSlot or StartSlot2 call, which starts a new sound and a new
        /// finished-slot count.
        /// </summary>
        private SlotEndManage _slotEndManage;

        /// <summary>
        /// Cleared when a continue bundle load starts and set only by CloseContinueDialog;
        /// ContinueDlgCloseFlg exposes it.
        /// </summary>
        private bool _isUserDialogLoadEnd;
        public bool _loadIngameUIresident;   // set by the map editor when it reused the resident in-game UI

        /// <summary>
        /// 最低ローディング表示時間の残り
        /// </summary>
        public float MinLoadingedTime
        {
            get { return _MinLoadingedTime; }
            set { _MinLoadingedTime = value; }
        }

        /// <summary>
        /// インゲームUIのルートオブジェクト
        /// </summary>
        public GameObject GameUIObject
        {
            get { return _gameUIObject; }
        }

        /// <summary>
        /// シーン上のBattleUIManagerを取得する
        /// </summary>
        public static BattleUIManager Instance
        {
            get
            {
                // The name lookup runs only while the cache is empty; if no object named
                // BattleUIManager exists, null is returned and the search is repeated on the next
                // access.
                if (instance == null)
                {
                    GameObject obj = GameObject.Find("BattleUIManager");
                    if (obj != null)
                    {
                        instance = obj.GetComponent<BattleUIManager>();
                    }
                }
                return instance;
            }
        }

        // Awake.
        protected virtual void Awake()
        {
            // UITool作成.
            _uiTool = new UITool();

            _uiAnimeList = new List<UIANIMEINFO>();

            _hpUnitList = new List<UIUnitInfo>();

            // Three slots, one each for the kill, combo and damage result objects.
            _turnResultObj = new GameObject[3];

            // One face panel per HP display slot; SetFaceObject fills them, and most face-panel
            // loops below dereference every slot, so all four must be filled before those loops
            // run.
            _facePanel = new UnitFacePanel[NUM_HPDISPLAY];

            _screenFade = new MenuCommon.ScreenFade();
        }

        /// <summary>
        /// Releases the tool and drops the containers and the cached instance; afterwards calls
        /// that reach _uiTool, _facePanel or the lists meet null, and Instance searches the scene
        /// again.
        /// </summary>
        private void OnDisable()
        {
            _uiTool.Release();
            _uiTool = null;
            _screenFade = null;
            _uiAnimeList = null;
            _hpUnitList = null;
            _turnResultObj = null;
            _facePanel = null;
            instance = null;
        }

        /// <summary>
        /// マルチのゲームが開始したかどうかのフラグ
        /// </summary>
        public bool NotifyLoadFinished
        {
            get { return _notifyLoadFinished; }
            protected set { _notifyLoadFinished = value; }
        }

        public bool IsNotifiedLoadFinish
        {
            set { _isNotifiedLoadFinish = value; }
            get { return _isNotifiedLoadFinish; }
        }

        /// <summary>
        /// Must run after Awake and before any search: it caches both cameras, creates the search
        /// queue, finds the in-game UI root, and only then calls LoadAfterSetting, which searches
        /// under that root using the queue.
        /// </summary>
        public virtual void Initialize()
        {
            _animeIndexCount = 0;
            // Both camera objects must exist by these names when Initialize runs, since the
            // results are dereferenced at once.
            _mainCam = GameObject.Find("GameCamera").GetComponent<Camera>();
            _uiCam = GameObject.Find("2DUI/Camera").GetComponent<Camera>();

            // NGUI root of the hierarchy this component sits in.
            _root2DObject = NGUITools.GetRoot(this.gameObject);

            // 配列作成
            _serchObjectQueue = new Queue<Transform>();
            // オブジェクト検索
            _gameUIObject = GameObject.Find("2DUI/IngameUI_Set02");
            // 参照用の別オブジェクト生成
            LoadAfterSetting();
            _turopialObject = GameObject.Find("IngameTutorial_Set01");
            _dlgRoot = GameObject.Find("2DUI/dlgPanel");
        }


        public void LoadAfterSetting()
        {
            // The four in-game UI sets made active after loading, each found breadth-first by name
            // under the in-game root.
            string[] items = new string[]
            {
                "BottomInfo_Set", "UpperInfo_Set", "MenuBtn_Set", "WepRange_Set",
            };

            foreach (var x in items)
            {
                GameObject item = SearchObject(_gameUIObject, x);
                if (item != null)
                {
                    NGUITools.SetActive(item, true);
                }

                // Only MenuBtn_Set is moved, under 2DUI/dlgPanel; setting the parent property
                // keeps its world position. After the move it no longer sits under the in-game
                // root, so a later call does not find it there again.
                if (item != null && item.name == "MenuBtn_Set")
                {
                    GameObject dialogPanel = GameObject.Find("2DUI/dlgPanel");
                    item.transform.parent = dialogPanel.transform;
                }
            }

            // Looks the moved set up by its new path and makes its C_Btn_Menu01 child active;
            // GetMenuButtonObject later looks for Btn_Menu02 inside this set.
            GameObject parent = GameObject.Find("2DUI/dlgPanel/MenuBtn_Set");
            if (parent != null)
            {
                Transform menu = parent.transform.Find("C_Btn_Menu01");
                menu.gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// 必要な情報を初期化する
        /// </summary>
        /// <param name="mode">戦闘モード</param>
        public void Setup(Battle.Mode mode, GameObject waveIconBase)
        {
            // A new wave display replaces any earlier one, and gold, unit, elixir and evolution
            // start at 0 on it; the maximum and current wave are not set here and come from
            // SetWaveInfoMaxWave and SetWaveInfoNowWave.
            _waveInfo = new Wave.WaveInfo(mode, waveIconBase);
            SetWaveInfoGold(0);
            SetWaveInfoUnit(0);
            SetWaveInfoElixir(0);
            //	進化ポイント
            SetWaveInfoEvolution(0);
            //--------------
            _createCount = 0;   // 生成したマーカーの数をゼロにする
            _exitCount = 0;   // 退場させたマーカーの数をゼロにする
            // Resets the turn tallies and the created flag so IsEndTurnResult reports false until
            // a new result has been made.
            ClearTurnResult();
            // マルチプレイに関する表示の初期化
            DeleteOtherUserActivityFont();
        }

        /// <summary>
        /// インゲームデータを削除する
        /// </summary>
        public void ClearData()
        {
            // Drops every animation entry, so PlayingAnimeState reports NONE for any earlier
            // handle, while _animeIndexCount keeps counting from where it was.
            _uiAnimeList.Clear();
            _createCount = 0;
            _exitCount = 0;
            ClearTurnResult();
        }

        // Tick.
        private void Update()
        {
            // Counts the minimum loading time down by frame time and clamps it to 0; LoadWithTips
            // reads exactly 0 as meaning no countdown is running.
            if (_MinLoadingedTime > 0.0f)
            {
                _MinLoadingedTime -= Time.deltaTime;
                if (_MinLoadingedTime <= 0.0f)
                {
                    _MinLoadingedTime = 0.0f;
                }
            }

            // Advances the cut-in scene each frame once CreateCutin has created it.
            if (_cutInScene != null)
            {
                _cutInScene.OnUpdate();
            }
            _uiTool.OnUpdate();

            // Turn-result exit steps; see _strMessageUISep for the meaning of each value.
            switch (_strMessageUISep)
            {
                case 0:
                    // Waits until all three objects exist, since the flag is set only after the
                    // last one is made, and the damage object reports its restart time.
                    if (_createTurnResult && _turnResultObj[2] != null && _turnResultObj[2].GetComponent<TurnResultCtrl>().IsRestartTime())
                    {
                        _strMessageUISep = 1;
                    }
                    break;
                case 1:
                    //--------------
                    // ターンリザルトのオブジェクトを退場させる
                    //--------------
                    for (int i = 0; i < 3; i++)
                    {
                        if (_turnResultObj[i] != null)
                        {
                            _turnResultObj[i].GetComponent<TurnResultCtrl>().FrameOut();
                            _strMessageUISep++;
                        }
                    }
                    break;
            }

            // Drives the unit info dialog every frame once CreateUnitInfoDlg has made it.
            if (_unitInfoObj != null)
            {
                _unitInfoObj.GetComponent<UnitInfoDlg>().OnUpdate();
            }

            // The countdown is paused while a stop has taken effect;
            // MultiPlayTimer_RestartAnimation clears the flag and rearms the one-second interval.
            if (_mutliInputTimer != null)
            {
                if (_multiTimerStopFlg == false)
                {
                    _multiTimerTime.Update();
                    if (_multiTimerTime.Signal())
                    {
                        MultiPlayTimer_CallbackAnimation();
                    }
                }
            }

            // Escape fires the registered handler at most once, and the handler is cleared right
            // after the call; while UserInfo blocks input the key is not checked at all, so the
            // handler stays registered.
            if (_escapeInput != null)
            {
                if (UserInfo.IsInputBlocked == false)
                {
                    if (brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape))
                    {
                        _escapeInput();
                        _escapeInput = null;
                    }
                }
            }
        }

        // UIのボタンの入力を切り替える
        public void ButtonInputActiveChange(bool isActive)
        {
            //  2DUI以下の画像ボタン
            var obj = GameObject.Find("2DUI");
            // Both NGUI button kinds found under the 2DUI root are switched, so one call turns
            // every button there on or off at once; the 2DUI object must exist.
            var cImageButton = UIToolCommon.FindObjectsOfComponent2D<UIImageButton>(obj.transform);
            foreach (var imgBtn in cImageButton)
            {
                imgBtn.isEnabled = isActive;
            }

            var cButton = UIToolCommon.FindObjectsOfComponent2D<UIButton>(obj.transform);
            foreach (var btn in cButton)
            {
                btn.isEnabled = isActive;
            }
        }

        // 汎用アニメーション処理
        #region 汎用アニメーション処理
        public int PlayAnimeStart(GameObject target)
        {
            // アニメ情報を作る.
            var anime = new UIANIMEINFO();
            anime.Target = target;
            // Pre-increment makes the first index 1; the returned value is the Index stored in the
            // entry, and callers pass it with the target to SetAnimeEnd.
            anime.Index = ++_animeIndexCount;
            anime.State = ANIMESTATE.PLAYING;

            _uiAnimeList.Add(anime);

            return _animeIndexCount;
        }

        /// <summary>
        /// Marks the matching entry END without removing it; a target and index pair that is not in
        /// the list is ignored.
        /// </summary>
        public void SetAnimeEnd(GameObject target, int index)
        {
            GameObject i_obj = target;
            int i_index = index;
            var anime = _uiAnimeList.Find(
                (handle) =>
                {
                    return handle.Target == i_obj && handle.Index == i_index;
                }
            );
            if (anime != null)
            {
                anime.State = ANIMESTATE.END;
            }
        }

        /// <summary>
        /// Returns NONE when the target has been destroyed (Unity's null comparison) or no entry
        /// matches, otherwise the stored state. Example: after PlayAnimeStart(obj) returned 5 and
        /// SetAnimeEnd(obj, 5), a handle holding obj and 5 yields END.
        /// </summary>
        public ANIMESTATE PlayingAnimeState(UIANIMEINFO handle)
        {
            UIANIMEINFO i_handle = handle;

            ANIMESTATE retAnime = ANIMESTATE.NONE;

            var anime = _uiAnimeList.Find(
                (savehandle) =>
                {
                    return savehandle.Target == i_handle.Target && savehandle.Index == i_handle.Index;
                }
            );

            // The destroyed-target check comes after the search and overrides any stored PLAYING
            // or END state.
            if (i_handle.Target == null)
            { // アニメ終わって消えている
              // 終わっている.
                retAnime = ANIMESTATE.NONE;
            }
            else if (anime != null)
            { // アニメ中.
                retAnime = anime.State;
            }

            return retAnime;
        }

        /// <summary>
        /// Removes only the first entry matching both Target and Index; all other entries are kept
        /// until ClearData.
        /// </summary>
        public void EraseAnimeList(UIANIMEINFO handle)
        {
            UIANIMEINFO i_handle = handle;

            var anime = _uiAnimeList.Find(
                (savehandle) =>
                {
                    return savehandle.Target == i_handle.Target && savehandle.Index == i_handle.Index;
                }
            );

            if (anime != null)
            {
                _uiAnimeList.Remove(anime);
            }
        }
        #endregion

        // 3D座標の座標を2D座標に変換
        public Vector3 WorldtoViwPortPos(Vector3 pos)
        {
            if (_mainCam == null)
            {
                _mainCam = GameObject.Find("GameCamera").GetComponent<Camera>();
            }

            if (_uiCam == null)
            {
                _uiCam = GameObject.Find("2DUI/Camera").GetComponent<Camera>();
            }

            // Projects through the game camera; only points in front of it (z above 0) and
            // strictly inside the 0 to 1 viewport range are mapped back through the UI camera to a
            // flat UI position. Example: a unit at the screen centre gives viewport (0.5, 0.5, d),
            // which becomes the UI camera's centre with z 0; points on an edge, outside or behind
            // the camera all return Vector3.zero.
            Vector3 PosPort = _mainCam.WorldToViewportPoint(pos);

            // _mainCamのビューポートの 0.0<_mainCamのビューポートの座標値<1.0 にいるときのみ.
            if (PosPort.z > 0.0f && PosPort.x > 0.0f && PosPort.x < 1.0f && PosPort.y > 0.0f && PosPort.y < 1.0f)
            {
                Vector3 PosWld = _uiCam.ViewportToWorldPoint(PosPort);
                PosWld.z = 0;
                return PosWld;
            }

            return Vector3.zero;
        }

        public Vector3 WorldtoScreenPos(Vector3 pos)
        {
            if (_mainCam == null)
            {
                _mainCam = GameObject.Find("GameCamera").GetComponent<Camera>();
            }

            if (_uiCam == null)
            {
                _uiCam = GameObject.Find("2DUI/Camera").GetComponent<Camera>();
            }

            // Converts with the UI camera alone, so the input must already be a UI-space world
            // position; z is flattened to 0 on the result.
            Vector3 retPos = _uiCam.WorldToScreenPoint(pos);
            retPos.z = 0;

            return retPos;
        }

        public Vector3 ScreenPostoWorld(Vector3 vec)
        {
            if (_mainCam == null)
            {
                _mainCam = GameObject.Find("GameCamera").GetComponent<Camera>();
            }

            if (_uiCam == null)
            {
                _uiCam = GameObject.Find("2DUI/Camera").GetComponent<Camera>();
            }

            // Reverse of WorldtoScreenPos for the UI camera; the input's z is passed to
            // ScreenToWorldPoint as given and only the result's z is set to 0.
            Vector3 retPos = _uiCam.ScreenToWorldPoint(vec);
            retPos.z = 0;

            return retPos;
        }

        // アサインバンドルからロードしてUIを作部
        public GameObject EditorCreateTableObject(int itemId) { return _uiTool.EditorCreateTableObject(itemId); }
        public GameObject CreateObjectFromTable(int item_id) { return _uiTool.CreateObjectFromTableInGame(item_id); }
        public GameObject CreateObjectFromBundle(int itemId, bool noParent = false)
        {
            // noParent selects the UITool variant that creates the object without attaching it to
            // a parent; otherwise the table's normal creation is used.
            if (noParent)
            {
                return _uiTool.CreateObjectFromTableNoParent(itemId);
            }
            else
            {
                return _uiTool.CreateObjectFromTable(itemId);
            }
        }
        public GameObject SearchPackedObject(int packedId)
        {
            // Finds the table entry's parent by name anywhere in the scene and the named child
            // directly under it, so both must exist; the child is made active if needed and
            // returned without cloning.
            string parentSTr = UIParam.get_parentName(packedId);
            GameObject parent = GameObject.Find(parentSTr);

            string objStr = UIParam.get_ObjectName(packedId);
            Transform tevent = parent.transform.Find(objStr);

            if (!tevent.gameObject.activeSelf)
            {
                tevent.gameObject.SetActive(true);
            }

            return tevent.gameObject;
        }
        public GameObject SearchInGameUI(int itemId)
        {
            // Searches by the table's object name, breadth-first under the in-game UI root, and
            // returns the object itself rather than a clone.
            return SearchObject(_gameUIObject, UIParam.get_ObjectName(itemId));
        }

        public GameObject SearchInGameUI(string name)
        {
            return SearchObject(_gameUIObject, name);
        }

        // 複製した,ものを探してくる
        protected GameObject PackedSeekObject(GameObject seekObj, int itemId, bool isFront)
        {
            // A positive base parameter redirects the lookup to another table entry: object and
            // parent names then come from that entry, while the sound id and delay are still read
            // from the original itemId.
            int newItemId = itemId;

            if (UIParam.get_baseParam(itemId) > 0)
            {
                newItemId = UIParam.get_baseParam(itemId);
            }

            GameObject parent = SearchObject(seekObj, UIParam.get_ObjectName(newItemId));
            GameObject latestObj = null;

            if (parent != null)
            {
                // The found object is cloned, never returned itself, so every call makes a new
                // copy; Unity appends (Clone) to the name, and stripping it lets later name
                // searches find the copy under the template's name.
                latestObj = Instantiate(parent) as GameObject;
                // パッケージの可視性に依存しないオブジェクト生成
                {
                    if (!latestObj.activeSelf)
                    {
                        latestObj.SetActive(true);
                    }
                }

                latestObj.name = latestObj.name.Replace("(Clone)", string.Empty);

                if (!isFront)
                {
                    // When not in front, the clone moves under the table's parent object; local
                    // scale and position are saved first and restored after, because setting the
                    // parent property keeps world values instead of local ones.
                    Vector3 latestScale = latestObj.transform.localScale;
                    Vector3 latestPos = latestObj.transform.localPosition;

                    GameObject packedDlgObj = GameObject.Find(UIParam.get_parentName(newItemId));
                    latestObj.transform.parent = packedDlgObj.transform;

                    latestObj.transform.localScale = latestScale;
                    latestObj.transform.localPosition = latestPos;
                }

                // A sound id of 0 or less means no sound. Otherwise a delay of exactly 0 plays at
                // once, a positive delay attaches UISoundClass to play it later, and a negative
                // delay plays nothing.
                int sndId = UIParam.get_playSound(itemId);
                if (sndId > 0)
                {
                    float f = UIParam.get_LaterSeconds(itemId);
                    if (f == 0.0f)
                    {
                        brivovio.TBaudio.Play(sndId);
                    }
                    else if (f > 0.0f)
                    {
                        latestObj.AddComponent<uiSound.UISoundClass>();
                        latestObj.GetComponent<uiSound.UISoundClass>().Initialize(sndId, f);
                    }
                }
            }
            // Null when seekObj is null or no object with the name exists under it; a clone
            // otherwise.
            return latestObj;
        }

        public GameObject SearchInGameUIInstatiate(int mItemId, bool isFront = false)
        {
            return PackedSeekObject(_gameUIObject, mItemId, isFront);
        }

        /// <summary>
        /// Same cloning rules as SearchInGameUIInstatiate, but searching under the tutorial root
        /// found in Initialize.
        /// </summary>
        public GameObject SearchTutorialUIInstatiate(int mItemId, bool isFront = false)
        {
            return PackedSeekObject(_turopialObject, mItemId, isFront);
        }

        // メッセージを取得して文字列を返す
        public string ExchangeMessageString(string operationStr, int[] subStrArray) { return _uiTool.ExchangeMessageString(operationStr, subStrArray); }
        public string ExchangeMessageString(string operationStr, string[] subStrArray) { return _uiTool.ExchangeMessageString(operationStr, subStrArray); }
        /// <summary>
        /// Two substitution passes run in order, numbers first and then strings, each on the output
        /// of the one before, so the second pass sees text already changed by the first.
        /// </summary>
        public string ExchangeMessageMulti(string message, int[] subStrArray, string[] subStrStrArray)
        {
            // 0～9は文字配列に差し替え置換
            string buf = _uiTool.ExchangeMessageString(message, subStrArray);
            // {}で囲む文字を文字配列に差し替え置換
            string buf2 = _uiTool.ExchangeMessageString(buf, subStrStrArray);
            return buf2;
        }
        // 画面NDC座標から3D座標
        public GameObject CreateObjectFromTable(int itemId, Vector3 screen) { return _uiTool.CreateObjectFromTableInGame((int)itemId, screen); }
        public GameObject CreateMostFrontPanel(int itemId, Vector3 rot) { return _uiTool.CreateMostFrontPanel((int)itemId, rot); }
        public GameObject CreateObjectFromTableNoParent(int item_id) { return _uiTool.CreateObjectFromTableNoParent((int)item_id); }
        public Vector3 OffsetValueFromTable(int itemId) { return _uiTool.OffsetValueFromTable(itemId); }
        // アイテムの数を桁数ごとに分けて配列で取得
        public int[] NumberNumData(int number) { return _uiTool.NumberNumData(number); }

        // -----------------------------
        // HP描画クラス
        public UIUnitInfo CreateUIUnitInfo(int unitId, int hp, int team, bool isDead)
        {
            // Each call adds a new entry even when the unique id is already listed; the lookups
            // below act only on the first entry with a given id.
            UIUnitInfo hpInfo = new UIUnitInfo(unitId, hp, team, isDead);
            _hpUnitList.Add(hpInfo);
            return hpInfo;
        }

        public void SetUnitInfoPos(int unitId, Vector3 pos)
        {
            // Linear search that updates only the first HP entry with the id; an unknown id is
            // ignored. SetUnitInfoHP and SetUnitInfo_Multi follow the same rule.
            foreach (var unit in _hpUnitList)
            {
                if (unit.UniqueId == unitId)
                {
                    unit.SetHPScreenPos(pos);
                    break;
                }
            }
        }

        public void SetUnitInfoHP(int unitId, float hp)
        {
            foreach (var unit in _hpUnitList)
            {
                if (unit.UniqueId == unitId)
                {
                    unit.SetHP(hp);
                    break;
                }
            }
        }

        public void SetUnitInfo_Multi(int unitID, bool bFlg, int UserID)
        {
            foreach (var unit in _hpUnitList)
            {
                if (unit.UniqueId == unitID)
                {
                    unit.SetMultiPlayer(bFlg, UserID);
                    break;
                }
            }
        }

        // HPGAUGE可視性
        public void SetUnitInfoVisibility(bool _bVisivility)
        {
            // Applies the visibility to every HP entry in the list at once.
            foreach (var unit in _hpUnitList)
            {
                unit.SetVisibility(_bVisivility);
            }
        }
        /// <summary>
        /// 対象のHPゲージを削除する
        /// </summary>
        /// <param name="unitId"></param>
        public void SetDeadClear(int unitId)
        {
            // Calls DeadClearInfo and removes the first entry with the id; the break ends the loop
            // right after the removal, so the shifted indices are never read.
            for (int i = 0; i < _hpUnitList.Count; ++i)
            {
                UIUnitInfo info = _hpUnitList[i];
                if (info.UniqueId == unitId)
                {
                    info.DeadClearInfo();
                    _hpUnitList.Remove(info);
                    break;
                }
            }
        }
        public GameObject GetCharaGraphicResorce(int unitId)
        {
            // Resolves the unit's atlas bundle label and returns the loaded atlas object from the
            // UI bundle, or a table-created object in editor debug; GetCharaComboCutinResorce does
            // the same with the unit's in-game cut-in label.
            int bundleId = UnitParam.get_atlasBundleLabel(unitId);

            //エディターで直接AtlasにアクセスしているのでReferenceエラーが発生しているので売ればだけエディター用の物に差し替える
            if (IsEditorDebug())
            {
                return EditorCreateTableObject(bundleId);
            }

            return GetUIBundle().GetAtlasBundle(bundleId);
        }
        public GameObject GetCharaComboCutinResorce(int unitId)
        {
            int bundleId = UnitParam.get_InGameCutinLabel(unitId);

            //エディターで直接AtlasにアクセスしているのでReferenceエラーが発生しているので売ればだけエディター用の物に差し替える
            if (IsEditorDebug())
            {
                return EditorCreateTableObject(bundleId);
            }

            return GetUIBundle().GetAtlasBundle(bundleId);
        }
        //-----------------------------------
        // カットインクラス
        //-----------------------------------

        /// <summary>
        /// 指定した味方ユニットの顔アイコンを選択された状態に切り替える
        /// </summary>
        /// <param name="unitId"></param>
        public int SelectUnit(int unitId, int Sort)
        {
            // Scales up each panel matching both unit id and Sort and clears the scale of all
            // others; returns the matched slot, or -1 if none matches, and with several matches
            // the last one wins.
            int pos = -1;
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                UnitFacePanel face = _facePanel[i];
                if (face.UnitId == unitId && face.Sort == Sort)
                {
                    face.setCurrentScale(true);
                    pos = i;
                }
                else
                {
                    face.ClearCurrentScale(true);
                }
            }
            return pos;
        }

        /// <summary>
        /// 選択状態のアイコンをOFF
        /// </summary>
        public int SelectNoUnit()
        {
            // Clears the selection scale on all four panels and returns -1.
            int idx = -1;
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                _facePanel[i].ClearCurrentScale(true);
            }
            return idx;
        }

        /// <summary>
        /// 顔パネルモデルを死亡に変更
        /// </summary>
        /// <param name="unitId"></param>
        public void SetDeadFacePanel(int unitId, int sort)
        {
            // Only the first panel matching unit id and Sort is marked dead.
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                if (_facePanel[i].UnitId == unitId && _facePanel[i].Sort == sort)
                {
                    _facePanel[i].SetDead();
                    break;
                }
            }
        }

        /// <summary>
        /// 撤退テキストを表示
        /// </summary>
        public void SetFacePanelWithdrawalText(int unitId, int sort)
        {
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                if (_facePanel[i].UnitId == unitId && _facePanel[i].Sort == sort)
                {
                    _facePanel[i].SetMultiWithdrawalText();
                    break;
                }
            }
        }

        /// <summary>
        /// 顔パネルモデルを顔に変更
        /// </summary>
        /// <param name="unitId"></param>
        public UnitFacePanel SetRecharacterFacePanel(int resurrectionIid, int giveType)
        {
            // Reuses the first dead panel found in slot order for the revived unit, whichever unit
            // died there; returns null when no panel is dead.
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                // 死亡しているやつに変更
                if (_facePanel[i].IsDead == true)
                {
                    _facePanel[i].SetReCharacter(resurrectionIid, giveType);
                    return _facePanel[i];
                }
            }
            // リザレクションする相手が見つからなかった
            return null;
        }

        /// <summary>
        /// ユニットパネル-選択状態を解除
        /// </summary>
        public void ClearUnitPanel(int idx)
        {
            // Indices outside 0 to 3, including the -1 the select methods return for no match, are
            // ignored.
            if (idx > -1 && idx < 4)
            {
                _facePanel[idx].ClearCurrentScale(true);
            }
        }
        /// <summary>
        /// 対象のUnitPanelの配列の位置を返す
        /// </summary>
        /// <param name="Uid"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public int GetUnitPanelNo(int Uid, int pt)
        {
            // Returns -1 once OnDisable has dropped the array; otherwise skips empty slots and
            // returns the first slot matching both ids, or -1.
            if (_facePanel == null)
            {
                return -1;
            }

            int idx = -1;
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                if (_facePanel[i] != null && _facePanel[i].UnitId == Uid && _facePanel[i].Sort == pt)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// ユニットパネル-選択状態を解除
        /// </summary>
        public int DisplayUnitPanelGo(int unitId, int Sort)
        {
            // Unlike GetUnitPanelNo it acts on every matching panel and returns the last matching
            // slot; empty slots are skipped.
            int idx = -1;
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                if (_facePanel[i] != null)
                {
                    if (_facePanel[i].UnitId == unitId && _facePanel[i].Sort == Sort)
                    {
                        _facePanel[i].DisplayPanelGo();
                        idx = i;
                    }
                }
            }
            return idx;
        }

        /// <summary>
        /// Multi専用の可視性関数
        /// </summary>
        /// <param name="Uid"></param>
        /// <param name="Sort"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public int SetMultiActiveVisiblliy(int Uid, int pt, bool view)
        {
            // Sets visibility on every panel matching the id pair and returns the last matching
            // slot, or -1; every slot must be filled.
            int idx = -1;
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                if (_facePanel[i].UnitId == Uid && _facePanel[i].Sort == pt)
                {
                    _facePanel[i].SetMultiActiveVisiblliy(view);
                    idx = i;
                }
            }
            return idx;
        }
        /// <summary>
        /// マルチプレイ中に行動しているプレイヤーのプレイヤー名を表示する
        /// </summary>
        /// <param name="userID"></param>
        public void OtherUserActivityFont(int userID)
        {
            // Only acts when the Label_Player label exists. The text is a message-table format
            // string filled with the entry of MultiChatView.textColor at userID and the user's
            // name, so userID serves both as the registration id and as the index into that array.
            var multiFont = SearchInGameUI("Label_Player");
            if (multiFont != null)
            {
                var userData = Battle.SystemInfomation.Instance.userDataManager.GetData((BattleDataInfo.BATTLE_PLAYER_REGIST_ID_ENUM)userID);

                _uiTool.SettingRodinFont(multiFont);
                UILabel text = multiFont.GetComponent<UILabel>();

                if (text)
                {
                    string playerName = MultiChatView.textColor[userID];
                    string strBuf = g_db.UIMessageTable.get_message(528);

                    text.text = string.Format(strBuf, playerName, userData.userName);
                }

                // The alpha tween is enabled again so the label animates each time it is shown.
                var tAlpha = multiFont.GetComponent<TweenAlpha>();
                if (tAlpha)
                {
                    tAlpha.enabled = true;
                }

                multiFont.SetActive(true);
            }
        }
        public void DeleteOtherUserActivityFont()
        {
            // Setup calls this so each new battle starts with the label hidden.
            var multiFont = SearchInGameUI("Label_Player");
            if (multiFont != null)
            {
                multiFont.SetActive(false);
            }
        }

        #region UnitFace スロットアニメーション
        public void StartSlot()
        {
            _slotEndManage = null;
            // A new counter sized to the four panels is created before the slots start, so the
            // sound stops only when every panel has reported.
            _slotEndManage = new SlotEndManage(_facePanel.Length);

            SlotManager.StartSlot();
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                // Each panel gets the counter's SetSlotEnd as its finished signal; StartSlot2
                // differs only in calling SlotManager.StartSlot2.
                _facePanel[i].StartSlot(_slotEndManage.SetSlotEnd);
            }
        }

        public void StartSlot2()
        {
            _slotEndManage = null;
            _slotEndManage = new SlotEndManage(_facePanel.Length);

            SlotManager.StartSlot2();
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                _facePanel[i].StartSlot(_slotEndManage.SetSlotEnd);
            }
        }
        #endregion

        /// <summary>
        /// 指定した味方ユニットの顔アイコンを選択された状態に切り替える
        /// </summary>
        /// <param name="unitId"></param>
        public void SelectUnit(int unitId, int pt, bool isPlayer)
        {
            // Forwards to the two-argument SelectUnit and discards the returned slot index.
            SelectUnit(unitId, pt);
        }

        public void ClearUnitUnderPanel() { }
        public void SetFaceObject(UnitFacePanel unit, int setPanelNo)
        {
            // Slots at NUM_HPDISPLAY or above are ignored, leaving the array unchanged.
            if (setPanelNo < NUM_HPDISPLAY)
            {
                _facePanel[setPanelNo] = unit;
            }
            else
            {
                // ありえないので、何もしない
            }
        }

        public UnitFacePanel GetFacePanel(int index)
        {
            if (_facePanel == null) { return null; }
            // Returns null for indices outside 0 to 3, or when OnDisable has dropped the array.
            if (index < NUM_HPDISPLAY && index > -1)
            {
                return _facePanel[index];
            }
            return null;
        }

        /// <summary>
        /// ESP発動エフェクト
        /// </summary>
        /// <param name="Sort">何番目の団</param>
        /// <param name="unitId">ユニットID</param>
        public void SetESPEffect(int Sort, int unitId)
        {
            // Starts the ESP effect on every panel whose unit id and Sort match, not only the
            // first.
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                if (_facePanel[i].UnitId == unitId && _facePanel[i].Sort == Sort)
                {
                    _facePanel[i].ActiveESPEffect();
                }
            }
        }

        /// <summary>
        /// Face vs battle
        /// </summary>
        /// <param name="S_id"></param>
        /// <param name="type"></param>
        public void SetFacePanelESP(int UserId, int UnitId, int type)
        {
            // UserId is compared with each panel's Sort, so here Sort identifies the owning user;
            // empty slots are skipped and every match is updated.
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                if (_facePanel[i] != null)
                {
                    if (_facePanel[i].UnitId == UnitId && _facePanel[i].Sort == UserId)
                    {
                        _facePanel[i].SetFacePanelESP(UserId, type);
                    }
                }
            }
        }
        public void StartLoadUnitDetailBundle()
        {
            if (TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null)
            {
                TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("LoadUnitinfo");
            }
            // First of two steps: queues the unit detail bundle for load with object creation, and
            // the queue calls the parameterless CreateUnitInfoDlg when it is done.
            _uiTool.GetUIBundle().AddLoadQue(256, CreateUnitInfoDlg, bObjectCreate:true);
        }
        /// <summary>
        /// ユニット詳細ダイアログ作成要望時呼び出し
        /// </summary>
        public void CreateUnitInfoDlg()
        {
            if (TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null)
            {
                TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("CreateUnitinfo");
            }
            // Second step: keeps the created dialog object, which Update then drives each frame.
            _unitInfoObj = Instance.CreateObjectFromTable(256);
        }
        /// <summary>
        /// ユニット情報ダイアログを表示する
        /// </summary>
        /// <param name="uniqueId"></param>
        /// <param name="charaActIndex"></param>
        public void CreateUnitInfoDlg(int uniqueId, int charaActIndex, bool isRush)
        {
            // Does nothing until the dialog object exists, so StartLoadUnitDetailBundle must have
            // completed first.
            if (_unitInfoObj != null)
            {
                if (TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null)
                {
                    TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog("SetUnitinfo");
                }
                UnitInfoDlg unitDlg = _unitInfoObj.GetComponent<UnitInfoDlg>();
                // Only when the dialog accepts the request are the face panels marked as showing
                // it and input switched to unit-detail mode.
                if (unitDlg.ConfrimShow(256, uniqueId, charaActIndex, isRush))
                {
                    for (int i = 0; i < _facePanel.Length; ++i)
                    {
                        _facePanel[i].SetDispInfoDlg();
                    }

                    UserInput.UserInputMgr.Instance.SetMode(UserInput.UserInputMgr.Mode.UNIT_DETAIL);
                }
            }
        }

        public void OnClickMenuButton()
        {
            var btn = GetMenuButtonObject();
            if (btn)
            {
                var dlg = btn.GetComponent<MenuDlgCreate>();
                // An open unit info dialog is closed first, restoring the menu button's click, the
                // menu input and the unit-model input mode before the menu opens.
                if (CloseUnitInfoDlg())
                {
                    dlg.EnableClick = true;
                    UserInput.UserInputMgr.Instance.SetButtonEnable(UserInput.UserInputMgr.BUTTON_TYPE.MENU, true);
                    UserInput.UserInputMgr.Instance.SetMode(UserInput.UserInputMgr.Mode.UNIT_MODEL);
                }

                // マルチ用のチャット表示の場合、メニューを開けなくする必要がある。
                MultiChatCtrl cbase = MultiChatCtrl.SearchObject();
                if (cbase != null)
                {
                    cbase.CloseConsole();
                    cbase.DisableOpenButton();
                }
                dlg.OnClick();
            }
        }

        public void RegisterMenuDlgEscapeInput()
        {
            var btn = GetMenuButtonObject();
            if (btn)
            {
                var dlg = btn.GetComponent<MenuDlgCreate>();
                // Makes one Escape press act like clicking the menu button, through Update's
                // one-shot handler.
                UIMgr.BattleUIManager.Instance._escapeInput = dlg.OnClick;
            }
        }

        public void ResetFacepanelState()
        {
            // Every slot must hold a panel, as in the other panel loops.
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                _facePanel[i].ClearDispInfoDlg();
            }
        }
        /// <summary>
        /// ユニット情報ダイアログを消す
        /// </summary>
        public void DisAppearUnitInfoDlg()
        {
            // フェイスパネルの状態をリセットする
            ResetFacepanelState();

            // After the panels are reset, the menu button's click, the menu input and the
            // unit-model input mode are restored, and the chat gets back its colliders and open
            // button, undoing what OnClickMenuButton and showing the dialog changed.
            GameObject btn = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
            if (btn)
            {
                MenuDlgCreate dlg = btn.GetComponent<MenuDlgCreate>();
                dlg.EnableClick = true;
            }

            UserInput.UserInputMgr.Instance.SetButtonEnable(UserInput.UserInputMgr.BUTTON_TYPE.MENU, true);
            UserInput.UserInputMgr.Instance.SetMode(UserInput.UserInputMgr.Mode.UNIT_MODEL);

            MultiChatCtrl cbase = MultiChatCtrl.SearchObject();
            if (cbase != null)
            {
                cbase.SetAllActiveCollider();
                cbase.EnableOpenButton();
            }
        }
        /// <summary>
        /// ユニット情報ダイアログが出ているときに、別のページへ行こうとした際に無効になった。
        /// いずれのユニットの情報が出ていたか？
        /// </summary>
        public void ConfirmShowUnitInfoDlg()
        {
            for (int i = 0; i < _facePanel.Length; ++i)
            {
                _facePanel[i].ShowUnitInfoDialog();
            }
        }
        /// <summary>
        /// ユニット情報ダイアログを格納(戦闘・その他インゲームメニューからの場合)
        /// </summary>
        public bool CloseUnitInfoDlg()
        {
            // Returns true whenever the dialog object exists and starts its disappearance, but
            // keeps the reference so the same dialog can be shown again.
            if (_unitInfoObj != null)
            {
                _unitInfoObj.GetComponent<UnitInfoDlg>().DisAppearDlg();
                return true;
            }
            else
            {
                return false;
            }
        }

        public int GetShowingUnitInfoUniqueId()
        {
            // 0 stands for no dialog object; otherwise the dialog reports the unique id it is
            // showing.
            if (_unitInfoObj == null)
            {
                return 0;
            }

            return _unitInfoObj.GetComponent<UnitInfoDlg>().GetShowingUniqueId();
        }
        //==========================================
        // ウェーブ情報を更新するインクリメントではなく絶対値で来る
        public void SetWaveInfoGold(int gold)
        {
            // Every wave setter and getter here forwards to the display built in Setup and needs
            // Setup to have run.
            _waveInfo.SetWaveInfoGold(gold);
        }

        public int GetWaveInfoGold()
        {
            return _waveInfo.GetWaveInfoGold();
        }

        public void SetWaveInfoUnit(int unit)
        {
            _waveInfo.SetWaveInfoUnit(unit);
        }

        public int GetWaveInfoUnit()
        {
            return _waveInfo.GetWaveInfoUnit();
        }

        public void SetWaveInfoElixir(int setValue)
        {
            _waveInfo.SetWaveInfoElixir(setValue);
        }

        public int GetWaveInfoElixir()
        {
            return _waveInfo.GetWaveInfoElixir();
        }

        public void SetWaveInfoEvolution(int setValue)
        {
            _waveInfo.SetWaveInfoEvolution(setValue);
        }

        public int GetWaveInfoEvolution()
        {
            return _waveInfo.GetWaveInfoEvolution();
        }

        // PvP情報更新
        public void SetPvPUserInfo(string userId)
        {
            // PvP user, opponent and last-turn values go to the same wave display as the wave
            // counts.
            _waveInfo.SetPvPUserInfo(userId);
        }

        public void SetPvPOpponentInfo(string opponentId)
        {
            _waveInfo.SetPvPOpponentInfo(opponentId);
        }
        public void SetPvPLastTurnCount(int TurnCount)
        {
            _waveInfo.SetPvPLastTurnCount(TurnCount);
        }

        public void SetWaveInfoMaxWave(int setValue)
        {
            _waveInfo.SetWaveInfoMaxWave(setValue);
        }

        public int GetWaveInfoMaxWave()
        {
            return _waveInfo.GetWaveInfoMaxWave();
        }

        public void SetWaveInfoNowWave(int setValue)
        {
            _waveInfo.SetWaveInfoNowWave(setValue);
        }

        public int GetWaveInfoNowWave()
        {
            return _waveInfo.GetWaveInfoNowWave();
        }



        public void UIAssetLoadLastWave()
        {
            // Queues eight bundles for loading only, without creating objects; in editor debug
            // nothing is queued. Id 282 is also the object CreateBossFinish creates.
            if (_uiTool.IsEditorDebug() == false)
            {
                GetUIBundle().AddLoadQue(182, null, bObjectCreate:false);
                GetUIBundle().AddLoadQue(183, null, bObjectCreate:false);
                GetUIBundle().AddLoadQue(184, null, bObjectCreate:false);
                GetUIBundle().AddLoadQue(186, null, bObjectCreate:false);
                GetUIBundle().AddLoadQue(187, null, bObjectCreate:false);
                GetUIBundle().AddLoadQue(282, null, bObjectCreate:false);
                GetUIBundle().AddLoadQue(147, null, bObjectCreate:false);
                GetUIBundle().AddLoadQue(146, null, bObjectCreate:false);
            }
        }



        public bool currentInfoPanel(out int actionIndex)
        {
            actionIndex = 0;
            return false;
        }

        #region カットイン
        public bool CreateCutin(int uniqueId, int unitId)
        {
            // Returns false until the unit's atlas bundle and the game object lists 239 and 240
            // are loaded, a check skipped in editor debug.
            int bundleId = UnitParam.get_atlasBundleLabel(unitId);

            //エディターで直接AtlasにアクセスしているのでReferenceエラーが発生しているので売ればだけエディター用の物に差し替える
            if (IsEditorDebug() == false)
            {
                if (GetUIBundle().IsLoaded(bundleId) == false || GetUIBundle().IsGameObjectListLoaded(239) == false || GetUIBundle().IsGameObjectListLoaded(240) == false)
                {
                    return false;
                }
            }

            // Only a unit present in the HP list gets a cut-in; for any other unique id the method
            // returns false.
            foreach (var x in _hpUnitList)
            {
                if (x.UniqueId == uniqueId)
                {
                    GameObject gameObject = GameObject.Find("SkillRunSceneManager");
                    // The CutInScene component is added to SkillRunSceneManager once and reused;
                    // Initialize runs on every call, and true comes back only once the scene
                    // reports loadend.
                    if (_cutInScene == null)
                    {
                        _cutInScene = gameObject.AddComponent<CutInScene>();
                    }
                    if (gameObject.GetComponent<CutInScene>() != null)
                    {
                        _cutInScene.Initialize(unitId);
                        if (!_cutInScene.loadend)
                            return false;

                        return true;
                    }
                    break;
                }
            }
            return false;
        }

        public void DeleteCutin()
        {
            // The component reference is kept after DestroyObject, so the next CreateCutin reuses
            // the same component.
            _cutInScene.DestroyObject();
        }

        public void SetCutInCallBackMessage(CutInScene.CallBackMessage cbm)
        {
            if (_cutInScene != null)
            {
                _cutInScene.AddCallBackMessage(cbm);
            }
        }

        public void PlayCutinTween(int difPos)
        {
            _cutInScene.SetandPlay(difPos);
        }
        #endregion
        #region 敵ユニット出現マーカー

        public void MarkerExitTranskate()
        {
            // Counts one exited marker; IsEndMarkerTranslate compares this count with
            // _createCount.
            ++_exitCount;
        }

        public bool IsEndMarkerTranslate()
        {
            // True once exits have caught up with created markers; with both counters at 0 it is
            // true straight away.
            return _exitCount >= _createCount;
        }

        // 敵マーカーの管理カウント変数をクリアする
        public void ClearEndMarkerTranslateCount()
        {
            _createCount = 0;
            _exitCount = 0;
        }
        #endregion
        #region TurnResult

        /// <summary>
        /// ターンリザルト情報を0に戻す
        /// </summary>
        public void ClearTurnResult()
        {
            _createTurnResult = false;

            _turnResult._comboCount = 0;
            _turnResult._killCount = 0;
            _turnResult._totalDamage = 0;
            _turnResult._myTurn = false;
        }

        // ダメージ足し算
        public void AddTotalDamageToTurnResult(int dm)
        {
            // Damage adds up only during the player's own turn; damage from other turns is
            // dropped.
            if (_turnResult._myTurn)
            {
                _turnResult._totalDamage += dm;

            }
        }
        public int GetTotalDamageToTurnResult()
        {
            return _turnResult._totalDamage;
        }

        // コンボ数を置き換え
        public void SetTotalComboToTurnResult(int turnResultInComboCount)
        {
            // Replaces the count rather than adding to it, unlike AddTotalComboToTurnResult; also
            // ignored outside the player's turn.
            if (_turnResult._myTurn)
                _turnResult._comboCount = turnResultInComboCount;
        }

        // コンボ数足し算
        public void AddTotalComboToTurnResult(int inComboCount)
        {
            if (_turnResult._myTurn)
                _turnResult._comboCount += inComboCount;
        }

        public int GetTotalComboToTurnResult()
        {
            return _turnResult._comboCount;
        }

        public void IncrementKillCountToTurnResult()
        {
            if (_turnResult._myTurn)
                ++_turnResult._killCount;
        }

        public int GetKillCountToTurnResult()
        {
            return _turnResult._killCount;
        }

        public void SetMyTurn(bool isMyTurn)
        {
            // The only writer of _myTurn besides ClearTurnResult; it must follow each clear for
            // the tallies to count.
            _turnResult._myTurn = isMyTurn;
        }

        // ターンリザルト-キル数オブジェクト作成
        public GameObject CreateTurnResultKill()
        {
            // Clones the kill template at its packaged parent, attaches TurnResultCtrl in kill
            // mode, then hides children 1 to 3 under its first child while child 0 is left as is;
            // the template needs at least four children there.
            GameObject ret = SearchInGameUIInstatiate(15, false);
            ret.AddComponent<TurnResultCtrl>().Initilize(TurnResultCtrl.TURNRESULT_TYPE.KILL);

            // BG内の数値スプライトは初期状態はα値:0にしておく
            GameObject font = ret.transform.GetChild(0).gameObject;

            for (int i = 0; i < 3; ++i)
            {
                GameObject ttt = font.transform.GetChild(i + 1).gameObject;
                ttt.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
            }

            return ret;
        }

        // ターンリザルト-コンボ数オブジェクト作成
        public GameObject CreateTurnResultCombo()
        {
            // Same steps as the kill object, with the combo template and combo mode.
            GameObject ret = SearchInGameUIInstatiate(16, false);
            ret.AddComponent<TurnResultCtrl>().Initilize(TurnResultCtrl.TURNRESULT_TYPE.COMBO);

            // BG内の数値スプライトは初期状態はα値:0にしておく
            GameObject font = ret.transform.GetChild(0).gameObject;
            for (int i = 0; i < 3; ++i)
            {
                GameObject ttt = font.transform.GetChild(i + 1).gameObject;
                ttt.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
            }

            return ret;
        }

        // ターンリザルト-ダメージ数オブジェクト作成
        public GameObject CreateTurnResultDamage()
        {
            GameObject ret = SearchInGameUIInstatiate(17, false);
            ret.AddComponent<TurnResultCtrl>().Initilize(TurnResultCtrl.TURNRESULT_TYPE.DAMAGE);

            // BG内の数値スプライトは初期状態はα値:0にしておく
            GameObject font = ret.transform.GetChild(0).gameObject;

            // The damage object hides seven sprites under its first child instead of three.
            for (int i = 0; i < 7; ++i)
            {
                GameObject ttt = font.transform.GetChild(i + 1).gameObject;
                ttt.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
            }

            return ret;
        }

        private IEnumerator TurnResultCoroutine()
        {
            // Creates the three objects 0.25 s apart, kill at 0.25 s, combo at 0.5 s and damage at
            // 0.75 s, then stores the turn's total damage through UserInfo.SetMaxDamage.
            yield return new WaitForSeconds(0.25f);
            _turnResultObj[0] = CreateTurnResultKill();
            yield return new WaitForSeconds(0.25f);
            _turnResultObj[1] = CreateTurnResultCombo();
            yield return new WaitForSeconds(0.25f);
            _turnResultObj[2] = CreateTurnResultDamage();

            UserInfo.Instance.SetMaxDamage(GetTotalDamageToTurnResult());

            // Set last so that Update and IsEndTurnResult see all three objects only once they
            // exist.
            _createTurnResult = true;
        }

        // ターンリザルトを生成する
        public void RequestTurnReault()
        {
            // Resetting the exit step before the coroutine makes Update wait for the new damage
            // object; the coroutine is started by name, so StopCoroutine with the same name can
            // end it.
            _strMessageUISep = 0;
            StartCoroutine("TurnResultCoroutine");
        }

        // 現在の状態
        public bool IsEndTurnResult()
        {
            // False until all three objects exist; after that true once every slot reads null,
            // which for Unity objects includes destroyed ones.
            if (!_createTurnResult)
            {
                return false;
            }

            bool bEnd = true;
            for (int i = 0; i < 3; ++i)
            {
                // UIが残っているかのチェック
                if (_turnResultObj[i] != null)
                {
                    bEnd = false;
                    break;
                }
            }

            return bEnd;
        }

        #endregion
        #region コンボ
        /// <summary>
        /// コンボシステムを初期化
        /// BattleSystemInfommationに関わっているので切り出し
        /// </summary>
        public void ComboInitialize()
        {
            // A fresh controller replaces any earlier one, so combo state does not carry over
            // between calls.
            _battleCombo = new BattleComboCtrl();
            _battleCombo.ClearData();
        }

        // 攻撃時
        public void CreateAtkUp(Vector3 pos)
        {
            if (_battleCombo != null)
            {
                // The popup is placed at the unit's projected UI position; an off-screen unit puts
                // it at the UI origin because WorldtoViwPortPos returns zero.
                Vector3 objectPos = WorldtoViwPortPos(pos);
                GameObject atkUpObject = SearchInGameUIInstatiate(14, false);
                atkUpObject.transform.position = objectPos;
                Transform atkObj = atkUpObject.transform.Find("Atk");
                atkObj.GetComponent<Animator>().enabled = true;
                Transform arrowObj = atkObj.Find("Atk_Arrow");
                arrowObj.GetComponent<Animator>().enabled = true;

                _battleCombo.CreateAtkUp(atkUpObject);
            }
        }
        #endregion

        #region ボスダウンUI
        // ボスダウンUI
        public void InitializeBossFinish()
        {
            // Each call replaces the controller; CreateBossFinish needs it to be set.
            _battleFinishCtrl = new BattleFinishCtrl();
        }

        public void CreateBossFinish()
        {
            if (_battleFinishCtrl != null)
            {
                // INGameUIResident2 returns true, so the object is created from the bundle table
                // by id 282 rather than cloned from the in-game UI.
                if (instance.INGameUIResident2())
                {
                    GameObject obj = CreateObjectFromBundle(282);
                    _battleFinishCtrl.Start(OnEndedTweenAtBossFinish, obj);
                }
                else
                {
                    GameObject obj = SearchInGameUIInstatiate(282);
                    _battleFinishCtrl.Start(OnEndedTweenAtBossFinish, obj);
                }
            }
        }

        /// <summary>
        /// Tween-finished callback; the controller is dropped only when its OnEndedTween reports
        /// the sequence done, after which CreateBossFinish needs InitializeBossFinish again.
        /// </summary>
        private void OnEndedTweenAtBossFinish()
        {
            if (_battleFinishCtrl != null)
            {
                if (_battleFinishCtrl.OnEndedTween())
                {
                    _battleFinishCtrl = null;
                }
            }
        }
        #endregion

        // 対象のキャラのカットインを再生
        public bool CreateCharCutin(Weapon[] weaponArray, int startIndex, bool isLeftPos)
        {
            // Each call starts from scratch: the tween list is emptied, then a cut-in is shown
            // only when more than one weapon is a combo target; with zero or one target it returns
            // true and shows nothing.
            if (_comboTweenList == null)
            {
                _comboTweenList = new List<UITweener>();
            }
            _comboTweenList.Clear();

            // コンボした武器の枚数だけ調べる
            List<int> validComboIndexList = new List<int>();
            for (int i = 0; i < weaponArray.Length; ++i)
            {
                Weapon weapon = weaponArray[i];
                if (weapon.Info.IsComboTarget == true)
                {
                    validComboIndexList.Add(i);
                }
            }

            if (validComboIndexList.Count > 1)
            {
                // A first weapon whose send type is not S_NONE also returns true without showing
                // anything.
                if (weaponArray[0].Info.SendType != Constance.SendType.S_NONE)
                {
                    return true;
                }

                GameObject cutinObj;
                // Left and right cut-ins are separate objects, each reset to its starting pose
                // before it is reused.
                if (isLeftPos == true)
                {
                    cutinObj = Instance.SearchInGameUI(UIParam.get_ObjectName(262));
                    ResetLeftObject(cutinObj);
                }
                else
                {
                    cutinObj = Instance.SearchInGameUI(UIParam.get_ObjectName(263));
                    ResetRightObject(cutinObj);
                }

                _comboObject = cutinObj.transform;
                // Every combo target's cut-in atlas must load and hold a UIAtlas, or false comes
                // back before any face sprite is set; the reset above has already run by then.
                for (int i = 0; i < weaponArray.Length; ++i)
                {
                    Weapon weapon = weaponArray[i];
                    if (weapon.Info.IsComboTarget == true)
                    {
                        GameObject atlas = GetCharaComboCutinResorce(weapon.Info.UnitId);
                        if (atlas != null)
                        {
                            UIAtlas c = atlas.GetComponent<UIAtlas>();
                            if (c == null)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // インゲームアトラス.
                int depth = 0;

                string objectName = string.Empty;
                string spriteName = string.Empty;

                // Fills up to four slots; depth counts filled faces and names the next slot, so
                // faces fill slots in combo-target order. Example: three weapons, all combo
                // targets, fill Chr_Cutin_01 to 03, hide 04, and pass depth 3 to ComboCutinCtrl;
                // weapons past the fourth are never drawn.
                for (int i = 0; i < 4; ++i)
                {
                    objectName = "Chr_Cutin_" + (depth + 1).ToString("D2");

                    Transform effectObject = cutinObj.transform.FindChild(objectName);
                    if (effectObject != null)
                    {
                        // A slot is shown whenever the loop index is below the weapon count,
                        // whether or not that weapon is a combo target.
                        effectObject.gameObject.SetActive(i < weaponArray.Length);
                    }

                    if (i < weaponArray.Length)
                    {
                        Weapon weapon = weaponArray[i];

                        if (weapon.Info.IsComboTarget == true)
                        {
                            UIAtlas atlas = GetCharaComboCutinResorce(weapon.Info.UnitId).GetComponent<UIAtlas>();
                            spriteName = UnitParam.get_InGameCutinSprite(weapon.Info.UnitId);

                            GameObject _spriteFace = cutinObj.transform.FindChild(objectName + "/VirticalAnim/HorizontalAnim/SlowPosAnim/Chr_Cutin_001").gameObject;

                            _spriteFace.GetComponent<UISprite>().atlas = atlas;
                            _spriteFace.GetComponent<UISprite>().spriteName = spriteName;
                            depth++;
                        }
                    }
                }
                // ComboCutinCtrl is added once and reused; Initialize receives the number of faces
                // filled and the caller's start index.
                ComboCutinCtrl comboCtrl = cutinObj.GetComponent<ComboCutinCtrl>();
                if (comboCtrl == null)
                {
                    comboCtrl = cutinObj.AddComponent<ComboCutinCtrl>();
                }
                comboCtrl.Initialize(depth, startIndex);
            }

            return true;
        }

        private void ResetLeftObject(GameObject parent)
        {
            // Returns the left cut-in to its start: faces parked 800 units to the right with no
            // sprite, the 2_4Combo effect at -320 and transparent, the bonus labels transparent,
            // and every position, alpha and scale tween under it disabled.
            parent.SetActive(true);

            string[] childeName = new string[]{
                    "Chr_Cutin_01" ,"Chr_Cutin_02" ,"Chr_Cutin_03" ,"Chr_Cutin_04"
            };

            for (int i = 0; i < childeName.Length; ++i)
            {
                Transform child = parent.transform.Find(childeName[i]);

                Transform vAnim = child.transform.Find("VirticalAnim");
                vAnim.localPosition = Vector3.zero;
                Transform hAnim = vAnim.transform.Find("HorizontalAnim");
                hAnim.localPosition = new Vector3(800f, 0f, 0f);
                Transform sAnim = hAnim.transform.Find("SlowPosAnim");
                sAnim.localPosition = Vector3.zero;
                Transform face = sAnim.transform.Find("Chr_Cutin_001");
                // Clearing the atlas drops the reference to the character atlas left over from the
                // previous combo.
                face.GetComponent<UISprite>().atlas = null;
                face.GetComponent<UISprite>().spriteName = string.Empty;
            }

            Transform effect = parent.transform.Find("Effect_Set");

            Transform size2_4 = effect.Find("2_4Combo");
            size2_4.localPosition = new Vector3(-320f, 0f, 0f);
            size2_4.GetComponent<UIWidget>().alpha = 0.0f;

            Transform fullCombo = effect.Find("FullCombo");
            fullCombo.localScale = Vector3.one;
            fullCombo.GetComponent<UISprite>().alpha = 0.0f;

            Transform bonus = parent.transform.Find("ComboBonus");
            Transform fontBonus = bonus.Find("Font_ComboBonus");
            fontBonus.localPosition = new Vector3(-6f, -24f, 0f);
            fontBonus.GetComponent<UIWidget>().alpha = 0.0f;

            Transform atkSet = bonus.Find("ATK_Set");
            atkSet.localPosition = Vector3.zero;
            atkSet.localScale = Vector3.one;
            atkSet.GetComponent<UIWidget>().alpha = 0.0f;

            Transform magnification = atkSet.Find("Magnification_Set");
            magnification.localPosition = new Vector3(-2f, 1f, 0f);
            magnification.localScale = new Vector3(0.6f, 0.6f, 1f);

            ComboStartDisableTween<TweenPosition>(parent);
            ComboStartDisableTween<TweenAlpha>(parent);
            ComboStartDisableTween<TweenScale>(parent); 
        }

        private void ResetRightObject(GameObject parent)
        {
            // Same reset as ResetLeftObject, mirrored: the faces are parked at -800 and the
            // 2_4Combo effect at +320.
            parent.SetActive(true);
            string[] childeName = new string[]{
                    "Chr_Cutin_01" ,"Chr_Cutin_02" ,"Chr_Cutin_03" ,"Chr_Cutin_04"
            };

            for (int i = 0; i < childeName.Length; ++i)
            {
                Transform child = parent.transform.Find(childeName[i]);

                Transform vAnim = child.transform.Find("VirticalAnim");
                vAnim.localPosition = Vector3.zero;
                Transform hAnim = vAnim.transform.Find("HorizontalAnim");
                hAnim.localPosition = new Vector3(-800f, 0f, 0f);
                Transform sAnim = hAnim.transform.Find("SlowPosAnim");
                sAnim.localPosition = Vector3.zero;
                Transform face = sAnim.transform.Find("Chr_Cutin_001");
                face.GetComponent<UISprite>().atlas = null;
                face.GetComponent<UISprite>().spriteName = string.Empty;
            }

            Transform effect = parent.transform.Find("Effect_Set");

            Transform size2_4 = effect.Find("2_4Combo");
            size2_4.localPosition = new Vector3(320f, 0f, 0f);
            size2_4.GetComponent<UIWidget>().alpha = 0.0f;

            Transform fullCombo = effect.Find("FullCombo");
            fullCombo.localScale = Vector3.one;
            fullCombo.GetComponent<UISprite>().alpha = 0.0f;

            Transform bonus = parent.transform.Find("ComboBonus");
            Transform fontBonus = bonus.Find("Font_ComboBonus");
            fontBonus.localPosition = new Vector3(-6f, -24f, 0f);
            fontBonus.GetComponent<UIWidget>().alpha = 0.0f;

            Transform atkSet = bonus.Find("ATK_Set");
            atkSet.localPosition = Vector3.zero;
            atkSet.localScale = Vector3.one;
            atkSet.GetComponent<UIWidget>().alpha = 0.0f;

            Transform magnification = atkSet.Find("Magnification_Set");
            magnification.localPosition = new Vector3(-2f, 1f, 0f);
            magnification.localScale = new Vector3(0.6f, 0.6f, 1f);


            ComboStartDisableTween<TweenPosition>(parent);
            ComboStartDisableTween<TweenAlpha>(parent);
            ComboStartDisableTween<TweenScale>(parent); 
        }

        private void ComboStartDisableTween<T>(GameObject tweenParent) where T : UITweener
        {
            // Disables every tween of type T on the parent and its children;
            // GetComponentsInChildren without arguments skips inactive objects, so tweens on
            // hidden children stay as they are.
            T[] tween = tweenParent.GetComponentsInChildren<T>();
            if (tween.Length > 0)
            {
                foreach (T t in tween)
                {
                    t.enabled = false;
                }
            }
        }

        public void PlayComboCutinTween(int tweenGroup, int Cnt, bool isLast)
        {
            // Needs a cut-in set up by CreateCharCutin. Collects the tweens of group tweenGroup +
            // 1 and restarts them; example: tweenGroup 0 plays group 1 and updates the combo bonus
            // with Cnt, while tweenGroup 4 or higher plays its group with no bonus update.
            if (_comboObject != null)
            {
                _comboTweenList.Clear();
                ResetComboTweenControl(_comboObject.gameObject, tweenGroup + 1);

                _comboObject.GetComponent<ComboCutinCtrl>().setLast(isLast);

                if (tweenGroup < 4)
                {
                    _comboObject.GetComponent<ComboCutinCtrl>().UpdateComboBonus(Cnt);
                }

                if (_comboTweenList.Count > 0)
                {
                    foreach (UITweener tween in _comboTweenList)
                    {
                        // The factor is set to 0 and the tween reset before playing forward, so a
                        // tween that finished earlier starts over from its beginning.
                        tween.tweenFactor = 0f;
                        tween.ResetToBeginning();
                        tween.PlayForward();
                    }
                }
            }
        }

        /// <summary>
        /// Tweenを再生・初期化・初期記憶する。
        /// 再帰的に子Transformから走査する
        /// </summary>
        /// <param name="parent">親オブジェクトのTransform</param>
        private void ResetComboTweenControl(GameObject parent, int tweenGroup)
        {
            // Tweens on the starting object itself are never collected, only those on its
            // descendants. Position and scale tweens of the group are always taken, alpha tweens
            // only when neither PingPong nor Loop, so repeating fades keep running untouched.
            if (parent != null)
            {
                int childObjCount = parent.transform.childCount;
                for (int i = 0; i < childObjCount; ++i)
                {
                    Transform tmpChild = parent.transform.GetChild(i);
                    if (tmpChild != null)
                    {
                        TweenPosition[] tPos = tmpChild.GetComponents<TweenPosition>();
                        foreach (TweenPosition tween in tPos)
                        {
                            if (tween.tweenGroup == tweenGroup)
                            {
                                _comboTweenList.Add(tween);
                            }
                        }

                        TweenAlpha[] tAlpha = tmpChild.GetComponents<TweenAlpha>();
                        foreach (TweenAlpha tween in tAlpha)
                        {
                            // スタイルがPingPongの場合は使わない 
                            if (tween.tweenGroup == tweenGroup && tween.style != UITweener.Style.PingPong && tween.style != UITweener.Style.Loop)
                            {
                                _comboTweenList.Add(tween);
                            }
                        }

                        TweenScale[] tScale = tmpChild.GetComponents<TweenScale>();
                        foreach (TweenScale tween in tScale)
                        {
                            if (tween.tweenGroup == tweenGroup)
                            {
                                _comboTweenList.Add(tween);
                            }
                        }
                        ResetComboTweenControl(tmpChild.gameObject, tweenGroup);
                    }
                }
            }
        }

        public void StopComboCutinTween()
        {
            // Stops only the position tween on each face's SlowPosAnim node; all other tweens keep
            // playing.
            if (_comboObject != null)
            {
                string[] childName = new string[] {
                    "Chr_Cutin_01", "Chr_Cutin_02", "Chr_Cutin_03", "Chr_Cutin_04"
                };

                for (int i = 0; i < childName.Length; ++i)
                {
                    Transform child = _comboObject.transform.Find(childName[i]);
                    if (child)
                    {
                        string _spriteFace = "VirticalAnim/HorizontalAnim/SlowPosAnim";
                        Transform tPos = child.Find(_spriteFace);
                        if (tPos)
                        {
                            TweenPosition tween = tPos.GetComponent<TweenPosition>();
                            if (tween)
                            {
                                tween.enabled = false;
                            }
                        }
                    }
                }
            }
        }
        #region ステータス変化CTRL
        public void CreateFontEffectStatus(Vector3 GameInVec, int StatusID)
        {
            // Wraps a single status id in a list and uses the list overload.
            CreateFontEffectStatus(GameInVec, new List<int>() { StatusID });
        }
        public void CreateFontEffectStatus(Vector3 GameInVec, List<int> StatusID)
        {
            //  変換
            Vector3 UiVec = WorldtoViwPortPos(GameInVec);
            //  オブジェクト生成
            GameObject buff = new GameObject();
            buff.name = "StatusEffectCtrl";
            //  親設定
            GameObject parent = GameObject.Find("2DUI/dlgPanel/StatusEffect").gameObject;
            //  スクリプトセット
            buff.AddComponent<BattleCStatusEffectCtrl>();

            // The component is added before parenting and initialised after it, so Initialize runs
            // with the object already under its parent.
            buff.transform.parent = parent.transform;
            //  生成
            buff.GetComponent<BattleCStatusEffectCtrl>().Initialize(UiVec, StatusID);
        }

        #endregion

        #region モデルアトラス制御
        /// <summary>
        /// モデルのマテリアルをカーニバル仕様に切り替える
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="team"></param>
        public void SetAtlasMaterial(int unitId, int team)
        {
            _uiTool.SetAtlasMaterial(unitId, team);
        }
        #endregion

        public void StartContinueBundle()
        {
            // Clears the close flag, shows the loading display and queues the continue bundle with
            // object creation; once loaded, the queue calls CreateContinueDlg, which builds the
            // dialog and stops the loading display.
            _isUserDialogLoadEnd = false;

            UIToolCommon.CreateLoading();
            _uiTool.GetUIBundle().AddLoadQue(253, CreateContinueDlg, bObjectCreate:true);
        }

        public void StartContinueBundle(int maxContinueNum, bool isUseDefaultMessage, System.Action loadedCallback)
        {
            _isUserDialogLoadEnd = false;

            UIToolCommon.CreateLoading();
            _uiTool.GetUIBundle().AddLoadQue(253, 
                () => {
                    CreateContinueDlg(maxContinueNum, isUseDefaultMessage);
                    // The caller's callback runs after the dialog exists and must not be null.
                    loadedCallback.Invoke();
                }, 
                bObjectCreate:true);
        }

        public void LoadWithTips()
        {
            // The 1.5 s minimum is armed only when no countdown is running, so a repeat call
            // leaves the remaining time alone. Example: armed, then loading ends after 0.4 s, and
            // WaitStopLoading still holds about 1.1 s more.
            if (_MinLoadingedTime == 0.0f)
            {
                _MinLoadingedTime = 1.5f;   // 1.5秒
            }

            UIToolCommon.CreateLoadingWithTipsDialog();
        }

        public IEnumerator WaitStopLoading()
        {

            // Loading stops only after the minimum time has run out; Update drives it down, so the
            // component must stay enabled while this waits.
            yield return StartCoroutine(WaitMinLoadingTime());
            UIToolCommon.StopLoading();
        }

        private IEnumerator WaitMinLoadingTime()
        {
            Debug.Log(_MinLoadingedTime.ToString());
            while (_MinLoadingedTime > 0.0f)
            {
                yield return null;
            }
        }

        public bool ContinueDlgCloseFlg
        {
            get { return _isUserDialogLoadEnd; }
        }


        public void CreateContinueDlg()
        {
            // Builds the dialog in continue mode with a maximum continue count of 100 and the
            // default message, dims 2DUI/dlgPanel to alpha 0.7 with tween group 1, and stops the
            // loading display. The other two creators differ only in the maximum, the message flag
            // and, for give-up, the mode flag.
            GameObject dlg = CreateObjectFromTable(253);
            dlg.GetComponent<ContinueDlg>()._continueFlg = true;
            dlg.GetComponent<ContinueDlg>().ContinueInitialize(1, 100, true);
            CreateFadeOut("2DUI/dlgPanel", 1, 0.7f);
            UIToolCommon.StopLoading();
            _continueDlgObj = dlg;
        }

        public void CreateContinueDlg(int maxContinueNum, bool isUseDefaultMessage)
        {
            GameObject dlg = CreateObjectFromTable(253);
            dlg.GetComponent<ContinueDlg>()._continueFlg = true;
            dlg.GetComponent<ContinueDlg>().ContinueInitialize(1, maxContinueNum, isUseDefaultMessage);
            CreateFadeOut("2DUI/dlgPanel", 1, 0.7f);
            UIToolCommon.StopLoading();
            _continueDlgObj = dlg;
        }

        public void CreateConfirmGiveUpDlg(int maxContinueNum, bool isUseDefaultMessage)
        {
            GameObject dlg = CreateObjectFromTable(253);
            dlg.GetComponent<ContinueDlg>()._giveupFlg = true;
            dlg.GetComponent<ContinueDlg>().ContinueInitialize(1, maxContinueNum, isUseDefaultMessage);
            CreateFadeOut("2DUI/dlgPanel", 1, 0.7f);
            UIToolCommon.StopLoading();
            _continueDlgObj = dlg;
        }

        public void CloseContinueDialog()
        {
            // The close flag is set even when no dialog exists, so ContinueDlgCloseFlg reads true
            // after any close request.
            _isUserDialogLoadEnd = true;

            if (_continueDlgObj != null)
            {
                _continueDlgObj.GetComponent<ContinueDlg>().CloseDialog();
                _continueDlgObj = null;
            }
        }

        public void DecideContinueDlg()
        {
            if (_continueDlgObj != null)
            {
                // Acts as if the yes button were pressed, then forgets the dialog; the close flag
                // is left unchanged.
                _continueDlgObj.GetComponent<ContinueDlg>().OnPress_BTN_CONTINUE_YES();

                _continueDlgObj = null;
            }
        }

        public GameObject CreateDropItem(int itemNo, Vector3 pos)
        {
            // Creates the item's icon sprite under 2DUI/Unit at half size and hands its motion to
            // ItemDropMove; the position is a world position set after that component is added.
            string picName = ItemParam.get_IconSpriteName(itemNo);
            GameObject obj = CreateSprite(349, picName, "2DUI/Unit");
            obj.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
            obj.AddComponent<ItemDropMove>();
            obj.transform.position = pos;
            return obj;
        }

        public GameObject CreateSprite(int itemId, string spriteName, string parentName)
        {
            return _uiTool.CreateSprite(itemId, spriteName, parentName);
        }

        public bool IsComboAnimeEnd()
        {
            // Needs ComboInitialize to have run first.
            return _battleCombo.IsEndRecvCombo;
        }

        public bool IsEditorDebug()
        {
            return _uiTool.IsEditorDebug();
        }

        public GameObject EditorRawGameObject(int tableId) { return _uiTool.EditorRawGameObject(tableId); }

        public UIGameBundle.AssetBundleUIwrapper GetUIBundle() { return _uiTool.GetUIBundle(); }

        public void AddTextureList(int itemId, Texture2D targetObject) { _uiTool.AddTextureList(itemId, targetObject); }

        public void GetTextureList(int itemId, out Texture2D tex)
        {
            _uiTool.GetTextureList(itemId, out tex);
        }

        public bool isLoaded(int itemId)
        {
            return _uiTool.IsLoaded(itemId);
        }



        // マルチプレイ版
        #region タイマー関連
        // タイマー生成
        public void InGameUI_CreateMultiInputTimer()
        {
            // Any earlier timer object is destroyed first, so only one countdown exists at a time.
            if (_mutliInputTimer != null)
            {
                Destroy(_mutliInputTimer);
            }

            _multiTimerTime = new TBtime();         // 時間制御
            _multiTimerTime.UseUnScaledDeltaTimeIfNotTimeScale0();
            // Arms a one-second interval; Update calls MultiPlayTimer_CallbackAnimation on each
            // Signal.
            _multiTimerTime.StartTime(1.0f);        // 時間計測開始

            _mutliInputTimer = CreateObjectFromTable(151);
            // The display starts at 9 and drops by one each second, so the ninth signal reaches 0
            // and plays the exit.
            _multiTimer_Num = 9;

            Transform num = _mutliInputTimer.transform.Find("Num_Count");
            num.GetComponent<UISprite>().spriteName = "Font_BattleInfo_9";

            _callback_MultiTimerAnimation = null;
            _multiTimerStopFlg = false;
            _multiTimerStopOrder = false;

            // The same UIPlayTween plays group 1 and then group 2 forward; on exit group 1 is
            // played in reverse.
            UIPlayTween tween = _mutliInputTimer.GetComponent<UIPlayTween>();
            tween.tweenGroup = 1;
            tween.Play(true);

            tween.tweenGroup = 2;
            tween.Play(true);
        }

        // 1秒ごとにコールバックされるアニメション
        public void MultiPlayTimer_CallbackAnimation()
        {
            // Example: from 9, each signal shows 8, 7 and so on down to 1; the ninth takes the
            // count to 0, plays group 1 backwards with MultiPlayTimer_FinishEnd attached, and
            // stops the timer.
            _multiTimer_Num--;

            Transform num = _mutliInputTimer.transform.Find("Num_Count");

            if (_multiTimer_Num > 0)
            {
                // 時間記載
                string spriteName = string.Format("Font_BattleInfo_{0:0}", _multiTimer_Num);
                num.GetComponent<UISprite>().spriteName = spriteName;

                // A stop requested through MultiPlayTimer_StopOrder takes effect only here, on the
                // next tick that still has time left: colour tweens are disabled, the timer stops,
                // the pause flag blocks Update, and the stored callback runs. The 0 branch does
                // not look at a pending stop.
                if (_multiTimerStopOrder)
                {
                    _multiTimerStopOrder = false;
                    _multiTimerStopFlg = true;
                    TweenColor[] tweens = _mutliInputTimer.GetComponentsInChildren<TweenColor>();

                    for (int i = 0; i < tweens.Length; ++i)
                    {
                        tweens[i].enabled = false;
                    }

                    _multiTimerTime.StopTime();        // 時間計測停止

                    if (_callback_MultiTimerAnimation != null)
                    {
                        _callback_MultiTimerAnimation();
                    }
                }
                else
                {
                    // Without a pending stop the next one-second interval is armed here, so the
                    // countdown continues only because each tick rearms it.
                    _multiTimerTime.StartTime(1.0f);        // 時間計測開始
                }
            }
            else
            {
                UIPlayTween tween = _mutliInputTimer.GetComponent<UIPlayTween>();
                tween.tweenGroup = 1;
                tween.onFinished.Add(new EventDelegate(MultiPlayTimer_FinishEnd));
                tween.Play(false);

                _multiTimerTime.StopTime();        // 時間計測停止
            }
        }

        // AppealとUserChatCの命令中止するためでました
        // ストップ命令が成功したらTrueになる
        public bool MultiPlayTimer_StopOrder(CallStopMultiTimerAnimation call)
        {
            // True only while a timer object exists; the stop is pending rather than immediate,
            // and a later order replaces the stored callback.
            if (_mutliInputTimer != null)
            {
                _multiTimerStopOrder = true;
                _callback_MultiTimerAnimation = call;

                return true;
            }

            return false;
        }

        // ストップ命令を解除する
        public void MultiPlayTimer_RestartAnimation()
        {
            // Re-enables the colour tweens, drops the stored callback, lifts the pause and rearms
            // the one-second interval.
            if (_mutliInputTimer != null)
            {
                TweenColor[] tweens = _mutliInputTimer.GetComponentsInChildren<TweenColor>();
                for (int i = 0; i < tweens.Length; ++i)
                {
                    tweens[i].enabled = true;
                }

                _callback_MultiTimerAnimation = null;
                _multiTimerStopFlg = false;

                _multiTimerTime.StartTime(1.0f);        // 時間計測開始
            }
        }
        public void MultiPlayTimer_Destory()
        {
            if (_mutliInputTimer != null)
            {
                // Plays the same exit as the countdown's end; MultiPlayTimer_FinishEnd destroys
                // the object when the reverse tween finishes.
                UIPlayTween tween = _mutliInputTimer.GetComponent<UIPlayTween>();
                tween.tweenGroup = 1;
                tween.onFinished.Add(new EventDelegate(MultiPlayTimer_FinishEnd));
                tween.Play(false);
                if (_multiTimerTime != null)
                    _multiTimerTime.StopTime();        // 時間計測停止
            }
        }
        protected void MultiPlayTimer_FinishEnd()
        {
            if (_mutliInputTimer != null)
            {
                Destroy(_mutliInputTimer);
            }
        }

        public bool MultiPlayTimer_IsExist()
        {
            // Relies on Unity's null comparison, so it turns false once the timer object has been
            // destroyed.
            if (_mutliInputTimer == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion
        #region 共通ダイアログ

        /// <summary>
        /// NGUIの共通ダイアログを作る
        /// </summary>
        /// <param name="dlgContentsTableId"></param>
        /// <param name="callback"></param>
        public void CreateCommonDialog01(int dlgContentsTableId, UI_CommonDlg_EndCallback callback, bool visibleVersionZero = true)
        {
            // Only one common dialog exists at a time: a call made while one is open is ignored,
            // callback included.
            if (_commonDlgObj == null)
            {
                _commonDlgEndCallback = callback;
                _commonDlgObj = CreateObjectFromTable(99);
                // EndCallBackFromDlg is handed to the dialog as its end hook; it clears
                // _commonDlgObj before running the stored callback.
                _commonDlgObj.GetComponent<CommonDlgCtrl001>().CommonDlg01_Initialize(true, dlgContentsTableId, EndCallBackFromDlg, visibleVersionZero);
            }
        }

        // 指定したダイアログを消す
        public void EraseCommonDlg01()
        {
            // Only starts the disappear animation; the reference is cleared later by
            // EndCallBackFromDlg.
            if (_commonDlgObj != null)
            {
                _commonDlgObj.GetComponent<CommonDlgCtrl001>().PlayDisAppear();
            }
        }

        public void CreateCommonDialog02(int dlgContentsTableId, UI_CommonDlg_EndCallback callback)
        {
            if (_commonDlgObj == null)
            {
                _commonDlgEndCallback = callback;
                // The second dialog type comes from UIToolCommon instead of the table but shares
                // the same reference and callback slot, so an open dialog of either type blocks
                // the other.
                CommonDlgCtrl002 cc = UIToolCommon.CreateCommonDialog();
                _commonDlgObj = cc.gameObject;
                cc.CommonDlg02_Initialize(true, dlgContentsTableId, EndCallBackFromDlg);
            }
        }

        // 指定したダイアログを消す
        public void EraseCommonDlg02()
        {
            if (_commonDlgObj != null)
            {
                _commonDlgObj.GetComponent<CommonDlgCtrl002>().OnClick_BtnC();
            }
        }

        /// <summary>
        /// 共通ダイアログのコールバックを受けてオブジェクト参照を破棄してコールバックを呼ぶ
        /// </summary>
        public void EndCallBackFromDlg()
        {
            // Cleared before the callback runs, so the callback itself can open a new common
            // dialog straight away.
            _commonDlgObj = null;

            if (_commonDlgEndCallback != null)
            {
                _commonDlgEndCallback();
            }
        }


        #endregion
        #region Coopバトルプレイヤーターン作成関数

        /// <summary>
        /// Coopバトルプレイヤーターンオブジェクトを作成する.
        /// </summary>
        /// <param name="playerNo">プレイヤー番号.</param>
        public GameObject CreateCoopPayerTurn(int playerNo)
        {
            GameObject obj = CreateObjectFromTable(154);

            // Starts with player 0's colour, so player numbers outside 0 to 3 look like player 0.
            Color objColor = new Color(1.0f, 0.0f, 0.12459f);
            if (playerNo == 0)
            {// Playerは赤色.
                objColor = new Color(1.0f, 0.0f, 0.12459f);
            }
            else if (playerNo == 1)
            {// CPU1は緑色.
                objColor = new Color(0.0f, 0.86274f, 0.0f);
            }
            else if (playerNo == 2)
            {// CPU2は黄色.
                objColor = new Color(0.94117f, 0.78431f, 0.00000f);
            }
            else if (playerNo == 3)
            {// CPU3は青色.
                objColor = new Color(0.00000f, 0.47058f, 1.00000f);
            }

            // テキスト.
            string[] fontNameList = new string[]
            {
                "Font_001", "Font_002", "Font_003", "Font_004", "Font_005", "Font_006", "Font_007",
            };

            // Every named font sprite takes the colour; Font_007 also shows the player number, so
            // player 0 shows sprite Font_BattleInfo_1.
            for (int i = 0; i < fontNameList.Length; ++i)
            {// 色 & プレイヤー番号.
                Transform fontTransform = obj.transform.Find(fontNameList[i]);
                if (fontTransform != null)
                {
                    UISprite fontSprite = fontTransform.GetComponent<UISprite>();
                    if (fontSprite != null)
                    {
                        fontSprite.color = objColor;
                        if (fontNameList[i] == "Font_007")
                        {
                            fontSprite.spriteName = string.Format("Font_BattleInfo_{0:0}", playerNo + 1);
                        }
                    }
                }
            }

            // WINパネル.
            string[] winPanelObjectNameList = new string[]
            {
                "Win_1Pslot", "Win_2Pslot", "Win_3Pslot", "Win_4Pslot"
            };

            Transform playerTurnObjectTransform = obj.transform.Find("PlayerTurn_Set01");
            // In every win slot except the player's own, the first child is hidden; each slot
            // object must exist under PlayerTurn_Set01.
            for (int i = 0; i < winPanelObjectNameList.Length; ++i)
            {
                if (i != playerNo)
                {
                    Transform winPanelTransform = playerTurnObjectTransform.Find(winPanelObjectNameList[i]);
                    Transform childTransform = winPanelTransform.GetChild(0);
                    childTransform.gameObject.SetActive(false);
                }
            }

            TweenAlpha tweenA = obj.GetComponent<TweenAlpha>();
            if (tweenA != null)
            {
                tweenA.enabled = true;
            }

            return obj;
        }
        #endregion

        /// <summary>
        /// ユニットのタイプごとのカラーを返す。
        /// </summary>
        /// <returns></returns>
        public Color UnitTypeColor(int typeNum)
        {
            return _uiTool.UnitTypeColor(typeNum);
        }


        public void SettingRodinFont(GameObject obj)
        {
            _uiTool.SettingRodinFont(obj);
        }

        public void SetButtonObjectValue(GameObject obj, bool _value)
        {
            _uiTool.SetButtonObjectValue(obj, _value);
        }

        public void Load()
        {
            _uiTool.CreateObjectFromTable(165);
        }

        public void StopLoading()
        {
            // Destroys the first object named Icon_Loading_Set01 that Find returns.
            var iconObj = GameObject.Find("Icon_Loading_Set01");
            if (iconObj != null)
            {
                GameObject.Destroy(iconObj);
            }
        }

        public void InOUtTween(GameObject obj, EventDelegate ctrl, bool isForward = true)
        {
            // Plays the alpha, scale and position tweens on obj in one direction; only the alpha
            // tween carries the finish callback, and its old callbacks are cleared first so
            // repeated calls do not stack them.
            TweenAlpha _alpha = obj.GetComponent<TweenAlpha>();
            if (_alpha != null)
            {
                _alpha.onFinished.Clear();
                if (ctrl != null)
                {
                    _alpha.onFinished.Add(ctrl);
                }
                _alpha.Play(isForward);
            }


            TweenScale _scale = obj.GetComponent<TweenScale>();
            if (_scale != null)
            {
                _scale.Play(isForward);
            }

            TweenPosition _pos = obj.GetComponent<TweenPosition>();
            if (_pos != null)
            {
                _pos.Play(isForward);
            }
        }

        public GameObject SearchObject(GameObject Obj, string ObjName)
        {
            // Breadth-first by name: the root is checked first, then the children level by level,
            // so a shallower match wins and siblings are tried in child-index order; inactive
            // children are searched as well. Needs the queue created in Initialize.
            if (Obj == null) { return null; }

            Transform tform = Obj.transform;
            if (tform.name.Equals(ObjName))
            {
                return tform.gameObject;
            }

            // The shared queue is emptied first, so entries left by a search that returned early
            // do not leak into this one.
            _serchObjectQueue.Clear();
            _serchObjectQueue.Enqueue(tform);
            while (0 < _serchObjectQueue.Count)
            {
                Transform work = _serchObjectQueue.Dequeue();
                for (int i = 0; i < work.childCount; i++)
                {
                    Transform child = work.GetChild(i);
                    if (child.name.Equals(ObjName))
                    {
                        return child.gameObject;
                    }
                    _serchObjectQueue.Enqueue(child);
                }
            }
            return null;
        }

        public void HideSystemUI()
        {
            // Objects not found by path stay null in the array and are skipped below.
            GameObject[] objArrayOfInvisibleInSystemUI = new GameObject[]
            {
                GameObject.Find("2DUI/IngameUI_Set02/UpperInfo_Set_L"),
                GameObject.Find("2DUI/IngameUI_Set02/UpperInfo_Set"),
                GameObject.Find("2DUI/dlgPanel/MenuBtn_Set"),
                GameObject.Find("2DUI/IngameUI_Set02/BottomInfo_Set"),
                GameObject.Find("2DUI/IngameUI_Set02/PvP_UpperInfo_Set"),
                GameObject.Find("2DUI/ReplayInfoCtrl")
            };

            for (int index = 0; index < objArrayOfInvisibleInSystemUI.Length; ++index)
            {
                if (objArrayOfInvisibleInSystemUI[index] != null)
                {
                    // Index 3 is BottomInfo_Set; its face sprites lose their atlas before the set
                    // is hidden.
                    if (index == 3) // HPバーに伴うキャラクターのテクスチャ解放
                    {
                        CharacterFaceRelease(objArrayOfInvisibleInSystemUI[index]);
                    }
                    objArrayOfInvisibleInSystemUI[index].SetActive(false);
                }
            }

            // 持ち越したカットインのキャラクター画像の開放
            CharacterCutinFaceRelease();

            // User input is cleared last, after every system UI object has been hidden and the
            // face atlases released.
            UserInput.UserInputMgr.Instance.Clear();
        }

        private void CharacterFaceRelease(GameObject parent)
        {
            if (parent == null)
            {
                return;
            }

            // Looks under the given set for four win face panels and clears the atlas of each face
            // sprite found; missing pieces are skipped.
            GameObject[] winFaceSet = new GameObject[]
            {
                SearchObject(parent, "Win_FacePanel_Set01_1"),
                SearchObject(parent, "Win_FacePanel_Set01_2"),
                SearchObject(parent, "Win_FacePanel_Set01_3"),
                SearchObject(parent, "Win_FacePanel_Set01_4")
            };

            for (int i = 0; i < winFaceSet.Length; i++)
            {
                if (winFaceSet[i])
                {
                    GameObject facePanel = SearchObject(winFaceSet[i], "Win_FacePanel_ChrFace01");
                    if (facePanel)
                    {
                        UISprite faceSprite = facePanel.GetComponent<UISprite>();
                        if (faceSprite)
                        {
                            faceSprite.atlas = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// コンボカットインだけ先行して作ってしまったため、当該キャラクターの顔を解放するためのメソッド
        /// </summary>
        private void CharacterCutinFaceRelease()
        {
            GameObject _loby = GameObject.Find("2DUI");
            // Both the left and right cut-in sets must exist under 2DUI, since their transforms
            // are read without a check; each face sprite found under them loses its atlas
            // reference.
            GameObject[] cutinRS = new GameObject[]
            {
                    SearchObject(_loby, "Chr_Cutin_Set01_L"), SearchObject(_loby, "Chr_Cutin_Set01_R")
            };

            for (int i = 0; i < cutinRS.Length; i++)
            {
                string[] childeName = new string[]{
                    "Chr_Cutin_01" ,"Chr_Cutin_02" ,"Chr_Cutin_03" ,"Chr_Cutin_04"
                };

                for (int j = 0; j < childeName.Length; ++j)
                {
                    Transform child = cutinRS[i].transform.Find(childeName[j]);
                    if (child)
                    {
                        GameObject face = SearchObject(child.gameObject, "Chr_Cutin_001");
                        if (face)
                        {
                            UISprite faceSprite = face.GetComponent<UISprite>();
                            if (faceSprite)
                            {
                                faceSprite.atlas = null;
                            }
                        }
                    }
                }
            }
        }

        // 2016/09
        // フォーカスロスト時のポーズ、ゲーム起動時のポーズ実装に伴い解放のタイミングを見直し
        // 戦闘シーンについては、常設予定である旨の仕様変更が入ったためtrueを返すようにするためのメソッド
        public bool INGameUIResident2()
        {
            return true;
        }
        /// <summary>
        /// フェードスクリーンを作る
        /// </summary>
        /// <param name="parentName">親の名前</param>
        /// <param name="tweenGroup">Tweenの番号</param>
        /// <param name="alpha">αの値</param>
        public void CreateFadeOut(string parentName, int tweenGroup, float alpha)
        {
            if (_screenFade != null)
            {
                // The fade object is named FADE_SCREEN, which DeleteFadeOut uses to find and
                // remove it.
                _screenFade.CreateScreenFade(parentName, tweenGroup, alpha, "FADE_SCREEN");
            }
        }

        /// <summary>
        /// フェードスクリーンを消す
        /// </summary>
        public void DeleteFadeOut()
        {
            // With the fade helper gone after OnDisable, the fade object is hidden and moved back
            // under UIResident, but only if both objects are found by name.
            if (_screenFade != null)
            {
                _screenFade.DeleteScreenFade("FADE_SCREEN");
            }
            else
            {
                // 戻すべき正しい移動位置
                GameObject uiResidentRoot = GameObject.Find("UIResident");
                GameObject fadeScreen = GameObject.Find("FADE_SCREEN");
                if (uiResidentRoot && fadeScreen)
                {
                    fadeScreen.SetActive(false);
                    fadeScreen.transform.parent = uiResidentRoot.transform;
                }
            }
        }

        /// <summary>
        /// モードによらないダイアログのルートオブジェクトを取得する
        /// </summary>
        /// <returns></returns>
        public GameObject GetDlgRootObject()
        {
            return _dlgRoot;
        }

        /// <summary>
        /// モードによらないダイアログに存在するメニューボタンを取得する
        /// </summary>
        /// <returns></returns>
        public GameObject GetMenuButtonSetObject()
        {
            // Checks the dialog panel first because LoadAfterSetting moves MenuBtn_Set there, then
            // falls back to the in-game root.
            GameObject obj = SearchObject(_dlgRoot, "MenuBtn_Set");
            if (obj != null)
            {
                return obj;
            }

            return SearchObject(_gameUIObject, "MenuBtn_Set");
        }

        /// <summary>
        /// モードによらないダイアログに存在するメニューボタンを取得する
        /// </summary>
        /// <returns></returns>
        public GameObject GetMenuButtonObject()
        {
            // INGameUIResident2 returns true, so Btn_Menu02 is searched inside the menu set; null
            // comes back when the set is not found.
            if (Instance.INGameUIResident2() == false)
            {
                return GameObject.Find("2DUI/dlgPanel/C_Btn_Menu01/Btn_Menu02");
            }
            else
            {
                GameObject obj = GetMenuButtonSetObject();
                if (obj != null)
                {
                    return SearchObject(obj, "Btn_Menu02");
                }
            }

            return null;
        }

        public MenuDlgCreate GetMenuDlgCreate()
        {
            GameObject btn = Instance.GetMenuButtonObject();
            if (btn)
            {
                return btn.GetComponent<MenuDlgCreate>();
            }

            return null;
        }

        /// <summary>
        /// The HUD as StatusInfo reaches it (BattleUIManager.GetPlayPanel): forwards to the scene's
        /// manager, and does nothing while the scene has no HUD.
        /// </summary>
        public static PlayPanel GetPlayPanel { get { return _playPanel; } }
        /// <summary>
        /// One shared instance behind the static accessor; it holds no state and reaches the scene
        /// manager through Instance at each call.
        /// </summary>
        static readonly PlayPanel _playPanel = new PlayPanel();

        public class PlayPanel
        {
            public void CreateFontEffectStatus(Vector3 pos, int statusTextLabel)
            {
                // Forwards only while a scene manager exists; otherwise the call is dropped.
                if (Instance != null) Instance.CreateFontEffectStatus(pos, statusTextLabel);
            }

            // StatusInfo passes the unit's team, whether its state window is open and its skill turns, but
            // no unit to find a face panel by; the panels' skill state is set through the manager's own SetFacePanelESP.
            public void SetFacePanelESP(Battle.Infomation.TeamID team, bool isOpenStateWindow, int skillTurn) { }
        }
    }
}
