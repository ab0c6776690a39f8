/*
 * Drives one unit icon prefab (a character face with optional overlays such as rarity, level,
 * charisma, attack, HP, arms type, frames and markers) by toggling named child objects and
 * swapping their sprites. Initialize must run first: it looks up every child by path into the
 * Transform fields and then calls AllClean, which hides nearly everything. After that, callers
 * turn parts on with the Set methods, passing numbers as arrays of digits, one sprite per digit.
 * Rarity and level share one spot: SetAlternatelyDisp fades one in and clears the other, and
 * Update swaps between them each time the current fade's duration runs out.
 */
using UnityEngine;

using System.Linq;

/// <summary>
/// 編成画面、バトル編成画面、クエスト構成画面
/// それぞれの共通化をしたかったんですが色々違いがあるので
/// アイコンの部分だけをとりあえず共通化しました
/// </summary>
public class UnitIconSetter : brivovio.TBmonoBehaviour  {
	
	
  /// <summary>
  /// These Transforms are null until Initialize assigns them, so every Set, Play and DisApear
  /// method needs Initialize to have run; a child missing from the prefab leaves its field null,
  /// and the method using it throws a NullReferenceException.
  /// </summary>
  protected Transform _font;           //キャラ名・クイックメニュー名とか
  protected Transform _new;            //UnitNew
  protected Transform _organize;       //UnitOrganize
  protected Transform _frame1;         //Mov用のFrame1
  protected Transform _frame2;         //OrgUI用のFrame2
  protected Transform _iconE;          //属性
  protected Transform _fade;           //Unitのフェード
  protected Transform _friend;         //フレンド
  protected Transform _leader;         //リーダー
  protected Transform _rarity;         //レアリティアイコン
  protected Transform _arms;           //アームズ分類
  protected Transform _atk;            //攻撃力
  protected Transform _hp;             //HP量
  protected Transform _level;          //レベル・rank
  protected Transform _icon;           //顔アイコンアトラス
  protected Transform _select;         //編成画面の選択アイコン
  protected Transform _efeEvol;        //進化エフェクトオブジェクト
  protected Transform _iconUnknown;    //???アイコン
  protected Transform _iconSelected;   //編成画面の選択アイコン（細い黄色枠線）
  protected Transform _charisma;       //カリスマ値
  protected Transform _buildup;        // ビルドアップ
  protected Transform _iconSelected2;  //編成画面の選択アイコン（太い黄色枠線）
  protected Transform _locked;         //ロックアイコン
  protected Transform _markClick;      //クリックマークアイコン(拠点ピックアップ表示E241専用)
  protected Transform _buildupitem1;   // アイテムアイコン1
  protected Transform _buildupitem2;   // アイテムアイコン2
  protected Transform _buildupitem3;   // アイテムアイコン3


  //フレンドキャラとかは表示するなよ！とか場合によってこのid情報
  //がいる場合がある
  //未設定場合は 0
  public int _unitId;

  /// <summary>
  /// Child sprite names under _atk, one per digit slot; the array length caps attack at five
  /// digits, and SetATK ignores extra entries.
  /// </summary>
  protected string[] _ATKIndexName = {"Num_UnitChrATK_00001",
                                      "Num_UnitChrATK_00010",
                                      "Num_UnitChrATK_00100",
                                      "Num_UnitChrATK_01000",
                                      "Num_UnitChrATK_10000",
                                     };

  protected string[] _HPIndexName  = {"Num_UnitChrHP_00001",
                                      "Num_UnitChrHP_00010",
                                      "Num_UnitChrHP_00100",
                                      "Num_UnitChrHP_01000",
                                      "Num_UnitChrHP_10000",
                                     };

  /// <summary>
  /// Three digit slots under _level; SetLevel and SetNo fill them from the end of the digit array,
  /// so only the last three entries can show.
  /// </summary>
  protected string[] _levelIndexName  = { "Num_UnitChrLV_001_100", 
                                          "Num_UnitChrLV_001_010",                                            
                                          "Num_UnitChrLV_001_001",                                            
                                         };
  
