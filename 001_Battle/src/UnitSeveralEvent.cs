/*
 * Drives one unit icon on the platoon formation screen. It holds the unit's generator id and unit
 * id, fills a UnitIconSetter on the same object and a separately supplied UnitStatusSetter from
 * unit data and parameter tables, and forwards taps to the compose screen's main controller.
 * Initialize must run first, because it fetches the icon setter and fixes the slot number that
 * later picks the leader or normal frame. SetStatusObj must run before SetUnit, which writes to
 * the status setter. A unit id of 0 marks an empty slot; that flag gates DispChange and switches
 * SetUnit to its greyed-out branch.
 */
using UnityEngine;

/// <summary>
/// 編隊編成画面のアイコンのイベント処理
/// </summary>
public class UnitSeveralEvent : brivovio.TBmonoBehaviour
{
    /// <summary>
    /// Status panel handed in through SetStatusObj; it stays null until then, so calling SetUnit
    /// earlier throws a NullReferenceException.
    /// </summary>
    protected UnitStatusSetter  _statusSet;
    /// <summary>
    /// Fetched from this GameObject in Initialize; every icon update in this class writes through
    /// it.
    /// </summary>
    protected UnitIconSetter    _iconSet;
    /// <summary>
    /// Slot 0 is the leader: Initialize and SetUnit use SetFrame2 for it and SetFrame1 for every
    /// other slot.
    /// </summary>
    protected int				_platoonNo;			//隊長かどうかも兼ねる

    /// <summary>
    /// True when the unit id is 0; DispChange does nothing while it is set.
    /// </summary>
    protected bool      _unitNull;	//ユニット空フラグ

    /// <summary>
    /// When false, OnClicPlatoonBtn returns without notifying the compose screen.
    /// </summary>
    public bool ClickEnable = true;

    int _unit_id;
    public int unitId{ get{ return _unit_id; } protected set{ _unit_id = value; } }

    int _unit_rid;
    public int unitRid{ get{ return _unit_rid; } protected set{ _unit_rid = value; } }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="unit_rid">ユニットジェネレータID</param>
    /// <param name="unit_id">ユニットID</param>
    /// <param name="platoon_no">部隊編成枠</param>
    public void Initialize(int unit_rid, int unit_id, int platoon_no)
    {
        //アイコンのステータス
        _unit_rid = unit_rid;
        _unit_id = unit_id;
        // An id of 0 means the slot holds no unit.
        _unitNull = _unit_id == 0;
        
        //アイコンのオブジェクトを探してきて、アイコンのセットのモノビ取ってくる
        _iconSet = GetComponent<UnitIconSetter>();

        _platoonNo = platoon_no;
        
        //初期フレーム設定
        if( platoon_no == 0 )
		{
			// The leader slot gets the leader mark and the second frame style. SetUnit later
			// repaints the frame with the unit-type colour or grey.
			_iconSet.SetLeader(true);
			_iconSet.SetFrame2(true, new Color(1f, 0f, 0.2509f));
        }
        else
		{
			_iconSet.SetFrame1(true, new Color(1f, 0f, 0.2509f));
        }

        // A unit shows as locked only when its data exists and its locked value is above 0;
        // missing data shows as unlocked, the same rule UpdateLock applies.
        if (UnitDataInfo.GetUnitData(_unit_rid) != null)
        {
            if (UnitDataInfo.GetUnitData(_unit_rid).locked > 0)
            {
                _iconSet.SetLocked(true);
            }
            else
            {
                _iconSet.SetLocked(false);
            }
        }
        else
        {
            _iconSet.SetLocked(false);
        }
    }

    /// <summary>
    /// ステータスを保持しているオブジェクトをセット
    /// このオブジェクトをプレハブ化した時、検索はスロー過ぎるので、はUnitEventUnitId()にせっとしてもらう
    /// </summary>
    /// <param name="status_set"></param>
    public void SetStatusObj(UnitStatusSetter status_set)
    {
        // Only stores the reference; SetUnit depends on it already being set.
        _statusSet = status_set;
    }

    void Update()
    {

    }

    /// <summary>
    /// 進化、強化時、アイコンの情報を
    /// レア度を出すようにする
    /// </summary>
    public void DispChange(bool rare_disp)
    {
        // An empty slot keeps whatever the icon already shows; only a real unit switches between
        // rarity and level.
        if (_unitNull == false)
        {
            if (rare_disp)
            {
                //レアリティ表示
                _iconSet.SetRarity(true, g_db.UnitParam.get_rarity(_unit_id) );
                _iconSet.PlayRarity();
            }
            else
            {
                //レベル表示
                int lv = UnitDataInfo.GetDataLevel( _unit_rid );
                // NumberNumData turns the level into the int array that the icon's number sprites
                // take. is_max becomes true once the level reaches the unit's cap, e.g. level 50
                // against a cap of 50.
                int[] tmp_num = AttractInput.AttractUserInput.Singleton.NumberNumData(lv);
                bool is_max = lv >= g_db.UnitParam.get_levelMax(_unit_id);
                _iconSet.SetLevel(true, tmp_num, is_max, true);
                _iconSet.PlayLevel();
            }
        }
    }
    
