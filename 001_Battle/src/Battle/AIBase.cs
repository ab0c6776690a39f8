/*
 * Decides where a unit moves and when it joins the fight, as a component on the unit's GameObject.
 * The AI starts inactive. ConfirmActive or SetActive wakes it, and SetActive also wakes every
 * teammate whose AI shares its link number. StartRunMoveAI resets the flags and runs RunMoveAI as
 * a coroutine, which tries three searches in order: a cell whose footprint overlaps opposing
 * units, a cell from which a weapon's range hits targets, and the reachable cell nearest the
 * closest target. The first success is stored by SetupMoveParameter; callers poll isConfirmMoveAI
 * and then call RunMoveAction. StartRunSkillAI is a separate path that scores reachable cells and
 * starts the chosen move at once, reporting through a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using g_dp  = GridInput.GridManager.GridDataMap.DATA;
using g_gcd = GridInput.GridManager.GridCellData;

using SearchObj = UnitAttack.UnitAttackManager.OBJDATA_WITH_GRIDPOS;

namespace Battle
{
	namespace Unit
	{
		/// <summary>
		/// Stage coroutines pass results back through callbacks that copy a RESULT_POS_AND_COUNT,
		/// and the caller awaits them with yield return StartCoroutine, so a result is read only
		/// after its stage ends.
		/// </summary>
		public class AIBase : Battle.BattleBehaviour
		{
			/// <summary>
			/// Unit this AI drives; set by Initialize and dereferenced by nearly every method, so
			/// Initialize must run before anything else.
			/// </summary>
			protected ObjectBase _owner        = null;
			/// <summary>
			/// Group key. When one AI activates, teammates whose AI holds the same value activate
			/// too; 0 is not treated specially, so all units left at 0 wake together.
			/// </summary>
			protected int                    _linkNo       = 0;
			/// <summary>
			/// Turn from which ConfirmActive wakes the AI; values of 0 or less switch this trigger
			/// off.
			/// </summary>
			protected int                    _activeTurn   = 0;
			/// <summary>
			/// While false, both RunMoveAI and RunSkillAI finish at once without searching.
			/// </summary>
			protected bool                   _active       = false;
			/// <summary>
			/// Set by RunMoveAction once the reserved move has been started; cleared by
			/// StartRunMoveAI.
			/// </summary>
			protected bool                   _isMoving     = false;
			/// <summary>
			/// Completion flag for RunMoveAI, polled by callers; set on every exit path, whether or
			/// not a move was found.
			/// </summary>
			protected bool                   _isConfirmMoveAI = false;
			/// <summary>
			/// True only when RunMoveAI found a destination; RunMoveAction acts only on this.
			/// </summary>
			protected bool                   _isReserveMove   = false;
			/// <summary>
			/// Completion flag for RunSkillAI, cleared in StartRunSkillAI and set on each exit of
			/// the coroutine.
			/// </summary>
			protected bool                   _isConfirmSkillAI= false;

			[System.Serializable]
			enum MovePattern
			{
				NONE          = 0,
				KNOCK_OBJECT  = 1,
				WEAOPN_RANGE  = 2,
				NEAR_OBJECT   = 3,
				DONT_MOVE     = 4,
			}

			[SerializeField]
			MovePattern _movePattern = MovePattern.NONE ;

			/// <summary>
			/// Destination saved by SetupMoveParameter and later handed to StartMoveAction by
			/// RunMoveAction.
			/// </summary>
			protected Vector3 _targetGridPosition = Vector3.zero ;

			/// <summary>
			/// Adds a component of type T to the owner's GameObject and binds it; Initialize
			/// returns the component itself, so the cast is direct.
			/// </summary>
			static public AIBase CreateObject<T>( ObjectBase obj, int linkNo, int activeTurn ) where T : AIBase
			{
				T component = obj.gameObject.AddComponent<T>() ;

				return (AIBase)component.Initialize( obj, linkNo, activeTurn ) ;
			}

			/// <summary>
			/// Looks up a script name for aiType in UnitAIParam and adds a component of that name;
			/// the named type must derive from AIBase for the cast and Initialize call to work.
			/// </summary>
			static public AIBase CreateObject( int aiType, ObjectBase setObj, int linkNo, int activeTurn )
			{
				// コンポーネント名取得
				string aiComponentName = g_db.UnitAIParam.get_scriptName( aiType ) ;

				// コンポーネント追加
				AIBase aiObj = setObj.gameObject.AddComponent( aiComponentName ) as AIBase ;

				// 初期化
				return aiObj.Initialize( setObj, linkNo, activeTurn ) ;
			}

			public ObjectBase owner
			{
				get { return _owner ; }
			}

			public bool isConfirmMoveAI
			{
				get { return _isConfirmMoveAI ; }
			}

			public bool isReserveMove
			{
				get { return _isReserveMove ; }
			}

			public bool isConfirmSkillAI
			{
				get { return _isConfirmSkillAI ; }
			}

			/// <summary>
			/// Returns this so the factories can create and bind in one expression.
			/// </summary>
			protected AIBase Initialize( ObjectBase obj, int linkNo, int activeTurn )
			{
				_owner      = obj ;
				_linkNo     = linkNo ;
				_activeTurn = activeTurn ;

				return this ;
			}

			// スタート時の処理
			protected virtual IEnumerator Start()
			{
				// 初期状態では待機状態
				_active = false ;

				// ポーズフラグ成立
				initialized = true ;

				yield break ;
			}

			// 起動タイミング調整
			public virtual void ConfirmActive( DataAccessor accessor )
			{
				// Triggers are checked in order: damaged (hp below maxHp), the activation turn
				// reached, then IsCanMoveAttack. Example: _activeTurn 3 with turnCount 3
				// activates. In this base class IsCanMoveAttack returns true, so any inactive AI
				// activates here unless a subclass overrides it.
				if( !_active )
				{
					// ライフが最大値より減っている場合は、強制起動
					if( _owner.battleData.hp < _owner.battleData.maxHp )
					{
						SetActive( accessor ) ;
					}
					// 該当のターンに起動した場合
					else if( 0 < _activeTurn && _activeTurn <= accessor.turnCount )
					{
						SetActive( accessor ) ;
					}
					// 移動攻撃が可能な場合
					else if( IsCanMoveAttack()  )
					{
						SetActive( accessor ) ;
					}
				}
			}

			/*----------------------------------------------------------------
				攻撃AIを起動させる
			-------------------------------------------------------------------*/
			public void StartRunSkillAI( DataAccessor accessor, System.Action<RESULT_POS_AND_COUNT> result )
			{
				// Cleared before the coroutine starts, so a poller cannot mistake a previous run's
				// completion for this one.
				_isConfirmSkillAI = false ;

				StartCoroutine( RunSkillAI( accessor, result ) ) ;
			}

			protected virtual IEnumerator RunSkillAI( DataAccessor accessor, System.Action<RESULT_POS_AND_COUNT> result ) 
			{ 
				// 起動してないオブジェクトは処理を飛ばす
				if( !_active )
				{
					result( RESULT_POS_AND_COUNT.FAILED ) ;

					// 確認完了フラグ
					_isConfirmSkillAI = true ;

					yield break ;
				}

				// Collects scored cells; the capacity comes from the owner's rankingSize.
				MovePosRanking movePosRanking = new MovePosRanking( _owner.rankingSize ) ;

				int maxGridX    = (int)GridInput.GridManager.Instance.GRID_WIDTH ;
				int maxGridY    = (int)GridInput.GridManager.Instance.GRID_HEIGHT ;
				int targetMoveType  = 0 ;
				// XOR with 1 swaps team 0 and 1 (0→1, 1→0). CPU units target their own teamID
				// here, and other units target the opposite team.
				if( _owner.Team == Infomation.TeamID.CPU )
				{
					targetMoveType = _owner.teamID ;
				}
				else
				{
					targetMoveType = _owner.teamID ^ 1 ;
				}
				ObjectBase[] ownerObjects = accessor.objectList.SearchObjects<ObjectBase>( targetMoveType, true, true, false ) ;
				List<ObjectBase> ownerObjectList = new List<ObjectBase>( ownerObjects ) ;

				// Full grid sweep; only cells that CheckGridData reports as NONEINRANGE are
				// scored, the same filter the other searches use.
				for( int posX = 0 ; posX < maxGridX ; posX++ )
				{
					for( int posY = 0 ; posY < maxGridY ; posY++ )
					{
						// グリッドを確認
						if( _owner.CheckGridData( posX, posY ) == unit.GridMove.GRIDTYPE.NONEINRANGE )
						{
							// 武器を持っている場合
							if( _owner.data.aiType == 7 )
							{
								// オブジェクトごとに、到達できる位置から狙える数を計算
								int posCountSum = _owner.GetInRangeSkillCount( posX, posY ) ;

								// 狙えるものがあった場合は、格納を行う
								if( posCountSum > 0 )
								{
									movePosRanking.Add( new POS_AND_COUNT( posX, posY, posCountSum ) ) ;
								}
							}
							// 武器を持っていない場合
							else
							{
								// オブジェクトごとに、到達できる位置から狙える数を計算
								List<SearchObj> objectList = new List<SearchObj>() ;
								objectList = _owner.GetReceiveOBJDATAListByInputGridPos( posX, posY ) ;

								if( objectList.Count > 0 )
								{
									movePosRanking.Add( new POS_AND_COUNT( posX, posY, objectList.Count ) ) ;
								}
							}

							// Yields once per candidate cell, so a sweep with N candidates takes
							// at least N frames.
							yield return null ;
						}
					}
				}

				// 攻撃者、ノックバック対象者がいない
				if( movePosRanking.GetElementCount() == 0 )
				{
					_isConfirmSkillAI = true ;

					result( RESULT_POS_AND_COUNT.FAILED ) ;
				}
				// 攻撃者、ノックバック対象者が1人以上いる
				else
				{
					// The random value over the element count plus one is used as a rank for
					// GetElementByRank, where the knock search treats rank 1 as its top pick.
					int selectIndex  = SystemInfomation.CalculateRandom( movePosRanking.GetElementCount() ) + 1 ;
					POS_AND_COUNT tmp = movePosRanking.GetElementByRank( selectIndex ) ;

					Vector3 targetPos = tmp.ToVector3() ;

					// 選択したグリッドが不正じゃないなら、
					// 移動先に設定(行動はまだ起こさない)
					if( GridInput.GridManager.Instance.CheckGridPos( targetPos ) )
					{
						// 確認完了フラグ
						_isConfirmSkillAI = true ;

						_owner.StartMoveAction( targetPos ) ;
						result( new RESULT_POS_AND_COUNT( ref tmp, true ) ) ;
					}
					else
					{
						// 確認完了フラグ
						_isConfirmSkillAI = true ;

						result( RESULT_POS_AND_COUNT.FAILED ) ;
					}
				}
			}

			/*----------------------------------------------------------------
				移動AIを起動する
			-------------------------------------------------------------------*/
			public void StartRunMoveAI( DataAccessor accessor )
			{
				// フラグ初期化
				_isConfirmMoveAI = false ;
				// RunMoveAI may end without reserving anything, so stale reserve and moving flags
				// from an earlier turn are cleared first.
				_isMoving        = false ;
				_isReserveMove   = false ;

				_movePattern = MovePattern.NONE ;

				_targetGridPosition = Vector3.zero ;

				StartCoroutine( RunMoveAI( accessor ) ) ;
			}

			// AIの処理の内容
			protected virtual IEnumerator RunMoveAI( DataAccessor accessor )
			{
				// 起動してないオブジェクトは処理を飛ばす
				if( _active == false )
				{
					_isConfirmMoveAI = true ;
					yield break ;
				}

				// 移動位置の評価結果
				RESULT_POS_AND_COUNT result = RESULT_POS_AND_COUNT.FAILED ;
				// The lambda copies each stage's result into the local variable; `result` is reset
				// only here, so each stage must call the callback or leave the previous value in
				// place.
				System.Action<RESULT_POS_AND_COUNT> callback = ( res => result = new RESULT_POS_AND_COUNT( ref res ) ) ;

				// 道筋を取得する
				ObjectBase.MoveGridData [] activeMoveGridData =_owner.CheckGridMap() ;

				// ノックバックする位置に移動した場合
				if( _owner.enableKnock )
				{
					// The knock stage runs only when the owner's enableKnock is set; otherwise
					// control goes straight to the weapon stage.
					_movePattern = MovePattern.KNOCK_OBJECT ;

					yield return StartCoroutine( KnockManyObjectPosition( accessor, callback ) ) ;

					// bCheck marks a successful search; a success ends the sequence without trying
					// later stages.
					if( result.bCheck )
					{
						// シーケンス終了
						SetupMoveParameter( ref result ) ;
						yield break ;
					}
				}
				
				// 武器を持っている場合
				_movePattern = MovePattern.WEAOPN_RANGE ;

				// Tries each weapon in turn and stops at the first one that yields a position.
				yield return StartCoroutine( AttackManyOnjectPositionByHaveWeapons( accessor, activeMoveGridData, callback ) ) ;

				if( result.bCheck )
				{
					// シーケンス終了
					SetupMoveParameter( ref result ) ;
					yield break ;
				}

				// 攻撃が行えないなら、近いオブジェクトの位置に移動を行う
				_movePattern = MovePattern.NEAR_OBJECT ;

				yield return StartCoroutine( MoveNearObjectPosition( accessor, activeMoveGridData, callback ) ) ;

				if( result.bCheck )
				{
					// シーケンス終了
					SetupMoveParameter( ref result ) ;
				}
				else
				{
					// 自身では動かない
					_movePattern = MovePattern.DONT_MOVE ;

					// Nothing is reserved here, so a later RunMoveAction call does nothing this
					// turn.
					_isConfirmMoveAI = true ;
				}
			}

			/// <summary>
			/// Passes the destination to the owner, keeps a copy for RunMoveAction, marks the move
			/// as reserved, and only then marks the AI as confirmed.
			/// </summary>
			protected void SetupMoveParameter( ref RESULT_POS_AND_COUNT result )
			{
				_owner.SetNextGridPosition( result.targetPos.ToVector3() ) ;

				_targetGridPosition = result.targetPos.ToVector3() ;

				_isReserveMove    = true ;

				_isConfirmMoveAI  = true ;
			}


			/*----------------------------------------------------------------
				オブジェクトをノックバックさせられる(できる位置)を行う
			-------------------------------------------------------------------*/
			IEnumerator KnockManyObjectPosition( DataAccessor accessor, System.Action<RESULT_POS_AND_COUNT> result )
			{
				RESULT_POS_AND_COUNT ret = RESULT_POS_AND_COUNT.FAILED ; 

				// Built with capacity 1, unlike the other searches; the result is taken as rank 1.
				MovePosRanking movePosRanking = new MovePosRanking( 1 ) ;

				int maxGridX       = (int)GridInput.GridManager.Instance.GRID_WIDTH ;
				int maxGridY       = (int)GridInput.GridManager.Instance.GRID_HEIGHT ;
				// Candidates are units on the opposing team (teamID ^ 1).
				var searchObjects  = accessor.objectList.SearchObjects<ObjectBase>( this._owner.teamID ^ 1, true, false, false ) ;
				var objectList     = new List<ObjectBase>( searchObjects ) ;
				GridInput.GridManager.GridDataMap gridDataMap = GridInput.GridManager.Instance.MapGridData ;

				for( int posX = 0 ; posX < maxGridX ; posX++ )
				{
					for( int posY = 0 ; posY < maxGridY ; posY++ )
					{
						// グリッドを確認
						if( _owner.CheckGridData( posX, posY ) == unit.GridMove.GRIDTYPE.NONEINRANGE ) 
						{
							// ノックバック(引き寄せ)させることができるオブジェクト数をカウント
							int knockObjCount = 0 ;

							// ノックバック(引き寄せ)させることができる相手チームか確認
							foreach(var obj in objectList)
							{
								// 調べているオブジェクトとノック対象が隣りあったか確認
								for( int x = posX ; x < posX + _owner.sizeX ; x++ )
								{									
									// Tests whether the object's anchor cell lies inside the
									// owner's sizeX by sizeZ footprint placed at (posX, posY).
									// Example: sizeX 2 and sizeZ 1 at (3,2) cover (3,2) and (4,2),
									// so an enemy at (4,2) adds 1.
									for( int y = posY ; y < posY + _owner.sizeZ ; y++ )
									{
										if( x == obj.gridPosX && y == obj.gridPosY )
										{
											knockObjCount++ ;
										}
									}									
								}
							}

							// カウントが1以上ならノックバック(引き寄せ)させることができるので格納する
							if( knockObjCount > 0 )
							{
								movePosRanking.Add( new POS_AND_COUNT( posX, posY, knockObjCount ) ) ;
							}

							// One frame per candidate cell, as in the other sweeps.
							yield return null ;
						}
					}
				}

				// 攻撃者、ノックバック対象者がいない
				if( movePosRanking.GetElementCount() == 0 )
				{
					ret = RESULT_POS_AND_COUNT.FAILED ;

					result( ret ) ;
				}
				// 攻撃者、ノックバック対象者が1人以上いる
				else
				{
					// No random pick here: the top-ranked entry is taken directly.
					var tmp   = movePosRanking.GetElementByRank( 1 ) ;
					ret = new RESULT_POS_AND_COUNT( ref tmp, true ) ;

					result( ret ) ;
				}
			}

			/*----------------------------------------------------------------
				攻撃できる武器を持っている場合、攻撃対象を決めて移動を行う
			-------------------------------------------------------------------*/
			IEnumerator AttackManyOnjectPositionByHaveWeapons( DataAccessor accessor, ObjectBase.MoveGridData [] activeMoveGridData, System.Action<RESULT_POS_AND_COUNT> result )
			{
				RESULT_POS_AND_COUNT ret = RESULT_POS_AND_COUNT.FAILED ;

				// 武器の判定を行う
				List<Weapon> weaponList = new List<Weapon>( _owner.weapons ) ;

				// Weapons are tried in list order; weapons that are not initialized are skipped,
				// and the first weapon that finds a position wins.
				for( int weaponSerialNo = 0 ; weaponSerialNo < weaponList.Count ; weaponSerialNo++ )
				{
					// 使用する武器を設定する
					Weapon weapon = weaponList[weaponSerialNo] ;

					// 使えない武器があったなら次の武器へ
					if( !weapon.initialized )
					{
						continue ;
					}

					// If the per-weapon search ends without calling back, `ret` keeps its earlier
					// value, which is FAILED or a result that was not a success, so the loop just
					// moves on.
					yield return StartCoroutine( AttackManyOnjectPosition( accessor, weapon, activeMoveGridData, delegate( RESULT_POS_AND_COUNT res1 ){ ret = new RESULT_POS_AND_COUNT( ref res1 ) ;} ) ) ;

					if( ret.bCheck )
					{
						result( new RESULT_POS_AND_COUNT( ref ret ) ) ;
						yield break ;
					}

					yield return null ;
				}

				// Reached only when no weapon produced a position.
				result( RESULT_POS_AND_COUNT.FAILED ) ;
			}

			/*----------------------------------------------------------------
				保留状態なら、攻撃可能位置に移動を行う
			-------------------------------------------------------------------*/
			protected virtual IEnumerator AttackManyOnjectPosition( DataAccessor accessor, Weapon weapon, ObjectBase.MoveGridData [] activeMoveGridData, System.Action<RESULT_POS_AND_COUNT> result )
			{
				RESULT_POS_AND_COUNT ret = RESULT_POS_AND_COUNT.FAILED ;

				MovePosRanking movePosRanking = new MovePosRanking( _owner.rankingSize ) ;

				int maxGridX     = (int)GridInput.GridManager.Instance.GRID_WIDTH ;
				int maxGridY     = (int)GridInput.GridManager.Instance.GRID_HEIGHT ;
				// Range layouts for the owner's atkRangeType; each entry is scored on its own.
				WeaponRangeManage [] weaponRangeManager = weapon.GetRangeManageArray( _owner.atkRangeType ) ;

				// 武器攻撃範囲がない場合は処理を始めない(multi武器対策として、処理の最初で行う)
				if( weaponRangeManager == null || weaponRangeManager.Length <= 0 )
				{
					// Returns without calling the callback; the caller treats this the same as
					// failure for this weapon.
					yield break ;
				}
				
				for( int rangeNo = 0 ; rangeNo < weaponRangeManager.Length ; rangeNo++ )
				{
					WeaponRangeManage wepRanMng = weaponRangeManager[rangeNo] ;

					// 移動可能グリッド上に対して計算処理を行う
					for( int roopCnt = 0 ; roopCnt < activeMoveGridData.Length ; roopCnt++ )
					{
						ObjectBase.MoveGridData gridData = activeMoveGridData[roopCnt] ;

						// グリッドを確認
						if( gridData.gridType == unit.GridMove.GRIDTYPE.NONEINRANGE )
						{
							// 対象が自分自身のグリッドには打てないように
							if( gridData.grid.IsEqual( _owner.viewTransform ) )
							{
								continue ;
							}

							// Each (range entry, cell) pair may add its own ranking entry, so one
							// cell can be ranked more than once with different counts.
							ConfirmRangeManage( accessor, weapon, gridData.grid, wepRanMng, ref movePosRanking ) ;
						}
					}
				}

				// 打てる相手がいず、攻撃移動場所を確定できなかった
				if( movePosRanking.GetElementCount() == 0 )
				{
					result( RESULT_POS_AND_COUNT.FAILED ) ;
					yield break ;
				}
				
				// 攻撃可能範囲の中から1つ選んで、移動を行う
				else
				{
					// Random pick among ranked positions, using the same rank shift as RunSkillAI.
					int selectIndex = SystemInfomation.CalculateRandom( movePosRanking.GetElementCount() ) + 1 ;
					POS_AND_COUNT tmp = movePosRanking.GetElementByRank( selectIndex ) ;
					ret = new RESULT_POS_AND_COUNT( ref tmp, true ) ;

					result( ret ) ;
					yield break ;
				}
			}

			/// <summary>
			/// Adds up hits from every RANGE_DATA in one range entry for a single cell, then
			/// records the cell once if the total is above zero.
			/// </summary>
			protected void ConfirmRangeManage( DataAccessor accessor, Weapon weapon, g_gcd cellData, WeaponRangeManage weaponRangeManager, ref MovePosRanking movePosRanking )
			{
				// 攻撃カウント(個体単位)
				int attackCount = 0 ;

				// 登録された攻撃範囲ごとに調査する
				for( int dataIndex = 0 ; dataIndex < weaponRangeManager.count ; dataIndex++ )
				{
					// Each RANGE_DATA is the head of a chain followed through `reach` in
					// ConfirmRangeData.
					WeaponRangeManage.RANGE_DATA rangeData = weaponRangeManager[dataIndex] ;

					ConfirmRangeData( accessor, weapon, cellData, rangeData, ref attackCount ) ;
				}

				// 攻撃対象になるユニットがいるかどうか確認
				if( attackCount > 0 )
				{
					movePosRanking.Add( new POS_AND_COUNT( cellData.x, cellData.y, attackCount ) ) ;
				}
			}

			/// <summary>
			/// The target cell is the standing cell plus the range offset plus the footprint
			/// offset. Example: cell (2,1), offset (3,0), sx 1 gives sPosX 6. Any return here also
			/// drops the rest of the footprint and the whole reach chain, but hits already counted
			/// are kept.
			/// </summary>
			void ConfirmRangeData( DataAccessor accessor, Weapon weapon, g_gcd cellData, WeaponRangeManage.RANGE_DATA rangeData, ref int attackCount )
			{
				for( int sx = 0 ; sx < _owner.sizeX ; sx++ )
				{
					for( int sy = 0 ; sy < _owner.sizeZ ; sy++ )
					{
						int sPosX = cellData.x + rangeData.positionX + sx ;
						int sPosY = cellData.y + rangeData.positionY + sy ;

						// 開始位置はグリッドの範囲内になるように
						if( sPosX <= 0 || 8 < sPosX || sPosY <= 0 || 4 < sPosY )
						{
							// Coordinates are accepted only in 1..8 for X and 1..4 for Y; anything
							// else stops this chain.
							return ;
						}

						// 攻撃上、影響がないか
						if( !accessor.stageInfluenceManager.IsCanPenetrate( sPosX, sPosY, _owner, weapon.emissionTypeLabel ) )
						{
							// A stage influence that the weapon's emission type cannot pass
							// through stops the chain here.
							return ;
						}

						g_dp gridData = GridInput.GridManager.Instance.gridDataMap[ sPosX, sPosY ] ;

						// オブジェクトが発生している位置ならチェックを行う
						if( gridData.obj != null )
						{
							// 自チームを耐性有りとするなら
							if( rangeData.pass )
							{
								// 敵に対して有効な攻撃であるときチームを判定して、カウントアップ
								if( !weapon.isSupportAttack )
								{
									// Hits count only when rangeData.pass is set: opposing units
									// for attack weapons, own-team units for support weapons.
									if( gridData.teamType == ( _owner.teamID ^ 1 ) )
									{
										attackCount++ ;
									}
								}
								// 味方に対して有効な攻撃であるときチームを判定して、カウントアップ
								else
								{
									if( gridData.teamType == _owner.teamID )
									{
										attackCount++ ;
									}
								}
							}

							// 弾が通過可能なグリッド上ではないなら、これ以上走査する必要がない
							if( !gridData.obj.IsCanBulletPassesdGrid( _owner, weapon.emissionTypeLabel ) )
							{
								// An object that blocks this emission type ends the scan after it
								// has been counted.
								return ;
							}
						}
					}
				}

				// 攻撃進行先のデータレンジがないなら攻撃データを登録し終えたと判断する
				if( rangeData.reach != null )
				{
					// Follows the chain to the next segment, adding into the same attackCount; the
					// chain ends where reach is null.
					ConfirmRangeData( accessor, weapon, cellData, rangeData.reach, ref attackCount ) ;
				}
			}


			/*----------------------------------------------------------------
				ノックバック、武器を使った移動先が決まらない場合、
				近く(敵のチームに対して)にいるオブジェクトへの移動を行う
			-------------------------------------------------------------------*/
			protected virtual IEnumerator MoveNearObjectPosition( DataAccessor accessor, ObjectBase.MoveGridData [] activeMoveGridData, System.Action<RESULT_POS_AND_COUNT> result )
			{
				RESULT_POS_AND_COUNT ret = RESULT_POS_AND_COUNT.FAILED ;

				int moveToTeam      = 0 ;
				// Only the first weapon decides the team: support weapons head toward allies,
				// others toward enemies. The weapons list must not be empty.
				if( _owner.weapons[0].isSupportAttack )
				{
					moveToTeam = _owner.teamID ;
				}
				else
				{
					moveToTeam = _owner.teamID ^ 1 ;
				}
				var searchObjects  = accessor.objectList.SearchObjects<ObjectBase>( moveToTeam, true, true, false ) ;
				var objectList     = new List<ObjectBase>( searchObjects ) ;
				int minDistance    = int.MaxValue ;
				int minSerialNo    = -1 ;
				int minPosX        = 0 ;
				int minPosY        = 0 ;
				int distance       = 0 ;
				int distanceX      = 0 ;
				int distanceY      = 0 ;
				int ownerPosX      = _owner.gridPosX ;
				int ownerPosY      = _owner.gridPosY ;

				// ターゲットとなるオブジェクトを探し出す
				foreach(var obj in objectList)
				{
					distanceX  = obj.gridPosX - ownerPosX ;
					distanceY  = obj.gridPosY - ownerPosY ;
					// Squared Euclidean distance is enough for comparison and avoids a square
					// root. Example: dx 3 and dy -4 give 25. The strict < keeps the first object
					// on ties.
					distance   = distanceX * distanceX + distanceY * distanceY ;

					// 今のランクが現在のものよりも小さければ、近い距離のオブジェクトとして保持する
					if( distance < minDistance )
					{
						minDistance = distance ;
						// Used only through the -1 < check, to tell whether any object was found.
						minSerialNo = obj.uniqueId ;
						minPosX     = obj.gridPosX ;
						minPosY     = obj.gridPosY ;
					}

					// Yields once per object examined.
					yield return null ;
				}

				// ターゲットが存在するなら、そのオブジェクトに対して、最も近い、移動可能なグリッド位置を探す
				if( -1 < minSerialNo )
				{ 
					bool findCheck      = false ;
					int minMoveDistance = int.MaxValue ;
					int selectMovePosX  = -1 ;
					int selectMovePosY  = -1 ;
					int maxGridX        = (int)GridInput.GridManager.Instance.GRID_WIDTH ;
					int maxGridY        = (int)GridInput.GridManager.Instance.GRID_HEIGHT ;

					// Picks the reachable NONEINRANGE cell with the smallest squared distance to
					// the target's anchor cell; ties keep the earliest cell in activeMoveGridData.
					for( int roopCnt = 0 ; roopCnt < activeMoveGridData.Length ; roopCnt++ )
					{
						ObjectBase.MoveGridData gridData = activeMoveGridData[roopCnt] ;

						// グリッドを確認
						if( gridData.gridType == unit.GridMove.GRIDTYPE.NONEINRANGE )
						{
							distanceX   = minPosX - gridData.grid.x ;
							distanceY   = minPosY - gridData.grid.y ;
							distance    = distanceX * distanceX + distanceY * distanceY ;
							
							// 今のオブジェクトとの距離が、他の格納された値より小さければ、近い距離のオブジェクトとして保持する
							if( distance < minMoveDistance )
							{
								findCheck = true ;
								minMoveDistance = distance ;
								selectMovePosX  = gridData.grid.x ;
								selectMovePosY  = gridData.grid.y ;
							}
						}
					}

					// 探すことに成功したなら、移動処理に移行する
					if( findCheck == true )
					{
						// The count is 0 because this stage measures distance, not hits.
						POS_AND_COUNT tmp = new POS_AND_COUNT( selectMovePosX, selectMovePosY, 0 ) ;
						ret = new RESULT_POS_AND_COUNT( ref tmp, true ) ;

						result( ret ) ;
						yield break ;
					}
				}

				result( RESULT_POS_AND_COUNT.FAILED ) ;
			}


			/*----------------------------------------------------------------
				オブジェクトの向きと、攻撃範囲を参照して、動く必要がある移動AIか判定する
			-------------------------------------------------------------------*/
			protected virtual bool IsCanMoveAttack()
			{
				// The base version always reports true, which makes the last trigger in
				// ConfirmActive always fire; subclasses can override it.
				return true ;
			}


			/*----------------------------------------------------------------
				保留状態なら、移動を行う
			-------------------------------------------------------------------*/
			public void RunMoveAction()
			{
				// Acts only after RunMoveAI reserved a destination, so calling it after a
				// DONT_MOVE result has no effect.
				if( _isReserveMove )
				{
					// 移動場所の手前から行動を行うように設定する
					_owner.StartMoveAction( _targetGridPosition ) ;

					// 本格的に動き出したので、フラグ修正
					_isMoving = true ;
				}
			}


			/*----------------------------------------------------------------
				行動状態にする
			-------------------------------------------------------------------*/
			public void SetActive( DataAccessor accessor )
			{
				// The _active guard stops repeat broadcasts.
				if( !_active )
				{
					_active = true ;

					// Broadcasts this AI's link number to every unit on the owner's team found by
					// SearchObjects, which may include the owner itself; each unit must have a
					// non-null ai.
					foreach( ObjectBase obj in accessor.objectList.SearchObjects<ObjectBase>( _owner.teamID, true, false, false ) )
					{
						obj.ai.ConfirmLinkNo( _linkNo ) ;
					}

				}
			}

			/// <summary>
			/// Sets _active directly instead of calling SetActive, so activation does not spread
			/// further from the units woken here.
			/// </summary>
			void ConfirmLinkNo( int linkNo )
			{
				if( _linkNo == linkNo )
				{
					_active = true ;
				}
			}
		}
	}
}
