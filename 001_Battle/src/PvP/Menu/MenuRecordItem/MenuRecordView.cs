/*
 * Three NGUI components fill a PvP record screen: the latest season summary, the all-time summary,
 * and a scrolling battle log filtered by type. Each one is attached by a static CreateComponent,
 * which finds a named child of the given parent and adds the component to it. Start then finds the
 * child widgets by name, attaches fonts and sets IsReady. The widget fields stay null until Start
 * has run, so Setup and SetupLogType must wait for IsReady. BattleLogView also needs its log array
 * from SetupLogDataArray before SetupLogType, which filters that array into the scroll manager.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Network;
using Network.ResponseCache;

using PvP.Menu.BattleLogViewItem;

namespace PvP.Menu.MenuRecordItem {
  /// <summary>
  /// 直近戦績 のデータ表示用コンポーネント
  /// </summary>
  class BeforeRecordView : BaseUIComponent {
    /// <summary>
    /// Filled from PvPClassParam using the record's class id.
    /// </summary>
    UISprite leagueClassIcon;

    UILabel leagueClassName;

    /// <summary>
    /// Each root is a digit-set object that BaseComponent.SetNumber fills, five digits wide here.
    /// </summary>
    GameObject rankingNumberRoot;
    GameObject atackNumberRoot;
    GameObject attackDrawedRoot;
    GameObject defenseNumberRoot;
    GameObject defenseDrawedRoot;

    public BeforeRecordView() {
    }

    /// <summary>
    /// The component goes on "LastTimeRecord_Set", so every search in Start runs under that object,
    /// not under the parent.
    /// </summary>
    public static BeforeRecordView CreateComponent(GameObject parent) {
      var lastRecordRoot = BaseComponent.SearchObject(parent, "LastTimeRecord_Set");
      return lastRecordRoot.AddComponent<BeforeRecordView>();
    }

    /// <summary>
    /// Nothing here waits, so the coroutine ends in its first step; IsReady is raised only after
    /// every field is cached.
    /// </summary>
    protected override IEnumerator Start() {
      GameObject current = null;

      // クラス名
      current = BaseComponent.SearchObject(gameObject, "Label_Class01a");
      leagueClassName = current.GetComponent<UILabel>();

      // クラスアイコン
      current = BaseComponent.SearchObject(gameObject, "Icon_League");
      leagueClassIcon = current.GetComponent<UISprite>();

      // ランキング
      rankingNumberRoot = BaseComponent.SearchObject(gameObject, "Num_Ranking_Set02");

      // 勝利数
      atackNumberRoot = BaseComponent.SearchObject(gameObject, "Num_Attack_Set02a");
      // 引き分け数
      attackDrawedRoot = BaseComponent.SearchObject(gameObject, "Num_Attack_Set02b");

      // 敗北数
      defenseNumberRoot = BaseComponent.SearchObject(gameObject, "Num_Defense_Set02a");
      // 引き分け数
      defenseDrawedRoot = BaseComponent.SearchObject(gameObject, "Num_Defense_Set02b");

      // フォント設定
      BaseComponent.AttachFont(gameObject);

      IsReady = true;
      yield break;
    }

    /// <summary>
    /// When IsExist is false, no widget is written and they keep their old contents, but they are
    /// hidden anyway. Otherwise the class name and icon are looked up by ClassId, and five counters
    /// are drawn five digits wide.
    /// </summary>
    public void Setup(LeagueRecordData.BeforeData data) {
      if(data.IsExist) {
        leagueClassName.text = g_db.PvPClassParam.get_className(data.ClassId);
        leagueClassIcon.spriteName = g_db.PvPClassParam.get_iconSpriteName(data.ClassId);
        BaseComponent.SetNumber(rankingNumberRoot, data.Rank, 5);
        BaseComponent.SetNumber(atackNumberRoot, data.AttackWin, 5);
        BaseComponent.SetNumber(attackDrawedRoot, data.AttackLose, 5);
        BaseComponent.SetNumber(defenseNumberRoot, data.DefenseWin, 5);
        BaseComponent.SetNumber(defenseDrawedRoot, data.DefenseLose, 5);
      }

      // Runs in both branches, so visibility always follows IsExist.
      SetVisibility(data.IsExist);
    }
  }

  /// <summary>
  /// 通算戦績 我が軍のクラスごと情報のコンポーネント e.g. 全員空軍で 20 勝○○負
  /// </summary>
  class GeneralRecordView : BaseUIComponent {
    UISprite leagueClassIcon;

    UILabel leagueClassName;

    GameObject rankingNumberRoot;
    GameObject trofyNumberRoot;
    GameObject attackNumberRoot;
    GameObject defenseNumberRoot;
    GameObject attackNumberRoot2;
    GameObject defenseNumberRoot2;
    GameObject attackNumberRoot3;
    GameObject defenseNumberRoot3;
    GameObject attackNumberRoot4;
    GameObject defenseNumberRoot4;

    public GeneralRecordView() {
    }

    /// <summary>
    /// Pairs of child label name and message table id, applied to the labels in Start by
    /// SetupFixedMessageArray; all attack labels share one id, and all defense labels share
    /// another.
    /// </summary>
    static readonly BaseComponent.FixedMessageData[] elementTextIds = {
      new BaseComponent.FixedMessageData("Label_Class01a", 479),
      new BaseComponent.FixedMessageData("Label_Ranking01a", 480),
      new BaseComponent.FixedMessageData("Label_Ranking01b", 398),
      new BaseComponent.FixedMessageData("Label_Trophy01", 481),
      new BaseComponent.FixedMessageData("Label_Title01", 482),
      new BaseComponent.FixedMessageData("Label_Title02", 483),
      new BaseComponent.FixedMessageData("Label_Title03", 484),
      new BaseComponent.FixedMessageData("Label_Title04", 485),
      new BaseComponent.FixedMessageData("Label_Attack01", 477),
      new BaseComponent.FixedMessageData("Label_Attack02", 477),
      new BaseComponent.FixedMessageData("Label_Attack03", 477),
      new BaseComponent.FixedMessageData("Label_Attack04", 477),
      new BaseComponent.FixedMessageData("Label_Defense01", 478),
      new BaseComponent.FixedMessageData("Label_Defense02", 478),
      new BaseComponent.FixedMessageData("Label_Defense03", 478),
      new BaseComponent.FixedMessageData("Label_Defense04", 478),
    };

    /// <summary>
    /// "TotalRecord_Set" is activated before the component is added, because Unity does not call
    /// Start on components of an inactive object.
    /// </summary>
    public static GeneralRecordView CreateComponent(GameObject parent) {
      var total = BaseComponent.SearchObject(parent, "TotalRecord_Set");
      total.SetActive(true);
      return total.AddComponent<GeneralRecordView>();
    }

    protected override IEnumerator Start() {
      GameObject current = null;

      // クラス名
      current = BaseComponent.SearchObject(gameObject, "Label_Class01b");
      leagueClassName = current.GetComponent<UILabel>();

      // クラスアイコン
      current = BaseComponent.SearchObject(gameObject, "Icon_League");
      leagueClassIcon = current.GetComponent<UISprite>();

      // ランキング
      rankingNumberRoot = BaseComponent.SearchObject(gameObject, "Num_Ranking_Set01");

      // トロフィー数
      trofyNumberRoot = BaseComponent.SearchObject(gameObject, "Num_Trophy_Set01");

      // 攻撃勝利 1
      attackNumberRoot = BaseComponent.SearchObject(gameObject, "Num_Attack_Set01");
      // 防衛勝利 1
      defenseNumberRoot = BaseComponent.SearchObject(gameObject, "Num_Defense_Set01");

      // 攻撃勝利 2
      attackNumberRoot2 = BaseComponent.SearchObject(gameObject, "Num_Attack_Set02");
      // 防衛勝利 2
      defenseNumberRoot2 = BaseComponent.SearchObject(gameObject, "Num_Defense_Set02");

      // 攻撃勝利 3
      attackNumberRoot3 = BaseComponent.SearchObject(gameObject, "Num_Attack_Set03");
      // 防衛勝利 3
      defenseNumberRoot3 = BaseComponent.SearchObject(gameObject, "Num_Defense_Set03");

      // 攻撃勝利 4
      attackNumberRoot4 = BaseComponent.SearchObject(gameObject, "Num_Attack_Set04");
      // 防衛勝利 4
      defenseNumberRoot4 = BaseComponent.SearchObject(gameObject, "Num_Defense_Set04");

      // フォント設定
      BaseComponent.AttachFont(gameObject);

      SetupFixedMessageArray(elementTextIds);

      IsReady = true;
      yield break;
    }

    /// <summary>
    /// Unlike BeforeRecordView there is no existence check, and the name and icon come from
    /// MaxClassId. The two win rates are drawn three digits wide; the other eight values are drawn
    /// five wide.
    /// </summary>
    public void Setup(LeagueRecordData.GeneralData data) {
      leagueClassName.text = g_db.PvPClassParam.get_className(data.MaxClassId);
      leagueClassIcon.spriteName = g_db.PvPClassParam.get_iconSpriteName(data.MaxClassId);
      BaseComponent.SetNumber(rankingNumberRoot, data.MaxRank, 5);
      BaseComponent.SetNumber(trofyNumberRoot, data.MaxTrophy, 5);
      BaseComponent.SetNumber(attackNumberRoot, data.TotalAttackWin, 5);
      BaseComponent.SetNumber(defenseNumberRoot, data.TotalDefenseWin, 5);
      BaseComponent.SetNumber(attackNumberRoot2, data.MaxAttackWin, 5);
      BaseComponent.SetNumber(defenseNumberRoot2, data.MaxDefenseWin, 5);
      BaseComponent.SetNumber(attackNumberRoot3, data.MaxAttackWinStreak, 5);
      BaseComponent.SetNumber(defenseNumberRoot3, data.MaxDefenseWinStreak, 5);
      BaseComponent.SetNumber(attackNumberRoot4, data.AttackWinRate, 3);
      BaseComponent.SetNumber(defenseNumberRoot4, data.DefenseWinRate, 3);
    }
  }

  /// <summary>
  /// 戦績ログ表示用
  /// </summary>
class BattleLogView : BaseUIComponent {

    const float ELEMENT_OFFSET = 130f;
    SceneManager sceneManager;

    BattleLogType logType;

    ScrollManage scrollManager;

    ScrollPanel scorllPanel;

    UILabel noDataMessage;

    /// <summary>
    /// Set only by SetupLogDataArray; SetupLogType reads it without a null check, so it must be set
    /// first.
    /// </summary>
    BattleLogData[] dataArray;

    public delegate void ClickReplayMethod(DATA data) ;

    ClickReplayMethod replayMethod;

    public BattleLogView() {
    }

    /// <summary>
    /// Activates the log view, then stores the scene manager and the replay callback through
    /// Initialize, which returns the same instance so the call can chain.
    /// </summary>
    public static BattleLogView CreateComponent(GameObject parent, SceneManager sceneManager, ClickReplayMethod replayMethod) {
      var log = BaseComponent.SearchObject(parent, "LogListScroll_View");
      log.SetActive(true);
      return log.AddComponent<BattleLogView>().Initialize(sceneManager, replayMethod);
    }

    BattleLogView Initialize(SceneManager sceneManager, ClickReplayMethod replayMethod) {
      this.sceneManager = sceneManager;
      this.replayMethod = replayMethod;
      return this;
    }

    /// <summary>
    /// The setup has to follow this order: the panel, then the grid manager, then the scroll bar,
    /// then the rows. Each new ScrollPanel, ScrollManage or element is polled once per frame until
    /// isFullyDesignated before the next step uses it.
    /// </summary>
    protected override IEnumerator Start() {
      GameObject current = null;
      current = BaseComponent.SearchObject(gameObject, "LogListScroll_View");
      // Removes the existing UIScrollView and puts a ScrollPanel in its place on the same object.
      UnityEngine.GameObject.Destroy(current.GetComponent<UIScrollView>());
      scorllPanel = current.AddComponent<ScrollPanel>();
      while(!scorllPanel.isFullyDesignated) {
        yield return null;
      }
      current = BaseComponent.SearchObject(gameObject, "Grid");
      scrollManager = current.AddComponent<ScrollManage>();
      while(!scrollManager.isFullyDesignated) {
        yield return null;
      }
      // The scroll bar and the no-data label are searched from this object's parent.
      var logRoot = this.gameObject.transform.parent.gameObject;
      current = BaseComponent.SearchObject(logRoot, "LogListScroll_Bar");
      var scrollBar = current.GetComponent<UIScrollBar>();
      // Drops any onChange handlers already on the bar before the bar is handed to the scroll
      // manager.
      scrollBar.onChange.Clear();
      scrollManager.Initialize(scorllPanel, scrollBar);

      scrollManager.SetActive(false);

      current = BaseComponent.SearchObject(logRoot, "Label_001");
      noDataMessage = current.GetComponent<UILabel>();

      // Builds from table entry 310 the template object that every row element is created from.
      var elementBaseObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(310);

      ElementObject element = null;
      // Passed to the scroll manager as the vector (0, 115).
      float offset = 115f;
      scrollManager.SetupOffset(new Vector3(0f, offset));
      // Creates exactly five row elements, waits for each one to finish, and registers it before
      // making the next; ResetElements runs only after all five exist.
      for(int i_=0;i_<5;++i_) {
        element = ElementObject.CreateComponent((scrollManager as Component).gameObject, elementBaseObject, OnClickElementReplayButton);
        while(!element.isFullyDesignated) {
          yield return null;
        }
        scrollManager.RegisterElementObject(element);
      }
      scrollManager.ResetElements();
      BaseComponent.AttachFont(gameObject);
      IsReady = true;
    }

    /// <summary>
    /// Passes the clicked row's data on to the callback given at creation, and does nothing if that
    /// callback is null.
    /// </summary>
    void OnClickElementReplayButton(DATA data) {
      if(this.replayMethod != null) {
        replayMethod(data);
      }
    }

    public void SetupLogDataArray(BattleLogData[] data) {
      dataArray = data;
    }

    /// <summary>
    /// Keeps only the entries whose attackerClassType equals type, wraps each one in DATA, and
    /// sends them to the scroll manager. If nothing matches, RANKING_ATTACK shows message 488 and
    /// RANKING_DEFENSE shows 489. For example, three attack entries filtered with RANKING_DEFENSE
    /// give an empty list and message 489. A non-empty list, or an empty list of any other type,
    /// clears the label.
    /// </summary>
    public void SetupLogType(BattleLogType type) {
      List<DATA> datas = new List<DATA>();
      foreach(var data in dataArray) {
        if(data.attackerClassType == type) {
          datas.Add(new DATA(data));
        }
      }
      scrollManager.SetupDataList(datas.ToArray());

      string message = string.Empty;
      if(datas.Count <= 0) {
        switch(type) {
        case BattleLogType.RANKING_ATTACK:
          message = g_db.UIMessageTable.get_message(488);
          break;
        case BattleLogType.RANKING_DEFENSE:
          message = g_db.UIMessageTable.get_message(489);
          break;
        }
      }
      noDataMessage.text = message;
    }

    /// <summary>
    /// Toggles the no-data label and the scroll list directly, then the base component.
    /// </summary>
    public override void SetVisibility(bool visibility) {
      this.noDataMessage.gameObject.SetActive(visibility);
      this.scrollManager.SetVisibility(visibility);
      base.SetVisibility(visibility);
    }

    /// <summary>
    /// Passes the state to the scroll manager before the base component.
    /// </summary>
    public override void SetActive(bool value) {
      this.scrollManager.SetActive(value);
      base.SetActive(value);
    }
  }
}