    /// <summary>
    /// ユニットをセットする
    /// </summary>
    /// <param name="unit_rid">ユニットジェネレータID</param>
    /// <param name="unit_id">ユニットID</param>
    public void SetUnit(int unit_rid, int unit_id)
    {
        // This does not change _platoonNo, so the frame style stays the one chosen for the slot in
        // Initialize.
        _unit_rid = unit_rid;
        _unit_id = unit_id;
        
        //アイコン
        _iconSet.SetCharaIcon(_unit_id);
        _iconSet.SetFade( false );
        
        // Set in both branches below and used once, for the frame: the unit type's colour for a
        // real unit, grey for an empty slot.
        Color frameColor;
        //アイテムデータが0だったらグレーアイコン
        if (_unit_id != 0)
        {
            _unitNull = false;
            //兵科アイコン
            int unitType = g_db.UnitParam.get_type(_unit_id);
            frameColor = AttractInput.AttractUserInput.Singleton.UnitTypeColor(unitType);
            _statusSet.SetArmsIcon(true, unitType);
            //レアリティ
            _iconSet.SetRarity(false, g_db.UnitParam.get_rarity(_unit_id) );

            //レベル
            int lv = UnitDataInfo.GetDataLevel(_unit_rid);
            int[] tmp_num = AttractInput.AttractUserInput.Singleton.NumberNumData(lv);
            bool is_max = lv >= g_db.UnitParam.get_levelMax(_unit_id);
            _iconSet.SetLevel(true, tmp_num, is_max, true);
            //装備
            _statusSet.SetEquip(true);
            //武器
            int weapon_name_130 = g_db.UnitParam.get_weapons(_unit_id, 0);
            // Only the unit's first weapon (index 0) names the label.
            string weapon_name = g_db.WeaponParam.get_weaponName(weapon_name_130);
            _statusSet.SetWeaponName(true, weapon_name);
        }
        else
        {
            // The empty branch still calls each part, but passes false so that part is hidden.
            _unitNull = true;//ユニット空
            //兵種
            frameColor = new Color(0.31372f, 0.31372f, 0.31372f);	//グレー

            _statusSet.SetArmsIcon(false, 0);
            //レアリティ
            _iconSet.SetRarity(false, 0);
            //レベル
            int[] empty_num ={};
            _iconSet.SetLevel(false, empty_num, false, true);
            //装備
            _statusSet.SetEquip(false);
            //武器
            int weapon_name_130 = g_db.UnitParam.get_weapons(_unit_id, 0);
            // The name is still looked up with id 0 and written to the label, but the label stays
            // hidden.
            string weapon_name = g_db.WeaponParam.get_weaponName(weapon_name_130);
            _statusSet.SetWeaponName(false, weapon_name);
        }

        //フレーム
        if (_platoonNo == 0)
        {
            _iconSet.SetFrame2(true, frameColor);
        }
        else
        {
            _iconSet.SetFrame1(true, frameColor);
        }

        //ロックアイコン
        UpdateLock();


        // The HP and ATK figures below are shown even for empty slots. They use the level stored
        // for the generator id and the growth calculations for that level; the bonus figures come
        // straight from the unit data.
        int plus_atk = UnitDataInfo.GetATKBonus(_unit_rid);
        int plus_hp = UnitDataInfo.GetHPBonus(_unit_rid);

        int lv_tmp = UnitDataInfo.GetDataLevel(_unit_rid);
        int hp_tmp = UnitDataCalculation.CalcHpGrowthParam(_unit_id, lv_tmp);
        int[] num_3 = AttractInput.AttractUserInput.Singleton.NumberNumData(hp_tmp);
        _statusSet.SetHP(true, num_3);

        num_3 = AttractInput.AttractUserInput.Singleton.NumberNumData(plus_hp);
        _statusSet.SetHPBonus(true, num_3);


        int atk_tmp = UnitDataCalculation.CalcViewAtkValueGrowthParam(_unit_id, lv_tmp);
        num_3 = AttractInput.AttractUserInput.Singleton.NumberNumData(atk_tmp);
        _statusSet.SetAtk(true, num_3);

        num_3 = AttractInput.AttractUserInput.Singleton.NumberNumData(plus_atk);
        _statusSet.SetAtkBonus(true, num_3);

        // Always hides the status panel's max-level marker, whatever the unit's level is.
        _statusSet.SetLevel(false);
    }

    /// <summary>
    /// ロックアイコンを更新する
    /// </summary>
    public void UpdateLock()
    {
        // Reads the stored lock value on each call, so calling it again picks up any change to
        // that value.
        if (UnitDataInfo.GetUnitData(_unit_rid) != null)
        {
            if (UnitDataInfo.GetUnitData(_unit_rid).locked > 0)
            {
                _iconSet.SetLocked(true);
            }
            else
            {
                _iconSet.SetLocked(false);
            }
        }
        else
        {
            _iconSet.SetLocked(false);
        }
    }


    /// <summary>
    /// ボタン処理、隊員選択もこれに当たります
    /// </summary>
    public void OnClicPlatoonBtn()
    {
        // For an empty slot, the ids passed on are the ones last set, with a unit id of 0.
        if( ClickEnable == false )
            return;

        // どのオブジェクトから呼ばれたかを知らせる(ユーザーデータに反映させるユニット)
        composeScene.ComposeMain.Instance.CalledPlatoonMember(gameObject, unitRid, unitId, _platoonNo);
    }

    /// <summary>
    /// Turns the icon's selected marker on; ClearSelect turns it off. Neither method keeps
    /// selection state here.
    /// </summary>
    public void SetSelect()
    {
        _iconSet.SetSelect(true);
    }

    public void ClearSelect()
    {
        _iconSet.SetSelect(false);
    }
}
