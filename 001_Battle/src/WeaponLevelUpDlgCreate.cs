//------------------------------------------
//　ダイアログ生成クラス
//------------------------------------------
public class WeaponLevelUpDlgCreate : DlgCtrlCreateBase {
	
	//コンストラクタ
	public WeaponLevelUpDlgCreate()
	{
		
	}
	
	//----------------------------------
	//スタート
	//----------------------------------
	public override void Start()
	{
	}
	
	//-------------------------------------
	//初期化
	//-------------------------------------
	public override void Initialize( int num )
	{
		// The value is a UI table label; CreateDlg builds nothing while it is below 0.
		_UIParamtableLabel = num;
		
		// Resetting this lets the same creator build a dialog again after a new Initialize.
		_isCreateDlg = false;
	}
	
	//-------------------------------------
	//ダイアログ生成
	//-------------------------------------
	public override void CreateDlg()
	{
		//ダイアログを生成中は処理を弾く
		if( AttractInput.AttractUserInput.Singleton.IsInput )
			return;
		//ダイアログ生成
		if( _UIParamtableLabel > -1 && !_isCreateDlg ){
			
			// Buttons are disabled before the dialog is instantiated. IsInput is then set true, so
			// every CreateDlg call returns early until the dialog's own Start clears IsInput.
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(false);
			
			_dlgObj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable( _UIParamtableLabel );

			DlgCtrlBase dlg = _dlgObj.GetComponent<DlgCtrlBase>();
			
			// This creator stays marked as having made its dialog and will not create another
			// until Initialize is called again.
			_isCreateDlg = true;
			AttractInput.AttractUserInput.Singleton.IsInput = true;
		}
	}
}