  /// <summary>
  /// Three digit slots under _charisma, filled by SetCharisma in the same reversed order as the
  /// level slots.
  /// </summary>
  protected string[] _charismaIndexName  = { "Num_Charisma_100", 
                                             "Num_Charisma_010",                                            
                                             "Num_Charisma_001",                                            
                                            };
	//---------------------------------------------------------------------------------------------
  /// <summary>
  /// 初期化
  /// </summary>
  //---------------------------------------------------------------------------------------------
  public void Initialize()
  {
    // Each Find is a path relative to this object, so the three build-up items are looked up under
    // their Icon_BuildUpItem_Set parent.
    _font = transform.Find("Font_L01");
    _new = transform.Find("Font_UnitIconNew_001");
    _organize = transform.Find("Font_UnitIconOrganize_001");
    _frame1 = transform.Find("Frame01");
    _frame2 = transform.Find("Frame02");
    _iconE = transform.Find("Icon_E_001");
    _fade = transform.Find("Icon_Fade_001");
    _friend = transform.Find("Icon_Friend_001");
    _leader = transform.Find("Icon_Leader_001");
    _rarity = transform.Find("Icon_RarityStar01");
    _arms = transform.Find("Icon_UC_ArmsSort_Set_01");
    _atk  = transform.Find("Num_UnitChrATK_Set_01");
    _hp  = transform.Find("Num_UnitChrHP_Set_01");
    _level= transform.Find("Num_UnitChrLV_Set_01");
    _icon = transform.Find("Unit_Chr_001");
    _select = transform.Find("Unit_IconCur01");
    _efeEvol = transform.Find("Efe_EnableEvolution_001");
    _iconUnknown = transform.Find("Font_UnitIconUnknown_001");
    _iconSelected = transform.Find("Icon_Selected_001");
    _charisma = transform.Find("Icon_Charisma01");
    _buildup = transform.Find("Num_BuildUpSlct_Set");
    _iconSelected2 = transform.Find("Icon_Selected_002");
    _locked = transform.Find("icon_loked");
    _markClick = transform.Find("Mark_Click_001");    
    _buildupitem1 = transform.Find("Icon_BuildUpItem_Set/BuildUpItem_001");
    _buildupitem2 = transform.Find("Icon_BuildUpItem_Set/BuildUpItem_002");
    _buildupitem3 = transform.Find("Icon_BuildUpItem_Set/BuildUpItem_003");

    // When the label has no TrueTypeFont assigned, it gets the shared font from the
    // AttractUserInput singleton; this line needs Font_L01 to exist.
    if(_font.GetComponent<UILabel>().trueTypeFont == null)
    {
      var font = AttractInput.AttractUserInput.Singleton.RetRodinFont();
      _font.GetComponent<UILabel>().trueTypeFont = font;
    }
    // Starts from a blank state; _icon and _markClick are the only fields AllClean leaves
    // untouched.
    AllClean();
  }
  
  /// <summary>
  /// Hides every overlay except the face sprite and the click mark, and resets the frame colours to
  /// black, so the object can be reused for another unit.
  /// </summary>
  public void AllClean()
  {
    SetFont(false, string.Empty);
    SetNewFlg(false);
    SetOrganize(false);
    SetFrame1(false, Color.black);
    SetFrame2(false, Color.black);
    SetIconE(false, 0);
    SetFade(false);
    Setfriend(false);
    SetLeader(false);
    SetArms(false, 0);
    SetSelect(false);
    SetEfeEvol(false);
    SetUnknown(false);
    SetIconSelected(false); 
    SetLocked(false); 
    
    // Empty digit arrays are enough here, because every digit setter only reads the array when its
    // flag is true.
    var level = new int[0];
    var charisma = new int[0];
    var atk = new int[0];
    var hp = new int[0];

    // Rarity 0 hides the star through the rarity <= 0 branch; SetBuildup still rewrites its sprite
    // name with 1 while hiding it.
    SetRarity(false, 0);
    SetLevel(false, level, false, false);
    SetCharisma(false, charisma);
    SetATK(false, atk);
    SetHP(false, hp);
    SetBuildup(false, 1);
    SetIconSelected2(false);
    SetBuildUpItemIcon1(false);
    SetBuildUpItemIcon2(false);
    SetBuildUpItemIcon3(false);
  }
	
   //テキスト
  public void SetFont(bool flg , string text)
  {
    // Hiding leaves the previous text in the label; only showing replaces it.
    if(flg)
    {
      _font.gameObject.SetActive(true);
      _font.GetComponent<UILabel>().text =text;
    }
    else
    {
      _font.gameObject.SetActive(false);
    }
  }

  //Newフラグ
  public void SetNewFlg(bool flg)
  {
    _new.gameObject.SetActive(flg);
  }
  

  //編成フラグ
  public void SetOrganize(bool flg)
  {
    _organize.gameObject.SetActive(flg);
  }

  //編成フラグ有りかどうか
  public bool IsOrganize()
  {
    // activeSelf reports this object's own flag, so this returns true even while a parent is
    // inactive.
    return _organize.gameObject.activeSelf;
  }



  //枠1  (アニメーション付き)
  public void SetFrame1(bool flg, Color color)
  {
    // The colour is applied even when hiding, so the next SetFrame1(true, ...) call must pass the
    // colour it wants.
    var colorWidget = _frame1.GetComponent<UISprite>();
    colorWidget.color = color;
    _frame1.gameObject.SetActive(flg);
  }



