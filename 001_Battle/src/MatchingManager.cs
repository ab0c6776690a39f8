/*
 * Runs the multiplayer matching flow as a singleton component that hosts one matching-stage
 * component at a time. Start loads the screen's assets, asks for the player's guild affiliation
 * and creates the countdown object. It then queues the first stage: TOP, or GUEST_MATCHING when
 * the player is joining from an invite. Each frame Update ticks a visible countdown and an RPC
 * watchdog, and forwards Escape to a registered callback. Only while no stage component is current
 * does UpdateNextState add the component for the queued state. Stages and network handlers call
 * back through SetNextState, the timer methods and the Recieve/Received methods, which pass
 * notifications to the current stage by checking _matchState.
 */
using AttractDecision;
using AttractInput;
using BattleClient;
using Common.Menu.MultiLoad;
using composeScene.Layout;
using Guild;
using Master;
using Matching;
using System;
using System.Collections;
using System.Collections.Generic;
using brivovio;
using UnityEngine;

/// <summary>
/// Awake destroys any extra instance that is not the registered singleton, so only one manager runs
/// the flow.
/// </summary>
public class MatchingManager : TBsingletonMonoBehaviour<MatchingManager> {
  /// <summary>
  /// _matchState is the stage last committed, and _nextState is the stage queued by SetNextState;
  /// UpdateNextState moves the queued value into _matchState when it commits a transition.
  /// </summary>
  public MatchingManager.MATCHING_STATE _matchState = MatchingManager.MATCHING_STATE.NONE;
  protected MatchingManager.MATCHING_STATE _nextState = MatchingManager.MATCHING_STATE.NONE;
  [SerializeField]
  protected MatchingManager.MATCH_TYPE _matchType;
  /// <summary>
  /// Asset labels that Start loads in one batch: Awake seeds eight of them and Start appends the
  /// IconSelector's LODNumbers.
  /// </summary>
  protected List<int> _objectLabelList;
  private IconSelector _iconSelector;
  /// <summary>
  /// Defaults only; Awake overwrites both wait times from BattleAdjustmentParam, and StartTimer
  /// picks one of them by MatchRole.
  /// </summary>
  private float _guestWaitTime = 60f;
  private float _hostWaitTime = 70f;
  private MatchingBase _currentMatching;
  private Guild_Net _guildNet;
  /// <summary>
  /// Cleared by every SetNextState, so each stage has to register its own handler after a
  /// transition.
  /// </summary>
  public MatchingManager.CallEscapeInput _escapeInput;
  private float _timerLastTime;
  /// <summary>
  /// Last whole-second value written to the label; SetTimerCount rewrites the label only when the
  /// rounded count differs from it.
  /// </summary>
  private int _lastTimerCount;
  private GameObject _timerObject;
  private float _rpcLastTime;
  private bool _rpcTimerRunning;
  /// <summary>
  /// Starts paused so Update does not count down until StartTimer is called.
  /// </summary>
  private bool _timerPaused = true;
  public float BASTTLE_RECV_TIMEOUT = 40f;
  /// <summary>
  /// Seconds until the next Send_RPCCheck; counts down alongside RpcRemainTime and is reloaded from
  /// _rpcCheckInterval.
  /// </summary>
  private float _rpcCheckRemain;
  private float _rpcTimeout = 20f;
  private float _rpcCheckInterval = 5f;
  public ulong _matchingPUID;
  public bool ReturnMultiFromGuildChat;
  private CommonDlgCtrl002 _commonDlg;
  private bool _memberDecided;
  private int _memberCollectedResult;
  /// <summary>
  /// Set to HOST in Awake and to GUEST for invites in Start; StartTimer reads it to choose the wait
  /// time.
  /// </summary>
  private MatchingManager.MTYPE _matchRole;
  private bool _matchFlag;
  private int _matchIndex;
  private string _nextSceneName;
  private float _timerCount;
  private float _rpcRemainTime;
  private bool _matchingEnabled;
  private bool _ignoreExitRoom;
  private bool _exitRoomReceived;
  private int _exitReason;
  private bool _memberDecidedReceived;
  private bool _memberCollectedReceived;
  private bool _guildErrorHandled;
  // Session flags of the matching screens (MatchingTop sets them; the Matching_* stages read them).
  public int _rpcWaitCount;
  public bool _missionChangeable;
  public bool _matchingStarted;
  public bool _matchingTopActive;
  public bool _isHostSelected;
  public int _dummyMatchingType;
  // Set when the room push changes one of this player's units (PU_UnityClient.Recv_RoomInfoChanged).
  public bool isRefreshMateList;

