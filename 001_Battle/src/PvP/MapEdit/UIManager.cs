/*
 * Builds and drives the map-edit 2D interface. The Start coroutine hides unused parts of the
 * shared 2DUI root and instantiates the map-edit set. It finds the number sprites, arrow buttons
 * and menu button, then creates the dialog manager, unit icon controller and unit information
 * view, waiting for each to report initialized before Reset(Mode.EDIT). Both touch handlers here
 * act only while the scene's touchStatus allows them and set it after acting. The menu button
 * opens a menu whose choices open a two-button confirmation, and openedDialog and pushedMenuDialog
 * decide whether a tap opens or closes.
 */
using UnityEngine;
using Battle;
using System.Collections;

namespace PvP.MapEdit
{
    /**
	 *@brief	UIマネージャークラス
	 */
    internal class UIManager : BattleBehaviour
    {
        /**
         *	@brief	オブジェクト名
         */
        private const string OBJECT_NAME = "UIManager";

        /// <summary>
        /// Toggle positions of the menu switch button: 0 while the menu dialog is shown and 1 when
        /// closed, matching what SwitchDialogButton passes to SetupMenuButton.
        /// </summary>
        private const int TOGGLE_INDEX_OPEN = 0;
        private const int TOGGLE_INDEX_CLOSE = 1;

        /**
         *	@brief	十字キーのボタンの配列
         */
        public const int ARROW_LEFT_KEY = 0;
        public const int ARROW_RIGHT_KEY = 1;

        private MapEditScene mapEditScene;
        private UnitIconController unitIconController;
        private DialogManager dialogManager;
        private ConfirmUnitInfomationView confirmUnitInfomationView;

        [SerializeField]
        private GameObject rootObject_ = null;
        [SerializeField]
        private GameObject pvpMapEditObject_ = null;

        private UISprite mainWaveLabel;
        private UISprite subWaveLabel;
        private UISprite mainUnitLabel;
        private UISprite subUnitLabel;

        private DialogBase openedDialog;
        private UIButton leftArrowButton;
        private UIButton rightArrowButton;

        private GameObject autoPlaceText;
        /// <summary>
        /// Index 0 holds the menu button's widget, used for its hit test and for showing it only in
        /// EDIT mode.
        /// </summary>
        private UIWidget[] dialogButtons = new UIWidget[1];
        /// <summary>
        /// Receives ARROW_LEFT_KEY or ARROW_RIGHT_KEY; RegisterArrowCallback must set it before an
        /// arrow release reaches WaveChangeControlMethod.
        /// </summary>
        public delegate void ClickArrowMethod(int defeatUnitOwner);
        private ClickArrowMethod clickArrowMethod;
        private DialogSwitchButton switchButton = null;

        /// <summary>
        /// True from opening the menu until SetupClosedDialog or Reset clears it; while true,
        /// SwitchDialogButton opens no new menu even if openedDialog is null.
        /// </summary>
        private bool pushedMenuDialog = false;
        /// <summary>
        /// Initialize runs right after AddComponent, before Unity calls Start, so mapEditScene is
        /// set when the coroutine needs it.
        /// </summary>
        public static UIManager CreateObject( MapEditScene scene )
        {
            GameObject createObject = new GameObject( OBJECT_NAME );
            return createObject.AddComponent<UIManager>().Initialize( scene );
        }

        public static UIManager CreateObject( GameObject rootObject, MapEditScene scene )
        {
            // The given object only hosts the component; Start still replaces rootObject_ with the
            // instantiated map-edit set.
            GameObject createObject = (rootObject != null) ? rootObject : new GameObject( OBJECT_NAME );
            return createObject.AddComponent<UIManager>().Initialize( scene );
        }

        private TouchManager touchManager
        {
            get { return mapEditScene.touchManager; }
        }

        public UnitIconController iconController
        {
            get { return unitIconController; }
        }

        public DialogManager dialog
        {
            get { return dialogManager; }
        }

        public ConfirmUnitInfomationView confirmUnitInfomation
        {
            get { return confirmUnitInfomationView; }
        }

