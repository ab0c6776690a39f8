/*
 * Owns every layout of the unit compose screen. Awake adds each layout as a component on this
 * object and stores it in an array indexed by LayoutType, and typed properties read a slot back
 * with an as cast. Initialize starts a coroutine that works through the slots in LayoutType order:
 * it waits for each loading layout to report loaded, runs that layout's Initialize coroutine and
 * hides it, then raises isSetupCompleted for callers to poll. The bulk methods walk the slots from
 * LayoutType.TOP up to MAX to hide, deactivate, back up or restore them.
 */
namespace composeScene
{
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Layout;

public class UnitObjectManager : MonoBehaviour
{
	// ロード終了フラグ
    bool _is_setup_completed;

    // ロード終了フラグ取得
    public bool isSetupCompleted
    {
        // False until InitializeObjects has passed over every slot; nothing here sets it back to
        // false.
        get { return _is_setup_completed; }
    }

    // 各レイアウトの配列
    UnitLayoutBase[]		_layouts = new UnitLayoutBase[(int)LayoutType.MAX];

    /// <summary>
    /// 各レイアウトのアクセッサー:ArrayAccessor
    /// </summary>
    /// <param name="index">LayoutType</param>
    /// <returns>UnitLayoutBase</returns>
    public UnitLayoutBase this[int index]
    {
        get
        {
            // No bounds check: an index outside 0 to MAX-1 throws IndexOutOfRangeException, and a
            // slot not filled in Awake returns null.
            return _layouts[index];
        }
    }


    // 共通部
    public UnitLayoutCommon LayoutCommon
    {
        // The as cast returns null, rather than throwing, when the slot is empty or holds another
        // type.
        get { return _layouts[( int )LayoutType.COMMON] as UnitLayoutCommon; }
    }

    UnitLayoutCommon _LayoutCommon
    {
        get { return LayoutCommon; }
        // The private setters let Awake store each component in its LayoutType slot.
        set { _layouts[( int )LayoutType.COMMON] = value; }
    }

    // トップ
    public UnitLayoutTop LayoutTop
    {
        get { return _layouts[( int )LayoutType.TOP] as UnitLayoutTop; }
    }
    
    UnitLayoutTop _LayoutTop
    {
        get { return LayoutTop; }
        set { _layouts[( int )LayoutType.TOP] = value; }
    }

    // 部隊編成
    public PlatoonInfomation LayoutPlatoon
    {
        get { return _layouts[( int )LayoutType.PLATOON] as PlatoonInfomation; }
    }
    
    PlatoonInfomation _LayoutPlatoon
    {
        get { return LayoutPlatoon; }
        set { _layouts[( int )LayoutType.PLATOON] = value; }
    }

    // 進化
    public Evolution LayoutEvolution
    {
        get { return _layouts[( int )LayoutType.EVOLUTION] as Evolution; }
    }
    
    Evolution _LayoutEvolution
    {
        get { return LayoutEvolution; }
        set { _layouts[( int )LayoutType.EVOLUTION] = value; }
    }

    // 進化エフェクト
    public EvolutionEffect			LayoutEvolutionEffect
    {
        get { return _layouts[( int )LayoutType.EVOLUTION_EFFECT] as EvolutionEffect; }
    }
    
    EvolutionEffect _LayoutEvolutionEffect
    {
        get { return LayoutEvolutionEffect; }
        set { _layouts[( int )LayoutType.EVOLUTION_EFFECT] = value; }
    }

    // ビルドアップ画面を取得する
    public Buildup LayoutBuildup
    {
        get { return _layouts[( int )LayoutType.BUILDUP] as Buildup; }
    }
    
    Buildup _LayoutBuildup
    {
        get { return LayoutBuildup; }
        set { _layouts[( int )LayoutType.BUILDUP] = value; }
    }

    // 素材確認ダイアログ
    public UnitDialogConfirmMaterials LayoutConfirmMaterialsDialog
    {
        get { return _layouts[( int )LayoutType.DIALOG_CONFIRM_MATERIALS] as UnitDialogConfirmMaterials; }
    }
    
    /// <summary>
    /// This setter is public, so outside code can replace the materials dialog slot.
    /// </summary>
    public UnitDialogConfirmMaterials _LayoutConfirmMaterialsDialog
    {
        get { return LayoutConfirmMaterialsDialog; }
        set { _layouts[( int )LayoutType.DIALOG_CONFIRM_MATERIALS] = value; }
    }

    // ビルドアップエフェクト
    public BuildupEffect			LayoutBuildupEffect                                
    {
        get { return _layouts[( int )LayoutType.BUILDUP_EFFECT] as BuildupEffect; }
    }
    
