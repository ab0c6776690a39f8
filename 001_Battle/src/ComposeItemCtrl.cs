/*
 * Holds one unit's stats for a single icon in a compose list and drives a UnitIconSetter to show
 * them. Per-player values (level, charisma, new and lock flags) are read from UnitDataInfo by Pos,
 * and master values (type, HP/Atk growth, weapon, move, rarity, max level) from g_db by UnitID.
 * Initialize(posNo, unitID) finds or adds the icon setter, draws the base icon and loads the
 * stats. Setup loads the same stats but touches no visuals, so _iconSet must already be set before
 * any display method runs. CurrentDisp switches the visible stat to match the manager's current
 * sort type, and clicks go to registered delegates only while ClickEnable is true.
 */
using UnityEngine;
using UIMgr;
using brivovio;

public class ComposeItemCtrl : TBmonoBehaviour
{
  /// <summary>クリック時に呼ばれるデリゲート</summary>
  public delegate void CalledClick(GameObject obj, int pos, int id);
  /// <summary>
  /// Assigned only by the Initialize overloads; the display and selection methods dereference it
  /// without a null check, so one of them must run first.
  /// </summary>
  protected UnitIconSetter _iconSet;

  /// <summary>クリック時の呼び出しデリゲート</summary>
  private CalledClick _clickDel;

  /// <summary>消去ボタンが押されたときのデリゲート</summary>
  public delegate void CalledClickErase();
  /// <summary>
  /// Set by SetOnClick_EraseCallDelegate and called with no arguments by OnClicEraseBtn.
  /// </summary>
  private CalledClickErase _eraseDel;

  /// <summary> アイテム表示位置</summary>
  private int _pos;
  /// <summary>アイテム表示位置の取得</summary>
  public int Pos
  {
    get { return _pos; }
    // The protected setters mean these values are written only by Initialize, Setup or a subclass.
    protected set { _pos = value; }
  }
  /// <summary>ユニットID</summary>
  private int _id;
  /// <summary>ユニットIDの取得</summary>
  public int UnitID
  {
    get { return _id; }
    protected set { _id = value; }
  }

  /// <summary>ユニットの属性ID</summary>
  private int _unitTypeID;
  /// <summary>ユニットの属性IDの取得</summary>
  public int UnitTypeID
  {
    get { return _unitTypeID; }
    protected set { _unitTypeID = value; }
  }
  /// <summary>ユニットのHP</summary>
  private int _unitHP;
  /// <summary>ユニットのHPの取得</summary>
  public int UnitHP
  {
    get { return _unitHP; }
    protected set { _unitHP = value; }
  }

  /// <summary>ユニットのAtk</summary>
  private int _unitAtk;
  /// <summary>ユニットのAtkの取得</summary>
  public int UnitAtk
  {
    get { return _unitAtk; }
    protected set { _unitAtk = value; }
  }
  /// <summary>ユニットの武器ID</summary>
  private int _unitArm;
  /// <summary>ユニットの武器IDの取得</summary>
  public int UnitArm
  {
    get { return _unitArm; }
    protected set { _unitArm = value; }
  }
  /// <summary>ユニットの移動力</summary>
  private int _unitMove;
  /// <summary>ユニットの移動力の取得</summary>
  public int UnitMove
  {
    get { return _unitMove; }
    protected set { _unitMove = value; }
  }
  /// <summary>ユニットの魅力</summary>
  private int _unitMeryoku;
  /// <summary>ユニットの魅力の取得</summary>
  public int UnitMeryoku
  {
    get { return _unitMeryoku; }
    protected set { _unitMeryoku = value; }
  }

