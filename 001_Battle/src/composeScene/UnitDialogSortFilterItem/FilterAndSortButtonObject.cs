/*
 * Provides the two MonoBehaviours the sort/filter dialog attaches to its buttons. Each keeps the
 * last SetToggle value and copies it into its UIToggle when Start finds the component, so the
 * dialog may set toggles before Start runs. FilterButtonObject forwards a click to a parameterless
 * callback. SortButtonObject carries a sort index, labels itself from SORT_INFO.TEXTS and hands
 * the index to its callback before it writes that index to the manager.
 */
namespace composeScene.UnitDialogSortFilterItem {
    internal class FilterButtonObject : UnityEngine.MonoBehaviour {
        private UIButton _button;
        private UIToggle _toggle;
        /// <summary>
        /// Holds the value SetToggle received before Start, when _toggle is still null.
        /// </summary>
        private bool _isToggled;
        private FilterButtonObject.OnClickCallback _onClick;
        public FilterButtonObject() {
        }
        private void Start() {
            _button = base.GetComponent<UIButton>();
            _toggle = base.GetComponent<UIToggle>();
            _toggle.value = _isToggled;
        }
        public void RegisterClickEvent(FilterButtonObject.OnClickCallback callback) {
            _onClick = callback;
        }
        /// <summary>
        /// Does nothing if no callback was registered.
        /// </summary>
        private void OnClick() {
            if (_onClick != null) {
                _onClick.Invoke();
            }
        }
        public void SetToggle(bool value) {
            if ((UnityEngine.Object)_toggle != (UnityEngine.Object)null) {
                _toggle.value = value;
            }
            _isToggled = value;
        }
        public void SetActive(bool active) {
            base.gameObject.SetActive(active);
        }
        public delegate void OnClickCallback();
    }
    internal class SortButtonObject : UnityEngine.MonoBehaviour {
        private UIButton _button;
        private UIToggle _toggle;
        private bool _isToggled;
        private UILabel _label;
        private UILabel _selectedLabel;
        private SortButtonObject.OnClickMethod _onClick;
        /// <summary>
        /// -1 marks a button with no sort assigned, as set for hidden buttons.
        /// </summary>
        private int _sortIndex = -1;
        public SortButtonObject() {
        }
        private void Start() {
            _button = base.GetComponent<UIButton>();
            // Unlike FilterButtonObject, this component hooks its own OnClick into the UIButton's
            // onClick list.
            _button.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnClick)));
            _toggle = base.GetComponent<UIToggle>();
            _toggle.value = _isToggled;
            UnityEngine.Transform labelTransform = base.transform.Find("Label_SortCategory");
            _label = ((UnityEngine.Component)labelTransform).gameObject.GetComponent<UILabel>();
            labelTransform = base.transform.Find("Btn_SortSelect/Label_SortCategory");
            _selectedLabel = ((UnityEngine.Component)labelTransform).gameObject.GetComponent<UILabel>();
        }
        /// <summary>
        /// The callback runs before currentSortIndex is written, so SwitchSortIndex still sees the
        /// previous index and can tell whether it changed.
        /// </summary>
        private void OnClick() {
            if (_onClick != null) {
                _onClick.Invoke(_sortIndex);
            }
            TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.currentSortIndex = _sortIndex;
        }
        public void RegisterClickCallback(SortButtonObject.OnClickMethod callback) {
            _onClick = callback;
        }
        public void SetToggle(bool value) {
            if ((UnityEngine.Object)_toggle != (UnityEngine.Object)null) {
                _toggle.value = value;
            }
            _isToggled = value;
        }
        public void SetSortIndex(int sortIndex) {
            _sortIndex = sortIndex;
            // SetText writes through labels found in Start, so this must be called after Start has
            // run.
            SetText(SORT_INFO.TEXTS[sortIndex]);
        }
        public int GetSortIndex() {
            return _sortIndex;
        }
        private void SetText(string text) {
            _label.text = text;
            _selectedLabel.text = text;
        }
        /// <summary>
        /// Hiding clears the index to -1 so CheckSortBtn won't light the button; showing keeps the
        /// index it already has.
        /// </summary>
        public void SetActive(bool active) {
            base.gameObject.SetActive(active);
            SortButtonObject self = this;
            int index;
            if (active) {
                index = _sortIndex;
            } else {
                index = -1;
            }
            self._sortIndex = index;
        }
        public delegate void OnClickMethod(int sortIndex);
    }
}
