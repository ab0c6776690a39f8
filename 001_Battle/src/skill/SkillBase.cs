/*
 * Holds the per-unit skill state for a grid battle. Initialize reads the unit's skill row from
 * g_db and picks a range type and input mode from the skill's target category. For the area and
 * free-grid categories it also fills a 15 by 9 attack-range map centred on the unit. The range
 * queries all go through AtkRangeOffsetValue, which turns a grid offset from an origin cell into a
 * map lookup; they return target cells, hit objects or OBJDATA entries, and
 * GetSKILL_RUN_DATA_STRUST packs the hits into the record handed to SkillRunSceneManager.
 * Alongside these, a countdown, an active flag with its effect handle and a four-state cut-in
 * machine track when the skill can fire and how its presentation advances, and Initialize must run
 * first because the queries read the _unitBase, _rangeType and map it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GridInput;
using UnitAttack;
using UIMgr;
using skill;
using Battle;
using UnitAnimation;
using CutInScene;
using TailAnimation;
using RangeMap;
using Master;
using TBlib;
using MasterCache;
namespace skill{
	[Serializable]
	public class SkillBase
	{
		//敵ユニットがスキルに持っていて欲しいと思う固有情報
		//技の情報を付け加えたい場合はこちらのクラスにデータを記録してください
		private const int normalRangeCol	= 15;
		/// <summary>
		/// The range map is normalRangeCol by normalRangeRow cells, and offBaseCol and offBaseRow
		/// give its centre cell (7,4), which stands for the origin of a query. Column offsets from
		/// -7 to +7 and row offsets from -4 to +4 fall inside the map.
		/// </summary>
		private const int normalRangeRow	= 9;
		private const int offBaseRow 		= 4;
		private const int offBaseCol		= 7;
		/// <summary>
		/// enemyAreaType and validAreaType are what AtkRangeOffsetValue returns for map cells
		/// holding -1 and a positive value. healAtkType is the _atkType that makes the normal range
		/// type search no opponents at all.
		/// </summary>
		private const int enemyAreaType		= 2;
		private const int validAreaType		= 1;
		private const int healAtkType		= 7;

		/// <summary>
		/// Set by Initialize from the skill's target category, and every range query switches on
		/// it. ALLY_ONLY_TYPE is not assigned by Initialize and falls to the default branches of
		/// the queries.
		/// </summary>
		public enum RANGE_TYPE
		{
			NORMAL_RANGE_TYPE = 0,	//スキル範囲:攻撃範囲(技の攻撃範囲の項目の数値で入力)
			ONESELF_TYPE,			//自分のみの表記に場合
			ALLY_ONLY_TYPE,			//自分以外の味方(MAに表記されているもの）
			ONESELF_AND_ALLY_TYPE,	//自分と味方(MAに表記されているもの）
			IN_RANGE,				//攻撃可能の範囲内
			FREE_GRID_TYPE,			//攻撃範囲に沿ったフリーグリッド
		}
		/// <summary>
		/// Initialize sets MOVE_TYPE for the categories that build a range map and FIX_TYPE for the
		/// self and ally categories.
		/// </summary>
		public enum INPUT_MOVE_TYPE
		{
			MOVE_TYPE = 0,	//1マスづつ動かせる
			FIX_TYPE,		//グリッド数値をマネージャーからもらって固定表記する
		}

		/// <summary>
		/// Initialize resets this to INIT, and IsSkillAction reports whether it is ACTION.
		/// </summary>
		public enum SKILLACTION_STATE
		{
			INIT = 0,
			ACTION = 1,
		}

		int _category = 0;

		/// <summary>
		/// Countdown value restored by SetUsedSkill and ClearData. After that, SkillACtiveCountDown
		/// lowers _skillActiveCount by one per call, stopping at zero.
		/// </summary>
		int _usedSkillMaxCount;
		[SerializeField]
		int _skillActiveCount;
		public int SkillActiveCount {
			get {return _skillActiveCount;} 
			protected set {_skillActiveCount = value;}
		}
		protected int _unitId;

		bool _isActiveSkill;
		public bool IsActiveSkill{ 
			get{ return _isActiveSkill; }
			protected set{ _isActiveSkill = value; }
		}

		/// <summary>
		/// Handle of the SKILL_ACTIVE effect started by SetActiveSkill. SetNonActiveSkill,
		/// SetSkillAttack and SetUsedSkill stop the effect through its _effectId.
		/// </summary>
		TBeffect.Handle	_skillActiveEffHandle;

		bool	_isDeadUnit;
		public bool IsDeadUnit{ 
			get{ return _isDeadUnit; }
			private set{ _isDeadUnit = value; }
		}

		/// <summary>
		/// Cut-in progress. CreateCutin moves INIT to ACTION_IN, and each cutinCallback call
		/// advances one step; after ACTION_OUT the cut-in is deleted and the state returns to INIT.
		/// </summary>
		protected enum CUTIN_STATE
		{
			INIT,
			ACTION_IN,
			ACTION,
			ACTION_OUT,
		}
		protected CUTIN_STATE _cutinState;

		/// <summary>
		/// Indexed [column, row] with the query origin at [offBaseCol, offBaseRow]. Positive cells
		/// are in range, -1 cells give EnemyAreaType, and any other value is out of range.
		/// Categories that build no map leave this unset, and AtkRangeOffsetValue then treats every
		/// in-bounds offset as in range.
		/// </summary>
		protected int[,] _atkRangeMAP;
		protected DBaccessor.SKILLPARAM _skillParam;

		protected int _atkType;
		public int AtkType {get{ return _atkType; }}

		protected SKILLACTION_STATE _skillActionState;
		[SerializeField]protected Battle.ObjectBase _unitBase;

		protected SkillBase.RANGE_TYPE _rangeType;
		public SkillBase.RANGE_TYPE RangeType {get{ return _rangeType; }}

		protected INPUT_MOVE_TYPE _inputMoveType;
		public INPUT_MOVE_TYPE InputMoveType{ get{ return _inputMoveType; } }

		private bool _isUnitAttackable;

		//有効な技
		public bool IsValid {get{ return _unitBase != null; }}

		public int Category {
			get { return _category; } 
			protected set { _category = value; }
		}
		public int NormalRangeCol {get{ return normalRangeCol; }}
		public int NormalRangeRow {get{ return normalRangeRow; }}
		public int OffBaseCol {get{ return offBaseCol; }}
		public int OffBaseRow {get{ return offBaseRow; }}
		public static int EnemyAreaType {get{ return enemyAreaType; }}
		public static int ValidAreaType {get{ return validAreaType; } }

        /// <summary>
        /// Must be called before any query. Reads the count fields from the unit's battleData and
        /// the skill row from g_db by the unit's SkillId. It then sets the range type and input
        /// mode and, for the map-building categories, _atkType and the map. Categories not listed
        /// in the switch leave those fields as they were.
        /// </summary>
        public virtual void Initialize(Battle.ObjectBase i_unitBase, int i_unitId)
        {
			_unitBase = i_unitBase;
			_category = i_unitBase.SkillId;
			int i_skillMaxCount = i_unitBase.battleData.SkillMaxCount;
			_usedSkillMaxCount = i_unitBase.battleData.UsedSkillMaxCount;
			_skillActiveCount = i_unitBase.battleData.SkillActiveCount;
			_isActiveSkill = false;
			_isDeadUnit = false;
			_unitId = i_unitId;
			_cutinState = CUTIN_STATE.INIT;
			_skillParam = g_db.SkillParam[_category];
			// Prepares the handle before SetActiveSkill fills it with a played effect.
			TBeffect.InitHandle(ref _skillActiveEffHandle);

			_skillActionState = SKILLACTION_STATE.INIT;

			UnitTable_SkillCategory_TargetCategory skillCategoryType = g_db.SkillCategory.get_skillType(_skillParam.skillCategory);
			switch (skillCategoryType) {
				case UnitTable_SkillCategory_TargetCategory.WARRIOR_SEARCH:
				case UnitTable_SkillCategory_TargetCategory.AREA_ATTACK:
					{
						_rangeType = RANGE_TYPE.NORMAL_RANGE_TYPE;
						_inputMoveType = INPUT_MOVE_TYPE.MOVE_TYPE;
						_atkType = g_db.SkillCategory.get_attackType(_skillParam.skillCategory);
						_atkRangeMAP = new int[normalRangeCol,normalRangeRow];
						for(int i = 0;i < normalRangeCol;i++)
						{
							for(int j = 0;j < normalRangeRow;j++)
							{
								// Cell i (column), j (row) is copied from range-table row (8 - j)
								// + atkRange, column i, so map row 0 takes the last row of the
								// nine starting at atkRange and map row 8 takes the first. Columns
								// are mirrored unless TeamData is ERROR: i = 0 lands in column 14
								// and i = 14 in column 0. Example: atkRange 9, i 2, j 1 reads
								// table row 16, column 2 and stores it at [12, 1].
								int atkRange = g_db.SkillParam.get_skillAtkRange(_category);
								int rowNumber;
								if(_unitBase.TeamData == eTeamData.ERROR)
								{
									rowNumber = i;
								}
								else
								{
									rowNumber = normalRangeCol - (i + 1);
								}
								_atkRangeMAP[rowNumber,j] = g_db.SkillAtkRangeParam.get_rangeValue((normalRangeRow-1 - j) + atkRange,i);
							}
						}
					}
					break;
				// Same map as above; only the range type differs, so this skill searches the
				// caster's own team in range instead of opponents.
				case UnitTable_SkillCategory_TargetCategory.AREA_ATTACK_PIECE:
					{
						_rangeType = RANGE_TYPE.IN_RANGE;
						_inputMoveType = INPUT_MOVE_TYPE.MOVE_TYPE;
						_atkType = g_db.SkillCategory.get_attackType(_skillParam.skillCategory);
						_atkRangeMAP = new int[normalRangeCol,normalRangeRow];
						for(int i = 0;i < normalRangeCol;i++)
						{
							for(int j = 0;j < normalRangeRow;j++)
							{
								int atkRange = g_db.SkillParam.get_skillAtkRange(_category);
								int rowNumber;
								if(_unitBase.TeamData == eTeamData.ERROR)
								{
									rowNumber = i;
								}
								else
								{
									rowNumber = normalRangeCol - (i + 1);
								}
								_atkRangeMAP[rowNumber,j] = g_db.SkillAtkRangeParam.get_rangeValue((normalRangeRow-1 - j) + atkRange,i);
							}
						}
					}
					break;
				// No map is built and _atkType is not set here. With no map, AtkRangeOffsetValue
				// counts every in-bounds offset as in range.
				case UnitTable_SkillCategory_TargetCategory.BLANK:
				case UnitTable_SkillCategory_TargetCategory.HP_RECOVER:
					{
						_rangeType = RANGE_TYPE.ONESELF_AND_ALLY_TYPE;
						_inputMoveType = INPUT_MOVE_TYPE.FIX_TYPE;
					}
					break;
				case UnitTable_SkillCategory_TargetCategory.ONESELF_PLUSS:
					{
						_rangeType = RANGE_TYPE.ONESELF_TYPE;
						_inputMoveType = INPUT_MOVE_TYPE.FIX_TYPE;
					}
					break;
				// Same map again. FREE_GRID_TYPE uses it only to list cells, and those cells must
				// all be empty for the skill to fire.
				case UnitTable_SkillCategory_TargetCategory.FREE:
					{
						_rangeType = RANGE_TYPE.FREE_GRID_TYPE;
						_inputMoveType = INPUT_MOVE_TYPE.MOVE_TYPE;
						_atkType = g_db.SkillCategory.get_attackType(_skillParam.skillCategory);
						_atkRangeMAP = new int[normalRangeCol,normalRangeRow];
						for(int i = 0;i < normalRangeCol;i++)
						{
							for(int j = 0;j < normalRangeRow;j++)
							{
								int atkRange = g_db.SkillParam.get_skillAtkRange(_category);
								int rowNumber;
								if(_unitBase.TeamData == eTeamData.ERROR)
								{
									rowNumber = i;
								}
								else
								{
									rowNumber = normalRangeCol - (i + 1);
								}
								_atkRangeMAP[rowNumber,j] = g_db.SkillAtkRangeParam.get_rangeValue((normalRangeRow-1 - j) + atkRange,i);
							}
						}
					}
					break;
				default:
					break;
			}
			_isUnitAttackable = false;
        }

        public bool IsSkillAction()
        {
			if (_skillActionState == SKILLACTION_STATE.ACTION)
			{
				return true;
			}
			
			return false;
        }

		//入力されたグリッドを中心に攻撃範囲を求める
		public List<Vector3> GetRangeGridListByInputGridPos(int i_unitBasePlayerX,int i_unitBasePlayerZ)
		{
			// Reads the target unit type (0 means any type) and the self-include flag from the
			// skill's category.
			int i_targetCategory = g_db.SkillParam.get_skillCategory(_category);
			int targetUnit = g_db.SkillCategory.get_targetUnitType(i_targetCategory);
			int isActive = g_db.SkillCategory.get_isActiveSelf(i_targetCategory);

			List<Vector3> rangeGridList = new List<Vector3>();

			ObjectBase[] searchArray = null;

			switch (_rangeType)
			{
				case RANGE_TYPE.NORMAL_RANGE_TYPE:
				case RANGE_TYPE.IN_RANGE:
					{
						// Treats every column 0..14 and row 0..8 as an absolute cell, skips the
						// origin, and keeps cells whose offset from the origin maps to a positive
						// or -1 range cell. Example: origin (3,4) and cell (5,4) give offset
						// (2,0), which reads map cell [9,4].
						for(int i = 0;i < normalRangeCol;i ++)
						{
							for(int j = 0;j < normalRangeRow;j ++)
							{
								if(i == i_unitBasePlayerX && j == i_unitBasePlayerZ)
								{
									continue;
								}
								int valid_enemy = AtkRangeOffsetValue(i - i_unitBasePlayerX,j - i_unitBasePlayerZ, i_unitBasePlayerX,i_unitBasePlayerZ);
								if(valid_enemy > 0)
								{
									rangeGridList.Add(new Vector3(i,0,j));
								}

							}
						}

						// Adds the unit's own footprint placed at the origin, so all cells of a
						// multi-cell unit are included. A cell that is both in range and under the
						// footprint appears twice.
						List<ShareGridParamClass.SHAREGRID_POS> shareAtkObjDataList =  _unitBase.GetShareGridListByInputGridPos(new Vector3(i_unitBasePlayerX,0,i_unitBasePlayerZ));
						foreach(ShareGridParamClass.SHAREGRID_POS posData in shareAtkObjDataList)
						{
							rangeGridList.Add(new Vector3(posData.gridX,0,posData.gridZ));
						}
					}
					break;
				case RANGE_TYPE.ONESELF_TYPE:
					{
						// Self-only skills list just the caster's footprint placed at the origin,
						// with no range check.
						List<ShareGridParamClass.SHAREGRID_POS> shareAtkObjDataList = null;
						shareAtkObjDataList = _unitBase.GetShareGridListByInputGridPos(new Vector3(i_unitBasePlayerX,0,i_unitBasePlayerZ));

						foreach(ShareGridParamClass.SHAREGRID_POS posData in shareAtkObjDataList)
						{
							rangeGridList.Add(new Vector3(posData.gridX,0,posData.gridZ));
						}
					}

				break;
				case RANGE_TYPE.ONESELF_AND_ALLY_TYPE:
					{
						//味方のみ
						searchArray = ObjectList.Instance.SearchObjects<ObjectBase>(_unitBase.TeamData,true,false,false);
						//最初の判定では
						//もらったプレイヤーactiveUnitと
						//battleObjのActiveUnitを比較して
						//TRUEならばそのプレイヤーの位置から
						//FLASEならそのバトルオブジェから入力グリッドを受け取る処理を呼ぶ

						foreach(ObjectBase obj in searchArray)
						{
							//もらった引数の攻撃のタイプと対象が違えば処理しない
							if(targetUnit != 0 && obj.UnitType != targetUnit)
							{
								continue;
							}

							// The caster is recognised by ATKOBJDATA equality and gets its
							// footprint at the input cell rather than its current cell. Other
							// allied units, stage objects and large bosses use their footprint at
							// their next grid position, and any other kind is skipped.
							UnitAttackManager.ATKOBJDATA atkObjData = obj.CreateATKOBJDATA();
							List<ShareGridParamClass.SHAREGRID_POS> shareAtkObjDataList = null;
							if(atkObjData.IsEqual(_unitBase.CreateATKOBJDATA()))
							{
								//自分の場合：引数に指定されたグリッドを起点に、自分の大きさから攻撃範囲を求める
								shareAtkObjDataList = _unitBase.GetShareGridListByInputGridPos(
									new Vector3(i_unitBasePlayerX, 0, i_unitBasePlayerZ));
							}
							else if(
								atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.UNIT ||
								atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.STAGEOBJ ||
								atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.LARGEBOSS_UNIT)
							{
								//味方でユニットの場合
								shareAtkObjDataList = obj.GetNowShareGridList(obj.GetNextGridPosition());
							}
							else
							{
								//味方にスキルタワー等が入っていたとき
								continue;
							}

							foreach(ShareGridParamClass.SHAREGRID_POS posData in shareAtkObjDataList)
							{
								rangeGridList.Add(new Vector3(posData.gridX,0,posData.gridZ));
							}
						}
					}
				break;
				case RANGE_TYPE.FREE_GRID_TYPE:
					{
						for(int i = 0;i < normalRangeCol;i ++)
						{
							for(int j = 0;j < normalRangeRow;j ++)
							{
								if(i == i_unitBasePlayerX && j == i_unitBasePlayerZ)
								{
									continue;
								}
								int valid_enemy = AtkRangeOffsetValue(i - i_unitBasePlayerX,j - i_unitBasePlayerZ, i_unitBasePlayerX,i_unitBasePlayerZ);
								if(valid_enemy > 0)
								{
									rangeGridList.Add(new Vector3(i,0,j));
								}
							}
						}
					}
					break;
				default:
					break;
			}

			// When the category excludes the caster (isActiveSelf 0), the caster's next grid cell
			// is removed. List.Remove drops only its first occurrence.
			Vector3 offsetGridPos = _unitBase.GetNextGridPosition();
			if(isActive == 0 && rangeGridList.Contains(offsetGridPos) == true)
			{
				rangeGridList.Remove(offsetGridPos);
			}

			return rangeGridList;
		}

        //攻撃出来る座標
        public List<UnitAttackManager.OBJDATA_WITH_GRIDPOS> GetReceiveOBJDATAList(int targetCategory)
        {
            // Uses the unit's current GridX/GridZ as the origin.
            int basePlayerX = _unitBase.GridX;
            int basePlayerZ = _unitBase.GridZ;

            return GetReceiveOBJDATAListByInputGridPos(basePlayerX, basePlayerZ, targetCategory);
        }

		//引数
		//i_unitBasePlayerX：攻撃範囲の起点座標X
		//i_unitBasePlayerZ：攻撃範囲の起点座標Z
		//targetCategory：多段攻撃かを見る

		//引数の数値を起点に攻撃範囲を取得
		//その攻撃範囲にいた当たり判定をOBJDATAを使い返却する

		//多段攻撃判定のため、攻撃が当たるユニットが重複する場合があります
		public List<UnitAttackManager.OBJDATA_WITH_GRIDPOS> 
		GetReceiveOBJDATAListByInputGridPos(int i_unitBasePlayerX, int i_unitBasePlayerZ, int targetCategory)
        {
			List<UnitAttackManager.OBJDATA_WITH_GRIDPOS> objdata_with_gridpos_List 
			= new List<UnitAttackManager.OBJDATA_WITH_GRIDPOS>();


			// Collects the hit objects first, then expands each one into OBJDATA entries.
			List<ObjectBase> receiveObjectBaseList = GetReceiveBattleObjectBaseListByInputGridPos(
				i_unitBasePlayerX, i_unitBasePlayerZ, targetCategory);

			foreach(ObjectBase receiveObject in receiveObjectBaseList)
			{
				List<ShareGridParamClass.SHAREGRID_POS> activeShareGridPosList =  null;
				ObjectBase activeShareGridObject = null;
				//注目グリッドにオブジェクトがいるかチェック
				activeShareGridObject = receiveObject;
				activeShareGridPosList = activeShareGridObject.GetNowShareGridList(activeShareGridObject.GetNextGridPosition());

				foreach(ShareGridParamClass.SHAREGRID_POS shareGridPos in activeShareGridPosList)
				{
					// Only the footprint cell matching the object's own GridX/GridZ yields an
					// entry. Each object therefore contributes entries only for that cell, tagged
					// with that cell's registId.
					if(shareGridPos.gridX == activeShareGridObject.GridX && shareGridPos.gridZ == activeShareGridObject.GridZ)
					{
						UnitAttackManager.OBJDATA objData =
						new UnitAttackManager.OBJDATA(activeShareGridObject.CreateATKOBJDATA(),shareGridPos.registId);

						UnitAttackManager.OBJDATA_WITH_GRIDPOS objdata_with_gridpos =
						new UnitAttackManager.OBJDATA_WITH_GRIDPOS(objData,shareGridPos.gridX,shareGridPos.gridZ);

						objdata_with_gridpos_List.Add(objdata_with_gridpos);
					}
				}
			}

			return objdata_with_gridpos_List;
        }
		
		//指定のスキルが撃てるかどうかを判定を返す
		//判定は攻撃範囲よるものでSkillRunは行わない
		public bool IsCanPlaySkill(int i_unitBasePlayerX, int i_unitBasePlayerZ, int targetCategory)
		{
			// Target-based types can fire when at least one object would be hit. FREE_GRID_TYPE
			// fires only when every listed cell is unoccupied (teamID -1), so an empty cell list
			// also counts as firable. Any other range type returns false.
			switch (_rangeType)
			{
				case RANGE_TYPE.NORMAL_RANGE_TYPE:
				case RANGE_TYPE.ONESELF_TYPE:
				case RANGE_TYPE.ONESELF_AND_ALLY_TYPE:
				case RANGE_TYPE.IN_RANGE:
					{
						List<ObjectBase> receiveObjectBaseList = GetReceiveBattleObjectBaseListByInputGridPos(
							i_unitBasePlayerX, i_unitBasePlayerZ, targetCategory);

						return receiveObjectBaseList.Count > 0;
					}

				case RANGE_TYPE.FREE_GRID_TYPE:
					{
						List<Vector3> rangeGridPos = GetRangeGridListByInputGridPos(
							i_unitBasePlayerX, i_unitBasePlayerZ);

						foreach(Vector3 gridPos in rangeGridPos)
						{
							// Looks up each listed cell in GridManager's grid data; any teamID
							// other than -1 blocks the skill.
							GridManager.GridDataMap.DATA gridData = GridManager.Instance.GridDataMapData[gridPos];
							if(gridData.teamID != -1)
							{
								//いずれかのグリッドが埋まっていたらスキルは撃てないと判定
								return false;
							}
						}
						return true;
					}
			}

			return false;
		}

		//スキルが当たるBattleObjectBaseのリストを返す
		public List<ObjectBase> GetReceiveBattleObjectBaseListByInputGridPos(int i_unitBasePlayerX, int i_unitBasePlayerZ, int targetCategory)
		{
			List<ObjectBase> receiveObjectList = new List<ObjectBase>();

			// The targetCategory argument filters by UnitCategory, while targetType from the
			// skill's category filters by UnitType. A value of 0 in either disables that filter.
			int targetCategory_test = g_db.SkillParam.get_skillCategory(_category);
			int targetType = g_db.SkillCategory.get_targetUnitType(targetCategory_test);
			int isActive = g_db.SkillCategory.get_isActiveSelf(targetCategory_test);

			switch (_rangeType) {
				case RANGE_TYPE.NORMAL_RANGE_TYPE:
                    // 敵が対象(回復でなければ)
                    if (_atkType != healAtkType)
					{
						// TeamId ^ 1 flips the lowest bit, selecting team 1 for a caster on team 0
						// and team 0 for a caster on team 1. Stage objects are added as possible
						// targets as well.
						receiveObjectList.AddRange(
							ObjectList.Instance.SearchObjects<ObjectBase>(
								_unitBase.TeamId ^ 1, 
								true, false, false)
						);

						receiveObjectList.AddRange(
							ObjectList.Instance.SearchObjects<ObjectBase>(
								Infomation.TeamID.STAGE, 
								true, false, false)
						);

						//敵じゃなかったら
						receiveObjectList.RemoveAll(objBase =>
							{
								// The predicate removes the caster, objects whose footprint does
								// not reach the range, and objects failing either filter.
								if(_unitBase.RegistId == objBase.RegistId)
								{
									return true;
								}
								else if(CheckReceiveHitByInputGridPos(objBase, i_unitBasePlayerX, i_unitBasePlayerZ))
								{
									//多段判定チェック;
									if(targetCategory != 0 && 
										objBase.UnitCategory != targetCategory)
                                {
										return true;
                                }

									if(targetType != 0 && 
										objBase.UnitType != targetType)
									{
										return true;
									}

									return false;
								}

								return true;
							}
						);

						return receiveObjectList;
					}

					// Reached only for heal-type attacks, which fall through to the final return
					// with an empty list.
					break;

				case RANGE_TYPE.ONESELF_AND_ALLY_TYPE:
				case RANGE_TYPE.IN_RANGE:
					//味方のみ

					receiveObjectList.AddRange(
						ObjectList.Instance.SearchObjects<ObjectBase>(
							_unitBase.TeamId, 
							true, false, false)
					);

					//条件で自身が削除されてしまったら自分削除
					if(isActive == 0)
					{
						// Drops the caster when the category excludes self. The RemoveAll below
						// then keeps only the allies the range reaches that pass both filters.
						receiveObjectList.Remove(_unitBase);
					}

					receiveObjectList.RemoveAll(objBase =>
						{
							if(CheckReceiveHitByInputGridPos(objBase, i_unitBasePlayerX, i_unitBasePlayerZ))
							{
								//多段判定チェック
								if(targetCategory != 0 && 
									objBase.UnitCategory != targetCategory)
								{
									return true;
								}

								if(targetType != 0 && 
									objBase.UnitType != targetType)
								{
									return true;
								}

								return false;
							}

							return true;
						}
					);

					return receiveObjectList;

				case RANGE_TYPE.ONESELF_TYPE:
					//自身のみ

					receiveObjectList.Add(_unitBase);

					return receiveObjectList;

				case RANGE_TYPE.FREE_GRID_TYPE:

					// Free-grid skills target cells rather than objects, so the list stays empty.
					return receiveObjectList;
				default:
					break;
			}

			return receiveObjectList;
		}

		public bool CheckReceiveHitByInputGridPos(ObjectBase obj, int i_unitBasePlayerX, int i_unitBasePlayerZ)
		{
			// Walks the object's rectangle of GridSizeX by GridSizeZ cells from its next grid
			// position. It reports a hit as soon as one cell's offset from the origin lands on a
			// positive or -1 map cell. Example: an object at (9,4) of size 2 by 1 with origin
			// (7,4) tests offsets (2,0) and (3,0), reading map cells [9,4] and [10,4].
			for(int col = (int)obj.GetNextGridPosition().x;col < (int)obj.GetNextGridPosition().x + obj.GridSizeX;col ++)
			{
				for(int row = (int)obj.GetNextGridPosition().z;row < (int)obj.GetNextGridPosition().z + obj.GridSizeZ;row ++)
				{
					int areaType = AtkRangeOffsetValue(col - i_unitBasePlayerX,row - i_unitBasePlayerZ, i_unitBasePlayerX,i_unitBasePlayerZ);

					if(areaType > 0)
					{
						//そのグリッドをスキルを有効にする
						return true;
					}
				}
			}

			return false;
		}

		public int AtkRangeOffsetValue(int column,int row, int basePallerCol, int basePlyerRow)
		{
			// Shifts the offset onto the map centre: offset (0,0) reads [7,4], and offset (-7,-4)
			// reads [0,0]. Results are -1 outside the map, 1 inside the map when no map exists, 1
			// for positive cells, 2 for -1 cells and 0 otherwise. Callers treat anything above
			// zero as in range.
			int i_posX = offBaseCol + column;
			int i_posZ = offBaseRow + row;
			if (0 <= i_posX && i_posX < normalRangeCol && 0 <= i_posZ && i_posZ < normalRangeRow)
            {
				//記載されていない
                if (_atkRangeMAP == null)
                {
					return 1;
                }

				if(_atkRangeMAP[i_posX, i_posZ] > 0)
				{
					return ValidAreaType;
				}
				else if(_atkRangeMAP[i_posX, i_posZ] == -1)
				{
					return EnemyAreaType;
				}
				else
				{
					return 0;
				}
			}
			return -1;
		}


		public int AtkRangeOffsetOrderValue(int column,int row)
		{
			// Returns the raw map value at the offset, or 0 outside the map. It has no null
			// branch, so it suits only categories whose Initialize built the map.
			int i_posX = offBaseCol + column;
			int i_posZ = offBaseRow + row;
			if (0 <= i_posX && i_posX < normalRangeCol && 0 <= i_posZ && i_posZ < normalRangeRow)
			{
				return _atkRangeMAP[i_posX, i_posZ];
			}
			
			return 0;
		}


		public void ClearData()
		{
			// Returns the skill to its post-use countdown and stops the active effect. SetDeadUnit
			// calls this after marking the unit dead.
			_isActiveSkill = false;
			int i_skillMaxCount = _unitBase.battleData.SkillMaxCount;
			_skillActiveCount = _usedSkillMaxCount;

			TBeffect.SpecifiedStop(_skillActiveEffHandle);
		}
		
		
		public virtual void OnUpdate()
		{
		}


		//毎ターンスキルが使えるのでスキルカウントダウンを減らす共通処理
		public void SkillACtiveCountDown()
		{
			// Dead units keep their count unchanged. Example: 1 becomes 0; at 0 the decrement
			// gives -1, which is clamped back to 0.
			if( !_isDeadUnit )
			{
				_skillActiveCount --;
				if( _skillActiveCount < 0 )
				{
					_skillActiveCount = 0;
				}
			}
		}

		public void SetActiveSkill()
		{
			// Replaces the stored handle with the SKILL_ACTIVE effect just played. The stop calls
			// below look up that effect by its _effectId.
			if( _unitBase==null )
			{
				return;
			}
			_isActiveSkill = true;

			//基準エフェクト
			_skillActiveEffHandle = _unitBase.PlayUnitEffect( UnitEffectData.eUNIT_EFFECT_ID.SKILL_ACTIVE );
		}
		
		/// <summary>
		/// Besides clearing the flag and stopping the effect if it is playing, this also clears the
		/// stage's skill black fade, which SetSkillAttack does not do.
		/// </summary>
		public void SetNonActiveSkill()
		{
			if( _unitBase==null )
			{
				return;
			}
			_isActiveSkill = false;

			//基準エフェクト
			if( _unitBase.IsPlayingEffect( _skillActiveEffHandle._effectId ) )
			{
				_unitBase.SpecifiedStopEffect( _skillActiveEffHandle._effectId );
			}

			//キャラカードを被せる黒フェードも消す
			StageBGManager.Instance.ClearSkillBlackFade();
		}

		/// <summary>
		/// Stops only the active effect; _isActiveSkill stays as it was.
		/// </summary>
		public void SetSkillAttack()
		{
			if( _unitBase==null )
			{
				return;
			}
			//基準エフェクト
			if( _unitBase.IsPlayingEffect( _skillActiveEffHandle._effectId ) )
			{
				_unitBase.SpecifiedStopEffect( _skillActiveEffHandle._effectId );
			}
		}

		/// <summary>
		/// Restarts the countdown from _usedSkillMaxCount and clears the active flag. It stops the
		/// effect directly, without the IsPlayingEffect check the setters above use.
		/// </summary>
		public void SetUsedSkill()
		{
			int i_skillMaxCount = _unitBase.battleData.SkillMaxCount;
			_skillActiveCount = _usedSkillMaxCount;
			_isActiveSkill = false;
			_unitBase.SpecifiedStopEffect( _skillActiveEffHandle._effectId );
		}

		/// <summary>
		/// Marking the unit dead first makes SkillACtiveCountDown leave the count untouched from
		/// then on.
		/// </summary>
		public void SetDeadUnit()
		{
			_isDeadUnit = true;
			_isUnitAttackable = false;
			ClearData();
		}

		/// <summary>
		/// Starts a cut-in only from INIT, and only if BattleUIManager accepts it for this priority
		/// and unit id. It registers cutinCallback so that each UI callback advances the state.
		/// Returns false while a cut-in is already running.
		/// </summary>
		public bool CreateCutin(int priolity)
		{
			if( _cutinState == CUTIN_STATE.INIT ) {
				bool happended = BattleUIManager.Instance.CreateCutin(priolity,_unitId);
				if(!happended){
					return false;
				}

				//--------------------------------------------
				//カットイン後の処理差し込み
				//--------------------------------------------
				BattleUIManager.Instance.SetCutInCallBackMessage(cutinCallback);

				//すぐにアクションインに移行
				_cutinState = CUTIN_STATE.ACTION_IN;
				return true;
			}

			return false;
		}

		/// <summary>
		/// A call in INIT does nothing. After three calls starting from ACTION_IN, the cut-in is
		/// deleted and the state is back to INIT, ready for the next CreateCutin.
		/// </summary>
		public void cutinCallback()
		{
			switch (_cutinState) {
				case CUTIN_STATE.ACTION_IN:
					_cutinState = CUTIN_STATE.ACTION;
					break;
				case CUTIN_STATE.ACTION:
					_cutinState = CUTIN_STATE.ACTION_OUT;
					break;
				case CUTIN_STATE.ACTION_OUT:
					BattleUIManager.Instance.DeleteCutin();
					_cutinState = CUTIN_STATE.INIT;
					break;
			}
		}

		public bool IsCutinActionIn()
		{
			if( _cutinState == CUTIN_STATE.ACTION_IN)
			{
				return true;
			}
			return false;
		}
		public bool IsCutinAction()
		{
			if( _cutinState == CUTIN_STATE.ACTION)
			{
				return true;
			}
			return false;
		}

		public bool IsCutinActionOut()
		{
			if( _cutinState == CUTIN_STATE.ACTION_OUT)
			{
				return true;
			}
			return false;
		}

		public void EnterAttackPhase()
		{
			_isUnitAttackable = false;
		}

		//攻撃終わったら攻撃可能フラグをはずす
		public void ExitAttackPhase()
		{
			if(_isUnitAttackable == true)
			{
				_isUnitAttackable = false;
			}
		}

		//スキルの攻撃範囲の中で攻撃可能なグリッド数が
		//いくつあるか数える
		public int GetInRangeCount(int i_unitBasePlayerX,int i_unitBasePlayerZ)
		{
			// Only FREE_GRID_TYPE counts anything; the target-based types return 0. A listed cell
			// counts when GridManager reports it inside the valid area and its teamID is -1.
			int grid_count = 0;

			List<Vector3> gridPoslist = new List<Vector3>();	
			
			switch(_rangeType)
			{
				case RANGE_TYPE.ONESELF_TYPE:
				case RANGE_TYPE.NORMAL_RANGE_TYPE:
				case RANGE_TYPE.ONESELF_AND_ALLY_TYPE:
				case RANGE_TYPE.IN_RANGE:		
					break;
				case RANGE_TYPE.FREE_GRID_TYPE:
					gridPoslist = GetRangeGridListByInputGridPos(i_unitBasePlayerX,i_unitBasePlayerZ);
					foreach(Vector3 gridPos in gridPoslist)
					{
						//フィールド内のグリッドならば
						if(GridManager.Instance.CheckGridPosInVALID_AREA(gridPos))
						{
							if(GridManager.Instance.GridDataMapData[gridPos].teamID == -1)
							{
								grid_count ++;
							}
						}
					}
				break;
			}

			return grid_count;
		}

       	public SkillRunScene.SkillRunSceneManager.SKILL_RUN_DATA_STRUST GetSKILL_RUN_DATA_STRUST()
		{
			// Builds the skill-run record from the caster's current cell. It snapshots every USER,
			// CPU and STAGE object with its HP, gathers the OBJDATA hits, de-duplicates large
			// bosses and writes one result per remaining hit with the receiver's team id. For
			// FREE_GRID_TYPE and any unlisted type, the record is returned as constructed.
			SkillRunScene.SkillRunSceneManager.SKILL_RUN_DATA_STRUST result
			= new SkillRunScene.SkillRunSceneManager.SKILL_RUN_DATA_STRUST();

            //スキルを使ったユニットをOBJDATA化する
            UnitAttackManager.ATKOBJDATA atkObjData_AsSkillRun = _unitBase.CreateATKOBJDATA();

			//スキル処理対象のフィールド状にいるBattleObjectをすべて取ってくる
			//ここで使わない敵や味方以外のステージのオブジェクト等もすべて
			List<UnitAttackManager.ATKOBJDATA> SearchATKOBJList = new List<UnitAttackManager.ATKOBJDATA>();
			List<ObjectBase> battleObjectList = new List<ObjectBase>();
			battleObjectList.AddRange(ObjectList.Instance.SearchObjects<ObjectBase>(Battle.Infomation.TeamID.USER,true,false,false));
			battleObjectList.AddRange(ObjectList.Instance.SearchObjects<ObjectBase>(Battle.Infomation.TeamID.CPU,true,false,false));
			battleObjectList.AddRange(ObjectList.Instance.SearchObjects<ObjectBase>(Battle.Infomation.TeamID.STAGE,true,false,false));

			foreach(ObjectBase objBase in battleObjectList)
			{
				SearchATKOBJList.Add(objBase.CreateATKOBJDATA());
			}

			//列挙したATKオブジェクトの番号と現在のhpの数値ビンディング
			List<UnitAttackManager.AtkObjData_And_Hp> objData_And_HPList
			= new List<UnitAttackManager.AtkObjData_And_Hp>();

			foreach(UnitAttackManager.ATKOBJDATA atkObjData in SearchATKOBJList)
			{
				// HP is read only for units, stage objects and large bosses; other kinds are
				// paired with 0.
				int battleObjHP = 0;
                //オブジェクトはバトルオブジェ
                if (atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.UNIT
					|| atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.STAGEOBJ
					|| atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.LARGEBOSS_UNIT)
				{
					ObjectBase batleBase = ObjectList.Instance.GetObject(atkObjData.registId);

					battleObjHP = batleBase.battleData.syu_hp;
				}
				
				objData_And_HPList.Add(
				new  UnitAttackManager.AtkObjData_And_Hp
				(atkObjData,battleObjHP));
			}

			// The category comes from the unit's SkillCategoryId and is passed on as the
			// UnitCategory filter.
			int targetCategory = g_db.SkillCategory.get_targetCategory(_unitBase.SkillCategoryId);
			List<UnitAttackManager.OBJDATA_WITH_GRIDPOS> objdata_with_gridpos_List 
			= GetReceiveOBJDATAList(targetCategory);

			//かぶり削除
			List<UnitAttackManager.OBJDATA_WITH_GRIDPOS> corrected_objdata_with_gridpos_List
			 = new List<UnitAttackManager.OBJDATA_WITH_GRIDPOS>(); 
			foreach(UnitAttackManager.OBJDATA_WITH_GRIDPOS objWithPos in objdata_with_gridpos_List)
			{
				// Large-boss entries that match an earlier kept entry by ATKOBJDATA equality are
				// dropped, so the first one is kept. Every other kind passes through unchanged,
				// even if repeated.
				if(objWithPos.objData.atkObjData.atkObjType != UnitAttackManager.ATKOBJTYPE.LARGEBOSS_UNIT)
				{
					corrected_objdata_with_gridpos_List.Add(objWithPos);
				}
				else
				{
					int sameBigBossCount = corrected_objdata_with_gridpos_List.FindIndex(
						(UnitAttackManager.OBJDATA_WITH_GRIDPOS a) =>
							{
								return a.objData.atkObjData.IsEqual(objWithPos.objData.atkObjData);
							}
					);

					if(sameBigBossCount == -1)
					{
						corrected_objdata_with_gridpos_List.Add(objWithPos);
					}
				}
			}

			//配置
			switch(_rangeType)
			{
				case RANGE_TYPE.NORMAL_RANGE_TYPE:
					result.atkObjDataAsSkillRun = atkObjData_AsSkillRun;
					result.skillResultPerObjDataList =
					new List<SkillRunScene.SkillRunSceneManager.SKILL_RESULT_PER_OBJDATA>();

					// Units and large bosses get their own TeamId as the receiver team and stage
					// objects get -1. Any other kind leaves teamIdAsReceive at its default.
					result.teamIdAsSkillRun = _unitBase.TeamId;

					//フィールド状にあったストックされていたグリッド判定体へのダメージやパラメーターの変更を
					//リスト化して再生できる状態にする
					foreach(UnitAttackManager.OBJDATA_WITH_GRIDPOS objData in corrected_objdata_with_gridpos_List)
					{
						//リストから同じキーを持つ値かどうかを判断する
						UnitAttackManager.AtkObjData_And_Hp targetAtkObj = 
						objData_And_HPList.Find(
							(UnitAttackManager.AtkObjData_And_Hp a)=>
							{
								return a.atkObjData.IsEqual(objData.objData.atkObjData);
							}
						);

						SkillRunScene.SkillRunSceneManager.SKILL_RESULT_PER_OBJDATA skillDataPerObj
						= new SkillRunScene.SkillRunSceneManager.SKILL_RESULT_PER_OBJDATA();
						//ダメージを受けたobject
						skillDataPerObj.objdata = objData.objData;

						if(objData.objData.atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.UNIT ||
						objData.objData.atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.LARGEBOSS_UNIT)
						{
							ObjectBase activeShareBattleObject = ObjectList.Instance.GetObject(objData.objData.atkObjData.registId);

							skillDataPerObj.teamIdAsReceive = activeShareBattleObject.TeamId; 
						}
						else if(objData.objData.atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.STAGEOBJ)
						{
							skillDataPerObj.teamIdAsReceive = -1;
						}

						result.skillResultPerObjDataList.Add(skillDataPerObj);
					}
					
				break;
				case RANGE_TYPE.ONESELF_TYPE:
				case RANGE_TYPE.ONESELF_AND_ALLY_TYPE:
				case RANGE_TYPE.IN_RANGE:
					result.atkObjDataAsSkillRun = atkObjData_AsSkillRun;
					result.skillResultPerObjDataList =
					new List<SkillRunScene.SkillRunSceneManager.SKILL_RESULT_PER_OBJDATA>();

					result.teamIdAsSkillRun = _unitBase.TeamId;

					//フィールド状にあったストックされていたグリッド判定体へのダメージやパラメーターの変更を
					//リスト化して再生できる状態にする
					foreach(UnitAttackManager.OBJDATA_WITH_GRIDPOS objData in corrected_objdata_with_gridpos_List)
					{
						// Same layout as the normal branch, used for self and ally skills. Each
						// receiver is looked up again by registId to read its team.
						SkillRunScene.SkillRunSceneManager.SKILL_RESULT_PER_OBJDATA skillDataPerObj
						= new SkillRunScene.SkillRunSceneManager.SKILL_RESULT_PER_OBJDATA();

						skillDataPerObj.objdata = objData.objData;

						ObjectBase activeShareBattleObject = ObjectList.Instance.GetObject(objData.objData.atkObjData.registId);
						if(activeShareBattleObject != null &&
						objData.objData.atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.UNIT ||
						objData.objData.atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.LARGEBOSS_UNIT)
						{
							skillDataPerObj.teamIdAsReceive = activeShareBattleObject.TeamId; 
						}
						else if(activeShareBattleObject == null
						|| objData.objData.atkObjData.atkObjType == UnitAttackManager.ATKOBJTYPE.STAGEOBJ)
						{
							skillDataPerObj.teamIdAsReceive = -1;
						}

						result.skillResultPerObjDataList.Add(skillDataPerObj);
					}

				break;
				// Free-grid skills produce no per-object results, so the record's fields stay
				// unset.
				case RANGE_TYPE.FREE_GRID_TYPE:
				break;
			}

			return result;
		}
	}
}
