/*
 * Holds the shared state of one battle in a single lazily created instance, reached through
 * Instance after CreateInstance and cleared by ReleaseInstance. It keeps wave, turn, phase, skip
 * and co-op progress plus references to the battle managers. Several setters act beyond storing a
 * value: MissionID loads the wave count from g_db, IsNeverSleep changes the screen timeout,
 * IsMenuProcessing pushes its flag to every user-team object in objectList, and CurrentPhase keeps
 * the phase ID in step. The nested SkillCounter counts skill uses per skill type against per-type
 * limits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Battle;

namespace Battle {
    [Serializable]
    public class DataAccessor {
        /// <summary>
        /// Returned by RemainingStopTurnCount when no stop turn is set, that is when the stop count
        /// is 0.
        /// </summary>
        private const int NONE_NUM        = -1;

        public SystemInfomation systemInfomation;

        [SerializeField]
        private int _missionID = 0;

        /// <summary>
        /// Zero-based; WaveNumber exposes the same value one-based.
        /// </summary>
        public int waveIndex = 0;
        /// <summary>
        /// Filled by the MissionID setter and compared with WaveNumber in IsLastWave.
        /// </summary>
        public int waveMax = 0;
        public bool isUseSlowMotion  = false;
        public bool isGoToNextWave   = false;
        public int totalTurnCount    = 0;
        public int turnCount         = 0;

        public bool appearBoss = false;

        public bool ArrowEffectDeleteFlag {
            get { return _arrowEffectDeleteFlag; }
            set { _arrowEffectDeleteFlag = value; }
        }

        public int currentCoopPlayerId = -1;

        public brivovio.TBaudio.Handle bgmHandle = default(brivovio.TBaudio.Handle);
        public Infomation.TeamID currentTeamID;

        [SerializeField]
        private bool _neverSleepFlag = false;

        // スキップ
        [SerializeField]
        private bool _stepSkipFlag = false;
        [SerializeField]
        private bool _allSkipFlag  = false;
        public Infomation.WAVE_RESULT result;

        public GameObject phaseManageObject = null;
        [SerializeField]
        private Phase _currentPhase = null;
        [SerializeField]
        private Infomation.PhaseID _currentPhaseID;

        /// <summary>
        /// Null until CreateInstance runs and again after ReleaseInstance, so Instance can return
        /// null.
        /// </summary>
        private static DataAccessor instance;
        public static DataAccessor Instance {
            get { return instance; }
        }

        public SubProcessor       subProcessor;
        public ObjectList         objectList;
        public TrapManager        trapManager;
        public global::Battle.Unit.AIManager aiManager;
        public StageBGManager     stageBG;
        public StageInfluenceManager stageInfluenceManager;

        public AchievementManager CurrentAchievementManager {
            get { return systemInfomation.achievementManager; }
        }

        // 戦闘マスタ管理番号
        public  int     MissionID {
            get {
                return _missionID;
            }
            set {
                // Work is done only on a change: assigning the same ID again does not reload
                // waveMax, and assigning 0 stores it but leaves waveMax at its previous value.
                if( value != _missionID ){
                    _missionID = value;
                    if( _missionID != 0 ){
                        waveMax = g_db.MissionBattleParam.get_waveNum( _missionID );
                    }
                }
            }
        }

        private bool _arrowEffectDeleteFlag = false;

        [SerializeField]
        private bool _debugRunningFlag = false;

        public bool isReconnectionMode = false;

        public SkillRunScene.SkillRunSceneManager.SKILL_SCENE_INPUT_TYPE skillSceneStageType;

        public int unitUniqueIdAsSkillRun;
        public int[] playerIdArrayAsCoopPlayerInputPhaseOrder = null;
        public List<int> playerIdListAsPassedCoopPlayerInputPhase = null;

        public Infomation.PhaseID startReconnectPrevPhase;
        // The saved phase a single battle resumed from the retry data goes on at (Main sets it, WaveStartPhase starts it); NONE: a new battle.
        public Infomation.PhaseID resumePhase = Infomation.PhaseID.NONE;

        // Read by the phases but declared nowhere: continue with diamonds turned off after a forced failure (BattlePhase),
        // the player's turn run by the AI (SkillEndConfirmStatePhase), the 2D UI root the wave action UI goes under.
        public bool isPaidContinueOff = false;
        public bool isAutoMode = false;
        public GameObject uiRoot = null;
        // Co-op turn bookkeeping (StartupPhase resets it after a reconnect): player turns passed so far,
        // the count when the current player's turn began, and whether a player's turn is running.
        public int passedPlayerCoopturn = 0;
        public int currentPassedPlayerCoopTurn = 0;
        public bool isStartCoopTurn = false;

        public DataAccessor() { }

        static DataAccessor() { }

        /// <summary>
        /// Repeated calls return the same object; after ReleaseInstance the next call builds a
        /// fresh one with default field values.
        /// </summary>
        public static DataAccessor CreateInstance() {
            if( instance == null ){
                instance = new DataAccessor();
            }

            return instance;
        }
        /// <summary>
        /// Only the static reference is dropped; objects that kept the old instance still reach it.
        /// </summary>
        public static void ReleaseInstance() { instance = null; } 

        // ウェーブ番号
        public int WaveNumber {
            // For example waveIndex 0 reads as wave 1, and setting WaveNumber to 3 stores index 2.
            get { return this.waveIndex+1; }
            set{ this.waveIndex = value-1; }
        }

        public bool IsLastWave {
            // For example waveMax 3 is reached at waveIndex 2; while waveMax is still 0 this is
            // false for every non-negative index.
            get { return WaveNumber == waveMax; }
        }

        public int CurrentTeamIndex {
            get { return (int)this.currentTeamID; }
            set{ this.currentTeamID = (Infomation.TeamID)value; }
        }
        
        /// <summary>
        /// Built from OpponentTeamIndex, so it follows the same bit flip.
        /// </summary>
        public Infomation.TeamID OpponentTeamID {
            get { return (Infomation.TeamID)this.OpponentTeamIndex; }
        }

        // 指定停止カウント。
        private int _stopTurnCount;

        /// <summary>
        /// The getter is private; outside code reads the stop turn only through
        /// RemainingStopTurnCount and IsReachedStopTurn.
        /// </summary>
        public int StopTurnCount {
            private get { return _stopTurnCount; }
            set { _stopTurnCount = value; }
        }

        public int RemainingStopTurnCount {
            get {
                int value;
                if( _stopTurnCount == 0 ){
                    value = NONE_NUM;
                }else{
                    // For example a stop count of 10 with 7 turns taken gives 3; once more turns
                    // than that are taken the value goes negative, 12 turns giving -2.
                    value = _stopTurnCount-totalTurnCount;
                }
                return value;
            }
        }

        public bool IsReachedStopTurn {
            // True from the stop turn on: with a stop count of 10 it is false at 9 turns and true
            // at 10; with no stop count (0) it stays false.
            get { return _stopTurnCount != 0 && !(totalTurnCount < _stopTurnCount); }
        }

        public int OpponentTeamIndex {
            // XOR with 1 flips the lowest bit, pairing index 0 with 1 and 2 with 3.
            get { return (CurrentTeamIndex ^1); }
        }

        public bool IsNeverSleep {
            get {
                // The debug flag overrides the stored value for reads, though the setter still
                // writes it.
                if( Battle.DebugSystem.DebugDataManager.isNeverSleep ){
                    return true;

                }else{
                    return _neverSleepFlag;
                }
            }
            set{
                _neverSleepFlag = value;
                // Applied at once to Screen.sleepTimeout: true keeps the screen awake, false
                // returns to the system setting; reading the property does not touch the screen.
                int time = _neverSleepFlag ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
                Screen.sleepTimeout = time;
            }
        }

        private bool isMenuProcessing_;
        public bool IsMenuProcessing {
            get { return isMenuProcessing_; }
            set
            {
                isMenuProcessing_ = value;
                // objectList must be assigned before this setter runs; null entries are skipped,
                // and user objects added later do not receive the flag.
                ObjectBase[] _userArray = objectList.SearchObjects<ObjectBase>( Infomation.TeamID.USER, false, false, false );
                for(int i = 0; i < _userArray.Length; i++) {
                    if( _userArray[i] != null ) {
                        _userArray[i].isMenuProcessing = isMenuProcessing_;
                    }
                }
            }
        }

        public Infomation.PhaseID CurrentPhaseID {
            get { return _currentPhaseID; }
        }

        public int CurrentPhaseIndex {
            get { return (int)_currentPhaseID; }
        }

        public Phase CurrentPhase {
            get { return _currentPhase; }
            set {
                _currentPhase   = value;
                // Keeps the ID in step with the object, so a null phase reads as NONE.
                _currentPhaseID = (value != null) ? value.id : Infomation.PhaseID.NONE;
            }
        }

        public bool StepSkip {
            get { return _stepSkipFlag; }
            set {
                // Clearing step skip also clears all-skip, so through these properties AllSkip is
                // never left on while StepSkip is off.
                if( !value ) _allSkipFlag = false;
                _stepSkipFlag = value;
            }
        }

        public bool AllSkip {
            get { return _allSkipFlag; }
            // Either value turns StepSkip on, so setting AllSkip to false still leaves step
            // skipping active.
            set { _allSkipFlag = value; StepSkip = true; }
        }
        
		// プレビュー終了までの追加ターン数
		private int _previewAdditionalPlusTurn = 0;

        public int PreviewAdditionalPlusTurn {
            get { return _previewAdditionalPlusTurn; }
            set { _previewAdditionalPlusTurn = value; }
        }

        [SerializeField]
        SkillCounter _skillCounter = new SkillCounter();
        public SkillCounter SkillCounts {
            get { return _skillCounter; }
        }


        // リザルトキャラでスキル発動したユニットのユニークID
        private int _resultUnitUniqueId;
        public int ResultUnitUniqueId {
            get { return _resultUnitUniqueId; }
            set { _resultUnitUniqueId = value; }
        }

        public bool DebugRunning {
            get { return _debugRunningFlag; }
            set {
                _debugRunningFlag = value;
                // Each assignment is logged with its new value.
                Debug.Log("Set DebugRunning : " + value);
            }
        }

        public CoopBattle.CoopBattlePhaseTimer PhaseTimer {
            get { return _coopBattlePhaseTimer; }
            set { _coopBattlePhaseTimer = value; }
        }
        CoopBattle.CoopBattlePhaseTimer _coopBattlePhaseTimer = null;

        public string UserCoopPhaseString {
            get { return _userCoopPhaseString; }
            set { _userCoopPhaseString = value; }
        }
        string _userCoopPhaseString = null;

        // 現在の残りターン数
        private int remainingConsumeGpTurn_;
        public int RemainingConsumeGpTurn {
            get { return remainingConsumeGpTurn_; }
            set { remainingConsumeGpTurn_ = value; }
        }

        // 現在の残りコイン数
        private int _remainingConsumeCoin;
        public int RemainingConsumeCoin {
            get { return _remainingConsumeCoin; }
            set { _remainingConsumeCoin = value; }
        }

        // 戦闘後にコンティニューしたか
        private bool _isContinueAfterBattle = false;
        public bool IsContinueAfterBattle {
            get { return _isContinueAfterBattle; }
            set { _isContinueAfterBattle = value; }
        }

        // チートメニューの操作ハンドル
        private BattleGameDlg.BattleGameDlgManager.ControlHundle _cheatMenuHandle = null;
        public BattleGameDlg.BattleGameDlgManager.ControlHundle CheatMenuHandle {
            get { return _cheatMenuHandle; }
            set { _cheatMenuHandle = value; }
        }

        // 処理停止カウンタ
        private float _pauseUpdateCounter = 0.0f;
        public float PauseUpdateCounter {
            get { return _pauseUpdateCounter; }
            set { _pauseUpdateCounter = value; }
        }

        // チュートリアルシステムへの参照
        private TutorialSystem tutorialSystem;
        public TutorialSystem Tutorial {
            get { return tutorialSystem; }
            set { tutorialSystem = value; }
        }

        // チュートリアル無しが選択された
        private bool selectedTutorialUnuse = false;
        public bool SelectedTutorialUnuse {
            get { return selectedTutorialUnuse; }
            set { selectedTutorialUnuse = value; }
        }

        /// <summary>
        /// Use counts per skill type, where type 1 is stored at slot 0 and type 0 has no slot.
        /// </summary>
        [Serializable]
        public class SkillCounter {
            [SerializeField]
            private int[] dataBase;

            public SkillCounter() {
                // One slot fewer than the type count because type 0 is not stored: a size of 5
                // gives 4 slots for types 1 to 4.
                int size = (int)g_db.SkillType.GetSize()-1;

                if( size > 0 ) {
                    dataBase = new int[size];
                    Reset();
                }
            }

            public int this[int skillType] {
                get {
                    int index = skillType-1;
                    // Out-of-range types read as -1 instead of throwing; for example skillType 0
                    // maps to index -1.
                    if( index < 0 || index >= dataBase.Length ) {
                        return -1;
                    }
                    return dataBase[index];
                }
                set {
                    int index = skillType-1;
                    if( index < 0 || index >= dataBase.Length ) {
                        // Writes to out-of-range types are dropped without error.
                        return;
                    }

                    dataBase[index] = value;
                }
            }

            public void Reset() {
                for( int i=0; i<dataBase.Length; ++i ) {
                    dataBase[i] = 0;
                }
            }

            public bool IsOverLimitCount( int skillType ) {
                int maxSkillCount = g_db.SkillType.get_limitCount( skillType );
                // A limit of 0 means unlimited. With a limit of 3, a count of 3 is over the limit
                // and 2 is not; an out-of-range type reads -1 and so never reaches a positive
                // limit.
                if( maxSkillCount != 0 && this[skillType] >= maxSkillCount ) {
                    return true;

                }

                return false;
            }
        }
    }
}
