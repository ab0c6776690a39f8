/*
 * Describes one registered battle unit: slot placement, registration ids, an active flag, a
 * reserve-bomb flag and a snapshot of starting stats in the nested INITIAL struct, plus an
 * optional live ObjectBase target. Values come from base unit data, from another UNIT_DATA or from
 * JSON, and ExportJsonData writes the JSON form back. Many getters prefer the target's live values
 * and fall back to the snapshot or to 0 when no target is set. Convert turns an active unit into
 * an ObjectBase.DATA record on the user team, taking stats from the snapshot.
 */
using UnityEngine;
using LitJson;

namespace Battle
{
	[System.Serializable]
	public class UNIT_DATA
	{
		/// <summary>
		/// Sentinel for an empty slot. Null data gives character id 0, so the constructor sets
		/// register to -1, marks the reserve bomb used and leaves the unit inactive.
		/// </summary>
		public static readonly UNIT_DATA NONE = new UNIT_DATA(
			null,
			-1,     // a_nIndex
			-1,     // a_nRegisterId
			-1,     // a_nDisplayIndex,
			-1,     // a_nTitleType,
			BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM.NULL	// a_eUnitRegistId
		);

		/// <summary>
		/// Starting-stat snapshot whose values are read-only from outside; m_bInitialized says
		/// whether it came from real data. A null source leaves every stat at 0 and the flag false.
		/// </summary>
		[System.Serializable]
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size=1)]
		private struct INITIAL
		{
			private struct JSON_KEY
			{
				public const string UNIT_ID        = "UnitId";
				public const string LEVEL          = "Level";
				public const string SKILL_LEVEL    = "SkillLevel";
				public const string HP_BONUS       = "HPBonus";
				public const string ATTACK_BONUS   = "AttackBonus";
				public const string ATTACK_RATIO   = "AttackRatio";
				public const string DEFFENCE_RATIO = "DeffenceRatio";
				public const string CRITICAL_RATIO = "CriticalRatio";
			}

			//==============================
			//
			//==============================
			public INITIAL( INITIAL a_cOther ) : this()
			{
				characterId	  = a_cOther.characterId;
				level		  = a_cOther.level;
				skillLevel	  = a_cOther.skillLevel;
				hpBonus		  = a_cOther.hpBonus;
				atkBonus	  = a_cOther.atkBonus;
				atkRatio	  = a_cOther.atkRatio;
				defRatio	  = a_cOther.defRatio;
				critRatio	  = a_cOther.critRatio;
				// The copy is marked initialized whatever the source's flag was.
				m_bInitialized= true;
			}
			//==============================
			//
			//==============================
			public INITIAL( BattleDataInfo.BattleUnitClassBaseData a_cData ) : this() {
				// Null base data yields the invalid state: skillLevel is set explicitly, and the
				// other stats keep the zero from this().
				if( a_cData == null ){
					skillLevel      = 0;
					m_bInitialized	= false;
					return;
				}

				characterId		= a_cData.UnitId;
				level			= a_cData.Level;
				skillLevel		= a_cData.SkillLevel;
				hpBonus			= a_cData.HpBonus;
				atkBonus		= a_cData.AtkBonus;
				atkRatio		= a_cData.AtkRatio;
				defRatio		= a_cData.DefRatio;
				critRatio		= a_cData.CriticalRatio;
				m_bInitialized	= true;
			}

			//==============================
			//
			//==============================
			public INITIAL( JsonData a_cJsonData ) : this() {
				// Same invalid state as a null base-data source.
				if( a_cJsonData == null ){
					skillLevel      = 0;
					m_bInitialized	= false;
					return;
				}

				// Each stat is read by the same key that ExportJsonData writes, so an exported
				// snapshot reads back with equal values and the flag set to true.
				characterId		= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.UNIT_ID );
				level			= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.LEVEL );
				skillLevel		= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.SKILL_LEVEL );
				hpBonus			= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.HP_BONUS );
				atkBonus		= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.ATTACK_BONUS );
				atkRatio		= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.ATTACK_RATIO );
				defRatio		= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.DEFFENCE_RATIO );
				critRatio		= Common.JsonParser.GetIntFromJsonData(     a_cJsonData, JSON_KEY.CRITICAL_RATIO );
				m_bInitialized	= true;
			}

			//==============================
			//
			//==============================
			public int characterId  { get; private set; }	///< キャラクタID
			public int level        { get; private set; }	///< レベル
			public int skillLevel   { get; private set; }	///< スキルレベル
			public int hpBonus      { get; private set; }	///< HP増減値
			public int atkBonus     { get; private set; }	///< 剣増減値
			public int atkRatio     { get; private set; }	///< 剣の増加比率
			public int defRatio     { get; private set; }	///< 盾の増加比率
			public int critRatio    { get; private set; }	///< クリティカルの増加比率
			public bool m_bInitialized { get; private set; }

			//==============================
			//
			//==============================
			public JsonData ExportJsonData()
			{
				// m_bInitialized is not written; the JSON constructor infers it from the object
				// being non-null.
				JsonData JsonRoot = new JsonData();

				JsonRoot[ JSON_KEY.UNIT_ID ]       = characterId;
				JsonRoot[ JSON_KEY.LEVEL ]         = level;
				JsonRoot[ JSON_KEY.SKILL_LEVEL ]   = skillLevel;
				JsonRoot[ JSON_KEY.HP_BONUS ]      = hpBonus;
				JsonRoot[ JSON_KEY.ATTACK_BONUS ]  = atkBonus;
				JsonRoot[ JSON_KEY.ATTACK_RATIO ]  = atkRatio;
				JsonRoot[ JSON_KEY.DEFFENCE_RATIO]= defRatio;
				JsonRoot[ JSON_KEY.CRITICAL_RATIO]= critRatio;

				return( JsonRoot );
			}
			//--------------------------------------------------------------
			/// @brief      無効な状態のデータを作る
			/// @param      none
			/// @return     無効データ
			//--------------------------------------------------------------
			public INITIAL m_sNull {
				// Builds a fresh invalid snapshot on each read, independent of the instance it is
				// read through.
				get{
					INITIAL result = new INITIAL();
					result.skillLevel       = 0;
					result.m_bInitialized	= false;
					return( result );
				}
			}
		}

		private struct JSON_KEY
		{
			public const string INDEX            = "Index";
			public const string REGISTER_ID      = "RegisterId";
			public const string TITLE_TYPE       = "TitleType";
			public const string UNIT_REGISTER_ID = "UnitRegistId";
			public const string ACTIVE_FLAG      = "Active";
			/// <summary>
			/// Export and import share these key strings, so changing one stops JSON written with
			/// the old string from being read back.
			/// </summary>
			public const string INITIAL          = "Initail";
		}

		//==============================
		// 変数
		//==============================
		[SerializeField]
		private INITIAL initial;		//初期状態のレベルとか経験値とかの数値

		/// <summary>
		/// Live battle object; when it is set, several getters below read from it instead of the
		/// snapshot.
		/// </summary>
		public ObjectBase target;

		private int index;
		/// <summary>
		/// Holds the a_nIndex given at construction; Convert passes it into the data record.
		/// </summary>
		public int unitIndex { get{ return( index ); } private set{ index = value; } }
		//--------------------------------------------------------------
		/// @brief      前衛or後衛
		//--------------------------------------------------------------
		private int registerId;
		/// <summary>
		/// Unlike the other placement fields, register is publicly settable. The value -1 means
		/// unassigned, which m_bAssigned reads.
		/// </summary>
		public int register { get {return registerId;} set { registerId = value; }}
		//--------------------------------------------------------------
		/// @brief      表示位置
		//--------------------------------------------------------------
		private int displayPosition;
		/// <summary>
		/// Set from the constructor argument; copies keep it and the JSON constructor resets it to
		/// 0.
		/// </summary>
		public int displayIndex { get{ return( displayPosition ); } private set{ displayPosition = value; } }

		private int titleType;
		public int title { get{ return( titleType ); } private set{ titleType = value; } }

		private BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM unitRegistId;
		public BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM unitRegisterId { get{ return( unitRegistId ); } private set{ unitRegistId = value; } }
		//--------------------------------------------------------------
		/// @brief      出場したか否か
		//--------------------------------------------------------------
		[SerializeField]
		private bool m_bActive;
		public bool m_bIsActive { get { return m_bActive; } }
		//--------------------------------------------------------------
		/// @brief      控え爆弾使用済みフラグ
		//--------------------------------------------------------------
		private bool m_bUsedReservaBomb;

		//==============================
		//
		//==============================
		public UNIT_DATA( BattleDataInfo.BattleUnitClassBaseData a_cData,
						  int a_nIndex, int a_nRegisterId, int a_nDisplayIndex, int a_nTitleType,
						  BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM a_eUnitRegistId ) {
			initial		= new INITIAL( a_cData );
			this.index			= a_nIndex;

			// An empty slot (character id 0, which includes null data) gets register -1.
			this.registerId		= ( initial.characterId != 0 ) ? a_nRegisterId : -1;

			titleType			= a_nTitleType;
			displayIndex		= a_nDisplayIndex;
			unitRegistId		= a_eUnitRegistId;

			// Empty slots start with the reserve bomb already marked used.
			m_bUsedReservaBomb	= ( initial.characterId == 0 );

			target				= null;

			// Active needs both non-null data and a nonzero unit id; Convert returns DATA.NONE for
			// inactive units.
			m_bActive			= ( a_cData != null && a_cData.UnitId != 0 );
		}

		//==============================
		//
		//==============================
		public UNIT_DATA( UNIT_DATA a_cOther )
		{
			this.index			= a_cOther.index;
			registerId			= a_cOther.registerId;
			titleType			= a_cOther.titleType;
			displayIndex		= a_cOther.displayIndex;
			unitRegistId		= a_cOther.unitRegistId;
			m_bUsedReservaBomb	= a_cOther.m_bUsedReservaBomb;
			// Goes through INITIAL's copy constructor, which marks the snapshot initialized even
			// if the source's was not.
			initial				= new INITIAL( a_cOther.initial );
			target				= a_cOther.target;
			m_bActive			= a_cOther.m_bActive;
		}

		//==============================
		//
		//==============================
		//ターゲット指定用のコンストラクタ
		public UNIT_DATA( UNIT_DATA a_cOther, ObjectBase a_cTarget )
		{
			this.index			= a_cOther.index;
			registerId			= a_cOther.registerId;
			titleType			= a_cOther.titleType;
			displayIndex		= a_cOther.displayIndex;
			unitRegistId		= a_cOther.unitRegistId;
			m_bUsedReservaBomb	= a_cOther.m_bUsedReservaBomb;
			// Plain struct assignment keeps the source's m_bInitialized unchanged, unlike the copy
			// constructor above; the new target replaces the source's.
			initial				= a_cOther.initial;
			target				= a_cTarget;
			m_bActive			= a_cOther.m_bActive;
		}

		//==============================
		//
		//==============================
		//jsonから初期化
		public UNIT_DATA( JsonData a_cData )
		{
			// A missing initial object gives an invalid snapshot with character id 0.
			initial				= new INITIAL( Common.JsonParser.GetJsonData( a_cData, JSON_KEY.INITIAL ) );
			this.index			= Common.JsonParser.GetIntFromJsonData(          a_cData, JSON_KEY.INDEX );
			this.registerId		= Common.JsonParser.GetIntFromJsonData(          a_cData, JSON_KEY.REGISTER_ID );
			// Display index is not part of the JSON form, so it resets to 0; target also starts
			// null and must be set again.
			displayIndex		= 0;
			titleType			= Common.JsonParser.GetIntFromJsonData(          a_cData, JSON_KEY.TITLE_TYPE );
			unitRegistId		= (BattleDataInfo.BATTLE_UNIT_REGIST_ID_ENUM)Common.JsonParser.GetIntFromJsonData( a_cData, JSON_KEY.UNIT_REGISTER_ID );
			m_bActive			= Common.JsonParser.GetBooleanFromJsonData(      a_cData, JSON_KEY.ACTIVE_FLAG );
			// The reserve-bomb flag is not exported; it is rebuilt as used only for empty slots,
			// so a used bomb on a real unit reads back as unused.
			m_bUsedReservaBomb	= ( initial.characterId == 0 );
			target				= null;
		}

		//==============================
		//
		//==============================
		public JsonData ExportJsonData()
		{
			JsonData JsonRoot = new JsonData();

			JsonRoot[ JSON_KEY.INDEX ]             = index;
			JsonRoot[ JSON_KEY.REGISTER_ID ]       = registerId;
			JsonRoot[ JSON_KEY.TITLE_TYPE ]        = titleType;
			JsonRoot[ JSON_KEY.UNIT_REGISTER_ID ]  = (int)unitRegistId;
			JsonRoot[ JSON_KEY.ACTIVE_FLAG ]       = m_bActive;
			JsonRoot[ JSON_KEY.INITIAL ]           = initial.ExportJsonData();

			return( JsonRoot );
		}

		//==============================
		//
		//==============================
		public int skillLevel   { get{ return( target != null ) ? target.battleData.skillLevel : initial.skillLevel; } }
		/// <summary>
		/// skillLevel and unitId fall back to the snapshot, but characterId falls back to 0 when no
		/// target is set.
		/// </summary>
		public int characterId  { get{ return( target != null ) ? target.m_nPrmCharacterId : 0; } }
		public bool m_bAssigned { get{ return( registerId != -1 ); } }
		/// <summary>
		/// Checks only the target, not m_bIsActive or the register.
		/// </summary>
		public bool IsValid     { get{ return( target != null ); } }

		public bool m_bReservaBomb
		{
			get{ return( m_bUsedReservaBomb ); }
			// Writable from outside; the setter does no checks.
			set{ m_bUsedReservaBomb = value; }
		}

		//==============================
		//
		//==============================
		public ObjectBase.DATA Convert( int a_nIndex, int a_nTargetIndex = 0 )
		{
			return( Convert( this, a_nIndex, a_nTargetIndex ) );
		}

		//==============================
		//
		//==============================
		public static ObjectBase.DATA Convert( UNIT_DATA a_cData, int a_nIndex, int a_nTargetIndex = 0 )
		{
			int nIndex      = a_nIndex;
			// The slot id is a_nTargetIndex when that is nonzero, otherwise 4 minus register.
			// Register 0 gives 4, register 3 gives 1, and an unassigned -1 gives 5.
			int nSlotId     = ( a_nTargetIndex != 0 ) ? a_nTargetIndex : 4 - a_cData.register;

			// Inactive units return the shared empty record instead of a built one.
			if( a_cData.m_bIsActive == false ){
				return ObjectBase.DATA.NONE;
			}

			int nSkill  = g_db.UnitParam.get_Skill( a_cData.unitId );

			// Stats come from the snapshot, not the target, so live changes on the target do not
			// carry into this record.
			return new ObjectBase.DATA(
				nIndex,
				nSlotId,
				MissionDatabase.missionType,
				a_cData.initial.characterId,
				Infomation.TeamID.USER,	//出撃ユニットは強制的にUSER
				a_cData.displayIndex,
				a_cData.index,
				a_cData.initial.level,
				31,
				-1,
				0,
				a_cData.initial.hpBonus,
				a_cData.initial.atkBonus,
				a_cData.initial.atkRatio,
				a_cData.initial.defRatio,
				a_cData.initial.critRatio,
				a_cData.initial.skillLevel,
				0,
				0,
				0,
				0
			);
		}

		//==============================
		// Utility
		//==============================
		public int unitId       { get{ return( target != null ) ? target.m_nPrmUnitId       : initial.characterId; } }
		/// <summary>
		/// Without a target, the extra level and active-skill level both read 0.
		/// </summary>
		public int m_nExLv        { get{ return( target != null ) ? target.m_nPrmExLv         : 0; } }
		public int m_nASkillLv    { get{ return( target != null ) ? target.battleData.aSkillLevel : 0;}}

		/// <summary>
		/// False with no target, so untargeted units never count as alive.
		/// </summary>
		public bool m_bAlive    { get{ return( target != null && target.isAlive ); } }
	}
}