    /// <summary>
    /// Public as well, so the buildup effect slot can be replaced from outside.
    /// </summary>
    public BuildupEffect _LayoutBuildupEffect
    {
        get { return LayoutBuildupEffect; }
        set { _layouts[( int )LayoutType.BUILDUP_EFFECT] = value; }
    }

    // ビルドアップ結果ダイアログ
    public UnitDialogBuildupResult LayoutBuildupResult
    {
        get { return _layouts[( int )LayoutType.DIALOG_BUILDUP_RESULT] as UnitDialogBuildupResult; }
    }

    // メダル確認ダイアログ
    public UnitDialogConfirmMedals LayoutConfirmMedalsDialog
    {
        get { return _layouts[( int )LayoutType.DIALOG_CONFIRM_MEDALS] as UnitDialogConfirmMedals; }
    }

    // メダル確認ダイアログ
    UnitDialogConfirmMedals _LayoutConfirmMedalsDialog
    {
        get { return LayoutConfirmMedalsDialog; }
        set { _layouts[( int )LayoutType.DIALOG_CONFIRM_MEDALS] = value; }
    }
    
    UnitDialogBuildupResult _LayoutBuildupResult
    {
        get { return LayoutBuildupResult; }
        set { _layouts[( int )LayoutType.DIALOG_BUILDUP_RESULT] = value; }
    }

    // メダル表示
    public UnitLayoutShowMedals LayoutShowMedals
    {
        get { return _layouts[( int )LayoutType.SHOW_MEDALS] as UnitLayoutShowMedals; }
    }
    
    UnitLayoutShowMedals _LayoutShowMedals
    {
        get { return LayoutShowMedals; }
        set { _layouts[( int )LayoutType.SHOW_MEDALS] = value; }
    }
    
    // 転属画面を取得する
    public UnitLayoutTransfer LayoutTransfer
    {
        get { return _layouts[( int )LayoutType.TRANSFER] as UnitLayoutTransfer; }
    }
    
    UnitLayoutTransfer _LayoutTransfer
    {
        get { return LayoutTransfer; }
        set { _layouts[( int )LayoutType.TRANSFER] = value; }
    }
    
    // 俯瞰図を取得する
    public UnitLayoutOverView LayoutOverView
    {
        get { return _layouts[( int )LayoutType.OVERVIEW] as UnitLayoutOverView; }
    }
    
    UnitLayoutOverView _LayoutOverView
    {
        get { return LayoutOverView; }
        set { _layouts[( int )LayoutType.OVERVIEW] = value; }
    }

    // アイコンセレクタを取得する
    public IconSelector LayoutIconSelector
    {
        get { return _layouts[( int )LayoutType.ICONSELECTOR] as IconSelector; }
    }
    
    IconSelector _LayoutIconSelector
    {
        get { return LayoutIconSelector; }
        set { _layouts[( int )LayoutType.ICONSELECTOR] = value; }
    }
    
    // レイアウト転属ダイアログを取得する
    public UnitTransferDlg LayoutTransferDlg
    {
        get { return _layouts[( int )LayoutType.TRANSFER_DIALOG] as UnitTransferDlg; }
    }
    
    /// <summary>
    /// Public as well, so the transfer dialog slot can be replaced from outside.
    /// </summary>
    public UnitTransferDlg _LayoutTransferDlg
    {
        get { return LayoutTransferDlg; }
        set { _layouts[( int )LayoutType.TRANSFER_DIALOG] = value; }
    }
    
    // レイアウトイベント部隊ダイアログを取得する
    public EventUnitView LayoutEventUnitView
    {
        get { return _layouts[( int )LayoutType.EVENT_UNIT_DIALOG] as EventUnitView; }
    }
    
    EventUnitView _LayoutEventUnitView
    {
        get { return LayoutEventUnitView; }
        set { _layouts[( int )LayoutType.EVENT_UNIT_DIALOG] = value; }
    }
    
    /// <summary>
    /// 部隊枠表示フラグ
    /// </summary>
    public List<int[]> StatusSetFlags
    {
        // Builds a new list on each read, adding each non-null statusSetFlags in LayoutType order.
        // It reads every slot from 0 to MAX-1, so each slot must hold a layout.
        get
        {
            List<int[]> result_array = new List<int[]>();
            
            for( int i = 0; i < ( int )LayoutType.MAX; i ++ )
            {
                if( _layouts[i].statusSetFlags != null )
                    result_array.Add( _layouts[i].statusSetFlags );
            }
            
            return result_array;
        }
    }