  /// <summary>ユニットのレベル</summary>
  private int _unitLv;
  /// <summary>ユニットのレベルの取得</summary>
  public int UnitLv
  {
    get { return _unitLv; }
    protected set { _unitLv = value; }
  }
  /// <summary> ユニットの表示用レベル</summary>
  private int _lvm;
  /// <summary> ユニットの表示用レベルの取得</summary>
  public int ViewLv
  {
    get { return _lvm; }
    // ViewLv is read from UnitDataInfo at Pos and is the level the HP and Atk growth values are
    // computed from.
    protected set { _lvm = value; }
  }
  /// <summary> レベル最大</summary>
  private bool _lvMax;
  /// <summary>
  /// True when ViewLv has reached the master max level for UnitID, e.g. ViewLv 50 with a max of 50;
  /// only the LV sort display passes it on to the icon.
  /// </summary>
  public bool LvMax
  {
    get { return _lvMax; }
    protected set { _lvMax = value; }
  }
  /// <summary>ユニットのレア度</summary>
  private int _rare;
  /// <summary>ユニットのレア度の取得</summary>
  public int Rare
  {
    get { return _rare; }
    protected set { _rare = value; }
  }
  /// <summary>新規フラグ</summary>
  private bool _new;
  /// <summary>新規フラグの取得</summary>
  public bool IsNew
  {
    get { return _new; }
    protected set { _new = value; }
  }
  /// <summary>ユニットロック中</summary>
  private bool _locked;
  /// <summary>ユニットロック中フラグの取得</summary>
  public bool Locked
  {
    get { return _locked; }
    protected set { _locked = value; }
  }
  /// <summary>チュートリアル用ユニットかどうか</summary>
  private bool _is_tutorialunit = false;
  /// <summary>
  /// Unlike the other flags this has a public setter, and nothing in this class reads it.
  /// </summary>
  public bool IsTutorialUnit
  {
    get { return _is_tutorialunit; }
    set { _is_tutorialunit = value; }
  }

  /// <summary>アイテムをクリック可能かどうか</summary>
  public bool ClickEnable = true;

  /// <summary>
  /// 諸々の読み込み（プレハブから作る場合に必要)
  /// </summary>
  /// <returns>なし</returns>
  public void Initialize()
  {
    // Only fetches an existing UnitIconSetter; unlike the two-argument overload it adds none and
    // loads no stats, so _iconSet stays null if the component is absent.
    _iconSet = GetComponent<UnitIconSetter>();
  }

  /// <summary>
  /// 初期化
  /// </summary>
  /// <returns>なし</returns>
  public void Initialize(int posNo, int unitID)
  {
    // Pos is set first because the level, new, lock and charisma lookups below are keyed by Pos,
    // while the master lookups use UnitID.
    Pos = posNo;
    UnitID = unitID;

    _iconSet = this.GetComponent<UnitIconSetter>();

    // When the object has no UnitIconSetter, one is added and initialised before SetCharaIcon uses
    // it.
    if (_iconSet == null)
    {
      _iconSet = this.gameObject.AddComponent<UnitIconSetter>();
      _iconSet.Initialize();
    }

    _iconSet.SetCharaIcon(UnitID);

    // UnitID 0 gives a faded icon; any other id is shown unfaded.
    if( UnitID == 0 ){
      _iconSet.SetFade(true);
    }else{
      _iconSet.SetFade(false);
    }
    // The type id must be loaded before SetFrame1, because the frame colour is derived from it.
    UnitTypeID = g_db.UnitParam.get_type(UnitID);
    _iconSet.SetFrame1(true, AttractInput.AttractUserInput.Singleton.UnitTypeColor(UnitTypeID)); // 属性の背景を表示

    ViewLv = UnitDataInfo.GetDataLevel(Pos);
    LvMax = (ViewLv >= g_db.UnitParam.get_levelMax(UnitID));
    IsNew = UnitDataInfo.GetIsNew(Pos);
    Locked = UnitDataInfo.GetLocked(Pos);
    _iconSet.SetLocked(Locked);

    // HP and Atk depend on ViewLv, so the level has to be read before these two calls.
    UnitHP = UnitDataCalculation.CalcHpGrowthParam(UnitID, ViewLv);
    UnitAtk = UnitDataCalculation.CalcViewAtkValueGrowthParam(UnitID, ViewLv);
    // Only weapon slot 0 is kept, and CurrentDisp uses it for the weapon name.
    UnitArm = g_db.UnitParam.get_weapons(UnitID, 0);
    UnitMove = g_db.UnitParam.get_moveValue(UnitID);
    UnitMeryoku = UnitDataInfo.GetDataCharisma(Pos);

    Rare = g_db.UnitParam.get_rarity(UnitID);
  }

  /// <summary>
  /// 初期化
  /// </summary>
  /// <returns>なし</returns>
  public void Setup(int posNo, int unitID)
  {
    // Refreshes the data fields without drawing anything or assigning _iconSet; the icon shows the
    // new values only after CurrentDisp, SetLock or SetNewFlg.
    Pos = posNo;
    UnitID = unitID;

    ViewLv = UnitDataInfo.GetDataLevel(Pos);
    LvMax = (ViewLv >= g_db.UnitParam.get_levelMax(UnitID));
    UnitTypeID = g_db.UnitParam.get_type(UnitID); // _unitTypeID

    UnitHP = UnitDataCalculation.CalcHpGrowthParam(UnitID, ViewLv);
    UnitAtk = UnitDataCalculation.CalcViewAtkValueGrowthParam(UnitID, ViewLv);
    UnitArm = g_db.UnitParam.get_weapons(UnitID, 0);
    UnitMove = g_db.UnitParam.get_moveValue(UnitID);
    UnitMeryoku = UnitDataInfo.GetDataCharisma(Pos);

    Rare = g_db.UnitParam.get_rarity(UnitID);
    IsNew = UnitDataInfo.GetIsNew(Pos);
    Locked = UnitDataInfo.GetLocked(Pos);
  }