  public MatchingManager.MATCH_TYPE MatchType {
    get {
      return this._matchType;
    }
    set {
      this._matchType = value;
    }
  }

  public MatchingManager.MTYPE MatchRole {
    get {
      return this._matchRole;
    }
    set {
      this._matchRole = value;
    }
  }

  public bool MatchFlag {
    get {
      return this._matchFlag;
    }
    set {
      this._matchFlag = value;
    }
  }

  public int MatchIndex {
    get {
      return this._matchIndex;
    }
    set {
      this._matchIndex = value;
    }
  }

  public string NextSceneName {
    get {
      return this._nextSceneName;
    }
    set {
      this._nextSceneName = value;
    }
  }

  public IconSelector Selector {
    get {
      return this._iconSelector;
    }
  }

  /// <summary>
  /// Seconds left on the visible countdown; Update clamps it at 0 and never lets it go negative.
  /// </summary>
  public float TimerCount {
    get {
      return this._timerCount;
    }
    private set {
      this._timerCount = value;
    }
  }

  /// <summary>
  /// Seconds left before the watchdog calls RPC_TimeOutEvent on the current stage.
  /// </summary>
  public float RpcRemainTime {
    get {
      return this._rpcRemainTime;
    }
    private set {
      this._rpcRemainTime = value;
    }
  }

  public bool MatchingEnabled {
    get {
      return this._matchingEnabled;
    }
    set {
      this._matchingEnabled = value;
    }
  }

  /// <summary>
  /// When true, RecieveRPC_ExitRoom only stops the watchdog and records nothing; every committed
  /// transition sets it back to false.
  /// </summary>
  public bool IgnoreExitRoom {
    get {
      return this._ignoreExitRoom;
    }
    set {
      this._ignoreExitRoom = value;
    }
  }

  public bool ExitRoomReceived {
    get {
      return this._exitRoomReceived;
    }
    set {
      this._exitRoomReceived = value;
    }
  }

  public int ExitReason {
    get {
      return this._exitReason;
    }
    set {
      this._exitReason = value;
    }
  }

  public bool MemberDecidedReceived {
    get {
      return this._memberDecidedReceived;
    }
    set {
      this._memberDecidedReceived = value;
    }
  }

  public bool MemberCollectedReceived {
    get {
      return this._memberCollectedReceived;
    }
    set {
      this._memberCollectedReceived = value;
    }
  }

  public bool GuildErrorHandled {
    get {
      return this._guildErrorHandled;
    }
    set {
      this._guildErrorHandled = value;
    }
  }