  //枠2
  public void SetFrame2(bool flg, Color color)
  {
    var colorWidget = _frame2.GetComponent<UISprite>();
    colorWidget.color = color;
    _frame2.gameObject.SetActive(flg);
  }


  //属性
  public void SetIconE(bool flg , int type)
  {
    // Exactly one child sprite, the one at index type, is enabled; for example type 2 enables the
    // third child. A type outside 0 to childCount-1 leaves the parent active with no sprite
    // showing.
    if(flg)
    {
      _iconE.gameObject.SetActive(flg);
      for(int i = 0 ; i < _iconE.childCount ; i++)
      {
        var f = false;
        if(i == type)
        {
          f = true;
        }
        _iconE.GetChild(i).GetComponent<UISprite>().enabled = f;
      }
    }
    else
    {
      // The children are switched off before the parent is deactivated, so a later show always
      // starts from a clean child state.
      for(int i = 0 ; i < _iconE.childCount ; i++)
      {
        _iconE.GetChild(i).GetComponent<UISprite>().enabled = false;
      }
     
      _iconE.gameObject.SetActive(flg);
    }
  }

  //フェード
  public void SetFade(bool flg)
  {
    _fade.gameObject.SetActive(flg);
  }


  //フレンドアイコン
  public void Setfriend(bool flg)
  {
    _friend.gameObject.SetActive(flg);
  }


  //リーダーアイコン
  public void SetLeader(bool flg)
  {
    _leader.gameObject.SetActive(flg);
  }


  //レアリティ
  public void SetRarity(bool flg , int rarity)
  {
    //表示しない
    if(rarity <= 0)
    {
      // Any rarity of zero or below hides the star whatever flg says.
      _rarity.gameObject.SetActive(false);
    }
    else
    {
      _rarity.gameObject.SetActive(flg);
      
      // The rarity is formatted with two digits, so rarity 5 selects the sprite ending in _05.
      _rarity.GetChild(0).GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_001_{0:00}",rarity);
      _rarity.GetChild(0).GetComponent<UISprite>().enabled = flg;
    }
  }

  //レアリティの演出
  public void PlayRarity()
  {
    // The fade only plays while the rarity object is active; from is forced to 0 so it always
    // fades in from invisible.
    if(_rarity.gameObject.activeSelf)
    {
      
      var  tween = _rarity.GetComponent<TweenAlpha>();
      if(tween != null)
      {
        tween.enabled = true;
        tween.from = 0.0f;
        tween.ResetToBeginning();
        tween.PlayForward();
      }
    }
  }
  
  //レアリティの演出埋め込まれている来た場合に消す
  public void DisApearRarity()
  {
    // Alpha is zeroed and the tween is stopped whether or not the object is active; PlayRarity is
    // the way back to visible.
    _rarity.GetComponent<UIWidget>().alpha =0.0f; 
    var  tween = _rarity.GetComponent<TweenAlpha>();
    if(tween != null)
    {
      tween.enabled = false;
      tween.ResetToBeginning();
    }
  }
  
  //アームズ分類
  public void SetArms(bool flg , int armsType)
  {
    // When hiding, the method returns before touching any sprite, so armsType is ignored.
    _arms.gameObject.SetActive(flg); 
    if(!flg)
    {
      return;
    }
    
    string sortName = null;
    
    // Types 1 to 5 each pick their own frame sprite; any other value, including 0 or a negative
    // one, falls back to the type 1 sprite.
    if(armsType == 1)
    {
      sortName = "Icon_UC_ChrFrame_001_Sort01";
    }
    else if(armsType == 2)
    {
      sortName = "Icon_UC_ChrFrame_001_Sort02";
    }
    else if(armsType == 4)
    {
      sortName = "Icon_UC_ChrFrame_001_Sort04";
    }
    else if(armsType == 3)
    {
      sortName = "Icon_UC_ChrFrame_001_Sort03";
    }
    else if(armsType == 5)
    {
      sortName = "Icon_UC_ChrFrame_001_Sort05";
    }
    else
    {
      //例外処理 、兵科にしていしていないものも兵科1に
      // 帰結する
      sortName = "Icon_UC_ChrFrame_001_Sort01";
    } 
    var icon = _arms.transform.Find("Icon_UC_ArmsSort_001");
    icon.GetComponent<UISprite>().spriteName = sortName;
    icon.GetComponent<UISprite>().enabled = flg;
    
    icon = _arms.transform.Find("Icon_UC_ArmsSort_Base");  
    // The base colour is taken from the original armsType, not the fallback, so an unknown type
    // shows the type 1 icon with whatever colour UnitTypeColor returns for that value.
    icon.GetComponent<UISprite>().color = AttractInput.AttractUserInput.Singleton.UnitTypeColor(armsType);
    icon.GetComponent<UISprite>().enabled  = flg;  
  }

