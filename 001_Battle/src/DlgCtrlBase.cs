/*
 * Base behaviour for battle dialogs. On Start it registers the dialog's screen rectangle with the
 * input manager, and it provides button handlers for subclasses to override. The exit and no
 * handlers close the dialog through ClearDialog. MenuFrameOut plays the frame's fade and scale in
 * reverse and schedules ClearDialog for when the fade ends. ClearDialog restores input, chat
 * controls and the menu button, notifies the creating DlgCtrlCreateBase through
 * CallbackDestroyDlg, and destroys the dialog. Two menu layouts are handled, chosen by
 * INGameUIResident2.
 */
using UnityEngine;

// ダイアログ制御の基底クラス
public class DlgCtrlBase : brivovio.TBmonoBehaviour {
    protected DlgCtrlCreateBase _createBaseObj;
    /// <summary>
    /// Set by MenuFrameOut. When it is true, ClearDialog re-enables clicking on the menu button.
    /// </summary>
    protected bool _InputMenuBtn;
    protected bool _appearFlg;
    protected bool _disappearFlg;
    protected int _dlgParamLabel = -1;

    public DlgCtrlCreateBase CreateBaseObj {
        get {
            return _createBaseObj;
        }
        set {
            _createBaseObj = value;
        }
    }

    // 出現・消滅アニメーション中でない
    public bool IsStable {
        get {
            return !_appearFlg && !_disappearFlg;
        }
    }

    /// <summary>
    /// Needs a UIWidget on the same object. NGUI orders worldCorners bottom-left, top-left,
    /// top-right, bottom-right, so corners 0 and 2 give the bottom-left and top-right screen points
    /// of the rectangle.
    /// </summary>
    public virtual void Start() {
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        Vector3[] corners = widget.worldCorners;
        for (int i = 0; i < 4; i++) {
            corners[i] = UIMgr.BattleUIManager.Instance.WorldtoScreenPos(corners[i]);
        }
        TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.SetDlgRect(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
    }

    public virtual void OnPress_INRange() {
    }

    public virtual void OnPress_OUTRange() {
    }

    // 閉じるボタン
    public virtual void OnPress_BTN_EXIT() {
        ClearDialog();
    }

    public virtual void OnPress_BTN_YES() {
    }

    public virtual void OnPress_BTN_NO() {
        ClearDialog();
    }

    /// <summary>
    /// Child 0 must be the frame that carries the fade and scale tweens.
    /// </summary>
    public void MenuFrameOut(bool inputMenuBtn = false) {
        _InputMenuBtn = inputMenuBtn;
        Transform frame = transform.GetChild(0);
        TweenAlpha alpha = frame.GetComponent<TweenAlpha>();
        if (alpha != null) {
            // Clearing first stops earlier finish handlers from firing. Adding with oneShot true
            // makes ClearDialog run once.
            alpha.onFinished.Clear();
            EventDelegate.Add(alpha.onFinished, new EventDelegate(ClearDialog), true);
            // If the frame has no TweenAlpha, ClearDialog is not scheduled here and the dialog
            // stays open.
            alpha.PlayReverse();
        }
        TweenScale scale = frame.GetComponent<TweenScale>();
        if (scale != null) {
            scale.PlayReverse();
        }
        // In the resident layout, the menu set's Fade overlay is also faded out.
        if (UIMgr.BattleUIManager.Instance.INGameUIResident2()) {
            GameObject menuSet = UIMgr.BattleUIManager.Instance.GetMenuButtonSetObject();
            if (menuSet) {
                Transform fade = menuSet.transform.Find("Fade");
                if (fade) {
                    TweenAlpha fadeAlpha = fade.GetComponent<TweenAlpha>();
                    if (fadeAlpha) {
                        fadeAlpha.PlayReverse();
                    }
                }
            }
        }
    }

    public virtual void ClearDialog() {
        // Button input comes back only when the input manager reports that user input can be
        // enabled.
        if (TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.UserInputEnableIfCanUserInputEnable()) {
            UIMgr.BattleUIManager.Instance.ButtonInputActiveChange(true);
        }
        TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.UpdateAutoButtonEnabled();
        MultiChatCtrl chatCtrl = MultiChatCtrl.SearchObject();
        if (chatCtrl != null) {
            chatCtrl.SetAllActiveCollider();
            chatCtrl.EnableOpenButton();
        }
        TBsingletonMonoBehaviour<UserInput.UserInputMgr>.Instance.DestroyDialog();
        if (_createBaseObj != null) {
            // The creator resets its open and click flags in CallbackDestroyDlg, so it can open a
            // dialog again.
            _createBaseObj.SendMessage("CallbackDestroyDlg");
        }
        if (UIMgr.BattleUIManager.Instance.INGameUIResident2()) {
            GameObject menuSet = UIMgr.BattleUIManager.Instance.GetMenuButtonSetObject();
            if (menuSet) {
                Transform fade = menuSet.transform.Find("Fade");
                if (fade) {
                    // In the resident layout the fade overlay is stopped and hidden, while in the
                    // other layout the FADE_SCREEN object is destroyed.
                    fade.GetComponent<UITweener>().enabled = false;
                    fade.gameObject.SetActive(false);
                }
            }
            GameObject menuButton = UIMgr.BattleUIManager.Instance.GetMenuButtonObject();
            if (_InputMenuBtn && menuButton) {
                menuButton.GetComponent<MenuDlgCreate>().setEnableClick(true);
            }
        } else {
            GameObject fadeScreen = GameObject.Find("2DUI/dlgPanel/FADE_SCREEN");
            if (fadeScreen != null) {
                Destroy(fadeScreen);
            }
            GameObject menuButton = GameObject.Find("2DUI/dlgPanel/C_Btn_Menu01/Btn_Menu02");
            if (_InputMenuBtn && menuButton) {
                menuButton.GetComponent<MenuDlgCreate>().setEnableClick(true);
            }
        }
        // Destruction comes last, after every piece of shared input and menu state has been
        // restored.
        Destroy(gameObject);
    }

    /// <summary>
    /// Hides the dialog without calling ClearDialog, so input, menu and creator state are left as
    /// they are.
    /// </summary>
    private void OnCallChildDlg() {
        gameObject.SetActive(false);
    }

    public virtual void OnPress_BTN_DETAIL() {
        OnCallChildDlg();
    }

    /// <summary>
    /// Finds the menu button by name anywhere in the scene and does nothing if it is missing.
    /// </summary>
    protected void MenuBtnEnableValue(bool enable) {
        GameObject menuButton = GameObject.Find("Btn_Menu02");
        if (menuButton) {
            MenuDlgCreate create = menuButton.GetComponent<MenuDlgCreate>();
            if (create != null) {
                create.ClickEnableValue(enable);
            }
        }
    }

    /// <summary>
    /// Returns false when the button or its MenuDlgCreate component cannot be found.
    /// </summary>
    protected bool MenuBtnClickEnable() {
        GameObject menuButton = GameObject.Find("Btn_Menu02");
        if (menuButton) {
            MenuDlgCreate create = menuButton.GetComponent<MenuDlgCreate>();
            if (create != null) {
                return create.EnableClick;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the format string from UIMessageTable entry 328, with the current wave as argument 0
    /// and the maximum as argument 1.
    /// </summary>
    protected string CreateWaveInfoText(int currentWave, int maxWave) {
        string format = g_db.UIMessageTable.get_message(328);
        return string.Format(format, currentWave, maxWave);
    }
}