  /// <summary>
  /// ボタンが押されたときのデリゲートをセットする
  /// </summary>
  /// <returns>なし</returns>
  public void SetOnClick_CallDelegate( CalledClick clickDel)
  {
    // Replaces any earlier delegate; passing null turns click forwarding off.
    _clickDel = clickDel;
  }

  /// <summary>
  /// ボタンが押されたときのデリゲートを呼ぶ
  /// </summary>
  /// <returns>なし</returns>
  public void OnClicUnitBtn()
  {
    if( false == ClickEnable )
    {
      return;
    }

    if( _clickDel != null )
    {
      // The GameObject is passed along so the receiver can tell which icon in the list was
      // pressed.
      _clickDel(this.gameObject, Pos, UnitID);
    }
  }

  /// <summary>
  /// エリアした場所にユニットがないボタンが押されたときのデリゲートをセットする
  /// </summary>
  /// <returns>なし</returns>
  public void SetOnClick_EraseCallDelegate( CalledClickErase eraseDelonClickDel)
  {
    // Replaces any earlier erase delegate; null makes OnClicEraseBtn do nothing.
    _eraseDel = eraseDelonClickDel;
  }

  /// <summary>
  /// エリアした場所にユニットがないボタンが押されたときのデリゲートを呼ぶ
  /// </summary>
  /// <returns>なし</returns>
  public void OnClicEraseBtn()
  {
    if( false == ClickEnable )
    {
      return;
    }

    if( _eraseDel != null )
    {
      _eraseDel();
    }
  }

  /// <summary>
  /// アイコン画像を選択された際の表示に変更する
  /// </summary>
  /// <returns>なし</returns>
  public void SetSelect()
  {
    // Selection state lives in the icon setter; SetSelect, ClearSelect and IsSelect only forward
    // to it.
    _iconSet.SetSelect(true);
  }

  /// <summary>
  /// アイコン画像が選択されているかどうか
  /// </summary>
  /// <returns>選択されていればtrue</returns>
  public bool IsSelect()
  {
    return _iconSet.IsSelect();
  }

  /// <summary>
  /// アイコン画像の選択状態をクリアする
  /// </summary>
  /// <returns>なし</returns>
  public void ClearSelect()
  {
    _iconSet.SetSelect(false);
  }

  /// <summary>
  /// アイコン画像を配置した場合の表示に変更する
  /// </summary>
  /// <returns>なし</returns>
  public void SetOrganize()
  {
    _iconSet.SetOrganize(true);
    // Also disables the UIButtonMessage on this object so it stops sending its button message;
    // ClearOrganize re-enables it, and both expect that component to be present.
    base.GetComponent<UIButtonMessage>().enabled = false;
  }

  /// <summary>
  /// アイコン画像を編成完了の状態をクリアする
  /// </summary>
  /// <returns>なし</returns>
  public void ClearOrganize()
  {
    _iconSet.SetOrganize(false);
    base.GetComponent<UIButtonMessage>().enabled = true;
  }

  /// <summary>
  /// アイコン画像が編成完了の状態で制御されているか
  /// </summary>
  /// <returns>編成完了の状態ならtrue</returns>
  public bool IsOrganize()
  {
    return _iconSet.IsOrganize();
  }

  /// <summary>
  /// アイコン画像のロック表示をセットする
  /// </summary>
  /// <returns>なし</returns>
  public void SetLock(bool lockFlg)
  {
    // Changes only the lock display; the Locked property keeps the value loaded from UnitDataInfo.
    _iconSet.SetLocked(lockFlg);
  }

  /// <summary>
  /// アイコン画像の未使用フラグ表示をセットする
  /// </summary>
  /// <returns>なし</returns>
  public void SetNewFlg(bool newFlg)
  {
    _iconSet.SetNewFlg(newFlg);
  }

  /// <summary>
  /// ユニット属性のオーダー値を取得する
  /// </summary>
  /// <returns>オーダー値</returns>
  public int GetUnitTypeOrder()
  {
    // Looked up by UnitTypeID, so it is valid only after Initialize or Setup has loaded the type.
    return g_db.UnitType.get_composeOrder(UnitTypeID);
  }