  //ATK
  public void SetATK(bool flg , int[] indexs)
  {
    // 18 is the spacing between digits; 18/2 is integer division (9), so the digits centre on x =
    // 0.
    var atkInterval = 18;
    // For three digits baseX starts at (3-1)*9 = 18, and the digits land at x = 18, 0 and -18; the
    // first array entry goes furthest right.
    float baseX = indexs.Length > 0 ? (indexs.Length-1) * (atkInterval/2): 0;
    
    if(flg)
    {
      _atk.gameObject.SetActive(flg); 
      
      // Every slot is visited, so slots beyond the digit count are hidden and leftovers from a
      // longer previous value disappear.
      for(int i = 0 ; i < _ATKIndexName.Length; i++)
      { 
        Transform iconT  = _atk.Find(_ATKIndexName[i]);
        if(i < indexs.Length)
        {
          iconT.GetComponent<UISprite>().enabled = true;
          iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_ATK_001_{0:00}",indexs[i]);

          // Only x changes; each slot keeps the y it has in the prefab.
          var pos = iconT.localPosition;
          iconT.localPosition = new Vector3(baseX,pos.y,0);
          baseX -=atkInterval;
        }
        else
        {
          iconT.GetComponent<UISprite>().enabled = false;
        }
      }
    }
    else
    {
      _atk.gameObject.SetActive(false);    
    }
  }
  
   //HP
  public void SetHP(bool flg , int[] indexs)
  {
    // Same layout as SetATK: 18 units between digits, centred at x = 0, and the first array entry
    // placed furthest right.
    var atkInterval = 18;
    float baseX = indexs.Length > 0 ? (indexs.Length-1) * (atkInterval/2): 0;
    
    if(flg)
    {
      _hp.gameObject.SetActive(flg);
      
      for(int i = 0 ; i < _HPIndexName.Length; i++)
      { 
        Transform iconT  = _hp.Find(_HPIndexName[i]);
        if(i < indexs.Length)
        {
          iconT.GetComponent<UISprite>().enabled = true;
          iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_HP_001_{0:00}",indexs[i]);

          var pos = iconT.localPosition;
          iconT.localPosition = new Vector3(baseX,pos.y,0);
          baseX -=atkInterval;
        }
        else
        {
          iconT.GetComponent<UISprite>().enabled = false;
        }
      }
    }
    else
    {
      _hp.gameObject.SetActive(flg);
    }
  }
  
  //レベル
  public void SetLevel(bool flg , int[] indexs, bool isLimit, bool normal = true)
  {
    // When flg is true the Font_LV, Font_MAX and Font_No children must exist, because GetComponent
    // is called on them without a null check.
    if(flg)
    {
      _level.gameObject.SetActive(flg);
      var fontLv = _level.Find("Font_LV");
      var tweenLv = fontLv.GetComponent<UISprite>();      
      var fontMax = _level.Find("Font_MAX");
      var tweenMax = fontMax.GetComponent<UISprite>();            
      var fontNo = _level.Find("Font_No");
      var tweenNo = fontNo.GetComponent<UISprite>();
      
      // In normal mode the LV label is shown and MAX appears only when isLimit is true; the No
      // label is always hidden.
      if(normal){
        if(tweenLv !=  null)
          tweenLv.enabled = true;
        
        if(tweenMax !=  null)
          tweenMax.enabled = isLimit;
        
        if(tweenNo !=  null)
          tweenNo.enabled = false;
        
        
        // Shorter numbers shift the whole level group right: 3 or more digits or MAX give x 0, 2
        // digits give 10, 1 digit gives 20, and an empty array stays at 0.
        float levelX = 0f;
        if(indexs.Length >= 3 || isLimit)
        {
          //MAX値はすべて分数が埋まっている
          //Max表記か3桁の場合はもう足さない
          levelX = 0f;
        }
        else if(indexs.Length == 2)
        {
          //十と十分もひとつ着けている分位置を押す
          levelX = 10f;
        }
        else if(indexs.Length == 1)
        {
          //Maxアイコン分一番小さい数のときは表示をさらに下げる
          levelX = 20f;
        }
        _level.localPosition = new Vector3(levelX,0f,0f);
      }
      else{
        
        if(tweenLv !=  null)
          tweenLv.enabled = normal;
        
        if(tweenMax !=  null)
          tweenMax.enabled = false;
        
        if(tweenNo !=  null)
          tweenNo.enabled = false;        
        
        
        // In non-normal mode LV and MAX are hidden and the offsets are -16, -8 and 3 for 3+, 2 and
        // 1 digits; an empty array keeps -16.
        float levelX = -16f;
        if(indexs.Length >= 3 )
        {
          //MAX値はすべて分数が埋まっている
          //Max表記か3桁の場合はもう足さない
          levelX = -16f;
        }
        else if(indexs.Length == 2)
        {
          //十と十分もひとつ着けている分位置を押す
          levelX = -8f;
        }
        else if(indexs.Length == 1)
        {
          //Maxアイコン分一番小さい数のときは表示をさらに下げる
          levelX = 3f;
        }
        _level.localPosition = new Vector3(levelX,0f,0f);
      }

      // index walks backward while i walks forward, so {1,2,3} puts 3 in the first slot, 2 in the
      // second and 1 in the third.
      var index = indexs.Length-1;
      for(int i = 0 ; i < _levelIndexName.Length; i++)
      { 
        Transform iconT  = _level.Find(_levelIndexName[i]);
        // When isLimit is true all digit slots are hidden, leaving only the MAX label.
        if(index > -1 && !isLimit)
        {
          iconT.GetComponent<UISprite>().enabled = flg;
          iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_001_{0:00}",indexs[index]);
          index--;
        }
        else
        {          
          iconT.GetComponent<UISprite>().enabled = false;
        }
      }
    }
    else
    {
      _level.gameObject.SetActive(flg);
    }
  }

