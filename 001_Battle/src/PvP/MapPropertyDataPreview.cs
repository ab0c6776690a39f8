/*
 * Drives a unit icon for map editing. CreateObject instantiates the icon prefab under a parent and
 * attaches UnitIconButton. SetupDATA stores a DATA value and redraws the frame, the face and one
 * stat overlay, and SetViewType swaps which overlay is shown. Each drawing helper finds a named
 * child, toggles it, and fills sprites or text from g_db lookups or from the digit array that
 * NumberNumData returns. m_Data and m_ViewType are the shared state, and DATA derives HP, attack,
 * weapon and move from g_db on every read. ExportObjectData turns the icon into a CPU-team
 * Battle.ObjectBase.DATA at a given x, y, and ChangeViewTypeButton labels the switch with the
 * current view's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Battle;
using static Battle.Infomation;
using Comm.Collection;
using Comm.MathUtility;
using PvP.Comm;

namespace PvP
{
	namespace MapEdit
	{
		/// <summary>
		/// Lives on the instantiated icon prefab, and every visual change goes through child
		/// objects looked up by name; helpers using SearchObject skip the update when that child is
		/// absent.
		/// </summary>
		public class UnitIconButton : UIBehaviour
		{
			/// <summary>
			/// Holds the unit being shown; it stays DATA.zero until SetupDATA replaces it.
			/// </summary>
			private UnitIconButton.DATA m_Data = UnitIconButton.DATA.zero;
			/// <summary>
			/// Overlay currently drawn; AllClearInfomation resets it to NONE, so the next
			/// SetViewType call draws even a type equal to the previous one.
			/// </summary>
			private IconViewType m_ViewType = IconViewType.UNIT_TYPE;

			/// <summary>
			/// Child names of the five attack digit slots, read in array order so that entry 0
			/// takes numbers[0].
			/// </summary>
			protected readonly string[] _ATKIndexName = new string[]{
				"Num_UnitChrATK_00001",
				"Num_UnitChrATK_00010",
				"Num_UnitChrATK_00100",
				"Num_UnitChrATK_01000",
				"Num_UnitChrATK_10000"
			};
			// HP数値
			protected readonly string[] _HPIndexName = new string[]{
				"Num_UnitChrHP_00001",
				"Num_UnitChrHP_00010",
				"Num_UnitChrHP_00100",
				"Num_UnitChrHP_01000",
				"Num_UnitChrHP_10000"
			};
			// レベル数値
			protected readonly string[] _levelIndexName = new string[]{
				"Num_UnitChrLV_001_100",
				"Num_UnitChrLV_001_010",
				"Num_UnitChrLV_001_001"
			};
			// 魅了
			protected readonly string[] _charismaIndexName = new string[] {
				"Num_Charisma_100",
				"Num_Charisma_010",
				"Num_Charisma_001"
			};
			//=========================================================================
			// 生成開始メソッド
			public static UnitIconButton CreateObject( GameObject parent, int unitNo )
			{
				// The prefab comes from the battle UI manager while one exists, otherwise from the
				// attract-input object; both paths use the same table entry.
				GameObject obj = null;
				if( UIMgr.BattleUIManager.Instance != null )
				{
					obj = UIResourceManager.GetInstance().SearchMapEditUIInstantiate( 292, false );
				}
				else
				{
					obj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent( 292 );
				}
				obj.name = string.Format( "UnitIconButton : {0}", unitNo );
				// Assigning the parent keeps the world transform, so local position and scale are
				// reset afterwards to put the icon at the parent's origin at unit size.
				obj.transform.parent = parent.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				// The returned component has not run Start yet; initialized stays false until a
				// frame after Start begins.
				UnitIconButton unitIconButton = obj.AddComponent< PvP.MapEdit.UnitIconButton >();

				return unitIconButton;
			}
			//------------------------------------------------------------------------
			// 生成開始メソッド
			private IEnumerator Start()
			{
				AttachFont( gameObject );

				AllClearInfomation();

				// Waiting one frame before setting initialized keeps the flag false for the icon's
				// first frame.
				yield return null;
				initialized = true;
			}
			//------------------------------------------------------------------------
			// 表示更新メソッド
			public void SetupDATA( IconViewType viewType, DATA data )
			{
				m_Data = data;
				// The data is stored before any drawing, because the helpers below read m_Data
				// rather than only their arguments.
				SetupDefaultInfomation( m_Data.unitId );

				SetViewType( viewType );
				SetFade( m_Data.isFade );

				SetSelected( m_Data.isSelected );
			}
			//------------------------------------------------------------------------
			// 表示情報切り替え
			public void SetViewType( IconViewType viewType )
			{
				// Re-selecting the current view returns early; AllClearInfomation marks the cleared
				// overlay as NONE, so SetupDATA rebuilds it for new data.
				if( m_ViewType == viewType )
					return;
				// 一旦コールして、アトラスを切り替える
				CleanViewTypeInfomation();
				// Passing the same type twice makes the visibility flag true, so the chosen
				// overlay is shown.
				SetViewType( viewType, viewType );
				m_ViewType = viewType;
				// The clean-up hid the fade and the cursor; the data still says whether they show.
				SetFade( m_Data.isFade );
				SetSelected( m_Data.isSelected );
			}
			//------------------------------------------------------------------------
			// 表示情報切り替え
			private void SetViewType( IconViewType newType, IconViewType seachType )
			{
				// value is true only when both types match; the public SetViewType passes the same
				// type twice, so the overlay it draws is visible.
				bool value = newType == seachType;

				// MOVE_VALUE and LEVEL both draw into the Num_UnitChrLV_Set_01 group and differ
				// only in labels and offsets; a type with no case, such as NONE, draws nothing.
				switch( newType )
				{
				case IconViewType.UNIT_TYPE:
					SetTypeInfo( value, g_db.UnitParam.get_type( m_Data.unitId ) );
					break;
				case IconViewType.HP:
					SetHPValue( value, m_Data.hp );
					break;
				case IconViewType.ATTACK:
					SetAttackValue( value, m_Data.viewAtkValue );
					break;
				case IconViewType.WEAPON:
					// 武器
					SetText( value, g_db.WeaponParam.get_weaponName( m_Data.weaponId ) );
					break;
				case IconViewType.MOVE_VALUE:
					SetMoveValue( value, m_Data.moveValue );
					break;
				case IconViewType.LEVEL:
					SetLevelValue( value, m_Data.unitId, m_Data.level );
					break;
				case IconViewType.RARITY:
					SetRarity( value, g_db.UnitParam.get_rarity( m_Data.unitId ) );
					break;
				}
			}
			//------------------------------------------------------------------------
			// 情報取得
			public void GetData( ref DATA result ) { result = m_Data; }
			//------------------------------------------------------------------------
			// 選択
			public void SetSelectedButton( bool value )
			{
				// Both the stored flag and the cursor change, so later redraws through SetViewType
				// keep the selection.
				m_Data.isSelected = value;
                SetSelected( m_Data.isSelected );
            }
			//------------------------------------------------------------------------
			// 選択されているかどうか
			public bool IsSelected()
			{
				return m_Data.isSelected;
			}
			//------------------------------------------------------------------------
			// 一意のIDと合致するか
			public bool IsEquealUniqueId( int uniqueId )
			{
				// DATA.zero and the int constructor leave uniqueId at 0, so asking for 0 matches
				// an icon that was never given one.
				return m_Data.uniqueId == uniqueId;
			}
			//------------------------------------------------------------------------
			// 当たり判定
			public bool ConfirmHit( Vector2 position )
			{
				// Delegates to the shared UIBehaviour.ConfirmHit with this object's collider and
				// the "GUI" argument.
				return UIBehaviour.ConfirmHit( "GUI", this.collider, position );
			}
			//------------------------------------------------------------------------
			// 情報エクスポート
			public Battle.ObjectBase.DATA ExportObjectData( int x, int y )
			{
				// The category label picks the move pattern: labels 1 to 3 and 10, 12, 13 or 14
				// give 31, and any other label, for example 11, leaves 0.
				int label = g_db.UnitParam.get_unitCategoryLabel( m_Data.unitId );
				int movePattern = 0;
				switch( label )
				{
				case 1:
				case 2:
				case 3:
					movePattern = 31;	// 飛空
					break;
				case 10:
				case 12:
				case 13:
				case 14:
					movePattern = 31;	// 飛空
					break;
				}

				// Most fields come straight from m_Data, the team is fixed to TeamID.CPU, the
				// leader flag becomes 1 or 0, and the remaining slots get constants; a leader at
				// level 20 exports level 20 and 1 in the leader slot.
				return new Battle.ObjectBase.DATA(
					x,
					y,
					m_Data.unitId,
					TeamID.CPU,
					0,
					m_Data.uniqueId,
					m_Data.level,
					movePattern,
					-1,
					0,
					m_Data.hpBonus,
					m_Data.attackBonus,
					m_Data.attackMemory,
					m_Data.defenseMemory,
					m_Data.criticalMemory,
					m_Data.skillLevel,
					0,
					0,
					m_Data.isLeader == true ? 1 : 0,
					0
				);
			}
			//------------------------------------------------------------------------
			// 座標セット
			public void SetPosition( Vector2 position )
			{
				// Sets the world position, so the value is not relative to the parent.
				transform.position = position;
			}
			public void SetActive( bool value )
			{
				gameObject.SetActive( value );
			}
			public bool IsActive()
			{
				// activeSelf reports only this object's own flag, ignoring whether a parent is
				// inactive.
				return gameObject.activeSelf;
			}
			#region // 情報初期化メソッド
			//------------------------------------------------------------------------
			// デフォルト情報設定
			private void SetupDefaultInfomation( int unitID )
			{
				// Starts from a blank icon, then shows the frame and the face, shows the inner
				// frame and leader icon only for leaders, and keeps the gimmick icon hidden.
				AllClearInfomation();
				// The type is read from m_Data.unitId, not from the unitID argument; SetupDATA
				// passes the same value for both.
				int type = g_db.UnitParam.get_type( m_Data.unitId );
				SetFrame( true, type);
				SetInfoFrame( m_Data.isLeader, type );
				SetUnitFace( true, unitID );
				SetGimmick( false );
			}
			//------------------------------------------------------------------------
			// 表示リセット
			public void AllClearInfomation()
			{
				// The weapon text in Font_L01 is not touched here; CleanViewTypeInfomation hides
				// it.
				SetFrame( false, 0 );
				SetInfoFrame( false, 0 );
				SetUnitFace( false, 0 );
				SetGimmick( false );

				SetTypeInfo( false, 0 );
				SetLevelValue( false, 0, 0 );
				SetHPValue( false, 0 );
				SetAttackValue( false, 0 );

				SetRarity( false, 0 );

				SetFade( false );
				SetSelected( false );
				// No view's overlay is shown now.
				m_ViewType = IconViewType.NONE;
			}
			//------------------------------------------------------------------------
			// 表示タイプリセット
			private void CleanViewTypeInfomation()
			{
				// Hides only the switchable overlays plus fade and cursor, while frames and face
				// stay; hiding the level group also hides the move value, which shares it.
				SetTypeInfo( false, 0 );
				SetLevelValue( false, 0, 0 );
				SetHPValue( false, 0 );
				SetAttackValue( false, 0 );
				SetRarity( false, 0 );
				SetText( false, string.Empty );
				SetFade( false );
				SetSelected( false );
			}
			//------------------------------------------------------------------------
			// 一番外にある枠状フレーム
			private void SetFrame( bool visibleFlag, int type )
			{
				// The colour is set even when hiding; AllClearInfomation passes type 0.
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Frame01" );
				if( target != null )
				{
					target.SetActive( visibleFlag );
					var sprite = target.GetComponent<UISprite>();
					sprite.color = UnitIconSetter.GetUnitTypeColor(type);
				}
			}
			//------------------------------------------------------------------------
			// 指揮官アイコンと二番目のフレーム
			private void SetInfoFrame( bool visibleFlag, int type )
			{
				// 枠状フレームはユニットタイプにより色が違う
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Frame02" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					var sprite = target.GetComponent<UISprite>();
					sprite.color = UnitIconSetter.GetUnitTypeColor( type );
				}

				// The leader icon takes the same visibility as Frame02, so leaders get both and
				// other units neither.
				target = Battle.BattleBehaviour.SearchObject( gameObject, "Icon_Leader_001" );
				if( target != null )
				{
					target.SetActive( visibleFlag );
				}
			}
			//------------------------------------------------------------------------
			// ユニット顔アイコン
			private void SetUnitFace( bool visibleFlag, int unitID )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Unit_Chr_001" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					var sprite = target.GetComponent<UISprite>();

					// A face atlas label of 0 makes LoadBundleFaceAtlas return null, which leaves
					// the sprite without an atlas.
					sprite.atlas = LoadBundleFaceAtlas( g_db.UnitParam.get_faceAtlasLabel( unitID ) );
					sprite.spriteName = g_db.UnitParam.get_faceIconName( unitID );
				}
			}
			//------------------------------------------------------------------------
			// ギミックアイコン
			private void SetGimmick( bool visibleFlag )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Icon_Gimmick" );
				if( target != null )
				{
					target.SetActive( visibleFlag );
				}
			}
			//------------------------------------------------------------------------
			// 割り当てられた任意の文字
			private void SetText( bool visibleFlag, string setText )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Font_L01" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					var label = target.GetComponent<UILabel>();
					label.text = setText;
				}
			}
			//------------------------------------------------------------------------
			// ユニットタイプ関連アイコン
			private void SetTypeInfo( bool visibleFlag, int type )
			{
				// ユニットタイプに対応した色
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Icon_UC_ArmsSort_Base" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					var sprite = target.GetComponent<UISprite>();
					sprite.color = UnitIconSetter.GetUnitTypeColor( type );
				}

				// ユニットタイプアイコン
				target = Battle.BattleBehaviour.SearchObject( gameObject, "Icon_UC_ArmsSort_001" );
				if( target != null )
				{
					target.SetActive( visibleFlag );
					var sprite = target.GetComponent<UISprite>();
					
					// The icon sprite name is the unit type table's sub-icon for the same type
					// that tints the base.
					sprite.spriteName = g_db.UnitType.get_subIconSpriteName(type);
				}
			}
			//------------------------------------------------------------------------
			// レベル値
			private void SetLevelValue( bool visibleFlag, int unitID, int level )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Num_UnitChrLV_Set_01" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					if( visibleFlag == true )
					{
						// レベル最大値
						int maxLevel = g_db.UnitParam.get_levelMax( unitID );
						// maxExcess is true at or above the cap, for example cap 80 with level 80
						// or 85; then the MAX label shows and all three digit slots are hidden.
						bool maxExcess = maxLevel <= level;

						// 数字を3桁ピッタシ表示するためのやり方
						int[] numbers = NumberNumData( level );

						var lv = target.transform.Find( "Font_LV" );
						var lvSprite = lv.GetComponent<UISprite>();

						var maxObj = target.transform.Find( "Font_MAX" );
						var maxSprite = maxObj.GetComponent<UISprite>();

						var noneObj = target.transform.Find( "Font_No" );
						var noneSprite = noneObj.GetComponent<UISprite>();

						if( lvSprite != null )
						{
							lvSprite.enabled = true;
						}

						if( maxSprite != null )
						{
							maxSprite.enabled = maxExcess;
						}

						if( noneSprite != null )
						{
							noneSprite.enabled = false;
						}

						// Shorter numbers shift the whole group right by 10 per missing digit: 3
						// digits sit at 0, 2 at 10, 1 at 20, and an empty array at 0.
						float xx;
						if(  3 <= numbers.Length ){
							xx = 0;
						} else 
						if( numbers.Length == 2 ){
							xx = 10;
						} else
						if( numbers.Length == 1 ){
							xx = 20;
						} else{
							xx=-0;
					}

						target.transform.localPosition = new Vector3( xx, 0, 0 );

						// Slots are filled in _levelIndexName order from the last array entry
						// backward, so with digits {a, b} the first slot gets b, the second a, and
						// the third is hidden; with more than three entries the lowest indexes are
						// not drawn.
						int index = numbers.Length-1;
						for( int i=0; i < _levelIndexName.Length; i++ )
						{
							var num = target.transform.Find( _levelIndexName[i] );
							if( index > -1 && !maxExcess)
							{
								num.GetComponent<UISprite>().enabled = visibleFlag;
								// The format pads to two places, so digit 7 selects
								// Num_UnitInfo_001_07.
								num.GetComponent<UISprite>().spriteName = string.Format( "Num_UnitInfo_001_{0:00}", numbers[index] );
								index-=1;
							}
							else
							{
								num.GetComponent<UISprite>().enabled = false;
							}
						}
					}
				}
			}
			//------------------------------------------------------------------------
			// HP値
			private void SetHPValue( bool visibleFlag, int value )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Num_UnitChrHP_Set_01" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					if( visibleFlag == true )
					{
						// 数字を3桁ピッタシ表示するためのやり方
						int[] numbers = NumberNumData( value );

						// Digits are spaced 18 apart and centred on 0: the first x is (count - 1)
						// * 9, so three digits sit at 18, 0 and -18, and one digit sits at 0.
						float size = 18f;
						// 初期位置
						float xx;
						if( numbers.Length > 0 ){
							xx = ( numbers.Length-1 ) * ( size/2 );
						} else {
							xx=0;
						}

						float x = xx;
						for( int i=0; i < _HPIndexName.Length; i++ )
						{
							var num = target.transform.Find( _HPIndexName[i] );
							// numbers[i] goes to the i-th named slot, moving left from the largest
							// x; slots past the array length are hidden, and entries past the
							// fifth are not drawn.
							if( i < numbers.Length )
							{
								num.GetComponent<UISprite>().enabled = true;
								num.GetComponent<UISprite>().spriteName = string.Format( "Num_UnitInfo_HP_001_{0:00}", numbers[i] );

								float y = num.localPosition.y;
								num.localPosition = new Vector3( x, y, 0 );
								x -= size;
							}
							else
							{
								num.GetComponent<UISprite>().enabled = false;
							}
						}
					}
				}
			}
			//------------------------------------------------------------------------
			// ATK値
			private void SetAttackValue( bool visibleFlag, int value )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Num_UnitChrATK_Set_01" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					if( visibleFlag == true )
					{
						// 数字を3桁ピッタシ表示するためのやり方
						int[] numbers = NumberNumData( value );

						// Same layout as SetHPValue, with the attack slot names and sprite prefix.
						float size = 18f;
						// 初期位置

						float xx;
						if( numbers.Length > 0 ){
							xx = ( numbers.Length-1 ) * ( size/2 );
						} else {
							xx = 0;
						}

						float x = xx;
						for( int i=0; i < _ATKIndexName.Length; i++ )
						{
							var num = target.transform.Find( _ATKIndexName[i] );
							if( i < numbers.Length )
							{
								num.GetComponent<UISprite>().enabled = true;
								num.GetComponent<UISprite>().spriteName = string.Format( "Num_UnitInfo_ATK_001_{0:00}", numbers[i] );

								float y = num.localPosition.y;
								num.localPosition = new Vector3( x, y, 0 );
								x -= size;
							}
							else
							{
								num.GetComponent<UISprite>().enabled = false;
							}
						}
					}
				}
			}
			//------------------------------------------------------------------------
			// 移動力
			private void SetMoveValue( bool visibleFlag, int value )
			{
				// Reuses the level number group, so MOVE_VALUE and LEVEL cannot both show at once;
				// here the LV, MAX and No labels are all hidden.
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Num_UnitChrLV_Set_01" );
				if( target != null )
				{
					target.SetActive( visibleFlag );

					if( visibleFlag == true )
					{
						// 数字を3桁ピッタシ表示するためのやり方
						int[] numbers = NumberNumData( value );

						var lv = target.transform.Find( "Font_LV" );
						var lvSprite = lv.GetComponent<UISprite>();

						var maxObj = target.transform.Find( "Font_MAX" );
						var maxSprite = maxObj.GetComponent<UISprite>();
						maxSprite.enabled = false;

						var noneObj = target.transform.Find( "Font_No" );
						var noneSprite = noneObj.GetComponent<UISprite>();

						if( lvSprite != null )
						{
							lvSprite.enabled = false;
						}

						if( noneSprite != null )
						{
							noneSprite.enabled = false;
						}

						// Same offsets as the level view, except that an empty digit array shifts
						// the group to -16.
						float xx;
						if(  3 <= numbers.Length ){
							xx = 0;
						} else 
						if( numbers.Length == 2 ){
							xx = 10;
						} else
						if( numbers.Length == 1 ){
							xx = 20;
						} else{
							xx =-16;
						}

						target.transform.localPosition = new Vector3( xx , 0, 0 );

						int index = numbers.Length-1;
						for( int i=0; i < _levelIndexName.Length; i++ )
						{
							var num = target.transform.Find( _levelIndexName[i] );
							// There is no maximum check here, so every digit up to three is drawn.
							if( index > -1 )
							{
								num.GetComponent<UISprite>().enabled = visibleFlag;
								num.GetComponent<UISprite>().spriteName = string.Format( "Num_UnitInfo_001_{0:00}", numbers[index] );
								index-=1;
							}
							else
							{
								num.GetComponent<UISprite>().enabled = false;
							}
						}
					}
				}
			}
			//------------------------------------------------------------------------
			// レア度
			private void SetRarity( bool visibleFlag, int num )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Icon_RarityStar01" );
				if( target != null )
				{
					target.SetActive( visibleFlag );
					if( visibleFlag == true )
					{
						// 数字を1桁ピッタシ表示するためのやり方
						int[] numbers = NumberNumData( num );

						// Only numbers[0] is drawn, into the star's first child; an empty array
						// hides the whole star object instead.
						if( numbers.Length > 0 )
						{
							SetupSpriteNumber(
								target.transform.GetChild(0).
								GetComponent<UISprite>(), numbers[ 0 ], 2
							);
							target.transform.GetChild(0).GetComponent<UISprite>().enabled = visibleFlag;
						}
						else
						{
							target.SetActive( false );
						}
					}
				}
			}
			//------------------------------------------------------------------------
			// フェード
			private void SetFade( bool isFade )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Icon_Fade_001" );
				if( target != null )
				{
					// Shown when the unit is drawn faded; SetupDATA and SetViewType reapply it
					// from m_Data.isFade.
					target.SetActive( isFade );
				}
			}
			//------------------------------------------------------------------------
			// 選択されているか
			private void SetSelected( bool isSelected )
			{
				var target = Battle.BattleBehaviour.SearchObject( gameObject, "Unit_IconCur01" );
				if( target != null )
				{
					target.SetActive( isSelected );
				}
			}
			//------------------------------------------------------------------------
			// The digits come from the battle UI manager when it exists, otherwise from the
			// attract-input UI, the same split as CreateObject.
			private static int[] NumberNumData( int value )
			{
				return UIMgr.BattleUIManager.Instance != null ? UIMgr.BattleUIManager.Instance.NumberNumData( value ) : AttractInput.AttractUserInput.Singleton.NumberNumData( value );
			}
			//------------------------------------------------------------------------
			// 顔画像アトラス取得
			protected UIAtlas LoadBundleFaceAtlas( int label )
			{
				if( label == 0 )
					return null;

				GameObject obj;
				// The source is chosen by whether a scene object named AttractUserInput exists,
				// not by BattleUIManager.Instance as in CreateObject, so the attract input wins
				// when both are present.
				var input = GameObject.Find( "AttractUserInput" );
				if( input != null )
				{
					// In editor-debug mode the atlas comes from EditorRawGameObject, otherwise
					// from the asset bundle for the label.
					if( AttractInput.AttractUserInput.Singleton.IsEditorDebug() == true )
					{
						obj = AttractInput.AttractUserInput.Singleton.EditorRawGameObject( label );
						return obj.GetComponent<UIAtlas>();
					}

					obj = AttractInput.AttractUserInput.Singleton.GetUIBundle().GetAtlasBundle( label );
					return obj.GetComponent<UIAtlas>();
				}
				// Without the attract object, this path needs BattleUIManager.Instance to be
				// non-null.
				if( UIMgr.BattleUIManager.Instance.IsEditorDebug() == true )
				{
					obj = UIMgr.BattleUIManager.Instance.EditorRawGameObject( label );
					return obj.GetComponent<UIAtlas>();
				}

				obj = UIMgr.BattleUIManager.Instance.GetUIBundle().GetAtlasBundle( label );
				return obj.GetComponent<UIAtlas>();
			}
			#endregion
		//==============================================================================
		//==============================================================================
		public struct DATA
			{
				/// <summary>
				/// Stored fields are copied in from map data or a live battle object; hp,
				/// viewAtkValue, weaponId and moveValue are derived from unitId and level on each
				/// read.
				/// </summary>
				public int		unitId;
				public int		uniqueId;
				public int		level;
				public int		skillLevel;
				public int		hpBonus;
				public int		attackBonus;
				public int		attackMemory;
				public int		defenseMemory;
				public int		criticalMemory;

				/// <summary>
				/// isLeader drives the inner frame, the leader icon and the exported leader flag.
				/// </summary>
				public bool		isLeader;
				public bool		isSelected;

				/// <summary>
				/// isSelected and isFade are display state only, and every constructor starts them
				/// false.
				/// </summary>
				public bool		isFade;

				/// <summary>
				/// Only the unit id is set; every other field starts at zero or false, so the
				/// result equals DATA.zero apart from unitId.
				/// </summary>
				public DATA( int u )
				{
					unitId = u;
					uniqueId = 0;
					level = 0;
					skillLevel = 0;
					hpBonus = 0;
					attackBonus = 0;
					attackMemory = 0;
					defenseMemory = 0;
					criticalMemory = 0;

					isLeader = false;
					isSelected = false;
					isFade = false;
				}

				public DATA( UNIT_DATA unitData )
				{
					unitId = unitData.unitId;
					uniqueId = unitData.uniqueId;
					level = unitData.level;
					skillLevel = unitData.skillLevel;
					hpBonus = unitData.hpBonus;
					attackBonus = unitData.attackBonus;
					attackMemory = unitData.attackMemory;
					defenseMemory = unitData.defenceMemory;
					criticalMemory = unitData.criticalMemory;

					// Only 1 counts as leader; 0 or any other value gives false.
					isLeader = unitData.isLeader == 1 ? true : false;
					isSelected = false;
					isFade = false;
				}

				/// <summary>
				/// Battle stats come from objectBase.battleData, while unitId, uniqueId, level and
				/// isLeader come from the object itself.
				/// </summary>
				public DATA( Battle.ObjectBase objectBase )
				{
					unitId = objectBase.unitId;
					uniqueId = objectBase.uniqueId;
					level = objectBase.level;
					skillLevel = objectBase.battleData.skillLevel;
					hpBonus = objectBase.battleData.hpBonus;
					attackBonus = objectBase.battleData.atkBonus;
					attackMemory = objectBase.battleData.attackMemory;
					defenseMemory = objectBase.battleData.defenseMemory;
					criticalMemory = objectBase.battleData.criticalMemory;
					isLeader = objectBase.isLeader;
					isSelected = false;
					isFade = false;
				}

				public static DATA zero
				{
					// default(DATA) zeroes every field, unitId included.
					get { return ( default( DATA ) ); }
				}
				//------------------------------------------------------------------------
				// 武器
				public int weaponId
				{
					get{
						// Returns the unit's weapon in slot 0 from g_db; the WEAPON view shows its
						// name.
						return g_db.UnitParam.get_weapons( unitId, 0 );
					}
				}
				//------------------------------------------------------------------------
				// HP
				public int hp
				{
					get
					{
						// The growth value for unitId at level plus hpBonus; a growth value of 500
						// with a bonus of 30 shows 530, which fills three HP digit slots.
						return
							// 基礎値
							UnitDataCalculation.CalcHpGrowthParam( unitId, level ) +
							// ボーナス値
							hpBonus;
					}
				}
				//------------------------------------------------------------------------
				// 物理攻撃
				public int viewAtkValue
				{
					get
					{
						return
							// 基礎値
							UnitDataCalculation.CalcViewAtkValueGrowthParam( unitId, level ) +
							// ボーナス値
							attackBonus;
					}
				}
				//------------------------------------------------------------------------
				// 移動力
				public int moveValue
				{
					get
					{
						// Read from the unit table alone, so level and bonuses do not change it.
						return g_db.UnitParam.get_moveValue( unitId );
					}
				}
			}
		}

		/// <summary>
		/// ユニット詳細表示切り替え
		/// </summary>
		internal class ChangeViewTypeButton : UIBehaviour
		{
			/// <summary>
			/// Set in Start; SetViewType writes to it, so SetViewType must run after Start.
			/// </summary>
			private UILabel m_label;
			//------------------------------------------------------------------------
			// 生成開始メソッド
			public static ChangeViewTypeButton CreateObject( GameObject parent )
			{
				// Finds an existing Btn_InfoSwitch child under the parent instead of instantiating
				// one, and attaches the component to it.
				var obj = Battle.BattleBehaviour.SearchObject( parent, "Btn_InfoSwitch" );
				return obj.AddComponent< ChangeViewTypeButton >();
			}
			// 生成開始メソッド
			private IEnumerator Start()
			{
				var obj = Battle.BattleBehaviour.SearchObject( gameObject, "Label_Info" );
				m_label = obj.GetComponent<UILabel>();

				yield return null;
				initialized = true;
			}

			public void SetViewType( IconViewType viewType )
			{
				// A type with no case, such as NONE, leaves the label empty.
				string text = string.Empty;
				switch( viewType )
				{
				case IconViewType.UNIT_TYPE:
					text = "Type";
										break;
				case IconViewType.HP:
					text = "HP";
										break;
				case IconViewType.ATTACK:
					text = "ATK";
										break;
				case IconViewType.WEAPON:
					text = "Weapon";
										break;
				case IconViewType.MOVE_VALUE:
					text = "Move";
								break;
				case IconViewType.LEVEL:
					text = "Lv";
												break;
				case IconViewType.RARITY:
					text = "Rarity";
											break;
				}

				m_label.text = text;
			}

			public bool ConfirmHit( Vector2 position )
			{
				return UIBehaviour.ConfirmHit( "GUI", this.collider, position );
			}
		}
	}
}