  /// <summary>
  /// ソートに応じて表示を変更する
  /// </summary>
  /// <returns>なし</returns>
  public void CurrentDisp(bool CH_flg = false)
  {
    // The HP, Atk and level arrays are built once and shared by every case below.
    int[] hpVal;
    hpVal = AttractInput.AttractUserInput.Singleton.NumberNumData(UnitHP);
    int[] atkVal;
    atkVal = AttractInput.AttractUserInput.Singleton.NumberNumData(UnitAtk);
    int[] lvVal;
    lvVal = AttractInput.AttractUserInput.Singleton.NumberNumData(ViewLv);
    // In each case at most one element gets true as its first argument and the rest get false;
    // most cases then reapply the new and lock indicators from IsNew and Locked.
    switch (ComposeMgr.UnitComposeManager.Instance.currentSortType)
    {
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.UNITTYPE:
        _iconSet.SetArms(true, UnitTypeID);
        _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
        _iconSet.SetFont(false, g_db.UnitType.get_typeName(UnitTypeID));
        _iconSet.SetATK(false, atkVal);
        _iconSet.SetHP(false, hpVal);
        _iconSet.SetRarity(false, Rare);
        // Outside the LV sort, LvMax is always passed as false here.
        _iconSet.SetLevel(false, lvVal, false, true);
        _iconSet.SetNewFlg(IsNew);
        _iconSet.SetLocked(Locked);
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.HP:
        _iconSet.SetHP(true, hpVal);
        _iconSet.SetArms(false, UnitTypeID);
        _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
        _iconSet.SetFont(false, g_db.UnitType.get_typeName(UnitTypeID));
        _iconSet.SetATK(false, atkVal);
        _iconSet.SetRarity(false, Rare);
        _iconSet.SetLevel(false, lvVal, false, true);
        _iconSet.SetNewFlg(IsNew);
        _iconSet.SetLocked(Locked);
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.ATK:
        _iconSet.SetATK(true, atkVal);
        _iconSet.SetHP(false, hpVal);
        _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
        _iconSet.SetArms(false, UnitTypeID);
        _iconSet.SetFont(false, g_db.UnitType.get_typeName(UnitTypeID));
        _iconSet.SetRarity(false, Rare);
        _iconSet.SetLevel(false, lvVal, false, true);
        _iconSet.SetNewFlg(IsNew);
        _iconSet.SetLocked(Locked);
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.WEAPON:
        _iconSet.SetFont(true, g_db.WeaponParam.get_weaponName(UnitArm));
        _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
        _iconSet.SetATK(false, atkVal);
        _iconSet.SetHP(false, hpVal);
        _iconSet.SetArms(false, UnitTypeID);
        _iconSet.SetRarity(false, Rare);
        _iconSet.SetLevel(false, lvVal, false, true);
        _iconSet.SetNewFlg(IsNew);
        _iconSet.SetLocked(Locked);
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.MOVE:
        // MOVE reuses the level element to show UnitMove, with both trailing flags false.
        _iconSet.SetLevel(true, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMove),false,false);
        _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
        _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
        _iconSet.SetATK(false, atkVal);
        _iconSet.SetHP(false, hpVal);
        _iconSet.SetArms(false, UnitTypeID);
        _iconSet.SetRarity(false, Rare);
        _iconSet.SetNewFlg(IsNew);
        _iconSet.SetLocked(Locked);
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.CHA:
        // CH_flg picks an alternate display only in the CHA, LV and RARE sorts; the other sorts
        // ignore it.
        if ( CH_flg == false )
        {
          _iconSet.SetCharisma(true, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
          _iconSet.SetLevel(false, lvVal, false, true);
          _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
          _iconSet.SetATK(false, atkVal);
          _iconSet.SetHP(false, hpVal);
          _iconSet.SetArms(false, UnitTypeID);
          _iconSet.SetRarity(false, Rare);
          // In this branch the new and lock indicators are forced off rather than taken from IsNew
          // and Locked.
          _iconSet.SetNewFlg(false);
          _iconSet.SetLocked(false);
          g_db.UIMessageTable.get_message(361);
        }
        else
        {
          // Shows UnitLv rather than ViewLv in the level element.
          _iconSet.SetLevel(true, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitLv), false, false);
          _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
          _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
          _iconSet.SetATK(false, atkVal);
          _iconSet.SetHP(false, hpVal);
          _iconSet.SetArms(false, UnitTypeID);
          _iconSet.SetRarity(false, Rare);
          _iconSet.SetNewFlg(IsNew);
          _iconSet.SetLocked(Locked);
        }
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.LV:
        if ( CH_flg == false )
        {
          // The only call that passes the real LvMax value to SetLevel.
          _iconSet.SetLevel(true, lvVal, LvMax, true);
          _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
          _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
          _iconSet.SetATK(false, atkVal);
          _iconSet.SetHP(false, hpVal);
          _iconSet.SetArms(false, UnitTypeID);
          _iconSet.SetRarity(false, Rare);
          _iconSet.SetNewFlg(IsNew);
          _iconSet.SetLocked(Locked);
        }
        else
        {
          // With CH_flg set, the LV sort shows rarity instead of level.
          _iconSet.SetRarity(true, Rare);
          _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
          _iconSet.SetLevel(false, lvVal, false, true);
          _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
          _iconSet.SetATK(false, atkVal);
          _iconSet.SetHP(false, hpVal);
          _iconSet.SetArms(false, UnitTypeID);
          _iconSet.SetNewFlg(IsNew);
          _iconSet.SetLocked(Locked);
        }
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.RARE:
        if ( CH_flg == false )
        {
          _iconSet.SetRarity(true, Rare);
          _iconSet.SetLevel(false, lvVal, false, true);
          _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
          _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
          _iconSet.SetATK(false, atkVal);
          _iconSet.SetHP(false, hpVal);
          _iconSet.SetArms(false, UnitTypeID);
          _iconSet.SetNewFlg(IsNew);
          _iconSet.SetLocked(Locked);
        }
        else
        {
          // Shows the directory number UserInfo gives for UnitID.
          _iconSet.SetNo(true, AttractInput.AttractUserInput.Singleton.NumberNumData(UserInfo.Instance.GetDirectoryNo(UnitID)));
          _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
          _iconSet.SetRarity(false, Rare);
          _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
          _iconSet.SetATK(false, atkVal);
          _iconSet.SetHP(false, hpVal);
          _iconSet.SetArms(false, UnitTypeID);
          _iconSet.SetNewFlg(IsNew);
          _iconSet.SetLocked(Locked);
        }
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.TIME:
        // TIME passes false for every element and turns none on.
        _iconSet.SetRarity(false, Rare);
        _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
        _iconSet.SetLevel(false, lvVal, false, true);
        _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
        _iconSet.SetATK(false, atkVal);
        _iconSet.SetHP(false, hpVal);
        _iconSet.SetArms(false, UnitTypeID);
        _iconSet.SetNewFlg(IsNew);
        _iconSet.SetLocked(Locked);
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.ELEMENT10:
        // Same layout as the CH_flg branch of the CHA sort.
        _iconSet.SetLevel(true, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitLv),false,false);
        _iconSet.SetCharisma(false, AttractInput.AttractUserInput.Singleton.NumberNumData(UnitMeryoku));
        _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
        _iconSet.SetATK(false, atkVal);
        _iconSet.SetHP(false, hpVal);
        _iconSet.SetArms(false, UnitTypeID);
        _iconSet.SetRarity(false, Rare);
        _iconSet.SetNewFlg(IsNew);
        _iconSet.SetLocked(Locked);
        break;
      // ELEMENT11 and ELEMENT12 leave the icon exactly as the previous call left it.
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.ELEMENT11:
        break;
      case ComposeMgr.UnitComposeManager.CURRENT_SORT.ELEMENT12:
        break;
    }
  }

  /// <summary>
  /// 図鑑データが無い
  /// </summary>
  public void DirectoryNodata()
  {
    // Shows the directory number and passes false for rarity, weapon, Atk, HP and type; the level
    // and charisma elements keep whatever state they had before.
    int[] hpVal;
    hpVal = AttractInput.AttractUserInput.Singleton.NumberNumData(UnitHP);
    int[] atkVal;
    atkVal = AttractInput.AttractUserInput.Singleton.NumberNumData(UnitAtk);
    _iconSet.SetNo(true, AttractInput.AttractUserInput.Singleton.NumberNumData(UserInfo.Instance.GetDirectoryNo(UnitID)));
    _iconSet.SetRarity(false, Rare);
    _iconSet.SetFont(false, g_db.WeaponParam.get_weaponName(UnitArm));
    _iconSet.SetATK(false, atkVal);
    _iconSet.SetHP(false, hpVal);
    _iconSet.SetArms(false, UnitTypeID);
    _iconSet.SetNewFlg(IsNew);
    _iconSet.SetLocked(Locked);
  }
}