        private UIManager Initialize( MapEditScene scene )
        {
            mapEditScene = scene;
            return this;
        }

        private IEnumerator Start()
        {
            //使用しないUIのリストを作成する.
            string[] ERASE_UI_ARRAY =
            {
                "C_Btn_Menu01",
                "Plate_ngame_UpperInfo_007",
                "UpperInfo_Set",
                "BottomInfo_Set",
            };
            //使用しないUIのリストを元に非アクティブ化する.
            GameObject uiRoot = GameObject.Find( "2DUI" );
            // Names that are not found are skipped, and the rest of the list is still handled.
            foreach (string eraseUiName in ERASE_UI_ARRAY) {
                GameObject eraseObject = SearchObject( uiRoot, eraseUiName );
                if (eraseObject != null) {
                    eraseObject.SetActive( false );
                }
            }

            yield return null;
            GameObject ui = UIResourceManager.GetInstance().SearchMapEditUIInstantiate( 291, false );
            ui.name = "MapEditSet";
            rootObject_ = ui;

            GameObject obj = null;

            // The four number sprites are found by name; SetWaveInfo and SetUnitInfo later rewrite
            // their sprite names.
            obj = SearchObject( rootObject_, "Num_Wave_L" );
            mainWaveLabel = obj.GetComponent<UISprite>();

            obj = SearchObject( rootObject_, "Num_Wave_R" );
            subWaveLabel = obj.GetComponent<UISprite>();

            obj = SearchObject( rootObject_, "Num_Place_L" );
            mainUnitLabel = obj.GetComponent<UISprite>();

            obj = SearchObject( rootObject_, "Num_Place_R" );
            subUnitLabel = obj.GetComponent<UISprite>();

            // Each arrow reference is its Btn child, which is what hit tests and notControl act
            // on.
            obj = SearchArrowButton( rootObject_, "Arrow_L" );
            leftArrowButton = obj.GetComponent<UIButton>();

            obj = SearchArrowButton( rootObject_, "Arrow_R" );
            rightArrowButton = obj.GetComponent<UIButton>();

            GameObject dlgRoot = GameObject.Find( "2DUI/dlgPanel" );
            obj = SearchObject( rootObject_, "Btn_Menu" );
            // The menu button is moved under 2DUI/dlgPanel and given a DialogSwitchButton, which
            // is awaited because the dialog methods call into it.
            obj.transform.parent = dlgRoot.transform;
            obj.SetActive( true );
            dialogButtons[0] = obj.GetComponent<UIWidget>();
            switchButton = obj.AddComponent<DialogSwitchButton>();
            while (! switchButton.initialized) {
                yield return null;
            }

            obj = UIResourceManager.GetInstance().SearchMapEditUIInstantiate(
                "Icon_AutoPlace_Set01", rootObject_ );
            // The auto-place notice also moves under dlgPanel and stays hidden until
            // ShowAutoPlaceText.
            obj.transform.parent = dlgRoot.transform;
            obj.SetActive( false );
            autoPlaceText = obj;

            obj = SearchObject( rootObject_, "BottomUI_Set" );
            obj.SetActive( false );

            obj = UIResourceManager.GetInstance().SearchMapEditUIInstantiate(
                "MapCheckMode_Set01", rootObject_ );
            // Parent of the unit information view; Reset and ChangeMode show it only in
            // Mode.CONFIRM.
            pvpMapEditObject_ = obj;

            // Each controller is awaited until initialized because Reset(Mode.EDIT) below calls
            // into all three.
            dialogManager = DialogManager.CreateObject( mapEditScene );
            while (! dialogManager.initialized) {
                yield return null;
            }

            unitIconController = UnitIconController.CreateObject( rootObject_, mapEditScene );
            while (! unitIconController.initialized) {
                yield return null;
            }

            confirmUnitInfomationView = ConfirmUnitInfomationView.CreateObject( pvpMapEditObject_, mapEditScene );
            while (!confirmUnitInfomationView.initialized) {
                yield return null;
            }
            // Starts the information view with no unit loaded.
            confirmUnitInfomationView.SetUnitData( null );

            Reset( Mode.EDIT );
            yield return null;

            // Set only after every lookup, creation and Reset above has finished.
            initialized = true;
        }