  /// <summary>
  /// Resets all session state, reads the tuning values and makes sure a Guild_Net component exists
  /// on this object.
  /// </summary>
  private void Awake() {
    if ((UnityEngine.Object) this != (UnityEngine.Object) TBsingletonMonoBehaviour<MatchingManager>.Instance) {
      UnityEngine.Object.Destroy((UnityEngine.Object) this);
    } else {
      this._matchState = this._nextState = MatchingManager.MATCHING_STATE.NONE;
      this._objectLabelList = new List<int>();
      this.MatchIndex = 0;
      this.MatchFlag = false;
      this._escapeInput = (MatchingManager.CallEscapeInput) null;
      this.NextSceneName = string.Empty;
      this.ExitRoomReceived = false;
      this.ExitReason = 0;
      this.GuildErrorHandled = false;
      this.MatchingEnabled = true;
      // Replaces the field defaults with values from the adjustment table, so the initializers
      // above only apply before Awake.
      this._guestWaitTime = g_db.BattleAdjustmentParam.get_floatValue(58);
      this._hostWaitTime = g_db.BattleAdjustmentParam.get_floatValue(57);
      this.BASTTLE_RECV_TIMEOUT = g_db.BattleAdjustmentParam.get_floatValue(59);
      this._rpcTimeout = g_db.BattleAdjustmentParam.get_floatValue(60);
      this._rpcCheckInterval = g_db.BattleAdjustmentParam.get_floatValue(61);
      AttractUserInput.Singleton.LoadWithTips();
      // The countdown starts at the host wait time to match the HOST role set below; StartTimer
      // reloads it anyway.
      this.TimerCount = this._hostWaitTime;
      this.MatchRole = MatchingManager.MTYPE.HOST;
      this._timerPaused = true;
      this._objectLabelList.Add(457);
      this._objectLabelList.Add(458);
      this._objectLabelList.Add(459);
      this._objectLabelList.Add(460);
      this._objectLabelList.Add(461);
      this._objectLabelList.Add(462);
      this._objectLabelList.Add(63);
      this._objectLabelList.Add(329);
      // Reuses a Guild_Net already on the object and adds one only if none is present.
      this._guildNet = ((Component) this).gameObject.GetComponent<Guild_Net>();
      if ((UnityEngine.Object) this._guildNet == (UnityEngine.Object) null)
        this._guildNet = ((Component) this).gameObject.AddComponent<Guild_Net>();
      this.IgnoreExitRoom = false;
    }
  }

  /// <summary>
  /// Clears the singleton reference, so destroying the object in ReturnToStageSelect also frees the
  /// instance.
  /// </summary>
  private void OnDisable() {
    TBsingletonMonoBehaviour<MatchingManager>.ClearInstance();
  }

