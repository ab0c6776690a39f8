/*
 * Holds the player's five platoons (decks) of six unit slots each in one persistent component,
 * along with the compose screen's sort, filter and last-touched-unit state. Callers pick a platoon
 * with SetPlatoonNo, and the unnumbered slot getters and setters then read or write that platoon's
 * unit id and reg number arrays in place. Before editing, BackupPrevDeckData deep-copies all
 * platoons and the selected number. ConfirmDeckChangeRequest then compares the live data with that
 * copy and registers NetworkManager handlers for the deck contents and the primary deck only where
 * something changed. Start runs the initial network request once, unless debugCreate was called
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace ComposeMgr
{
    /// <summary>
    /// Awake destroys any duplicate component, so only the singleton instance keeps running and
    /// carries this state across scene loads.
    /// </summary>
    public class UnitComposeManager : TBsingletonMonoBehaviour<UnitComposeManager>
    {
        /// <summary>
        /// Public filter mask for the compose screen, starting at the
        /// composeScene.FILTER_MASK.NOT_SELECT value.
        /// </summary>
        public int currentFilterMask = (int)composeScene.FILTER_MASK.NOT_SELECT;

        // PLATOON_DATA
        [Serializable]
        public struct PLATOON_DATA
        {
            /// <summary>
            /// Slot count per platoon, matching UNIT_MAX and the six RegistPostType entries; every
            /// loop in the struct assumes both arrays have at least this many entries.
            /// </summary>
            private const int MAX_UNIT = 6;

            /// <summary>
            /// Unit ids by slot position, from index 0 (leader) to 5 (second sub); 0 marks an empty
            /// slot, as set by empty and debugCreate.
            /// </summary>
            public int[] unitIdArray;
            /// <summary>
            /// Reg numbers held in parallel with unitIdArray at the same indexes; IsRegistered
            /// searches this array, not the unit ids.
            /// </summary>
            public int[] regIdArray;

            /// <summary>
            /// Deep copy: a plain struct assignment would share both int arrays with the source, so
            /// later slot writes would also change the copy. BackupPrevDeckData relies on this to
            /// keep an independent snapshot. The source must hold both arrays with at least six
            /// entries.
            /// </summary>
            public PLATOON_DATA(PLATOON_DATA data)
            {
                unitIdArray = new int[MAX_UNIT];
                regIdArray = new int[MAX_UNIT];
                for (int i = 0; i < MAX_UNIT; ++i)
                {
                    unitIdArray[i] = data.unitIdArray[i];
                    regIdArray[i] = data.regIdArray[i];
                }
            }
            /// <summary>
            /// Named views onto the arrays. The setters write into the array itself, so setting a
            /// slot on a copy of the struct still changes every struct that shares those arrays,
            /// including the manager's stored platoon.
            /// </summary>
            public int leader { get { return unitIdArray[0]; } set { unitIdArray[0] = value; } }
            public int secondLeader { get { return unitIdArray[1]; } set { unitIdArray[1] = value; } }
            public int third { get { return unitIdArray[2]; } set { unitIdArray[2] = value; } }
            public int friend { get { return unitIdArray[3]; } set { unitIdArray[3] = value; } }
            public int sub1 { get { return unitIdArray[4]; } set { unitIdArray[4] = value; } }
            public int sub2 { get { return unitIdArray[5]; } set { unitIdArray[5] = value; } }
            /// <summary>
            /// Reg-number views at the same indexes as the unit views above: leaderReg pairs with
            /// leader at index 0, and subReg2 pairs with sub2 at index 5.
            /// </summary>
            public int leaderReg { get { return regIdArray[0]; } set { regIdArray[0] = value; } }
            public int secondLeaderReg { get { return regIdArray[1]; } set { regIdArray[1] = value; } }
            public int thirdReg { get { return regIdArray[2]; } set { regIdArray[2] = value; } }
            public int friendReg { get { return regIdArray[3]; } set { regIdArray[3] = value; } }
            public int subReg1 { get { return regIdArray[4]; } set { regIdArray[4] = value; } }
            public int subReg2 { get { return regIdArray[5]; } set { regIdArray[5] = value; } }

            /// <summary>
            /// パーティーにIDが登録されているかチェック
            /// </summary>
            /// <returns></returns>
            public bool IsRegistered(int regId)
            {
                // Linear scan of all six reg slots. Because empty slots hold 0, a regId of 0
                // returns true for any platoon that has an empty slot.
                for (int i = 0; i < MAX_UNIT; ++i)
                {
                    if (regIdArray[i] == regId)
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Each read returns a fresh all-zero platoon with its own arrays, so platoons built
            /// from it never share storage.
            /// </summary>
            public static PLATOON_DATA empty
            {
                get
                {
                    PLATOON_DATA ret = new PLATOON_DATA();
                    ret.unitIdArray = new int[MAX_UNIT];
                    ret.regIdArray = new int[MAX_UNIT];
                    for(int i=0; i<MAX_UNIT; ++i)
                    {
                        ret.unitIdArray[i] = 0;
                        ret.regIdArray[i] = 0;
                    }
                    return ret;
                }
            }

            /// <summary>
            /// Value equality over both arrays, slot by slot, unit ids first and then reg numbers.
            /// Two platoons that hold the same units in different slots are therefore unequal.
            /// </summary>
            public override bool Equals(object obj)
            {
                PLATOON_DATA a = this;
                PLATOON_DATA b = (PLATOON_DATA)obj;

                for(int i=0; i<MAX_UNIT; ++i)
                {
                    if (a.unitIdArray[i] != b.unitIdArray[i])
                        return false;
                }

                for (int i = 0; i < MAX_UNIT; ++i)
                {
                    if (a.regIdArray[i] != b.regIdArray[i])
                        return false;
                }

                return true;
            }

            /// <summary>
            /// Override implementaion of GetHashCode.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            // override ==, !=, and Equals methods of object to reflect meaning of 
            // equality for value type as we prefer...
            public static bool operator == (PLATOON_DATA a, PLATOON_DATA b)
            {
                // Both operators go through Equals, so == compares contents rather than array
                // references; ConfirmDeckChangeRequest uses != on backup and live platoons.
                return a.Equals(b);
            }

            public static bool operator != (PLATOON_DATA a, PLATOON_DATA b)
            {
                return !a.Equals(b);
            }
        }
        #region DECK

        /// <summary>
        /// Indexes into _currentFilter: each value up to NOTHING has one bool entry there, while
        /// MAX is only a count and has no entry of its own.
        /// </summary>
        [Serializable]
        public enum CURRENT_FILTER
        {
            ASSULT,
            HEAVY,
            SUPPORT,
            MEDIC,
            UNATTRIBUTED,
            NOTHING,

            MAX
        }

        // Slot numbers of a platoon (GetUnit / GetRegist): Help is the friend's support unit.
        public enum RegistPostType
        {
            Leader,
            SecondLeader,
            Third,
            Help,
            Sub1,
            Sub2
        }

        /// <summary>
        /// The sort key stored in _currentSort. currentSortIndex exposes it as its int position in
        /// this list, so reordering the entries changes those indexes.
        /// </summary>
        [Serializable]
        public enum CURRENT_SORT
        {
            UNITTYPE,
            HP,
            ATK,
            WEAPON,
            MOVE,
            CHA,
            LV,
            RARE,
            TIME,
            ELEMENT10,
            ELEMENT11,
            ELEMENT12,
        }
        /// <summary>
        /// Backing field for currentSortTypeMask; it is kept apart from _currentSort, so setting
        /// one does not change the other.
        /// </summary>
        private int _currentSortMask;

        [Serializable]
        public enum CURRENT_SORTORDER
        {
            NORMAL,
            REVERSE
        }
        #endregion
        /// <summary>
        /// Number of platoons. Platoon indexes in this class run from 0 to 4, while deck numbers
        /// sent to the server and taken by IsRegisterd(deckNo, …) run from 1 to 5.
        /// </summary>
        public const int PLATOON_MAX = 5;
        public const int UNIT_MAX = 6;
        [SerializeField]
        private UnitComposeManager.PLATOON_DATA[] _platoonDatas;
        /// <summary>
        /// The _currentTouch_ fields record the unit last selected on screen. SetCurrentTouch or
        /// SetCurrentFriend writes them, and GetCurrentTouch and the two single-value getters read
        /// them back.
        /// </summary>
        protected int _currentTouch_unitId;
        protected int _currentTouch_regId;
        /// <summary>
        /// Which list the touch came from: SetCurrentTouch treats 1 as the support list when
        /// looking up class data, and SetCurrentFriend stores 2.
        /// </summary>
        protected int _currentTouch_list;
        protected UnitDataInfo.UnitClassData _currentTouch_unitClassData;
        protected bool _currentTouch_Directory;
        protected bool _currentTouch_isOpenDirectory;

        [SerializeField]
        protected CURRENT_SORT _currentSort;
        /// <summary>
        /// One flag per CURRENT_FILTER value below MAX; Awake starts with only NOTHING set.
        /// </summary>
        [SerializeField]
        private bool[] _currentFilter;

        /// <summary>
        /// When debugCreate sets this before Start runs, Start skips its network request and
        /// isRequestEnd stays false.
        /// </summary>
        protected bool _debugCreate = false;

        [SerializeField]
        private CURRENT_SORTORDER _currentSortOrder;

        /// <summary>
        /// Snapshot written by BackupPrevDeckData. Awake allocates the array, but its entries hold
        /// no slot arrays until a backup fills them, so ConfirmDeckChangeRequest needs a prior
        /// BackupPrevDeckData call.
        /// </summary>
        [SerializeField]
        private UnitComposeManager.PLATOON_DATA[] _platoonDataBkup;

        /// <summary>
        /// Returns the existing singleton if there is one. Otherwise it reuses a GameObject named
        /// UnitComposeManager or creates one, and adds the component only if it is not already
        /// attached, so repeated calls do not stack components.
        /// </summary>
        public static UnitComposeManager CreateInstance()
        {
            if (TBsingletonMonoBehaviour<UnitComposeManager>.Instance != null)
            {
                return TBsingletonMonoBehaviour<UnitComposeManager>.Instance;
            }
            GameObject gameObject = GameObject.Find("UnitComposeManager");
            if (gameObject == null)
            {
                gameObject = new GameObject("UnitComposeManager");
            }
            UnitComposeManager unitComposeManager = gameObject.GetComponent<UnitComposeManager>();
            if (unitComposeManager == null)
            {
                unitComposeManager = gameObject.AddComponent<UnitComposeManager>();
            }
            return unitComposeManager;
        }

        /// <summary>
        /// Start sets this true once the initial request has finished; callers can poll it to wait
        /// for setup.
        /// </summary>
        private bool _isRequestEnd;
        public bool isRequestEnd
        {
            get { return this._isRequestEnd; }
            protected set { this._isRequestEnd = value; }
        }

        /// <summary>
        /// Index, from 0 to 4, of the platoon that every unnumbered getter and setter works on;
        /// SetPlatoonNo keeps it in that range.
        /// </summary>
        private int _currentPlatoonNumber;
        public int currentPlatoonNumber
        {
            get { return this._currentPlatoonNumber; }
            protected set { this._currentPlatoonNumber = value; }
        }
        public UnitComposeManager.CURRENT_SORT currentSortType
        {
            get
            {
                return this._currentSort;
            }
            set
            {
                this._currentSort = value;
            }
        }

        public int currentSortTypeMask
        {
            get
            {
                return this._currentSortMask;
            }
            set
            {
                this._currentSortMask = value;
            }
        }

        public UnitComposeManager.CURRENT_SORTORDER currentSortOrder
        {
            get
            {
                return this._currentSortOrder;
            }
            set
            {
                this._currentSortOrder = value;
            }
        }

        // ---- other-version members (UNITMENU2)
        // Set when the exit's already-read request fails; UnitMenuBase waits while it is set.
        public bool isExitRequestFailed;
        // The sort key as an int (the sort dialog's index, CURRENT_SORT order).
        public int currentSortIndex { get { return (int)currentSortType; } set { currentSortType = (CURRENT_SORT)value; } }
        /// <summary>
        /// The deck request methods clear this before registering handlers, and FailedDeckRequest
        /// sets it again.
        /// </summary>
        private bool _requestSuccess;
        public bool requestSuccess
        {
            get { return this._requestSuccess; }
            set { this._requestSuccess = value; }
        }

        /// <summary>
        /// Duplicates are destroyed before anything else runs. The platoon, filter, sort and backup
        /// setup happens only when _platoonDatas is null, so serialized values survive; the touch
        /// fields are reset every time.
        /// </summary>
        private void Awake()
        {
            if (this != TBsingletonMonoBehaviour<UnitComposeManager>.Instance)
            {
                UnityEngine.Object.Destroy(this);
                return;
            }
            // Keeps the manager's platoon and touch state alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
            this.isRequestEnd = false;
            if (this._platoonDatas == null)
            {
                this._currentFilter = new bool[]
                {
                    false, //assult
                    false, //heavy
                    false, //support
                    false, //medic
                    false, //unattributed
                    true //nothing
                };
                this._platoonDatas = new UnitComposeManager.PLATOON_DATA[UnitComposeManager.PLATOON_MAX];
                for (int i = 0; i < UnitComposeManager.PLATOON_MAX; i++)
                {
                    // Each platoon gets its own zeroed arrays from empty, so no two platoons share
                    // storage.
                    this._platoonDatas[i] = UnitComposeManager.PLATOON_DATA.empty;
                }
                this.currentPlatoonNumber = 0;
                this._currentSort = UnitComposeManager.CURRENT_SORT.UNITTYPE;

                this._platoonDataBkup = new UnitComposeManager.PLATOON_DATA[UnitComposeManager.PLATOON_MAX];
            }

            this._currentTouch_unitId = 0;
            this._currentTouch_regId = 0;
            this._currentTouch_list = 0;
        }
        private void OnDisable()
        {
            TBsingletonMonoBehaviour<UnitComposeManager>.ClearInstance();
        }


        // Use this for initialization
        private IEnumerator Start()
        {
            // デバッグ生成が指示されていたら処理を飛ばす
            if (this._debugCreate == false)
            {
                // Start runs as a coroutine, so the wait below spreads over frames by yielding
                // once per frame instead of blocking. The whole request is skipped when
                // debugCreate has already set _debugCreate.
                NetworkManager.instance.StartRequest();
                // Waits until the request completes before isRequestEnd is
                // set.
                while (NetworkManager.instance.IsRunning())
                {
                    yield return null;
                }

                this.isRequestEnd = true;   // finish request
            }

            yield break;
        }

        /// <summary>
        /// Copies five of the six slots, unit id and reg number together, into the stored platoon
        /// in place. The friend slot and friendReg keep their values; SetFriendUnit writes them,
        /// for every platoon at once. A platoonNo of 5 or more is ignored.
        /// </summary>
        public void SetPlatoonData(int platoonNo, PLATOON_DATA platoonData)
        {
            if (platoonNo >= PLATOON_MAX)
            {
                return;
            }

            this._platoonDatas[platoonNo].sub2 = platoonData.sub2;
            this._platoonDatas[platoonNo].subReg2 = platoonData.subReg2;
            this._platoonDatas[platoonNo].secondLeader = platoonData.secondLeader;
            this._platoonDatas[platoonNo].secondLeaderReg = platoonData.secondLeaderReg;
            this._platoonDatas[platoonNo].third = platoonData.third;
            this._platoonDatas[platoonNo].thirdReg = platoonData.thirdReg;
            this._platoonDatas[platoonNo].leader = platoonData.leader;
            this._platoonDatas[platoonNo].leaderReg = platoonData.leaderReg;
            this._platoonDatas[platoonNo].sub1 = platoonData.sub1;
            this._platoonDatas[platoonNo].subReg1 = platoonData.subReg1;
        }

        // Update is called once per frame
        private void Update()
        {        
        }

        /// <summary>
        /// デバッグ用作成処理
        /// </summary>
        /// <param name="mainParty"></param>
        public void debugCreate(UnitComposeManager.PLATOON_DATA mainParty)
        {
            // This must run before Start's first step, because Start checks _debugCreate only
            // once; after that, Start never sets isRequestEnd to true.
            this._debugCreate = true;

            if (this._platoonDatas == null)
            {
                this._platoonDatas = new UnitComposeManager.PLATOON_DATA[UnitComposeManager.PLATOON_MAX];
                for (int i = 0; i < UnitComposeManager.PLATOON_MAX; i++)
                {
                    this._platoonDatas[i].secondLeader = 0;
                    this._platoonDatas[i].third = 0;
                    this._platoonDatas[i].leader = 0;
                    this._platoonDatas[i].friend = 0;
                    this._platoonDatas[i].sub2 = 0;
                    this._platoonDatas[i].subReg2 = 0;
                    this._platoonDatas[i].secondLeaderReg = 0;
                    this._platoonDatas[i].thirdReg = 0;
                    this._platoonDatas[i].leaderReg = 0;
                    this._platoonDatas[i].friendReg = 0;
                    this._platoonDatas[i].subReg1 = 0;
                    this._platoonDatas[i].sub1 = 0;
                }
            }

            // Resets the selection to platoon 0, the only platoon this method fills.
            this.currentPlatoonNumber = 0;
            this._currentTouch_unitId = 0;
            this._currentTouch_regId = 0;

            // leader
            if (mainParty.leader > 0)
            {
                // Each nonzero unit id from mainParty is stored with a reg number equal to its
                // slot position plus one: leader 1, second 2, third 3, friend 4, sub1 5, sub2 6.
                // For example, leader 1001 and an empty second give leader 1001 with reg 1, and
                // second 0 with reg 0. Ids of zero or below clear both values of the slot.
                this._platoonDatas[0].leader = mainParty.leader;
                this._platoonDatas[0].leaderReg = 1;
            }
            else
            {
                this._platoonDatas[0].leader = 0;
                this._platoonDatas[0].leaderReg = 0;
            }

            // second
            if (mainParty.secondLeader > 0)
            {
                this._platoonDatas[0].secondLeader = mainParty.secondLeader;
                this._platoonDatas[0].secondLeaderReg = 2;
            }
            else
            {
                this._platoonDatas[0].secondLeader = 0;
                this._platoonDatas[0].secondLeaderReg = 0;
            }

            // third
            if (mainParty.third > 0)
            {
                this._platoonDatas[0].third = mainParty.third;
                this._platoonDatas[0].thirdReg = 3;
            }
            else
            {
                this._platoonDatas[0].third = 0;
                this._platoonDatas[0].thirdReg = 0;
            }

            // friend
            if (mainParty.friend > 0)
            {
                this._platoonDatas[0].friend = mainParty.friend;
                this._platoonDatas[0].friendReg = 4;
            }
            else
            {
                this._platoonDatas[0].friend = 0;
                this._platoonDatas[0].friendReg = 0;
            }

            // sub1
            if (mainParty.sub1 > 0)
            {
                this._platoonDatas[0].sub1 = mainParty.sub1;
                this._platoonDatas[0].subReg1 = 5;
            }
            else
            {
                this._platoonDatas[0].sub1 = 0;
                this._platoonDatas[0].subReg1 = 0;
            }

            // sub2
            if (mainParty.sub2 > 0)
            {
                this._platoonDatas[0].sub2 = mainParty.sub2;
                this._platoonDatas[0].subReg2 = 6;
            }
            else
            {
                this._platoonDatas[0].sub2 = 0;
                this._platoonDatas[0].subReg2 = 0;
            }
        }


        /// <summary>
        /// パーティー番号セット
        /// </summary>
        /// <param name="no"></param>
        public void SetPlatoonNo(int no)
        {
            // Out-of-range numbers are ignored, and the current platoon stays selected.
            if (no >= 0 && no < UnitComposeManager.PLATOON_MAX)
            {
                this.currentPlatoonNumber = no;
            }
        }

        /// <summary>
        /// 編成中のパーティーデータを返す
        /// </summary>
        /// <returns></returns>
        public UnitComposeManager.PLATOON_DATA GetPlatoonData()
        {
            // Returns a struct copy whose arrays are the stored ones, so slot setters on the
            // result write straight into the manager's data.
            return this._platoonDatas[this.currentPlatoonNumber];
        }

        /// <summary>
        /// 指定したパーティーデータを返す
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public UnitComposeManager.PLATOON_DATA GetPlatoonData(int no)
        {
            // The check uses the array length rather than PLATOON_MAX. An out-of-range number
            // falls back to the current platoon instead of failing: GetPlatoonData(7) with platoon
            // 2 selected returns platoon 2.
            if (no >= 0 && no < this._platoonDatas.Length)
            {
                return this._platoonDatas[no];
            }
            return this._platoonDatas[this.currentPlatoonNumber];
        }

        /// <summary>
        /// 今編成しているパーティーの特定のユニットのIDを返す
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public int GetUnit(int no)
        {
            // Slot numbers follow RegistPostType: 0 leader, 1 second, 2 third, 3 friend (Help), 4
            // sub1, 5 sub2. Any other number returns 0, the same value as an empty slot.
            switch (no)
            {
                case 0:
                    return this._platoonDatas[this.currentPlatoonNumber].leader;
                case 1:
                    return this._platoonDatas[this.currentPlatoonNumber].secondLeader;
                case 2:
                    return this._platoonDatas[this.currentPlatoonNumber].third;
                case 3:
                    return this._platoonDatas[this.currentPlatoonNumber].friend;
                case 4:
                    return this._platoonDatas[this.currentPlatoonNumber].sub1;
                case 5:
                    return this._platoonDatas[this.currentPlatoonNumber].sub2;
            }
            return 0;
        }

        /// <summary>
        /// 今編成しているパーティーの特定のユニットのreg番号を返す
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public int GetRegist(int no)
        {
            // Same slot numbering as GetUnit, but it returns the reg number instead of the unit
            // id.
            switch (no)
            {
                case 0:
                    return this._platoonDatas[this.currentPlatoonNumber].leaderReg;
                case 1:
                    return this._platoonDatas[this.currentPlatoonNumber].secondLeaderReg;
                case 2:
                    return this._platoonDatas[this.currentPlatoonNumber].thirdReg;
                case 3:
                    return this._platoonDatas[this.currentPlatoonNumber].friendReg;
                case 4:
                    return this._platoonDatas[this.currentPlatoonNumber].subReg1;
                case 5:
                    return this._platoonDatas[this.currentPlatoonNumber].subReg2;
            }
            return 0;
        }

        /// <summary>
        /// 今編成してるパーティーに特定のユニットのユニットIDをセットする
        /// </summary>
        /// <param name="no"></param>
        /// <param name="id"></param>
        public void SetUnit(int no, int id)
        {
            // Writes only the unit id; the reg number at the same slot must be set separately with
            // SetRegist. Numbers outside 0 to 5 are ignored.
            switch (no)
            {
                case 0:
                    this._platoonDatas[this.currentPlatoonNumber].leader = id;
                    break;
                case 1:
                    this._platoonDatas[this.currentPlatoonNumber].secondLeader = id;
                    break;
                case 2:
                    this._platoonDatas[this.currentPlatoonNumber].third = id;
                    break;
                case 3:
                    this._platoonDatas[this.currentPlatoonNumber].friend = id;
                    break;
                case 4:
                    this._platoonDatas[this.currentPlatoonNumber].sub1 = id;
                    break;
                case 5:
                    this._platoonDatas[this.currentPlatoonNumber].sub2 = id;
                    break;
            }
        }

        /// <summary>
        /// 今編成してるパーティーに特定のユニットのreg番号をセットする
        /// </summary>
        /// <param name="no"></param>
        /// <param name="id"></param>
        public void SetRegist(int no, int id)
        {
            // Counterpart of SetUnit for the reg array; slot numbers outside 0 to 5 change
            // nothing.
            switch (no)
            {
                case 0:
                    this._platoonDatas[this.currentPlatoonNumber].leaderReg = id;
                    break;
                case 1:
                    this._platoonDatas[this.currentPlatoonNumber].secondLeaderReg = id;
                    break;
                case 2:
                    this._platoonDatas[this.currentPlatoonNumber].thirdReg = id;
                    break;
                case 3:
                    this._platoonDatas[this.currentPlatoonNumber].friendReg = id;
                    break;
                case 4:
                    this._platoonDatas[this.currentPlatoonNumber].subReg1 = id;
                    break;
                case 5:
                    this._platoonDatas[this.currentPlatoonNumber].subReg2 = id;
                    break;
            }
        }

        /// <summary>
        /// 今編成しているパーティーの特定のmainユニットのユニットIDを返す
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public int GetMainUnitId(int no)
        {
            // Main slots are numbered 0 to 2, the same as the first three slots of GetUnit; 3 and
            // above return 0 rather than reaching the friend or sub slots.
            if (no == 0)
            {
                return this._platoonDatas[this.currentPlatoonNumber].leader;
            }
            if (no == 1)
            {
                return this._platoonDatas[this.currentPlatoonNumber].secondLeader;
            }
            if (no == 2)
            {
                return this._platoonDatas[this.currentPlatoonNumber].third;
            }
            return 0;
        }

        /// <summary>
        /// 今編成しているパーティーの特定のmainユニットのreg番号を返す
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public int GetMainRegistId(int no)
        {
            // Reg-number version of GetMainUnitId, with the same range of 0 to 2 and 0 for any
            // other number.
            if (no == 0)
            {
                return this._platoonDatas[this.currentPlatoonNumber].leaderReg;
            }
            if (no == 1)
            {
                return this._platoonDatas[this.currentPlatoonNumber].secondLeaderReg;
            }
            if (no == 2)
            {
                return this._platoonDatas[this.currentPlatoonNumber].thirdReg;
            }
            return 0;
        }

        /// <summary>
        /// 今編成しているパーティーのメインユニット１体目のユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetMainUnitId1()
        {
            return this._platoonDatas[this.currentPlatoonNumber].leader;
        }

        /// <summary>
        /// リアクションエディタ用の、0番パーティーのメインユニット1体目のユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetLeaderUnitId()
        {
            // This getter and the three below always read platoon 0, whatever currentPlatoonNumber
            // holds.
            return this._platoonDatas[0].leader;
        }
        /// <summary>
        /// リアクションエディタ用の、0番パーティーのメインユニット2体目のユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetSecondLeaderUnitId()
        {
            return this._platoonDatas[0].secondLeader;
        }
        /// <summary>
        /// リアクションエディタ用の、0番パーティーのメインユニット1体目のReg番号を取得する
        /// </summary>
        /// <returns></returns>
        public int GetLeaderRegId()
        {
            return this._platoonDatas[0].leaderReg;
        }
        /// <summary>
        /// リアクションエディタ用の、0番パーティーのメインユニット2体目のReg番号を取得する
        /// </summary>
        /// <returns></returns>
        public int GetSecondLeaderRegId()
        {
            return this._platoonDatas[0].secondLeaderReg;
        }

        /// <summary>
        /// 今編成しているパーティーのメインユニット２体目のユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetMainUnitId2()
        {
            return this._platoonDatas[this.currentPlatoonNumber].secondLeader;
        }

        /// <summary>
        /// 今編成しているパーティーのメインユニット３体目のユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetMainUnitId3()
        {
            return this._platoonDatas[this.currentPlatoonNumber].third;
        }


        /// <summary>
        /// 今編成しているパーティーの特定のsubユニットのユニットIDを返す
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public int GetSubUnit(int no)
        {
            // Sub numbering starts at 0 here: 0 is sub1 (slot 4) and 1 is sub2 (slot 5); any other
            // number returns 0.
            if (no == 0)
            {
                return this._platoonDatas[this.currentPlatoonNumber].sub1;
            }
            if (no == 1)
            {
                return this._platoonDatas[this.currentPlatoonNumber].sub2;
            }
            return 0;
        }

        /// <summary>
        /// 今編成しているパーティーの特定のsubユニットのreg番号を返す
        /// </summary>
        /// <param name="no"></param>
        /// <returns></returns>
        public int GetSubRegist(int no)
        {
            // Reg-number version of GetSubUnit, with the same two indexes and 0 for any other
            // number.
            if (no == 0)
            {
                return this._platoonDatas[this.currentPlatoonNumber].subReg1;
            }
            if (no == 1)
            {
                return this._platoonDatas[this.currentPlatoonNumber].subReg2;
            }
            return 0;
        }

        /// <summary>
        /// 今編成しているパーティーのサブユニット1体目のユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetSubUnit1()
        {
            return this._platoonDatas[this.currentPlatoonNumber].sub1;
        }

        /// <summary>
        /// 今編成しているパーティーのサブユニット2体目のユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetSubUnit2()
        {
            return this._platoonDatas[this.currentPlatoonNumber].sub2;
        }

        /// <summary>
        /// 今編成しているパーティーのフレンド用ユニットIDを取得する
        /// </summary>
        /// <returns></returns>
        public int GetFriendUnit()
        {
            return this._platoonDatas[this.currentPlatoonNumber].friend;
        }

        /// <summary>
        /// 今編成しているパーティーのフレンド用ユニットのReg番号を取得する
        /// </summary>
        /// <returns></returns>
        public int GetFriendListId()
        {
            return this._platoonDatas[this.currentPlatoonNumber].friendReg;
        }

        /// <summary>
        /// 今編成しているパーティーのメインユニットをセットする
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="regId"></param>
        /// <param name="no"></param>
        public void SetMain(int unitId, int regId, int no)
        {
            // Sets the unit id and reg number together, so the pair stays consistent, unlike
            // SetUnit followed by SetRegist. Any no other than 0, 1 or 2 is ignored.
            if (no == 0)
            {
                this._platoonDatas[this.currentPlatoonNumber].leader = unitId;
                this._platoonDatas[this.currentPlatoonNumber].leaderReg = regId;
            }
            else
            {
                if (no == 1)
                {
                    this._platoonDatas[this.currentPlatoonNumber].secondLeader = unitId;
                    this._platoonDatas[this.currentPlatoonNumber].secondLeaderReg = regId;
                }
                else
                {
                    if (no == 2)
                    {
                        this._platoonDatas[this.currentPlatoonNumber].third = unitId;
                        this._platoonDatas[this.currentPlatoonNumber].thirdReg = regId;
                    }
                }
            }
        }

        /// <summary>
        /// 今編成しているパーティーのメインユニット1体目のユニットIDとReg番号を登録する
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="regId"></param>
        public void SetMain1(int unitId, int regId)
        {
            // Same as SetMain(unitId, regId, 0).
            this._platoonDatas[this.currentPlatoonNumber].leader = unitId;
            this._platoonDatas[this.currentPlatoonNumber].leaderReg = regId;
        }


        /// <summary>
        /// 今編成しているパーティーのメインユニット2体目のユニットIDとReg番号を登録する
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="regId"></param>
        public void SetMain2(int unitId, int regId)
        {
            // Same as SetMain(unitId, regId, 1).
            this._platoonDatas[this.currentPlatoonNumber].secondLeader = unitId;
            this._platoonDatas[this.currentPlatoonNumber].secondLeaderReg = regId;
        }

        /// <summary>
        /// 今編成しているパーティーのメインユニット3体目のユニットIDとReg番号を登録する
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="regId"></param>
        public void SetMain3(int unitId, int regId)
        {
            // Same as SetMain(unitId, regId, 2).
            this._platoonDatas[this.currentPlatoonNumber].third = unitId;
            this._platoonDatas[this.currentPlatoonNumber].thirdReg = regId;
        }

        /// <summary>
        /// 今編成しているパーティーのサブユニット１体のユニットIDとReg番号を登録する
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="regId"></param>
        /// <param name="no"></param>
        public void SetSub(int unitId, int regId, int no)
        {
            // Sub index 0 writes slot 4 and index 1 writes slot 5; other values are ignored.
            if (no == 0)
            {
                this._platoonDatas[this.currentPlatoonNumber].sub1 = unitId;
                this._platoonDatas[this.currentPlatoonNumber].subReg1 = regId;
            }
            else
            {
                if (no == 1)
                {
                    this._platoonDatas[this.currentPlatoonNumber].sub2 = unitId;
                    this._platoonDatas[this.currentPlatoonNumber].subReg2 = regId;
                }
            }
        }

        /// <summary>
        /// 今編成しているパーティーのサブユニット１体のユニットIDとReg番号を登録する
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="regId"></param>
        public void SetSub1(int unitId, int regId)
        {
            // Same as SetSub(unitId, regId, 0).
            this._platoonDatas[this.currentPlatoonNumber].sub1 = unitId;
            this._platoonDatas[this.currentPlatoonNumber].subReg1 = regId;
        }

        /// <summary>
        /// 今編成しているパーティーのサブユニット１体のユニットIDとReg番号を登録する
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="regId"></param>
        public void SetSub2(int unitId, int regId)
        {
            // Same as SetSub(unitId, regId, 1).
            this._platoonDatas[this.currentPlatoonNumber].sub2 = unitId;
            this._platoonDatas[this.currentPlatoonNumber].subReg2 = regId;
        }

        /// <summary>
        /// 全パーティーのフレンドユニットを登録する
        /// </summary>
        /// <param name="regId"></param>
        /// <param name="unitId"></param>
        public void SetFriendUnit(int regId, int unitId)
        {
            // The argument order is regId then unitId, the reverse of SetMain and SetSub. The same
            // friend goes into slot 3 of all five platoons, so every deck shares it.
            for (int i = 0; i < PLATOON_MAX; i++)
            {
                this._platoonDatas[i].friend = unitId;
                this._platoonDatas[i].friendReg = regId;
            }
        }

        /// <summary>
        /// Records the selected unit and resolves its class data from regId. A list value of 1
        /// looks the data up as a support unit by character id, and any other value goes through
        /// UnitDataInfo. isOpenDirectory defaults to true, the same value SetCurrentFriend stores.
        /// </summary>
        public void SetCurrentTouch(int regId, int unitId, int list = 0, bool Directory = false, bool isOpenDirectory = true)
        {
            this._currentTouch_unitId = unitId;
            this._currentTouch_regId = regId;
            this._currentTouch_list = list;

            if (list == 1)
            {
                this._currentTouch_unitClassData = UserInfo.Instance.GetSupportUnitDataByCharacterId(regId);
            }
            else
            {
                this._currentTouch_unitClassData = UnitDataInfo.GetUnitData(regId);
            }

            this._currentTouch_Directory = Directory;
            this._currentTouch_isOpenDirectory = isOpenDirectory;
        }
        /// <summary>
        /// For friend units the class data is passed in rather than looked up, the list marker is
        /// fixed at 2, and Directory is turned off.
        /// </summary>
        public void SetCurrentFriend(int regId, int unitId, UnitDataInfo.UnitClassData unitData)
        {
            this._currentTouch_unitId = unitId;
            this._currentTouch_regId = regId;
            this._currentTouch_list = 2;
            this._currentTouch_unitClassData = unitData;
            this._currentTouch_Directory = false;
            this._currentTouch_isOpenDirectory = true;
        }
        /// <summary>
        /// Copies the touch state into the ref arguments; isOpenDirectory is not among them and is
        /// read through GetCurrentTouchIsOpenDirectory.
        /// </summary>
        public void GetCurrentTouch(ref int regId, ref int unitId, ref int list, ref bool directory, ref UnitDataInfo.UnitClassData unitClassData)
        {
            unitId = this._currentTouch_unitId;
            regId = this._currentTouch_regId;
            list = this._currentTouch_list;
            unitClassData = this._currentTouch_unitClassData;
            directory = this._currentTouch_Directory;
        }

        public int GetCurrentTouchUnitId()
        {
            return this._currentTouch_unitId;
        }

        public bool GetCurrentTouchIsOpenDirectory()
        {
            return _currentTouch_isOpenDirectory;
        }

        /// <summary>
        /// filter must be below MAX, because _currentFilter has entries only for the values before
        /// it.
        /// </summary>
        public void SetCurrentFilter(CURRENT_FILTER filter, bool flg)
        {
            this._currentFilter[(int)filter] = flg;
        }

        public bool IsCurrentFilter(CURRENT_FILTER filter)
        {
            return this._currentFilter[(int)filter];
        }



        /// <summary>
        /// Searches reg numbers across all five platoons and stops at the first match. Because
        /// empty slots hold 0, passing 0 returns true whenever any slot in any platoon is empty.
        /// </summary>
        public bool IsRegisterd(int sonzaiNo)
        {
            for(int i=0; i<PLATOON_MAX; ++i)
            {
                var x = this._platoonDatas[i];
                if (x.IsRegistered(sonzaiNo))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// deckNo is 1-based: deck 1 checks platoon 0 and deck 5 checks platoon 4. Zero, negative
        /// numbers and numbers above 5 return false instead of throwing.
        /// </summary>
        public bool IsRegisterd(int deckNo, int sonzaiNo)
        {
            int index = deckNo - 1;
            if (index < 0 || index >= PLATOON_MAX)
                return false;
            PLATOON_DATA p = this._platoonDatas[index];
            return p.IsRegistered(sonzaiNo);
        }

        /// <summary>
        /// Always queues both the full deck upload and the primary deck selection, then starts the
        /// request at once. The primary deck is sent 1-based, so platoon 0 goes out as deck 1.
        /// </summary>
        public void SetDeckChangeRequest()
        {
            this.requestSuccess = false;

            NetworkManager.instance.RegisterClient(new NHandleSetDeck(this.FailedDeckRequest));
            NetworkManager.instance.RegisterClient(new NHandleSetPrimaryDeck(this.currentPlatoonNumber + 1, this.FailedDeckRequest));

            NetworkManager.instance.StartRequest();
        }

        /// <summary>
        /// Platoon number captured by BackupPrevDeckData. Its starting value of -1 means a confirm
        /// without a prior backup always sees a changed number.
        /// </summary>
        private int _deckNum = -1;
        /// <summary>
        /// Call this before editing: each platoon is deep-copied with the copy constructor, so
        /// later in-place slot writes do not reach the snapshot.
        /// </summary>
        public void BackupPrevDeckData()
        {
            for(int i=0; i<PLATOON_MAX; ++i)
            {
                _platoonDataBkup[i] = new PLATOON_DATA(_platoonDatas[i]);
            }

            _deckNum = this.currentPlatoonNumber;
        }

        /// <summary>
        /// Compares each live platoon with its snapshot using !=, which compares contents. Any
        /// changed platoon queues the full deck upload once, and a changed selection queues the
        /// primary deck update: a backup taken on platoon 0 and a confirm on platoon 2 sends deck
        /// 3. This method only registers the requests and does not call StartRequest. It returns
        /// true if either request was queued.
        /// </summary>
        public bool ConfirmDeckChangeRequest()
        {
            // データ構成に差異がある場合はデータを送信
            bool isUpdate = false;
            for (int i = 0; i < PLATOON_MAX; ++i)
            {
                // The loop only sets a flag, so however many platoons differ, the upload below is
                // registered at most once.
                if (_platoonDataBkup[i] != _platoonDatas[i])
                    isUpdate = true;
            }

            if(isUpdate)
            {
                this.requestSuccess = false;
                NetworkManager.instance.RegisterClient(new NHandleSetDeck(this.FailedDeckRequest));
            }

            // デッキ番号に差異がある場合は選択中のデッキ変更を送信
            if(this._deckNum != this.currentPlatoonNumber)
            {
                this.requestSuccess = false;
                NetworkManager.instance.RegisterClient(new NHandleSetPrimaryDeck(this.currentPlatoonNumber + 1, this.FailedDeckRequest));
                isUpdate = true;
            }

            return isUpdate;
        }

        /// <summary>
        /// Failure callback shared by both handlers: it raises the error dialog, then sets
        /// requestSuccess, which the request methods had cleared.
        /// </summary>
        private void FailedDeckRequest()
        {
            ErrorDlgManager.instance.SetError(string.Empty, 2, 3);
            this.requestSuccess = true;
        }



        /// <summary>
        /// Handler for the full deck upload. The constructor builds the client, binds
        /// ResponceMethod as the response callback and stores the given method as the failure
        /// callback.
        /// </summary>
        private class NHandleSetDeck : NetworkManager.Handler
        {
            public NHandleSetDeck(NetworkManager.FailedMethod method)
            {
                this.client = this.CreateWWWClient();
                this.method = new NetworkManager.Method(this.ResponceMethod);
                this.failed = method;
            }

            private WWWClient CreateWWWClient()
            {
                // The request body comes from UserInfo's deck data for decks 1 to 5, not from this
                // manager's _platoonDatas, so the upload carries whatever UserInfo holds at
                // construction time.
                WWWClient wWWClient = new WWWClient(UnitComposeManager.Instance, "main/unit/set_deck_data");
                RQM_RENLANO_main_unit_setdeckdata rQM_RENLANO_main_unit_setdeckdata = new RQM_RENLANO_main_unit_setdeckdata();

                // デッキ情報
                int[] deck_temp = new int[25];
                // Unit ids are flattened into a fixed 25-int buffer one deck after another;
                // entries that are never reached stay 0.
                int index = 0;
                for (int i = 1; i <= PLATOON_MAX; ++i)
                {
                    int[] deckUnitIdArray = UserInfo.Instance.GetDeckData(i).unitIdArray;
                    for (int j = 0; j < deckUnitIdArray.Length; ++j)
                    {
                        deck_temp[index++] = deckUnitIdArray[j];
                        if (index >= deck_temp.Length)
                            break;
                    }
                }
                List<int> deck = new List<int>();
                deck.AddRange(deck_temp);
                // The buffer is wrapped in a List for setDeckData, so the request always carries
                // 25 entries.
                rQM_RENLANO_main_unit_setdeckdata.setdeckdata.setDeckData(deck);

                rQM_RENLANO_main_unit_setdeckdata.setRequestData(ref wWWClient);

                return wWWClient;
            }

            /// <summary>
            /// Parses the response and returns the parsed object whether or not it reports success;
            /// success only adds a log line.
            /// </summary>
            private REM_RENLANO_Base ResponceMethod(string data)
            {
                REM_RENLANO_main_unit_setdeckdata rEM_RENLANO_main_unit_setdeckdata = new REM_RENLANO_main_unit_setdeckdata();
                rEM_RENLANO_main_unit_setdeckdata.Init(data);

                if (rEM_RENLANO_main_unit_setdeckdata.isProcessSuccess())
                {
                    Debug.Log("SetDeck ResponceMethod");
                }

                return rEM_RENLANO_main_unit_setdeckdata;
            }
        }


        /// <summary>
        /// Handler that sends the 1-based number of the deck chosen as primary; failures go to the
        /// supplied method.
        /// </summary>
        private class NHandleSetPrimaryDeck : NetworkManager.Handler
        {
            private int primaryDeckNumber;
            public NHandleSetPrimaryDeck(int primaryDeckNumber, NetworkManager.FailedMethod method)
            {
                this.primaryDeckNumber = primaryDeckNumber;
                this.client = this.CreateWWWClient();
                this.method = new NetworkManager.Method(this.ResponceMethod);
                this.failed = method;
            }

            private WWWClient CreateWWWClient()
            {
                WWWClient wWWClient = new WWWClient(UnitComposeManager.Instance, "main/unit/set_primary_deck");
                RQM_RENLANO_main_unit_setprimarydeck rQM_RENLANO_main_unit_setprimarydeck = new RQM_RENLANO_main_unit_setprimarydeck();
                rQM_RENLANO_main_unit_setprimarydeck.setprimarydeck.setDeckId(this.primaryDeckNumber);
                rQM_RENLANO_main_unit_setprimarydeck.setRequestData(ref wWWClient);

                return wWWClient;
            }

            /// <summary>
            /// Same pattern as the deck handler: parse the response, log on success, and return the
            /// parsed object either way.
            /// </summary>
            private REM_RENLANO_Base ResponceMethod(string data)
            {
                REM_RENLANO_main_unit_setprimarydeck rEM_RENLANO_main_unit_setprimarydeck = new REM_RENLANO_main_unit_setprimarydeck();
                rEM_RENLANO_main_unit_setprimarydeck.Init(data);

                if (rEM_RENLANO_main_unit_setprimarydeck.isProcessSuccess())
                {
                    Debug.Log("SetPrimaryDeck ResponceMethod");
                }
                return rEM_RENLANO_main_unit_setprimarydeck;
            }
        }
    }
}