        /// <summary>
        /// Shows the menu button only in EDIT and the check-mode set only in CONFIRM; clearing
        /// pushedMenuDialog lets the next menu tap open the menu.
        /// </summary>
        public void Reset( Mode mode ) {
            dialogButtons[0].gameObject.SetActive( (mode == Mode.EDIT) );
            pvpMapEditObject_.SetActive( mode == Mode.CONFIRM );
            unitIconController.Reset( mode );
            confirmUnitInfomationView.Reset( mode );
            pushedMenuDialog = false;
        }

        public void ResetTouchEvent() {
            touchManager.RegisterTouchEventMethod( MustTopButtonControlMethod );
            dialogManager.RegisterTouchEvent();
            unitIconController.RegisterTouchEvent();
            touchManager.RegisterTouchEventMethod( WaveChangeControlMethod );
        }

        /// <summary>
        /// Unlike Reset, it leaves the menu button and pushedMenuDialog alone and loads the given
        /// object into the information view.
        /// </summary>
        public void ChangeMode( Mode tmpMode, ObjectBase tmpObject ) {
            unitIconController.Reset( tmpMode );
            pvpMapEditObject_.SetActive( (tmpMode == Mode.CONFIRM) );
            confirmUnitInfomationView.Reset( tmpMode );
            confirmUnitInfomationView.SetUnitData( tmpObject );
        }

        private void MustTopButtonControlMethod( TouchPhase touchPhase, Vector2 touchPosition ) {
            MustTopButtonControlMethodForEdit( touchPhase, touchPosition );
        }

        /**
         *	@brief	最前面に表示したいUIのタッチ判定調整メソッド
         */
        private void MustTopButtonControlMethodForEdit( TouchPhase touchPhase, Vector2 touchPosition ) {
            // Releases this handler's own claim first. Example: an Ended tap on the menu button
            // sets MUST_TOP_CONTROL, a wave handler called afterwards with the same tap sees
            // neither NONE nor WAVE_CHANGE_CONTROL and ignores it, and the next call here resets
            // to NONE.
            if (mapEditScene.touchStatus == TouchStatus.MUST_TOP_CONTROL) {
                mapEditScene.touchStatus = TouchStatus.NONE;
            }
            // Remove reacts on Began and the menu button on Ended; removing a unit by unique id is
            // followed by a grid data reset.
            if (mapEditScene.touchStatus == TouchStatus.NONE || mapEditScene.touchStatus == TouchStatus.DIALOG_CONTROL) {
                //ユニット情報の削除
                if (touchPhase == TouchPhase.Began && confirmUnitInfomationView.ConfirmHitRemoveButton( touchPosition )) {
                    int tmpUniqueId = confirmUnitInfomationView.GetActiveUnitUniqueId();
                    mapEditScene.objectManager.RemoveUnitObject( tmpUniqueId );
                    mapEditScene.gridCellManager.ResetGridData();
                    mapEditScene.touchStatus = TouchStatus.MUST_TOP_CONTROL;
                } else if (touchPhase == TouchPhase.Ended && UIBehaviour.ConfirmHit( dialogButtons[0], touchPosition )) {
                    SwitchDialogButton();
                    mapEditScene.touchStatus = TouchStatus.MUST_TOP_CONTROL;
                }
            }
        }

