/*
 * Fills a unit level-up result dialog from two snapshots of the same unit, one before and one
 * after. Initialize must store both snapshots before Unity calls Start. Start reads them to show
 * the current and maximum level, the current HP and ATK with their gains, the unit's large sprite
 * and a header. Every number goes through SetNum, which maps digits onto named digit sprites,
 * hides the unused slots and can move a closing parenthesis to follow the last shown digit.
 */
using UnityEngine;

public class Result_UnitLevelUpDlgCtrl : brivovio.TBmonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// フォント設定
		AttractInput.AttractUserInput.Singleton.SettingRodinFont(this.gameObject);
		bool bMaxLevel        = ( _nowData.Level >= g_db.UnitParam.get_levelMax(_nowData.UnitId) );

		// Lvの文字を全て設定する
		{
			// 前が0埋めで３桁
			Transform nowLevel = this.transform.Find("Window_Set01/Win_Level_Set01/Num_LV_Set01");

			// MAXの文字
			Transform maxTag   = this.transform.Find("Window_Set01/Win_Level_Set01/Label_MAX");

			if( nowLevel && maxTag )
			{
				maxTag.gameObject.SetActive( false );

				string[] targetSpriteNames = new string[]
				{
					"Num_LV_001",
					"Num_LV_010",
					"Num_LV_100"
				};

				SetNum( nowLevel, targetSpriteNames, "Num_General01_{0:000}", _nowData.Level, false, false );
			}


			// 最大レベルは0埋めで３桁
			Transform beforeLevel = this.transform.Find("Window_Set01/Win_Level_Set01/Num_LV_Set02");
			if( beforeLevel )
			{
				int levelMax = g_db.UnitParam.get_levelMax( _nowData.UnitId );

				string[] targetSpriteNames =
					new string[3]
					{ 
					"Num_LV_100",
					"Num_LV_010",
					"Num_LV_001"
					};
				
				// Here the array lists the hundreds sprite first, and SetNum walks the digits from
				// the end.
				SetNum( beforeLevel, targetSpriteNames, "Num_General01_{0:000}", levelMax, true, false);
			}
		}

		// HPの文字を全て設定する
		{
			// 0埋め
			int nowHp    = UnitDataCalculation.CalcHpGrowthParam( _nowData.UnitId, _nowData.Level );
			int beforeHp = UnitDataCalculation.CalcHpGrowthParam( _beforeData.UnitId, _beforeData.Level );

			// 今のHP
			Transform hpTrans = this.transform.Find("Window_Set01/Win_HP_Set01/Num_HP_Set01");
			if( hpTrans )
			{
				string[] targetSpriteNames =
					new string[5]
					{ 
					"Num_HP_00001",
					"Num_HP_00010",
					"Num_HP_00100",
					"Num_HP_01000",
					"Num_HP_10000"
					};
				SetNum( hpTrans, targetSpriteNames, "Num_General01_{0:000}", nowHp, false, false);
			}

			// 上がったHP
			Transform hpUp = this.transform.Find("Window_Set01/Win_HP_Set01/Num_HP_Set02");
			if( hpUp )
			{
				string[] targetSpriteNames =
					new string[5]
					{ 
					"Num_HP_10000",
					"Num_HP_01000",
					"Num_HP_00100",
					"Num_HP_00010",
					"Num_HP_00001"
					};
				// The gain is now minus before, with the same growth formula used for both
				// snapshots; its parenthesis is moved to follow the digits.
				SetNum( hpUp, targetSpriteNames, "Num_General01_{0:000}", nowHp - beforeHp, true, true);
			}
		}

		// ATKの文字を全て設定する
		{
			// 0埋め
			int nowAtk    = UnitDataCalculation.CalcViewAtkValueGrowthParam( _nowData.UnitId, _nowData.Level );
			int beforeAtk = UnitDataCalculation.CalcViewAtkValueGrowthParam( _beforeData.UnitId, _beforeData.Level );

			// 今のATK
			Transform atkTrans = this.transform.Find("Window_Set01/Win_ATK_Set01/Num_ATK_Set01");
			if( atkTrans )
			{
				string[] targetSpriteNames =
					new string[5]
					{ 
					"Num_ATK_00001",
					"Num_ATK_00010",
					"Num_ATK_00100",
					"Num_ATK_01000",
					"Num_ATK_10000"
					};
				SetNum( atkTrans, targetSpriteNames, "Num_General01_{0:000}", nowAtk, false, false );
			}
			// 上がったATK
			Transform atkUp = this.transform.Find("Window_Set01/Win_ATK_Set01/Num_ATK_Set02");
			if( atkUp )
			{
				string[] targetSpriteNames =
					new string[5]
					{ 
					"Num_ATK_10000",
					"Num_ATK_01000",
					"Num_ATK_00100",
					"Num_ATK_00010",
					"Num_ATK_00001"
					};
				SetNum( atkUp, targetSpriteNames, "Num_General01_{0:000}", nowAtk - beforeAtk, true, true );
			}
		}

		// キャラクター画像を設定する
		{
			string[] targetSpriteNames = new string[]
			{
				"Chr_Stand_001",
				"Chr_Stand_002",
				"Chr_Stand_003"
			};

			Transform setCanvas = this.transform.Find("Chr_Stand_Set01");
			for( int i = 0; i < targetSpriteNames.Length; i++ )
			{
				// Missing slots are skipped, and every slot that exists gets the same atlas and
				// sprite name.
				Transform spriteTrans = setCanvas.Find( targetSpriteNames[i] );
				if( spriteTrans )
				{
					// プレハブをロード
                    int bundleKey = g_db.UnitParam.get_atlasBundleLabel(_nowData.UnitId);
                    string spriteName = g_db.UnitParam.get_SpriteName_Large(_nowData.UnitId);

                    GameObject tableObj;
					// Outside editor debug the atlas object comes from the UI bundle for the
					// bundle key; in the editor it is the raw object for that key. Either way it
					// must carry a UIAtlas.
					if( !AttractInput.AttractUserInput.Singleton.IsEditorDebug() )
					{
                        tableObj = AttractInput.AttractUserInput.Singleton.GetUIBundle().CreateBundleGameObjectFromTable( bundleKey );
					}else{
                        tableObj = AttractInput.AttractUserInput.Singleton.EditorRawGameObject( bundleKey );
					}
					
					UISprite spriteUI = spriteTrans.GetComponent<UISprite>();
					UIAtlas  atlasPref = tableObj.GetComponent<UIAtlas>();

					// アトラスを修正
					spriteUI.atlas = atlasPref;
					spriteUI.spriteName = spriteName;
				}
			}
		}

		// 見出し
		{
			GameObject header = AttractInput.AttractUserInput.Singleton.SearchObject( this.gameObject, "Label_DialogHeader" );
			if( header != null )
			{
				header.GetComponent<UILabel>().text = g_db.UIMessageTable.get_header( 183 );
			}
		}
	}

	/// <summary>
	/// Puts each digit of num into one sprite from targetSpriteNames, using basename to form the
	/// sprite name. reverseSetting reads the digits from last to first, and reverseController
	/// tracks the last filled sprite for the parenthesis.
	/// </summary>
	void SetNum( Transform targetPanel, string[] targetSpriteNames, string basename, int num, bool reverseSetting, bool reverseController )
	{
		// リバースの設定によって変える
		int[] nums = AttractInput.AttractUserInput.Singleton.NumberNumData( num );

		int currentIndex = 0;
		int addIndex     = 1;

		if( reverseSetting )
		{
			// Example with three names and two digits: with reverseSetting the first sprite gets
			// nums[1] and the second gets nums[0], and the third is hidden once the index reaches
			// -1. Without it the first two sprites get nums[0] and nums[1].
			currentIndex = nums.Length - 1;
			addIndex     = -1;
		}
		
		Vector3 reverseFrontPos = Vector3.zero;
		for( int i = 0; i < targetSpriteNames.Length; i++ )
		{
			Transform sprite = targetPanel.Find( targetSpriteNames[i] );
			if( sprite != null )
			{
				// An empty digit array still shows a single 0 in the first slot, and every other
				// slot is hidden.
				if( nums.Length == 0 && i == 0 )
				{
					sprite.GetComponent<UISprite>().spriteName = string.Format( basename, 0 );
					
					if( reverseController )
					{
						reverseFrontPos = sprite.localPosition;
					}
				}else if( currentIndex < nums.Length  && currentIndex > -1 )
				{
					// For example, a digit of 7 selects Num_General01_007.
					sprite.GetComponent<UISprite>().spriteName = string.Format( basename, nums[currentIndex] );	// 0埋めを３桁に設定
					currentIndex += addIndex;

					if( reverseController )
					{
						reverseFrontPos = sprite.localPosition;
					}
				}else{
					// Slots left over after the digits run out are deactivated, and digits beyond
					// the number of slots are dropped.
					sprite.gameObject.SetActive( false );
				}
			}
		}

		// 括弧用の処理
		if( reverseController )
		{
			Transform effect = targetPanel.Find("Parenthesis_R");
			if( effect != null )
			{
				// Places the right parenthesis 23 units to the right of the last filled digit and
				// keeps its y and z.
				effect.localPosition = new Vector3( reverseFrontPos.x + 23.0f, reverseFrontPos.y, reverseFrontPos.z );
			}
		}
	}

	private UnitDataInfo.UnitClassData _beforeData;
	private UnitDataInfo.UnitClassData _nowData;

	/// <summary>
	/// Only stores the snapshots; Start reads them, so this must run first.
	/// </summary>
	public void Initialize( int unitId, UnitDataInfo.UnitClassData before, UnitDataInfo.UnitClassData now )
	{
		_beforeData = before;
		_nowData = now;
	}
}
