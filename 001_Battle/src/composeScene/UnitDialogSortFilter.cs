/*
 * Runs the unit selector's sort-and-filter dialog, keeping six filter toggles, up to twelve sort
 * buttons and an ascending/descending icon in step with the sort index, sort order and filter mask
 * held on the UnitComposeManager singleton. Initialize instantiates table object 66, removes its
 * ComposeSortBtnCtrl, adds button components and reads the manager's state to set the first
 * toggles and icon. Clicks write the manager's fields directly and then rerun CheckFilterStateBtn
 * or CheckSortBtn, so the toggles always mirror the manager rather than hold their own state.
 * OpenDialog locks input and fades the target panel before the open animation. OnClickExecute and
 * Cancel undo both and play the close animation. Closed, registered as the closed handler, raises
 * _callendDlg.
 */
namespace composeScene {
    public class UnitDialogSortFilter : UnitDialog {
        /// <summary>
        /// Bounds both the length of the sort button array and how many low bits of SetSortMask's
        /// mask are read.
        /// </summary>
        private const int SORT_BUTTON_COUNT = 12;
        private const string OPEN_ANIMATION = "Win_SortDialog_000_00";
        private const string CLOSE_ANIMATION = "Win_SortDialog_000_01";
        protected float _startTime;
        private UnityEngine.Transform _ascendingIcon;
        private UnityEngine.Transform _descendingIcon;
        private UnitDialogSortFilter.CallEndDlgHandler _callEndDlgHandler;
        /// <summary>
        /// Index 0 is the all/none button; indices 1 to 5 each flip one FILTER_MASK flag and are
        /// shown from mask bits 0 to 4 in that order by CheckFilterStateBtn.
        /// </summary>
        private composeScene.UnitDialogSortFilterItem.FilterButtonObject[] _filterButtons = new composeScene.UnitDialogSortFilterItem.FilterButtonObject[6];
        private composeScene.UnitDialogSortFilterItem.SortButtonObject[] _sortButtons = new composeScene.UnitDialogSortFilterItem.SortButtonObject[12];
        /// <summary>
        /// Panel that OpenDialog fades when useDirectoryPanel is false; ChangeTargetPanelName
        /// replaces it before the next open.
        /// </summary>
        private string _targetPanelName = "2DUI/Unit_IconSelector/SortPanel";
        public UnitDialogSortFilter() {
        }
        /// <summary>
        /// The accessors are synchronized and combine listeners into _callEndDlgHandler, which only
        /// Closed invokes.
        /// </summary>
        public event UnitDialogSortFilter.CallEndDlgHandler _callendDlg {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                _callEndDlgHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                _callEndDlgHandler -= value;
            }
        }
        public bool IsPlaying {
            get {
                return !IsStopAnimation();
            }
        }
        public override System.Collections.IEnumerator Initialize() {
            // Object.Destroy takes effect at the end of the frame, so the prefab's
            // ComposeSortBtnCtrl still exists while the rest of this method runs.
            _current = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(66);
            ComposeSortBtnCtrl ctrl = _current.GetComponent<ComposeSortBtnCtrl>();
            UnityEngine.Object.Destroy((UnityEngine.Object)ctrl);
            UnitLayoutBase.AttachFont(_current);
            // Order must match the button names: index 0 yields "Btn_Arms_000" via the D03 format,
            // so Btn_Arms_003 gets OnClickFilterSupport and Btn_Arms_005 gets
            // OnClickFilterUnAttribute.
            composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback[] filMethod = new composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback[]{new composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback(OnClickFilterNothing), new composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback(OnClickFilterAssult), new composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback(OnClickFilterHeavy), new composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback(OnClickFilterSupport), new composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback(OnClickFilterMedic), new composeScene.UnitDialogSortFilterItem.FilterButtonObject.OnClickCallback(OnClickFilterUnAttribute)};
            {
                int index = 0;
                while (index < 6) {
                    UnityEngine.GameObject obj = UnitLayoutBase.SearchObject(InstanceObject, "Btn_Arms_" + index.ToString("D03"));
                    _filterButtons[index] = obj.AddComponent<composeScene.UnitDialogSortFilterItem.FilterButtonObject>();
                    _filterButtons[index].RegisterClickEvent(filMethod[index]);
                    index++;
                }
            }
            {
                int index = 0;
                while (index < SORT_BUTTON_COUNT) {
                    // Names are one-based and two-digit, so index 0 finds Btn_Sort01 and index 11
                    // finds Btn_Sort12; every sort button reports clicks to SwitchSortIndex.
                    UnityEngine.GameObject obj = UnitLayoutBase.SearchObject(InstanceObject, string.Format("Btn_Sort{0:00}", (object)(index + 1)));
                    _sortButtons[index] = obj.AddComponent<composeScene.UnitDialogSortFilterItem.SortButtonObject>();
                    _sortButtons[index].RegisterClickCallback(new composeScene.UnitDialogSortFilterItem.SortButtonObject.OnClickMethod(SwitchSortIndex));
                    index++;
                }
            }
            // The Button helper clears onClick before adding, so Btn_Dialog_000 calls only
            // OnClickExecute and Btn_AscAndDesc calls only OnClickSortOrder.
            UnitDialogSortFilter.Button button = new UnitDialogSortFilter.Button(UnitLayoutBase.SearchObject(InstanceObject, "Btn_Dialog_000").GetComponent<UIButton>());
            button.Setup(this, "OnClickExecute");
            button = new UnitDialogSortFilter.Button(UnitLayoutBase.SearchObject(InstanceObject, "Btn_AscAndDesc").GetComponent<UIButton>());
            button.Setup(this, "OnClickSortOrder");
            UnityEngine.Transform trs = InstanceObject.transform.Find("Btn_AscAndDesc");
            _ascendingIcon = trs.Find("AscAndDesc01");
            _descendingIcon = trs.Find("AscAndDesc02");
            // Order 0 shows the ascending icon; any other value shows the descending one.
            if ((int)TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder == 0) {
                ((UnityEngine.Component)_ascendingIcon).gameObject.SetActive(true);
                ((UnityEngine.Component)_descendingIcon).gameObject.SetActive(false);
            } else {
                ((UnityEngine.Component)_ascendingIcon).gameObject.SetActive(false);
                ((UnityEngine.Component)_descendingIcon).gameObject.SetActive(true);
            }
            // The button components were just added and their Start has not run, so SetToggle only
            // records the value and Start applies it to the UIToggle. Sort buttons still hold
            // index -1 here unless SetSortMask has already assigned them.
            CheckFilterStateBtn();
            CheckSortBtn();
            SetClosedHandler(new UnitLayoutBase.DefaultHandler(Closed));
            _tweenerController = base.gameObject.AddComponent<Common.TweenController>();
            // The same registration is repeated in OpenDialog whenever the controller holds no
            // tweens, so the open animation always has tweens to play.
            this.RegisterTweenAnimation<UITweener>(InstanceObject, 0, false, false);
            SetupResource();
            yield break;
        }
        /// <summary>
        /// Adds a controller only once the prefab exists; Initialize adds its own directly.
        /// </summary>
        protected override void CreateTweenController() {
            if ((UnityEngine.Object)InstanceObject != (UnityEngine.Object)null) {
                _tweenerController = base.gameObject.AddComponent<Common.TweenController>();
            }
        }
        protected override void PostOpen() {
        }
        protected override void Main() {
        }
        /// <summary>
        /// Packs the set bits of sortMask onto the buttons in order: mask 11 (bits 0, 1, 3) gives
        /// buttons 0 to 2 the indices 0, 1 and 3 and shows them, while buttons 3 to 11 are hidden
        /// and reset to index -1. Bits 12 and higher are ignored.
        /// </summary>
        public void SetSortMask(int sortMask) {
            System.Collections.Generic.Queue<int> indices = new System.Collections.Generic.Queue<int>();
            for (int bit = 0; bit < SORT_BUTTON_COUNT; bit++) {
                if ((sortMask & 1 << bit) != 0) {
                    indices.Enqueue(bit);
                }
            }
            for (int i = 0; i < _sortButtons.Length; i++) {
                if (indices.Count > 0) {
                    int sortIndex = indices.Dequeue();
                    _sortButtons[i].SetSortIndex(sortIndex);
                    _sortButtons[i].SetActive(true);
                } else {
                    _sortButtons[i].SetActive(false);
                }
            }
        }
        public void ChangeTargetPanelName(string panelName) {
            _targetPanelName = panelName;
        }
        /// <summary>
        /// Input is disabled for the whole app until DisAppear re-enables it. Either panel gets a
        /// fade named FADE_SCREEN, which is the name DisAppear deletes.
        /// </summary>
        public void OpenDialog(bool useDirectoryPanel = false) {
            AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(false);
            if (!useDirectoryPanel) {
                AttractInput.AttractUserInput.Singleton.CreateFadeOut(_targetPanelName, 10, 0.7f, "FADE_SCREEN");
            } else {
                AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/Unit_IconDirectory/SortPanel", 10, 0.7f, "FADE_SCREEN");
            }
            if (_tweenerController.GetRegisterCount() == 0) {
                this.RegisterTweenAnimation<UITweener>(InstanceObject, 0, false, false);
            }
            PlayOpenAnimation(UnityEngine.Animator.StringToHash(OPEN_ANIMATION), 0, 0f);
        }
        private void Closed() {
            if (_callEndDlgHandler != null) {
                _callEndDlgHandler.Invoke();
            }
        }
        /// <summary>
        /// Reselecting the current sort does nothing, so the order the user chose is kept; a new
        /// index resets the order to SORT_INFO.DEFAULT_ORDERS for it. This works because
        /// SortButtonObject calls here before it writes currentSortIndex itself.
        /// </summary>
        private void SwitchSortIndex(int sortIndex) {
            if (sortIndex != TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortIndex) {
                TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortIndex = sortIndex;
                // True maps to order 0 and the ascending icon in SetupSortOrder.
                bool ascending = SORT_INFO.DEFAULT_ORDERS[sortIndex];
                SetupSortOrder(ascending);
                CheckSortBtn();
            }
        }
        /// <summary>
        /// Reverses OpenDialog's input lock and fade before the close animation plays.
        /// </summary>
        private void DisAppear() {
            AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);
            AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
            PlayCloseAnimation(UnityEngine.Animator.StringToHash(CLOSE_ANIMATION), 0, 0f);
        }
        public void OnClickExecute() {
            // Does nothing unless the dialog is open, so a second click while it closes does not
            // replay the close.
            if (!IsOpened()) {
                return;
            }
            DisAppear();
        }
        public void Cancel() {
            // Same guard and close path as OnClickExecute.
            if (!IsOpened()) {
                return;
            }
            DisAppear();
        }
        /// <summary>
        /// Lights only buttons whose index equals the manager's currentSortIndex. Hidden buttons
        /// hold -1, so they stay off unless the manager's index is -1.
        /// </summary>
        private void CheckSortBtn() {
            composeScene.UnitDialogSortFilterItem.SortButtonObject[] buttons = _sortButtons;
            foreach (composeScene.UnitDialogSortFilterItem.SortButtonObject sortButton in buttons) {
                sortButton.SetToggle(sortButton.GetSortIndex() == TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortIndex);
            }
        }
        /// <summary>
        /// Button 0 is on only when the mask equals FILTER_MASK.ALL exactly; button n (1 to 5) is
        /// on when bit n-1 is set, so mask 5 (bits 0 and 2) lights buttons 1 and 3.
        /// </summary>
        private void CheckFilterStateBtn() {
            int mask = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask;
            int buttonIndex = 0;
            _filterButtons[buttonIndex++].SetToggle(TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask == FILTER_MASK.ALL);
            for (int bit = 0; bit < 5; bit++) {
                _filterButtons[buttonIndex++].SetToggle(!((mask & 1 << bit) == 0));
            }
        }
        private void OnClickFilterNothing() {
            // Any mask other than ALL, even a partial one, becomes ALL; only ALL itself becomes
            // NOT_SELECT.
            if (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask != FILTER_MASK.ALL) {
                TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask = FILTER_MASK.ALL;
            } else {
                TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask = FILTER_MASK.NOT_SELECT;
            }
            CheckFilterStateBtn();
        }
        private void OnClickFilterAssult() {
            // XOR flips just this flag and leaves the others; the refresh may also change button 0
            // if the mask now equals or leaves ALL.
            TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask ^= FILTER_MASK.ASSULT;
            CheckFilterStateBtn();
        }
        private void OnClickFilterHeavy() {
            TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask ^= FILTER_MASK.HEAVY;
            CheckFilterStateBtn();
        }
        private void OnClickFilterSupport() {
            TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask ^= FILTER_MASK.SUPPORT;
            CheckFilterStateBtn();
        }
        private void OnClickFilterMedic() {
            TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask ^= FILTER_MASK.MEDIC;
            CheckFilterStateBtn();
        }
        private void OnClickFilterUnAttribute() {
            TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentFilterMask ^= FILTER_MASK.UNATTRIBUTED;
            CheckFilterStateBtn();
        }
        /// <summary>
        /// Flips the order between 0 and 1 and swaps the icons; the sort index is left unchanged.
        /// </summary>
        public void OnClickSortOrder() {
            ComposeMgr.UnitComposeManager manager = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance;
            int order;
            if ((int)TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder == 0) {
                order = 1;
            } else {
                order = 0;
            }
            manager.currentSortOrder = (ComposeMgr.UnitComposeManager.CURRENT_SORTORDER)order;
            if ((int)TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortOrder == 0) {
                ((UnityEngine.Component)_ascendingIcon).gameObject.SetActive(true);
                ((UnityEngine.Component)_descendingIcon).gameObject.SetActive(false);
            } else {
                ((UnityEngine.Component)_ascendingIcon).gameObject.SetActive(false);
                ((UnityEngine.Component)_descendingIcon).gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Order 0 means ascending, matching the icon test in Initialize and OnClickSortOrder.
        /// </summary>
        private void SetupSortOrder(bool ascending) {
            ComposeMgr.UnitComposeManager manager = TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance;
            int order;
            if (ascending) {
                order = 0;
            } else {
                order = 1;
            }
            manager.currentSortOrder = (ComposeMgr.UnitComposeManager.CURRENT_SORTORDER)order;
            if (ascending) {
                ((UnityEngine.Component)_ascendingIcon).gameObject.SetActive(true);
                ((UnityEngine.Component)_descendingIcon).gameObject.SetActive(false);
            } else {
                ((UnityEngine.Component)_ascendingIcon).gameObject.SetActive(false);
                ((UnityEngine.Component)_descendingIcon).gameObject.SetActive(true);
            }
        }
        public override void SetVisibility(bool visible) {
            // Called with InstanceObject set; the toggles are refreshed on show because the manager's state can
            // change elsewhere.
            InstanceObject.SetActive(visible);
            if (visible) {
                CheckFilterStateBtn();
                CheckSortBtn();
            }
        }
        /// <summary>
        /// Setup binds by method name string, so renaming OnClickExecute or OnClickSortOrder breaks
        /// the wiring without a compile error.
        /// </summary>
        private class Button {
            private UIButton _button;
            public Button(UIButton button) {
                _button = button;
            }
            public void Setup(UnityEngine.MonoBehaviour target, string methodName) {
                _button.onClick.Clear();
                _button.onClick.Add(new EventDelegate(target, methodName));
            }
        }
        public delegate void CallEndDlgHandler();
    }
}