  //レベルのセットだけを実行する
  public void SetLevel(int[] indexs, bool isLimit, bool normal = true)
  {

    // Does the same as SetLevel(true, ...) except that it never activates _level, so it updates a
    // level that is currently shown or hidden without changing its visibility.
    var fontLv = _level.Find("Font_LV");
    var tweenLv = fontLv.GetComponent<UISprite>();      
    var fontMax = _level.Find("Font_MAX");
    var tweenMax = fontMax.GetComponent<UISprite>();            
    var fontNo = _level.Find("Font_No");
    var tweenNo = fontNo.GetComponent<UISprite>();
    
    if(normal){
      if(tweenLv !=  null)
        tweenLv.enabled = true;
      
      if(tweenMax !=  null)
        tweenMax.enabled = isLimit;
      
      if(tweenNo !=  null)
        tweenNo.enabled = false;
      
      
      float levelX = 0f;
      if(indexs.Length >= 3 || isLimit)
      {
        //MAX値はすべて分数が埋まっている
        //Max表記か3桁の場合はもう足さない
        levelX = 0f;
      }
      else if(indexs.Length == 2)
      {
        //十と十分もひとつ着けている分位置を押す
        levelX = 10f;
      }
      else if(indexs.Length == 1)
      {
        //Maxアイコン分一番小さい数のときは表示をさらに下げる
        levelX = 20f;
      }
      _level.localPosition = new Vector3(levelX,0f,0f);
    }
    else{
      
      if(tweenLv !=  null)
        tweenLv.enabled = normal;
      
      if(tweenMax !=  null)
        tweenMax.enabled = false;
      
      if(tweenNo !=  null)
        tweenNo.enabled = false;        
      
      
      float levelX = -16f;
      if(indexs.Length >= 3 )
      {
        //MAX値はすべて分数が埋まっている
        //Max表記か3桁の場合はもう足さない
        levelX = -16f;
      }
      else if(indexs.Length == 2)
      {
        //十と十分もひとつ着けている分位置を押す
        levelX = -8f;
      }
      else if(indexs.Length == 1)
      {
        //Maxアイコン分一番小さい数のときは表示をさらに下げる
        levelX = 3f;
      }
      _level.localPosition = new Vector3(levelX,0f,0f);
    }

    var index = indexs.Length-1;
    for(int i = 0 ; i < _levelIndexName.Length; i++)
    { 
      Transform iconT  = _level.Find(_levelIndexName[i]);
      if(index > -1 && !isLimit)
      {
        iconT.GetComponent<UISprite>().enabled = true;
        iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_001_{0:00}",indexs[index]);
        index--;
      }
      else
      {          
        iconT.GetComponent<UISprite>().enabled = false;
      }
    }
  }
  
  //レベルを消す
  public void DisApearLevel()
  {
    // Has the same effect as DisApearLevelforTween: alpha goes to zero and the fade is stopped and
    // rewound.
    _level.GetComponent<UIWidget>().alpha =0.0f; 
    var  tween = _level.GetComponent<TweenAlpha>();
    if(tween != null)
    {
      tween.enabled = false;
      tween.ResetToBeginning();
    }
  }
  
