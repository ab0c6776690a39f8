/*
 * Fills a unit's status panel from values that callers such as UnitSeveralEvent hand in.
 * Initialize finds the named child objects once, and each setter then toggles sprites or the label
 * on them. Numbers arrive as int arrays with one entry per sprite slot. ATK and HP fill five fixed
 * slots starting from the array's first entry. The bonus figures walk their array from its last
 * entry and also restart the tween animations on each slot. Initialize must run before any setter,
 * because every setter uses the transforms it stores.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニットステータスUIのセットを行う
/// </summary>
public class UnitStatusSetter : brivovio.TBmonoBehaviour
{
	/// <summary> 装備状態を示す画像オブジェクト</summary>
	protected Transform _equip;
	/// <summary>レベルの画像</summary>
	protected Transform _level;
	/// <summary> 兵科アイコンの画像オブジェクト </summary>
	protected Transform _iconArms;
	/// <summary> 武器名ラベルのオブジェクト </summary>
	protected Transform _weaponLabel;
	/// <summary> 攻撃力の画像 </summary>
	protected Transform _atk;
	/// <summary> HPの画像 </summary>
	protected Transform _hp;
	/// <summary> 強化ボーナス攻撃力の画像</summary>
	protected Transform _atkBonus;
	/// <summary> 強化ボーナスHPの画像</summary>
	protected Transform _hpBonus;

	/// <summary> 攻撃力の画像の名前 </summary>
	protected string[] _ATKIndexName = new string[]
	{"Num_UnitInfo_ATK_00001",
		"Num_UnitInfo_ATK_00010",
		"Num_UnitInfo_ATK_00100",
		"Num_UnitInfo_ATK_01000",
		"Num_UnitInfo_ATK_10000"
	};

	/// <summary> HPの画像の名前 </summary>
	protected string[] _HPIndexName = new string[]
	{"Num_UnitInfo_HP_00001",
		"Num_UnitInfo_HP_00010",
		"Num_UnitInfo_HP_00100",
		"Num_UnitInfo_HP_01000",
		"Num_UnitInfo_HP_10000"
	};

	/// <summary> 強化ボーナスHPの画像の名前</summary>
	protected string[] _hpBonusIndex = new string[]
	{"Num_UnitInfo_Plus_10000",
		"Num_UnitInfo_Plus_01000",
		"Num_UnitInfo_Plus_00100",
		"Num_UnitInfo_Plus_00010",
		"Num_UnitInfo_Plus_00001"
	};

	/// <summary> 強化ボーナス攻撃力の画像の名前</summary>
	protected string[] _atkBonusIndex = new string[]
	{"Num_UnitInfo_Plus_10000",
		"Num_UnitInfo_Plus_01000",
		"Num_UnitInfo_Plus_00100",
		"Num_UnitInfo_Plus_00010",
		"Num_UnitInfo_Plus_00001"
	};

	/// <summary>
	/// Tween group numbers passed as bonus_type to the bonus setters. SetupBonusAnimation plays
	/// only the tweens whose tweenGroup equals the chosen value; DEFAULT is used when the caller
	/// gives none.
	/// </summary>
	public static class BonusStatus
	{
		public const int DEFAULT = 2;
		public const int LIMIT = 3;
		public const int BUILDUP = 0;
		public const int BUILDUP_LIMIT = 1;
	}

	/// <summary>
	/// Finds each part by its exact name with transform.Find, which searches only direct children
	/// for a plain name. A renamed child leaves its field null, and the setter that uses it throws.
	/// </summary>
	public virtual void Initialize( )
	{
		// オブジェクトを探して入れる
		_equip = transform.Find( "Font_UC_StatusFrame_001_Equip" );
		_level = transform.Find( "Font_UC_StatusFrame_001_Level" );
		_iconArms = transform.Find( "Icon_UC_StatusFrame_Arms_Set_01" );
		_weaponLabel = transform.Find( "Label_WeaponName_001" );
		_atk = transform.Find( "Num_UnitInfo_ATK_Set_01" );
		_hp = transform.Find( "Num_UnitInfo_HP_Set_01" );
		_atkBonus = transform.Find( "Num_UnitInfo_Plus_ATK" );
		_hpBonus = transform.Find( "Num_UnitInfo_Plus_HP" );

		// ローディング後に登録
		if( _weaponLabel.GetComponent<UILabel>().bitmapFont == null )
			_weaponLabel.GetComponent<UILabel>().bitmapFont = AttractInput.AttractUserInput.Singleton.RetRodinFont();
	}


	/// <summary>
	/// 装備状態表示をセット
	/// </summary>
	public virtual void SetEquip( bool isDisplay )
	{
		// Only switches the sprite on or off; the sprite image is whatever the prefab holds.
		_equip.GetComponent<UISprite>().enabled = isDisplay;
	}

	/// <summary>
	/// 最大レベルの表示を設定する
	/// </summary>
	/// <param name="isMax"></param>
	public virtual void SetLevel( bool isMax )
	{
		_level.GetComponent<UISprite>().enabled = isMax;
	}

	/// <summary>
	/// 兵科名の書いてあるアイコンをセット
	/// </summary>
	/// <param name="isDisplay">表示可能かどうか</param>
	/// <param name="unitType">兵科</param>
	public virtual void SetArmsIcon( bool isDisplay, int unitType )
	{
		// A type outside the five checked values forces the icon hidden and leaves its sprite name
		// empty, even if the caller asked to show it. UnitSeveralEvent passes type 0 with false
		// for empty slots.
		string iconString				= string.Empty;

        if (unitType == (int)global::UnitType.INFANTRY)
        {
            iconString = "Icon_UC_StatusFrame_Arms_001";
        }
        else if (unitType == (int)global::UnitType.TANK)
        {
            iconString = "Icon_UC_StatusFrame_Arms_002";
        }
        else if (unitType == (int)global::UnitType.ARMOD_VEHICLE)
        {
            iconString = "Icon_UC_StatusFrame_Arms_004";
        }
        else if (unitType == (int)global::UnitType.ARTLLERY)
        {
            iconString = "Icon_UC_StatusFrame_Arms_003";
        }
        else if (unitType == (int)global::UnitType.ANTI_AIRCRAFT_ARTLLERY)
        {
            iconString = "Icon_UC_StatusFrame_Arms_005";
        }
		else
        {
			isDisplay = false;
        }

        // The sprite sits on the first child of the arms icon set, not on the set itself.
        _iconArms.GetChild(0).GetComponent<UISprite>().enabled		= isDisplay;
		_iconArms.GetChild(0).GetComponent<UISprite>().spriteName	= iconString;
	}

	/// <summary>
	/// 武器の名前をセット
	/// </summary>
	/// <param name="isDisplay">表示可能かどうか</param>
	/// <param name="weapon_name">武器の名前</param>
	public virtual void SetWeaponName( bool isDisplay, string weapon_name )
	{
		// The text is written even when the label is hidden, so it keeps the last name passed.
		_weaponLabel.GetComponent<UILabel>().enabled = isDisplay;
		_weaponLabel.GetComponent<UILabel>().text = weapon_name;
	}

	/// <summary>
	///  攻撃力セット
	/// </summary>
	/// <param name="isDisplay">表示可能かどうか</param>
	/// <param name="ATK"></param>
	public virtual void SetAtk( bool isDisplay, int[] ATK )
	{
		// Slot i takes ATK[i], so entry 0 goes to the sprite named ..._00001 and entry 4 to
		// ..._10000. Slots past the array's end are hidden, and entries past the fifth are
		// ignored.
		if( isDisplay == true )
		{
			for( int i = 0; i < _ATKIndexName.Length; i ++ )
			{
				Transform tmpTrans = _atk.Find( _ATKIndexName[i] );
				
				if( i < ATK.Length )
				{
					// The value is formatted to two places, so 7 gives Num_UnitInfo_ATK_001_07.
					tmpTrans.GetComponent<UISprite>().spriteName = string.Format( "Num_UnitInfo_ATK_001_{0:00}", ATK[i] );
					tmpTrans.GetComponent<UISprite>().enabled = true;
				}
				else
				{
					tmpTrans.GetComponent<UISprite>().enabled = false;
				}
			}
		}
		else
		{
			// Hiding changes only the enabled flags; the sprite names stay as they were.
			for( int i = 0; i < _ATKIndexName.Length; i ++ )
			{
				Transform tmpTrans = _atk.Find( _ATKIndexName[i] );
				
				tmpTrans.GetComponent<UISprite>().enabled = false;
			}
		}
	}

	/// <summary>
	///  HPセット
	/// </summary>
	/// <param name="isDisplay">表示可能かどうか</param>
	/// <param name="HP"></param>
	public virtual void SetHP( bool isDisplay, int[] HP )
	{
		// Same slot rule as SetAtk: HP[0] goes to ..._00001, and with a four-entry array the
		// ..._10000 slot is hidden.
		if( isDisplay == true )
		{
			for( int i = 0; i < _HPIndexName.Length; i ++ )
			{
				Transform tmpTrans = _hp.Find( _HPIndexName[i] );

				if( i < HP.Length )
				{
					// Same two-digit suffix as SetAtk, with the HP sprite prefix.
					tmpTrans.GetComponent<UISprite>().spriteName = string.Format( "Num_UnitInfo_HP_001_{0:00}", HP[i] );
					tmpTrans.GetComponent<UISprite>().enabled = true;
				}
				else
				{
					tmpTrans.GetComponent<UISprite>().enabled = false;
				}
			}
		}
		else
		{
			for( int i = 0; i < _HPIndexName.Length; i ++ )
			{
				Transform tmpTrans = _hp.Find( _HPIndexName[i] );
				
				tmpTrans.GetComponent<UISprite>().enabled = false;
			}
		}
	}



	/// <summary>
	///  攻撃の強化ボーナスセット
	/// </summary>
	/// <param name="isAtkDisplay">表示可能かどうか</param>
	/// <param name="atkBonus"></param>
	public virtual void SetAtkBonus( bool isAtkDisplay, int[] atkBonus, int bonus_type = BonusStatus.DEFAULT )
	{
		// When false, every slot and the plus sign are hidden and the tweens are left untouched.
		if( isAtkDisplay == true )
		{
			// arrayMax walks the array from its last entry while i walks _atkBonusIndex from
			// ..._10000 downward. For example, a two-entry array puts entry 1 on ..._10000 and
			// entry 0 on ..._01000, and hides the other three slots.
			int arrayMax = atkBonus.Length - 1;
			// 表示用
			for( int i = 0; i < _atkBonusIndex.Length; i ++ )
			{
				Transform tmpTrans = _atkBonus.Find( _atkBonusIndex[i] );

				if( arrayMax >= 0 )
				{
					UISprite tmpSprite = tmpTrans.GetComponent<UISprite>();
					// A slot without a UISprite is skipped, but it still uses up one entry of the
					// array.
					if( tmpSprite != null )
					{
						tmpSprite.enabled = true;
						// UVアニメーションではなくTextureを入れ替えるように変更
						string spName = UIToolCommon.NumberExhchangeTexture( tmpSprite.spriteName, atkBonus[arrayMax] );
						tmpSprite.spriteName = spName;
					}
					arrayMax --;
				}
				else
				{
					tmpTrans.GetComponent<UISprite>().enabled = false;
				}
				// Called for every slot, shown or hidden, so each slot's tweens are reset and the
				// chosen group restarted.
				SetupBonusAnimation( tmpTrans.gameObject, bonus_type );
			}

			Transform font_trans = _atkBonus.Find( "Font_UnitInfo_PlusNum_001" );
			// The plus-sign sprite shows only when the array has at least one entry.
			if( atkBonus.Length == 0 )
			{
				font_trans.GetComponent<UISprite>().enabled = false;
			}
			else
			{
				font_trans.GetComponent<UISprite>().enabled = true;
			}
			SetupBonusAnimation( font_trans.gameObject, bonus_type );
		}
		else
		{
			// 表示用
			for( int i = 0; i < _atkBonusIndex.Length; i ++ )
			{
				Transform tmpTrans = _atkBonus.Find( _atkBonusIndex[i] );

				tmpTrans.GetComponent<UISprite>().enabled = false;
			}

			Transform font_trans = _atkBonus.Find( "Font_UnitInfo_PlusNum_001" );
			font_trans.GetComponent<UISprite>().enabled = false;
		}
	}


	/// <summary>
	///  HPの強化ボーナスセット
	/// </summary>
	/// <param name="isHPDisplay">表示可能かどうか</param>
	/// <param name="HPBonus"></param>
	public virtual void SetHPBonus( bool isHPDisplay, int[] HPBonus, int bonus_type = BonusStatus.DEFAULT )
	{
		if( isHPDisplay == true )
		{
			// Same backward walk as SetAtkBonus, over the HP bonus slots: the last entry lands on
			// ..._10000.
			int arrayMax = HPBonus.Length - 1;
			// 表示用
			for( int i = 0; i < _hpBonusIndex.Length; i ++ )
			{
				Transform tmpTrans = _hpBonus.Find( _hpBonusIndex[i] );

				if( arrayMax >= 0 )
				{
					UISprite tmpSprite = tmpTrans.GetComponent<UISprite>();
					if( tmpSprite != null )
					{
						tmpSprite.enabled = true;
						// UVアニメーションではなくTextureを入れ替えるように変更
						string spName = UIToolCommon.NumberExhchangeTexture( tmpSprite.spriteName, HPBonus[arrayMax] );
						tmpSprite.spriteName = spName;
					}
					arrayMax --;
				}
				else
				{
					tmpTrans.GetComponent<UISprite>().enabled = false;
				}
				// As in SetAtkBonus, every slot's tweens restart whether the slot is shown or
				// hidden.
				SetupBonusAnimation( tmpTrans.gameObject, bonus_type );
			}

			Transform font_trans = _hpBonus.Find( "Font_UnitInfo_PlusNum_001" );
			if( HPBonus.Length == 0 )
			{
				font_trans.GetComponent<UISprite>().enabled = false;
			}
			else
			{
				font_trans.GetComponent<UISprite>().enabled = true;
			}
			SetupBonusAnimation( font_trans.gameObject, bonus_type );
		}
		else
		{
			// 表示用
			for( int i = 0; i < _hpBonusIndex.Length; i ++ )
			{
				Transform tmpTrans = _hpBonus.Find( _hpBonusIndex[i] );
				
				tmpTrans.GetComponent<UISprite>().enabled = false;
			}

			// Hiding leaves the tweens in whatever state they were already in.
			Transform font_trans = _hpBonus.Find( "Font_UnitInfo_PlusNum_001" );
			font_trans.GetComponent<UISprite>().enabled = false;
		}
	}

	// 初期化
	private void SetupBonusAnimation( GameObject work, int tweenGroup )
	{
		// GetComponents returns an empty array when the object has no tweens, and the loops below
		// then do nothing.
		UITweener[] comp = work.GetComponents<UITweener>();
		if( comp == null ) return;

		List<UITweener> tweenList = new List<UITweener>();
		for( int i = 0; i < comp.Length; i ++ )
		{
			// Every tween on the object is rewound and stopped first, so tweens of other groups
			// stay at their start state.
			comp[i].ResetToBeginning();
			comp[i].enabled = false;
			if( comp[i].tweenGroup == tweenGroup )
			{
				tweenList.Add( comp[i] );
			}
		}
		
		// The matching tweens are enabled and played only after all tweens are reset, so the
		// chosen group always starts from the beginning.
		for( int i = 0; i < tweenList.Count; i ++ )
		{
			tweenList[i].enabled = true;
			tweenList[i].PlayForward();
		}
	}
}