	/// <summary>
	/// Runs when the component is created, before its Start. The order of these AddComponent calls
	/// does not set the load order; InitializeObjects walks the slots by LayoutType value.
	/// </summary>
	void Awake()
	{
		// 各レイアウトをコンポーネントに登録
		_LayoutCommon = gameObject.AddComponent<UnitLayoutCommon>();
		_LayoutTop = gameObject.AddComponent<UnitLayoutTop>();
		_LayoutPlatoon = gameObject.AddComponent<PlatoonInfomation>();
		_LayoutIconSelector = gameObject.AddComponent<IconSelector>();
		_LayoutEvolution = gameObject.AddComponent<Evolution>();
		_LayoutEvolutionEffect = gameObject.AddComponent<EvolutionEffect>();
		_LayoutBuildup = gameObject.AddComponent<Buildup>();
		_LayoutConfirmMaterialsDialog = gameObject.AddComponent<UnitDialogConfirmMaterials>();
		_LayoutBuildupEffect	= gameObject.AddComponent<BuildupEffect>();
		_LayoutBuildupResult	= gameObject.AddComponent<UnitDialogBuildupResult>();
		_LayoutConfirmMedalsDialog = gameObject.AddComponent<UnitDialogConfirmMedals>();
		_LayoutShowMedals         = gameObject.AddComponent<UnitLayoutShowMedals>();
		_LayoutTransfer			= gameObject.AddComponent<UnitLayoutTransfer>();
		_LayoutTransferDlg		= gameObject.AddComponent<UnitTransferDlg>();
		_LayoutOverView			= gameObject.AddComponent<UnitLayoutOverView>();
		_LayoutEventUnitView	= gameObject.AddComponent<EventUnitView>();
	}

    /// <summary>
    /// 外部アクセス用初期化関数
    /// </summary>
    public void Initialize()
    {
        // The coroutine is started by its name string, so renaming InitializeObjects breaks this
        // call.
        StartCoroutine( "InitializeObjects" );
    }

    /// <summary>
    /// マルチフレーム分割ロード
    /// </summary>
    IEnumerator InitializeObjects()
    {
        // Layouts are handled one at a time: each waits for its load, and its own Initialize
        // coroutine must finish before the next slot is examined.
        for( int i = 0; i < ( int )LayoutType.MAX; i ++ )
        {
            // Layouts whose isLoading is false are skipped, so they are neither initialized nor
            // hidden here.
            if( _layouts[i].isLoading == false )
                continue;
            
            // Polls once per frame; if a loading layout never reports loaded, setup never
            // completes.
            while( _layouts[i].IsLoaded == false )
                yield return null;
            
            yield return StartCoroutine( _layouts[i].Initialize() );
            // Each layout initialized here ends up hidden.
            _layouts[i].SetVisibility( false );
        }
        
        _is_setup_completed = true;
    }


    public void AllCleanObject()
    {
        int max = (int)LayoutType.MAX;
        // Starts at TOP, so slots before it in LayoutType are left alone. Empty slots and slots
        // not yet loaded are skipped.
        for (int i = (int)LayoutType.TOP; i < max; ++i)
        {
            if (_layouts[i] == null || _layouts[i].IsLoaded == false) continue;

            _layouts[i].SetVisibility(false);
            _layouts[i].SetActive(false);
        }
    }

    /// <summary>
    /// 指定レイアウトをコピー
    /// </summary>
    public void RegisterBackup()
    {
        //== レジスト
        int max = (int)LayoutType.MAX;
        for (int i = (int)LayoutType.TOP; i < max; ++i)
        {
            // There is no null or loaded check here, so every slot from TOP onward must hold a
            // layout.
            _layouts[i].RegisterBuckup();
        }
    }

    /// <summary>
    /// 指定レイアウトのコピーを戻す
    /// </summary>
    public void RepairBackup()
    {
        //== 復旧
        int max = (int)LayoutType.MAX;
        // Restores what RegisterBackup stored, over the same range of slots.
        for (int i = (int)LayoutType.TOP; i < max; ++i)
        {
            _layouts[i].RepairBackup();
        }
    }

    public void SetAllVisibility( bool isVisibility )
	{
	    int max = (int)LayoutType.MAX;
        // Hides each layout from TOP onward; slots before TOP are left as they are.
        for (int i = (int)LayoutType.TOP; i < max; ++i)
		{
            _layouts[i].SetVisibility(false);
		}
	}

	/// <summary>
	/// レイアウトオブジェクトを取得する
	/// </summary>
	/// <param name="layout_type">LayoutType</param>
	public UnitLayoutBase GetLayout( int layout_type )
	{
		// Same lookup as the indexer, with the same behaviour for out-of-range indices.
		return _layouts[layout_type];
	}
}

}