  //No表示
  public void SetNo(bool flg , int[] indexs)
  {
    // Uses the level digit slots to show a number with the No label instead of LV or MAX.
    if(flg)
    {
      _level.gameObject.SetActive(flg);
      var fontLv = _level.Find("Font_LV");
      var tweenLv = fontLv.GetComponent<UISprite>();      
      var fontMax = _level.Find("Font_MAX");
      var tweenMax = fontMax.GetComponent<UISprite>();            
      var fontNo = _level.Find("Font_No");
      var tweenNo = fontNo.GetComponent<UISprite>();
      
        if(tweenLv !=  null)
          tweenLv.enabled = false;
        
        if(tweenMax !=  null)
          tweenMax.enabled = false;
        
        if(tweenNo !=  null)
          tweenNo.enabled = true;        
        
        
        // The offsets match normal SetLevel (0, 10, 20), but an empty array gives -16 instead of
        // 0.
        float levelX = -16f;
        if(indexs.Length >= 3 )
        {
          //MAX値はすべて分数が埋まっている
          //Max表記か3桁の場合はもう足さない
          levelX = 0f;
        }
        else if(indexs.Length == 2)
        {
          //十と十分もひとつ着けている分位置を押す
          levelX = 10f;
        }
        else if(indexs.Length == 1)
        {
          //Maxアイコン分一番小さい数のときは表示をさらに下げる
          levelX = 20f;
        }
        _level.localPosition = new Vector3(levelX,0f,0f);


      var index = indexs.Length-1;
      for(int i = 0 ; i < _levelIndexName.Length; i++)
      { 
        Transform iconT  = _level.Find(_levelIndexName[i]);
        // There is no isLimit check here, so every available digit (up to three) is always drawn.
        if(index > -1)
        {
          iconT.GetComponent<UISprite>().enabled = flg;
          iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_001_{0:00}",indexs[index]);
          index--;
        }
        else
        {          
          iconT.GetComponent<UISprite>().enabled = false;
        }
      }
    }
    else
    {
      _level.gameObject.SetActive(flg);
    }
  }

  //レベルの演出
  public void PlayLevel()
  {
    // Unlike PlayRarity, this plays even while _level is inactive; the fade then shows only once
    // the object is activated.
    var  tween = _level.GetComponent<TweenAlpha>();
    if(tween != null)
    {
      tween.enabled = true;
      tween.from = 0.0f;
      tween.ResetToBeginning();
      tween.PlayForward();
    }
  }
  
  //レベルの演出埋め込まれている来た場合に消す
  public void DisApearLevelforTween()
  {
    _level.GetComponent<UIWidget>().alpha =0.0f; 
    var  tween = _level.GetComponent<TweenAlpha>();
    if(tween != null)
    {
      tween.enabled = false;
      tween.ResetToBeginning();
    }
  }
  
  //キャラアイコン
  public void SetCharaIcon(int unitid)
  {
    // _unitId is written before the atlas lookup, so it holds the new id even if a later step
    // throws.
    _unitId = unitid;
    _icon.GetComponent<UISprite>().enabled = true;
    // The database gives an atlas id and a sprite name for the unit; atlas id 0 makes
    // LoadBundleFaceAtlas return null, which leaves the sprite without an atlas.
    int atlasId = g_db.UnitParam.get_faceAtlasLabel(unitid);
    _icon.GetComponent<UISprite>().atlas = LoadBundleFaceAtlas(atlasId);
    _icon.GetComponent<UISprite>().spriteName = g_db.UnitParam.get_faceIconName(unitid);
  }


  //キャラアイコン
  public void SetCharaIcon(bool flg , int unitid)
  {
    // Same as the one-argument overload, except that flg decides whether the face sprite is
    // enabled.
    _unitId = unitid;
    _icon.GetComponent<UISprite>().enabled = flg;
    int atlasId = g_db.UnitParam.get_faceAtlasLabel(unitid);
    _icon.GetComponent<UISprite>().atlas = LoadBundleFaceAtlas(atlasId);
    _icon.GetComponent<UISprite>().spriteName = g_db.UnitParam.get_faceIconName(unitid);
  }


  /// <summary>
  /// Picks the atlas source by scene: the AttractUserInput singleton when an object with that name
  /// exists, otherwise BattleUIManager. Each source returns a raw editor object in editor debug
  /// mode and a loaded asset bundle otherwise.
  /// </summary>
  protected UIAtlas  LoadBundleFaceAtlas(int bundlePath)
  {
    if(bundlePath == 0)
    {
      return null;
    }
    GameObject bundle ;
    var auInput = GameObject.Find("AttractUserInput");
    if(auInput != null)
    {
      //バンドルが読み込まれない状況
      if(AttractInput.AttractUserInput.Singleton.IsEditorDebug())
      {
        bundle = AttractInput.AttractUserInput.Singleton.EditorRawGameObject(bundlePath);
        return bundle.GetComponent<UIAtlas>();
      }
      bundle = AttractInput.AttractUserInput.Singleton.GetUIBundle().GetAtlasBundle(bundlePath);
      return bundle.GetComponent<UIAtlas>();
    }
    //救済処置
    if(UIMgr.BattleUIManager.Instance.IsEditorDebug())
    {
      bundle = UIMgr.BattleUIManager.Instance.EditorRawGameObject(bundlePath);
      return bundle.GetComponent<UIAtlas>();
    }
    // This fallback runs when no object named AttractUserInput is found, and it needs
    // BattleUIManager.Instance to be present.
    bundle = UIMgr.BattleUIManager.Instance.GetUIBundle().GetAtlasBundle(bundlePath);
    return bundle.GetComponent<UIAtlas>();
  }






