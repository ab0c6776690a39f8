/*
 * Base for objects that open a battle dialog. CreateDlg builds the dialog from a UI parameter
 * table label, turns off normal input and hands the dialog to the input manager.
 * CallbackDestroyDlg, which DlgCtrlBase.ClearDialog calls through SendMessage, allows another
 * dialog to be opened.
 */
using UnityEngine;

// ダイアログ生成側の基底クラス
public class DlgCtrlCreateBase : brivovio.TBmonoBehaviour {
    protected GameObject _dlgObj;
    protected bool _isCreateDlg;
    protected int _UIParamtableLabel = -1;
    protected bool _enableClick = true;

    public bool EnableClick {
        get {
            return _enableClick;
        }
        set {
            _enableClick = value;
        }
    }

    public virtual void Start() {
    }

    /// <summary>
    /// The label must be 0 or more, since the default of -1 blocks CreateDlg.
    /// </summary>
    public virtual void Initialize(int paramLabel) {
        _UIParamtableLabel = paramLabel;
        _isCreateDlg = false;
        _enableClick = true;
    }

    public virtual void CreateDlg() {
        // Three guards apply: a valid label, no dialog already open, and clicks enabled. A double
        // click opens only one dialog, because the first call sets _isCreateDlg until the callback
        // clears it.
        if (_UIParamtableLabel > -1 && !_isCreateDlg && _enableClick) {
            _enableClick = false;
            UIMgr.BattleUIManager.Instance.ButtonInputActiveChange(false);
            _dlgObj = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(_UIParamtableLabel);
            // The created object must carry DlgCtrlBase or a subclass, or null is passed to
            // showDialog.
            DlgCtrlBase dlg = _dlgObj.GetComponent<DlgCtrlBase>();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.UserInputDisable();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.DisableBackKeyControl();
            TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.showDialog(dlg);
            _isCreateDlg = true;
        }
    }

    public void setEnableClick(bool enable) {
        _enableClick = enable;
    }

    // ダイアログ破棄時のコールバック
    public void CallbackDestroyDlg() {
        _isCreateDlg = false;
        _enableClick = true;
    }
}