        /**
         *	@brief	ウェーブ切り替えボタンの操作判定メソッド
         */
        private void WaveChangeControlMethod( TouchPhase touchPhase, Vector2 touchPosition )
        {
            if (mapEditScene.isAllowTutorial) {
                return;
            }
            if (mapEditScene.touchStatus == TouchStatus.WAVE_CHANGE_CONTROL) {
                mapEditScene.touchStatus = TouchStatus.NONE;
            }
            if (mapEditScene.touchStatus == TouchStatus.NONE || mapEditScene.touchStatus == TouchStatus.WAVE_CHANGE_CONTROL) {
                // Only a release counts; the left arrow is tested first, so one release fires the
                // callback at most once.
                if (touchPhase == TouchPhase.Ended) {
                    if (UIBehaviour.ConfirmHit( leftArrowButton.gameObject, touchPosition )) {
                        clickArrowMethod( ARROW_LEFT_KEY );
                        mapEditScene.touchStatus = TouchStatus.WAVE_CHANGE_CONTROL;
                    } else if (UIBehaviour.ConfirmHit( rightArrowButton.gameObject, touchPosition )) {
                        clickArrowMethod( ARROW_RIGHT_KEY );
                        mapEditScene.touchStatus = TouchStatus.WAVE_CHANGE_CONTROL;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the main label's sprite name minus its last three characters and appends the
        /// number padded to three digits. A name ending in 005 with wave 12 ends in 012; 1234 gives
        /// four digits. Both labels use the main prefix, and the name needs at least three
        /// characters.
        /// </summary>
        public void SetWaveInfo( int mainWaveNumber, int subWaveNumber ) {
            string updateString = this.mainWaveLabel.spriteName;
            updateString = updateString.Remove( updateString.Length - 3, 3 );
            mainWaveLabel.spriteName = string.Format( "{0}{1:000}", updateString, mainWaveNumber );
            subWaveLabel.spriteName = string.Format( "{0}{1:000}", updateString, subWaveNumber );
        }

        /// <summary>
        /// Same renaming as SetWaveInfo, applied to the unit count sprites with the main unit
        /// label's prefix.
        /// </summary>
        public void SetUnitInfo( int mainObjectNumber, int subObjectNumber ) {
            string updateString = this.mainUnitLabel.spriteName;
            updateString = updateString.Remove( updateString.Length - 3, 3 );
            mainUnitLabel.spriteName = string.Format( "{0}{1:000}", updateString, mainObjectNumber );
            subUnitLabel.spriteName = string.Format( "{0}{1:000}", updateString, subObjectNumber );
        }

        /// <summary>
        /// Returns the found object's child named Btn rather than the object itself.
        /// </summary>
        private GameObject SearchArrowButton( GameObject parentObject, string tmpString ) {
            GameObject waveLabel = SearchObject( parentObject, tmpString );
            var boundChild = waveLabel.transform.FindChild( "Btn" );
            return boundChild.gameObject;
        }

        public void RegisterArrowCallback( ClickArrowMethod tmpCallback ) {
            clickArrowMethod = tmpCallback;
        }

        /// <summary>
        /// Does nothing while isAllowTutorial is set or while the switch button is inactive;
        /// otherwise it acts like a menu button tap and returns whether anything toggled.
        /// </summary>
        public bool ConfirmPushEscapeKey() {
            if (mapEditScene.isAllowTutorial) {
                return false;
            }
            if (! switchButton.IsActive()) {
                return false;
            }
            return SwitchDialogButton();
        }

        private bool SwitchDialogButton() {
            bool result = false;
            // The value read here matters only in the tutorial branch; there, -1 is mapped to 1,
            // the closed position.
            int tmpToggleIndex = switchButton.GetToggleIndex();
            if (mapEditScene.isAllowTutorial) {
                // In the tutorial, only command ids 151 and 154 may open the menu, which also
                // resets the command id; any other id only re-applies the toggle.
                if (mapEditScene.tutorialCommandId == 151 || mapEditScene.tutorialCommandId == 154) {
                    if (openedDialog == null && !pushedMenuDialog) {
                        ShowDialog( DialogType.MENU, ClickMenuDialogButton );
                        dialogManager.ShowFade();
                        tmpToggleIndex = 0;
                        switchButton.SetActive( false );
                        result = true;
                        pushedMenuDialog = true;
                        mapEditScene.ResetTutorialCommandId();
                    }
                }
                if (tmpToggleIndex == -1) {
                    tmpToggleIndex = 1;
                }
                SetupMenuButton( tmpToggleIndex );
                return result;
            }
            
            // Opens when no dialog is tracked and the menu was not already pushed; closes when the
            // tracked dialog reports IsOpened. Otherwise nothing changes and false is returned.
            if (this.openedDialog == null && !pushedMenuDialog) {
                ShowDialog( DialogType.MENU, ClickMenuDialogButton );
                dialogManager.ShowFade();
                tmpToggleIndex = 0;
                // The switch button stays inactive until a dialog open or close callback sets it
                // active again.
                switchButton.SetActive( false );
                result = true;
                pushedMenuDialog = true;
                SetupMenuButton( tmpToggleIndex );
            } else if (this.openedDialog != null && this.openedDialog.IsOpened()) {
                CloseDialog();
                dialogManager.HideFade();
                tmpToggleIndex = 1;
                switchButton.SetActive( false );
                result = true;
                SetupMenuButton( tmpToggleIndex );
            }
            return result;
        }

        private void SetupMenuButton( int tmpToggleIndex ) {
            switchButton.SetToggle( tmpToggleIndex );
        }

        private void ReturnMenuDialog( int tmpButtonIndex ) {
            ShowMenuDialog();
        }

        private void ShowMenuDialog() {
            ShowDialog( DialogType.MENU, ClickMenuDialogButton );
        }

        private void ClickMenuDialogButton( DialogBase tmpDialogBase, int tmpButtonIndex ) {
            // Clicks count only while the menu dialog reports IsOpened.
            if (! tmpDialogBase.IsOpened()) {
                return;
            }
            // In the tutorial, only the expected choice is accepted: button 2 for command 152 and
            // button 4 for 155. Anything else leaves the menu untouched.
            if (mapEditScene.isAllowTutorial) {
                switch (mapEditScene.tutorialCommandId) {
                    case 152:
                        if (tmpButtonIndex == 2) {
                            ShowDialog( DialogType.COMMON_DOUBLE, 434, ClickAutoPlaceButton );
                            tmpDialogBase.SetActive( false );
                            mapEditScene.ResetTutorialCommandId();
                        }
                        break;
                    case 155:
                        if (tmpButtonIndex == 4) {
                            ShowDialog( DialogType.COMMON_DOUBLE,
                                438,
                                ClickConfirmFinishDialogButtonForEdit );
                            tmpDialogBase.SetActive( false );
                            mapEditScene.ResetTutorialCommandId();
                        }
                        break;
                }
                return;
            }
            // Choices 0 to 4 open a two-button confirmation with the listed message id; the menu
            // is deactivated afterwards for any index, including ones with no case.
            switch (tmpButtonIndex) {
                case 0:
                    ShowDialog( DialogType.COMMON_DOUBLE, 427, ClickTestPlayButton );
                    break;
                case 1:
                    ShowDialog( DialogType.COMMON_DOUBLE, 432, ClickIntermitButton );
                    break;
                case 2:
                    ShowDialog( DialogType.COMMON_DOUBLE, 434, ClickAutoPlaceButton );
                    break;
                case 3:
                    ShowDialog( DialogType.COMMON_DOUBLE, 436, ClickResetDialogButton );
                    break;
                case 4:
                    ShowDialog( DialogType.COMMON_DOUBLE,
                        438,
                        ClickConfirmFinishDialogButtonForEdit );
                    break;
            }
            tmpDialogBase.SetActive( false );
        }

        /// <summary>
        /// Button 1 returns to the menu. Button 2 resets placement data at once, then closes; the
        /// no-argument CloseDialog restores the menu state and arrows in its close callback.
        /// </summary>
        private void ClickResetDialogButton( DialogBase tmpDialogBase, int tmpButtonIndex ) {
            if (! tmpDialogBase.IsActive()) {
                return;
            }
            switch (tmpButtonIndex) {
                case 1:
                    ShowMenuDialog();
                    break;
                case 2:
                    mapEditScene.ResetLocationData();
                    CloseDialog();
                    break;
            }
            tmpDialogBase.SetActive( false );
        }

        private void ClickIntermitButton( DialogBase tmpDialogBase, int tmpButtonIndex ) {
            if (! tmpDialogBase.IsActive()) {
                return;
            }
            switch (tmpButtonIndex) {
                case 1:
                    ShowMenuDialog();
                    break;
                case 2:
                    // The scene call goes into the close callback, so it runs when the dialog's
                    // close callback fires rather than now.
                    CloseDialog( delegate() {
                        mapEditScene.FinishedBackToMenu();
                    } );
                    break;
            }
            tmpDialogBase.SetActive( false );
        }

        private void ClickAutoPlaceButton( DialogBase tmpDialogBase, int tmpButtonIndex ) {
            if (!tmpDialogBase.IsActive()) {
                return;
            }
            // Tutorial command 153 accepts only button 2, which starts auto placement from the
            // close callback.
            if (mapEditScene.isAllowTutorial && mapEditScene.tutorialCommandId == 153) {
                if (tmpButtonIndex == 2) {
                    CloseDialog( delegate() {
                        mapEditScene.StartAutoMappingObjects();
                    } );
                    tmpDialogBase.SetActive( false );
                }
                return;
            }
            switch (tmpButtonIndex) {
                case 1:
                    ShowMenuDialog();
                    break;
                case 2:
                    CloseDialog( delegate() {
                        mapEditScene.StartAutoMappingObjects();
                    } );
                    break;
            }
            tmpDialogBase.SetActive( false );
        }

        private void ClickTestPlayButton( DialogBase tmpDialogBase, int tmpButtonIndex ) {
            if (! tmpDialogBase.IsActive()) {
                return;
            }
            switch (tmpButtonIndex) {
                case 1:
                    ShowMenuDialog();
                    break;
                case 2:
                    // Button 2 opens platoon selection. In its callback, 0 goes back to the menu,
                    // and 1 starts PVP_TEST_PLAY from the close callback; tmpIndex is captured so
                    // that callback sees which button was pressed.
                    DialogBase.OnClickMethod onClickMethod = delegate(DialogBase dialogBase, int buttonIndex) {
                        int tmpIndex = buttonIndex;
                        switch (tmpIndex) {
                            case 0:
                                ShowMenuDialog();
                                break;
                            case 1:
                                break;
                        }
                        dialogBase.SetActive( false );
                        CloseDialog( delegate {
                            if (tmpIndex == 1) {
                                mapEditScene.FinishedGoToTestPlayMode( Battle.Mode.PVP_TEST_PLAY );
                            }
                        } );
                    };
                    ShowDialog( DialogType.PLATOON_SELECT, onClickMethod );
                    break;
            }
            tmpDialogBase.SetActive( false );
            CloseDialog();
        }

        private void ClickConfirmFinishDialogButtonForEdit( DialogBase tmpDialogBase, int tmpButtonIndex ) {
            if (!tmpDialogBase.IsActive()) {
                return;
            }
            // Tutorial command 156 accepts only button 2, starts map registration from the close
            // callback and resets the command id.
            if (mapEditScene.isAllowTutorial && mapEditScene.tutorialCommandId == 156) {
                if (tmpButtonIndex == 2) {
                    CloseDialog( delegate() {
                        mapEditScene.StartRegisterMapData();
                    } );
                    tmpDialogBase.SetActive( false );
                    mapEditScene.ResetTutorialCommandId();
                }
                return;
            }
            switch (tmpButtonIndex) {
                case 1:
                    ShowMenuDialog();
                    break;
                case 2:
                    CloseDialog( delegate() {
                        mapEditScene.StartRegisterMapData();
                    } );
                    break;
            }
            tmpDialogBase.SetActive( false );
        }

        /// <summary>
        /// Button 1 only closes; button 2 calls FinishedBackToMenu from the close callback.
        /// </summary>
        private void ClickConfirmFinishDialogButtonForConfrim( DialogBase tmpDialogBase, int tmpButtonIndex ) {
            if (! tmpDialogBase.IsActive()) {
                return;
            }
            switch (tmpButtonIndex) {
                case 1:
                    CloseDialog();
                    break;
                case 2:
                    CloseDialog( delegate() {
                        mapEditScene.FinishedBackToMenu();
                    } );
                    break;
            }
            tmpDialogBase.SetActive( false );
        }

        public void ShowAutoPlaceText() {
            autoPlaceText.SetActive( true );
        }

        public void HideAutoPlaceText() {
            autoPlaceText.SetActive( false );
        }

        /// <summary>
        /// When a dialog is open, CloseDialog returns true and the new dialog is opened from that
        /// dialog's close callback instead of now. Only when nothing was open does it open at once
        /// and clear notControl on both arrows. The open callback re-activates the switch button.
        /// </summary>
        public void ShowDialog( DialogType tmpDialogType, DialogBase.OnClickMethod tmpCallback ) {
            bool result = CloseDialog( delegate() {
                openedDialog = dialogManager.OpenDialog( tmpDialogType, delegate() {
                    switchButton.SetActive( true );
                } );
                openedDialog.SetClickCallback( tmpCallback );
            } );
            if (! result) {
                openedDialog = dialogManager.OpenDialog( tmpDialogType, delegate() {
                    switchButton.SetActive( true );
                } );
                openedDialog.SetClickCallback( tmpCallback );
                this.leftArrowButton.notControl = false;
                this.rightArrowButton.notControl = false;
            }
        }

        /// <summary>
        /// Same sequence for dialogs with a message id, but without an open callback, so this path
        /// does not re-activate the switch button on open.
        /// </summary>
        public void ShowDialog( DialogType tmpDialogType, int messageLabel, DialogBase.OnClickMethod tmpCallback ) {
            bool result = this.CloseDialog( delegate() {
                openedDialog = dialogManager.OpenDialog( tmpDialogType, messageLabel );
                openedDialog.SetClickCallback( tmpCallback );
            } );
            if (! result) {
                openedDialog = dialogManager.OpenDialog( tmpDialogType, messageLabel );
                openedDialog.SetClickCallback( tmpCallback );
                this.leftArrowButton.notControl = false;
                this.rightArrowButton.notControl = false;
            }
        }

        /// <summary>
        /// The callback resets the menu state and, if no dialog is tracked by then, sets notControl
        /// on the arrows and the toggle to closed. With no dialog open it returns false, and the
        /// callback never runs.
        /// </summary>
        public bool CloseDialog() {
            return CloseDialog(
                delegate() {
                    SetupClosedDialog();
                    SetupActive();
                }
            );
        }

        /// <summary>
        /// A null closeMethod resets the menu state at once, whether or not a dialog is open.
        /// Otherwise the close callback re-activates the switch button and then runs closeMethod,
        /// and openedDialog is cleared as soon as the callback is set.
        /// </summary>
        public bool CloseDialog( DialogBase.OnCloseMethod closeMethod ) {
            if (closeMethod == null) {
                SetupClosedDialog();
            }
            if (this.openedDialog != null) {
                openedDialog.Close();
                openedDialog.SetCloseCallback( delegate() {
                    switchButton.SetActive( true );
                    if (closeMethod != null) {
                        closeMethod();
                    }
                } );
                this.openedDialog = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clearing pushedMenuDialog lets SwitchDialogButton open the menu again.
        /// </summary>
        public void SetupClosedDialog() {
            pushedMenuDialog = false;
            dialogManager.HideFade();
        }

        /// <summary>
        /// Checked when it runs: if a dialog has been opened meanwhile, the arrows and toggle stay
        /// as they are.
        /// </summary>
        public void SetupActive() {
            if (this.openedDialog == null) {
                leftArrowButton.notControl = true;
                rightArrowButton.notControl = true;
                SetupMenuButton( 1 );
            }
        }

        public void SetMenuButtonEnabled( bool isEnabled ) {
            switchButton.SetActive( isEnabled );
        }

        /**
         *	@brief	ダイアログが開いているかを取得する
         */
        public bool IsActiveDialog() {
            return this.openedDialog != null;
        }

        public GameObject GetRootObject() {
            return rootObject_;
        }
    }
}