  //選択アイコン
  public void SetSelect(bool flg)
  {
    _select.gameObject.SetActive(flg);
  }

  //選択フラグ有りかどうか
  public bool IsSelect()
  {
    return _select.gameObject.activeSelf;
  }

  //進化エフェクト
  public void SetEfeEvol(bool flg)
  {
    _efeEvol.gameObject.SetActive(flg);
  }

  //???アイコン
  public void SetUnknown(bool flg)
  {
    _iconUnknown.gameObject.SetActive(flg);
  }

  //編成画面の選択アイコン（細い黄色枠線）
  public void SetIconSelected(bool flg)
  {
    _iconSelected.gameObject.SetActive(flg);
  }


  //カリスマ値
  public void SetCharisma(bool flg , int[] indexs)
  {
    if(flg)
    {
      // i walks down from the last digit while j walks up through the slots, so the slots get the
      // digits in reverse order, like the level digits.
      int i = indexs.Length-1;
      _charisma.gameObject.SetActive(flg);
      for(int j = 0 ; j < _charismaIndexName.Length ; j++)
      {
        var iconT = _charisma.Find(_charismaIndexName[j]);
        
        // An empty array still shows a single 0 in the first slot, so charisma never appears blank
        // while shown.
        if(indexs.Length == 0 && j == 0) 
        {
          iconT.GetComponent<UISprite>().enabled = true;
          iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_001_{0:00}",0);
        }
        else if(i > -1)
        {
          iconT.GetComponent<UISprite>().enabled = true;
          iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_UnitInfo_001_{0:00}",indexs[i]);
        }
        else
        {
          iconT.GetComponent<UISprite>().enabled = false;
        }
	     
        i--;
      }
      
      //位置の調整
      if(indexs.Length > 2)
      {
        // Longer values move the group further left, with y fixed at -41: 3+ digits give x -30, 2
        // give -20, and 0 or 1 give -10.
        _charisma.localPosition = new Vector3(-30f,-41f,0f);
      }
      else if(indexs.Length > 1)
      {
        _charisma.localPosition = new Vector3(-20f,-41f,0f);
      }
      else
      {
        _charisma.localPosition = new Vector3(-10f,-41f,0f);
      }
    }
    else
    {
      _charisma.gameObject.SetActive(flg);
      return;
    }
  }
  
  //カリスマの演出
  public void PlayCharisma()
  {
    if(_charisma.gameObject.activeSelf)
    {
      // The fade only plays while charisma is active, and it always restarts from alpha 0.
      var  tween = _charisma.GetComponent<TweenAlpha>();
      if(tween != null)
      {
        tween.enabled = true;
        tween.from = 0.0f;
        tween.ResetToBeginning();
        tween.PlayForward();
      }
    }
  }
  
  //カリスマの演出埋め込まれている来た場合に消す
  public void DisApearCharisma()
  {
    _charisma.GetComponent<UIWidget>().alpha =0.0f; 
    var  tween = _charisma.GetComponent<TweenAlpha>();
    if(tween != null)
    {
      tween.enabled = false;
      tween.ResetToBeginning();
    }
  }

  //ビルドアップ
  public void SetBuildup(bool flg , int number)
  {
    // The sprite name is rewritten even when hiding, so the Num_BuildUpSlct child must exist in
    // both cases.
    _buildup.gameObject.SetActive(flg);
    Transform iconT = _buildup.Find("Num_BuildUpSlct");
    // The number is padded to three digits; 1 selects the sprite ending in _001.
    iconT.GetComponent<UISprite>().spriteName =  string.Format("Num_BuildUpSlct_{0:000}",number);
  }
  
  
  //編成画面の選択アイコン（太い黄色枠線）
  public void SetIconSelected2(bool flg)
  {
    _iconSelected2.gameObject.SetActive(flg);
  }


  //ロック
  public void SetLocked(bool flg)
  {
    _locked.gameObject.SetActive(flg);
  }
  
  
  //クリック
  public void SetMarkClick(bool flg)
  {
    _markClick.gameObject.SetActive(flg);
  }


  //ビルドアップアイテム表示実施
  //一つ目
  public void SetBuildUpItemIcon1(bool flg)
  {
    _buildupitem1.gameObject.SetActive(flg);    
  }