  /// <summary>
  /// Coroutine that must finish before any stage appears: asset load, icon setup, guild request,
  /// timer object creation, then the first SetNextState.
  /// </summary>
  private IEnumerator Start() {
    // An invite arrives without the fade screen, but DeleteFadeOut below still removes
    // "FADE_SCREEN" by name in either case.
    if (!OutGameUIInfo.IsMultiInvite())
      AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 90, 1f, "FADE_SCREEN");
    GameObject shopButton = GameObject.Find("Btn_Shop_01");
    if ((bool) ((UnityEngine.Object) shopButton))
      shopButton.GetComponent<UIImageButton>().isEnabled = false;
    this._iconSelector = ((Component) this).gameObject.AddComponent<IconSelector>();
    // The icon LOD assets are appended before loading so they load in the same batch as the base
    // labels.
    foreach (int label in this._iconSelector.LODNumbers)
      this._objectLabelList.Add(label);
    UIAssetLoad assetLoad = new UIAssetLoad();
    assetLoad.Initialize();
    foreach (int label in this._objectLabelList)
      assetLoad.AddLoadAsset(label);
    // The loader is pumped by hand once per frame until it clears _loadStart.
    while (assetLoad._loadStart) {
      assetLoad.OnUpdate();
      yield return null;
    }
    this._iconSelector.IsLoaded = true;
    yield return this.StartCoroutine(this._iconSelector.Initialize());
    float centerY = this._iconSelector.GetCountCenterY();
    this._iconSelector.setPlateOffset(centerY);
    yield return null;
    // The request is started and then polled through IsRequesting; the error is checked only after
    // the fade is removed.
    this.RequestAffiliationGuild();
    while (this.IsGuildNetRun())
      yield return null;
    // The countdown object stays hidden until StartTimer or ActiveTimerCount(true) shows it; the
    // timer methods rely on it existing.
    this._timerObject = AttractUserInput.Singleton.CreateObjectFromTable(329);
    AttractUserInput.Singleton.SettingRodinFont(this._timerObject);
    this._timerObject.SetActive(false);
    yield return this.StartCoroutine(AttractUserInput.Singleton.WaitStopLoading());
    AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
    // A guild error that GuildInfoConfirm did not mark as handled ends Start without queuing any
    // state. An error dialog is raised only for "FailedMethod".
    if (!this.GuildErrorHandled && this.IsGuildNetError()) {
      if (this._guildNet.ErrorCode == "FailedMethod")
        ErrorDlgManager.instance.SetError(string.Empty, 2, 3, (ErrorDlgManager.ErrorQue.CallBack_End) null, 0);
      yield break;
    }
    // An invite skips TOP and the type-selection stages and goes straight to guest matching as a
    // FRIEND match.
    if (OutGameUIInfo.IsMultiInvite()) {
      this._matchType = MatchingManager.MATCH_TYPE.FRIEND;
      this.MatchRole = MatchingManager.MTYPE.GUEST;
      this.SetNextState(MatchingManager.MATCHING_STATE.GUEST_MATCHING);
    } else {
      this.SetNextState(MatchingManager.MATCHING_STATE.TOP);
    }
  }

  private void Update() {
    if (!this._timerPaused) {
      // Elapsed time uses realtimeSinceStartup, so timeScale does not affect it. Example: 10.6
      // with 0.2 s elapsed becomes 10.4, which rounds to 10 (white); at 9.4 it rounds to 9 and
      // turns red.
      this.TimerCount = this.TimerCount - (Time.realtimeSinceStartup - this._timerLastTime);
      if ((double) this.TimerCount < 0.0)
        this.TimerCount = 0.0f;
      this.SetTimerCount(false);
      this._timerLastTime = Time.realtimeSinceStartup;
    }
    if (this._rpcTimerRunning) {
      // Both counters lose the same elapsed time. With a 20 s timeout and a 5 s interval, about
      // four RPC checks go out before a timeout unless ResetRPC_timeOut reloads them.
      this.RpcRemainTime = this.RpcRemainTime - (Time.realtimeSinceStartup - this._rpcLastTime);
      this._rpcCheckRemain = this._rpcCheckRemain - (Time.realtimeSinceStartup - this._rpcLastTime);
      if ((double) this._rpcCheckRemain < 0.0) {
        this._rpcCheckRemain = this._rpcCheckInterval;
        Client.Instance.Send_RPCCheck();
      }
      this._rpcLastTime = Time.realtimeSinceStartup;
      // On expiry the current stage is told and the watchdog restarts for a full period. With no
      // current stage it stays running and fires nothing.
      if ((double) this.RpcRemainTime < 0.0) {
        this.RpcRemainTime = 0.0f;
        if ((UnityEngine.Object) this._currentMatching != (UnityEngine.Object) null) {
          this._currentMatching.RPC_TimeOutEvent();
          this.StartRPC_TimeCount();
        }
      }
    }
    // Escape is forwarded only in an active stage state, only when no error dialog is registered,
    // and only when a callback is set.
    if (this._matchState != MatchingManager.MATCHING_STATE.NONE && this._matchState != MatchingManager.MATCHING_STATE.FINISH && (this._matchState != MatchingManager.MATCHING_STATE.RESETSTATE && this._matchState != MatchingManager.MATCHING_STATE.RETURN_TO_ANYSCENE) && (!ErrorDlgManager.instance.IsRegisteredError() && TBinput.GetKeyDown(TBinput.KEYPAGE.DEFAULT, KeyCode.Escape, false, false, false, false)) && this._escapeInput != null)
      this._escapeInput();
    // Queued transitions wait until the current stage component no longer exists (Unity null
    // comparison).
    if (!((UnityEngine.Object) this._currentMatching == (UnityEngine.Object) null))
      return;
    this.UpdateNextState();
  }

  /// <summary>
  /// Applies the queued state. Only branches that set flag commit it to _matchState, clear
  /// _nextState and reset IgnoreExitRoom. RESETSTATE only requeues TOP, which commits on the next
  /// frame. RETURN_TO_ANYSCENE with an empty scene name stays queued and is retried every frame.
  /// NONE does nothing.
  /// </summary>
  private void UpdateNextState() {
    bool flag = false;
    switch (this._nextState) {
      case MatchingManager.MATCHING_STATE.TOP:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<MatchingTop>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.HOST_MATCHING_TYPE:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_HostType>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.HOST_MATCHNG:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_HostMatching>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.HOST_PREPARE_MISSION:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_HostPrepare_Mission>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.HOST_SELECT_ORDER:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_HostSelectOrder>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.GUEST_MATCHING_TYPE:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_GuestType>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.GUEST_MATCHING:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_GuestMatching>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.GUEST_PREPARE_MISSION:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_GuestPrepareMission>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.GUEST_WAIT_ORDER:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_GuestSelectOrder>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.COMPOSE_UNIT:
        this._currentMatching = (MatchingBase) ((Component) this).gameObject.AddComponent<Matching_ComposeUnit>();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.RETURNSTAGE:
        // ReturnToStageSelect sets _matchState to NONE, but the commit below then overwrites it
        // with RETURNSTAGE.
        this.ReturnToStageSelect();
        flag = true;
        break;
      case MatchingManager.MATCHING_STATE.RESETSTATE:
        this.ResetMatching();
        break;
      case MatchingManager.MATCHING_STATE.RETURN_TO_ANYSCENE:
        this._currentMatching = (MatchingBase) null;
        if (this.NextSceneName != string.Empty) {
          Common.Menu.CommonMoveScene.MoveScene(this.NextSceneName);
          flag = true;
          break;
        }
        break;
    }
    if (!flag)
      return;
    this.IgnoreExitRoom = false;
    this._matchState = this._nextState;
    this._nextState = MatchingManager.MATCHING_STATE.NONE;
  }

  /// <summary>
  /// Only queues the state. Update applies it once no stage component is current.
  /// </summary>
  public void SetNextState(MatchingManager.MATCHING_STATE state) {
    this._escapeInput = (MatchingManager.CallEscapeInput) null;
    this._nextState = state;
    AttractUserInput.Singleton.isAlofLoad = true;
  }

  public void ResetMatching() {
    this._nextState = MatchingManager.MATCHING_STATE.TOP;
  }

  /// <summary>
  /// Undoes the changes Start made. It re-enables the shop button, then calls Finish on every
  /// MatchingBase component on this object, removes the icons and destroys the object, and
  /// OnDisable then clears the singleton.
  /// </summary>
  public void ReturnToStageSelect() {
    AttractUserInput.Singleton.isAlofLoad = true;
    GameObject gameObject = GameObject.Find("Btn_Shop_01");
    if ((bool) ((UnityEngine.Object) gameObject))
      gameObject.GetComponent<UIImageButton>().isEnabled = true;
    TBsingletonMonoBehaviour<SelectStageSceneManager>.Instance.ReturnFromMatching(this.ReturnMultiFromGuildChat);
    this._matchState = MatchingManager.MATCHING_STATE.NONE;
    this.ReturnMultiFromGuildChat = false;
    foreach (MatchingBase component in ((Component) this.transform).GetComponents<MatchingBase>())
      component.Finish();
    this._iconSelector.Remove();
    UnityEngine.Object.Destroy((UnityEngine.Object) ((Component) this).gameObject);
  }

  private void RequestAffiliationGuild() {
    this.GuildErrorHandled = false;
    this._guildNet.RequestAffiliationGuild(new NetworkManager.ConfirmNetworkErrorMethod(this.GuildInfoConfirm));
  }

  /// <summary>
  /// Error callback for the guild request. It returns true only for the code "E1201155" and sets
  /// GuildErrorHandled, which keeps Start going despite IsError.
  /// </summary>
  public bool GuildInfoConfirm(string errorCode, int status) {
    if (!(errorCode == "E1201155"))
      return false;
    this.GuildErrorHandled = true;
    return true;
  }

  private bool IsGuildNetRun() {
    return this._guildNet.IsRequesting;
  }

  private bool IsGuildNetError() {
    return this._guildNet.IsError;
  }

  public Guild_Net GuildNet() {
    return this._guildNet;
  }

  /// <summary>
  /// Reloads the countdown for the current role and unpauses it. _timerObject must already exist,
  /// which Start ensures. Resetting _lastTimerCount to 0 forces the label to be rewritten unless
  /// the count rounds to 0.
  /// </summary>
  public void StartTimer() {
    if (this.MatchRole == MatchingManager.MTYPE.GUEST)
      this.TimerCount = this._guestWaitTime;
    else
      this.TimerCount = this._hostWaitTime;
    this._timerLastTime = Time.realtimeSinceStartup;
    this._timerPaused = false;
    this._lastTimerCount = 0;
    this._timerObject.SetActive(true);
  }

  public void PauseTimer() {
    this._timerPaused = true;
  }

  /// <summary>
  /// Rounds to whole seconds and shows values under 10 in red. Example: 9.6 rounds to 10 and stays
  /// white, while 9.4 gives red "9".
  /// </summary>
  public void SetTimerCount(bool force = false) {
    int num = Mathf.RoundToInt(this.TimerCount);
    if (num != this._lastTimerCount) {
      string tags;
      if (num < 10)
        tags = "[FF0000]" + (object) num + "[-]";
      else
        tags = "[FFFFFF]" + (object) num + "[-]";
      Transform child = this._timerObject.transform.Find("Label_Count");
      UIToolCommon.SetLabelText(child, tags);
    }
    this._lastTimerCount = num;
  }

  public void ActiveTimerCount(bool active) {
    this._timerObject.SetActive(active);
  }

  public bool IsActiveTimer() {
    return this._timerObject.activeSelf;
  }

  /// <summary>
  /// Returns null when a dialog from an earlier call is still active, so callers must check the
  /// result before using it.
  /// </summary>
  public CommonDlgCtrl002 CreateCommonDlg(int messageId, CommonDlgCtrl002.CommonDlg_EndCallback endCallback) {
    if ((UnityEngine.Object) this._commonDlg == (UnityEngine.Object) null || (bool) ((UnityEngine.Object) this._commonDlg) && !((Component) this._commonDlg).gameObject.activeSelf) {
      this._commonDlg = UIToolCommon.CreateCommonDialog();
      this._commonDlg.CommonDlg02_Initialize(false, messageId, endCallback, true, false, "FADE_SCREEN", 1);
      return this._commonDlg;
    }
    return (CommonDlgCtrl002) null;
  }

  /// <summary>
  /// The watchdog is stopped even when the exit is ignored. Otherwise the exit is recorded, the
  /// current stage goes back to the top with the reason, and the countdown is hidden and paused.
  /// </summary>
  public void RecieveRPC_ExitRoom(int reason) {
    this.StopRPC_timeOut();
    if (this.IgnoreExitRoom)
      return;
    this.ExitRoomReceived = true;
    this.ExitReason = reason;
    if ((UnityEngine.Object) this._currentMatching != (UnityEngine.Object) null)
      this._currentMatching.BackToMatchingTop(this.ExitReason);
    this.ActiveTimerCount(false);
    this.PauseTimer();
  }

  public void StartRPC_TimeCount() {
    this.RpcRemainTime = this._rpcTimeout;
    this._rpcTimerRunning = true;
    this._rpcLastTime = Time.realtimeSinceStartup;
    this._rpcCheckRemain = this._rpcCheckInterval;
  }

  public void ResetRPC_timeOut() {
    this.RpcRemainTime = this._rpcTimeout;
    this._rpcCheckRemain = this._rpcCheckInterval;
    this._rpcLastTime = Time.realtimeSinceStartup;
  }

  public void StopRPC_timeOut() {
    this._rpcTimerRunning = false;
  }

  /// <summary>
  /// Maps an exit reason to a message id. Reasons 1, 2, 3 and 5 have their own ids, and every other
  /// value, such as 4 or 0, gives 317.
  /// </summary>
  public int ExitMessageTable(int reason) {
    if (reason == 1)
      return 315;
    if (reason == 2)
      return 314;
    if (reason == 3)
      return 316;
    return reason == 5 ? 329 : 317;
  }

  /// <summary>
  /// Records the host's decision and sends it on only in GUEST_PREPARE_MISSION or COMPOSE_UNIT. In
  /// any other state it is only stored, so it can be replayed later.
  /// </summary>
  public void GuestRecieveMemberDiceid(bool decided) {
    this.MemberDecidedReceived = true;
    this._memberDecided = decided;
    if (this._matchState == MatchingManager.MATCHING_STATE.GUEST_PREPARE_MISSION) {
      this._currentMatching.GetComponent<Matching_GuestPrepareMission>().ReceiveStartAction(this._memberDecided);
    } else {
      if (this._matchState != MatchingManager.MATCHING_STATE.COMPOSE_UNIT)
        return;
      this._currentMatching.GetComponent<Matching_ComposeUnit>().ComposeReceiveStartAction(this._memberDecided);
    }
  }

  /// <summary>
  /// Replays the stored decision, but only to the guest prepare stage; it also clears the received
  /// flag.
  /// </summary>
  public void ReCallClient_GuestRecieveMemberDiceid() {
    this.MemberDecidedReceived = false;
    if (this._matchState != MatchingManager.MATCHING_STATE.GUEST_PREPARE_MISSION)
      return;
    this._currentMatching.GetComponent<Matching_GuestPrepareMission>().ReceiveStartAction(this._memberDecided);
  }

  /// <summary>
  /// A result of 0 starts the guest countdown. Any other result pauses and hides it and resets it
  /// to the guest wait time. The result then goes to whichever of the three guest stages is
  /// current.
  /// </summary>
  public void GuestReceivedMemberCollectedNotify(int result) {
    this.MemberCollectedReceived = true;
    this._memberCollectedResult = result;
    if (result == 0) {
      this.StartTimer();
    } else {
      this.PauseTimer();
      this.ActiveTimerCount(false);
      this.TimerCount = this._guestWaitTime;
    }
    if (this._matchState == MatchingManager.MATCHING_STATE.GUEST_MATCHING) {
      this._currentMatching.GetComponent<Matching_GuestMatching>().GuestMatching_ReceivedMemberCollectingNotify(this._memberCollectedResult);
    } else if (this._matchState == MatchingManager.MATCHING_STATE.GUEST_PREPARE_MISSION) {
      this._currentMatching.GetComponent<Matching_GuestPrepareMission>().ReceivedMemberCollectingNotify(this._memberCollectedResult);
    } else {
      if (this._matchState != MatchingManager.MATCHING_STATE.COMPOSE_UNIT)
        return;
      this._currentMatching.GetComponent<Matching_ComposeUnit>().ComposeReceivedMemberCollectingNotify(this._memberCollectedResult);
    }
  }

  /// <summary>
  /// Replays the stored collect result only to the compose stage, and clears the received flag
  /// first.
  /// </summary>
  public void ReCallClient_GuestReceivedMemberCollectedNotify() {
    this.MemberCollectedReceived = false;
    if (this._matchState != MatchingManager.MATCHING_STATE.COMPOSE_UNIT)
      return;
    this._currentMatching.GetComponent<Matching_ComposeUnit>().ComposeReceivedMemberCollectingNotify(this._memberCollectedResult);
  }

  /// <summary>
  /// UpdateNextState has no branch for FINISH or SCENE_MAX, so queuing either one changes nothing.
  /// </summary>
  public enum MATCHING_STATE {
    NONE = -1,
    TOP = 0,
    HOST_MATCHING_TYPE = 1,
    HOST_MATCHNG = 2,
    HOST_PREPARE_MISSION = 3,
    HOST_SELECT_ORDER = 4,
    GUEST_MATCHING_TYPE = 5,
    GUEST_MATCHING = 6,
    GUEST_PREPARE_MISSION = 7,
    GUEST_WAIT_ORDER = 8,
    COMPOSE_UNIT = 9,
    FINISH = 10,
    RETURNSTAGE = 11,
    RESETSTATE = 12,
    RETURN_TO_ANYSCENE = 13,
    SCENE_MAX = 14,
  }

  public class MatchBaseLabelList {
    public const int CHARA_FACE_TEX = 0;
    public const int CHARA_FACE_TEX_A = 1;
    public const int CHARA_FACE_ATLAS = 2;
    public const int COMPOSE_UNIT_LIST = 3;
    public const int TIMER = 4;
  }

  /// <summary>
  /// Signature of the Escape handler that stages register in _escapeInput.
  /// </summary>
  public delegate void CallEscapeInput();

  /// <summary>
  /// Player role in the match; it chooses between the host and guest wait times.
  /// </summary>
  public enum MTYPE {
    HOST,
    GUEST,
  }

  /// <summary>
  /// Start sets FRIEND for invites; otherwise the value comes from the serialized field or the
  /// MatchType setter.
  /// </summary>
  public enum MATCH_TYPE {
    FRIEND,
    RE_FRIEND,
    RANDOM,
  }
}
