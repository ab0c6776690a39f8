/*
 * Holds one battle object's state, rebuilt from a JSON record for retrying a battle: its object
 * data, current HP, status indications, slot type, summoned unit IDs and cumulative summon count.
 * The constructor feeds the same JsonData to a separate ObjectBase converter for each value. All
 * setters are private, so the values are fixed once construction finishes.
 */
using System.Collections.Generic;
using LitJson;
using Battle;

namespace Common
{
	public class RETRY_BATTLE_OBJECT
	{
		public class EXPORT_DATA
		{
			//! ===============================
			/*!	@brief	パーティー構成データ
			 * 
			 * 
			 */
			private	ObjectBase.DATA	_OBJECT_DATA;
			public ObjectBase.DATA OBJECT_DATA
			{
				get{ return _OBJECT_DATA; }
				private set{ _OBJECT_DATA = value; }
			}
			//! ===============================
			/*!	@brief	生命値
			 * 
			 * 現在生命値 
			 */
			private	int	_HP;
			public int HP
			{
				get{ return _HP; }
				private set{ _HP = value; }
			}

			//! ===============================
			/*!	@brief	ステータス
			 * 
			 * (状態付与)
			 */
			private	StatusInfo.INDICATION[]	_statusArray;
			public	StatusInfo.INDICATION[] statusArray
			{
				get{ return _statusArray; }
				private set{ _statusArray = value; }
			}

			//! ===============================
			/*!	@brief	マスタ枠番(消化確認用)
			 * 
			 * 
			 */
			private	int	_slotType;
			public	int slotType
			{
				get{ return _slotType; }
				private set{ _slotType = value; }
			}
			//! ===============================
			/*!	@brief	召喚中のユニットたち
			 * 
			 * 
			 */
			private List<int>	_summonUnits;
			public	List<int>	summonUnits
			{
				get{ return _summonUnits; }
				private set{ _summonUnits = value; }
			}
			//! ===============================
			/*!	@brief	累積召還数
			 * 
			 * @remark ユーザーデータの char.summon_count とは別物
			 */
			private	int	_summonTotalCount;
			public	int	summonTotalCount
			{
				get{ return _summonTotalCount; }
				private set{ _summonTotalCount = value; }
			}

			/// <summary>
			/// Each value comes from its own ObjectBase converter reading the same json. Only the
			/// summon life value depends on the order of these steps.
			/// </summary>
			public EXPORT_DATA(JsonData json)
			{
				OBJECT_DATA	= ObjectBase.ConvertJsonData( json );
				// This must come after OBJECT_DATA is assigned. It writes the separately converted
				// summon life value onto the object just created.
				OBJECT_DATA.summonLifeValue	= ObjectBase.ConvertJsonDataToSummonLifeValue(json);
				HP			= ObjectBase.ConvertJsonDataToHP(json);
				statusArray	= ObjectBase.ConvertJsonDataToStatus(json);
				slotType	= ObjectBase.ConvertJsonDataToSlotType(json);
				summonUnits	= ObjectBase.ConvertJsonDataToSummonUnits(json);
				summonTotalCount	= ObjectBase.ConvertJsonDataToSummonTotalCount(json);
			}
		}
	}
}