  //二つ目
  public void SetBuildUpItemIcon2(bool flg)
  {
    _buildupitem2.gameObject.SetActive(flg);    
  }

  //三つ目
  public void SetBuildUpItemIcon3(bool flg)
  {
    _buildupitem3.gameObject.SetActive(flg);    
  }  
  
  
  //Unit属性補正アイテム
  //unattributeType 対象が持つ属性コード 1～3
  public void SetBuildUpItemIcon(int unitId , bool flg)
  {
    // The unit's attribute code picks which single item slot may show: 1 uses the first slot, 3
    // the second and 2 the third. Any other code hides all three.
    int unattributeType = g_db.UnitParam.get_unattributeType(unitId);
    
    if(unattributeType == 1)
    {
      _buildupitem1.gameObject.SetActive(flg);   
      _buildupitem2.gameObject.SetActive(false);     
      _buildupitem3.gameObject.SetActive(false);     
    }
    else if(unattributeType == 3)
    {
      _buildupitem1.gameObject.SetActive(false);     
      _buildupitem2.gameObject.SetActive(flg);    
      _buildupitem3.gameObject.SetActive(false);     
    }
    else if(unattributeType == 2)
    {
      _buildupitem1.gameObject.SetActive(false);     
      _buildupitem2.gameObject.SetActive(false);     
      _buildupitem3.gameObject.SetActive(flg);    
    }
    else{
      _buildupitem1.gameObject.SetActive(false);     
      _buildupitem2.gameObject.SetActive(false);     
      _buildupitem3.gameObject.SetActive(false);     
    }
  }

 
   //兵科には色or枠が有るのでそれも戻らないといけないので
  //Masterからとってきましょう
  public static Color GetUnitTypeColor(int typeId)
  {
    // Reads the four RGBA channels of the unit type from the database; the byte casts keep only
    // the low 8 bits, so values should be 0 to 255.
    return new Color32((byte)g_db.UnitType.get_color(typeId,0),
      (byte)g_db.UnitType.get_color(typeId,1),
      (byte)g_db.UnitType.get_color(typeId,2),
      (byte)g_db.UnitType.get_color(typeId,3)
      );
  }

  //レアリティ表示の切り替え
  protected int _AlternatelyDispMode;
  /// <summary>
  /// Mode 1 fades the rarity in and hides the level; mode 2 does the reverse. Any other value
  /// changes nothing and does not stop an alternation that is already running.
  /// </summary>
  public void SetAlternatelyDisp(int mode)
  {
    if(mode == ALTERNATE_DISP_RAIRMODE)
    {
      _AlternatelyDisp = true;
      _AlternatelyDispMode = ALTERNATE_DISP_RAIRMODE;
      // This reads duration directly, so _rarity (and _level for mode 2) must carry a TweenAlpha;
      // the duration becomes the time until Update swaps again.
      var tween = _rarity.GetComponent<TweenAlpha>();
      _AlternatelyDispTime = tween.duration;
      PlayRarity();
      DisApearLevelforTween();
    }
    else if(mode == ALTERNATE_DISP_LEVELMODE)
    {
      _AlternatelyDisp = true;
      _AlternatelyDispMode = ALTERNATE_DISP_LEVELMODE;
      var tween = _level.GetComponent<TweenAlpha>();
      _AlternatelyDispTime = tween.duration;
      PlayLevel();
      DisApearRarity();
    }
  }

  void Update()
  {
    // A timer of zero or below stops the countdown, so a TweenAlpha with zero duration shows its
    // side once and never swaps.
    if(_AlternatelyDisp && _AlternatelyDispTime > 0)
    {
      _AlternatelyDispTime -= Time.deltaTime;
      // After the timer passes zero, the mode flips and SetAlternatelyDisp restarts the timer.
      // With a 1.0 second fade, rarity and level therefore trade places about every second until
      // _AlternatelyDisp is set to false.
      if(_AlternatelyDispTime < 0)
      {
        _AlternatelyDispMode = _AlternatelyDispMode == ALTERNATE_DISP_RAIRMODE ? ALTERNATE_DISP_LEVELMODE : ALTERNATE_DISP_RAIRMODE;
        SetAlternatelyDisp(_AlternatelyDispMode);
      }
    }
  }

  /// <summary>
  /// Mode values accepted by SetAlternatelyDisp and toggled by Update.
  /// </summary>
  public const int ALTERNATE_DISP_RAIRMODE = 1;
  public const int ALTERNATE_DISP_LEVELMODE = 2;

  /// <summary>
  /// Public switch for the rarity and level alternation; SetAlternatelyDisp sets it to true, and
  /// only setting it to false from outside stops Update from swapping.
  /// </summary>
  public bool _AlternatelyDisp;
  protected float _AlternatelyDispTime;
}
