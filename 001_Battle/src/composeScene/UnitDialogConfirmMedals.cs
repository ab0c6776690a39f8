/*
 * Builds and fills a two-button confirmation dialog that shows one medal item beside the item it
 * converts into. Initialize instantiates table object 105 under 2DUI/dlgPanel. It routes the left
 * and right buttons to the convertButtonN and convertButtonY messages on this component and
 * registers the dialog's alpha and scale tweens. Activated then fills the names, icons, header and
 * a message built from the item table's before and after counts. It also disables the other 2DUI
 * buttons and starts the frame-in. Initialize must finish before Activated or SetOtherButtonActive
 * runs, since both dereference _dialogObject without a null check.
 */
namespace composeScene {
    public class UnitDialogConfirmMedals : UnitDialog {
        /// <summary>
        /// Root of the instantiated prefab; it stays null until Initialize runs, which is why
        /// SetVisibility checks it first.
        /// </summary>
        private UnityEngine.GameObject _dialogObject;
        private UnityEngine.GameObject _buttonLeft;
        private UnityEngine.GameObject _buttonRight;
        public UnitDialogConfirmMedals() {
        }
        protected override UnityEngine.GameObject InstanceObject {
            get {
                return _dialogObject;
            }
        }
        /// <summary>
        /// Names the same table entry, 105, that Initialize instantiates.
        /// </summary>
        public override int[] LODNumbers {
            get {
                return new int[]{105};
            }
        }
        /// <summary>
        /// A coroutine with two yields: one after the buttons are wired and one after the tweens
        /// are registered, so whoever drives it steps through in three parts.
        /// </summary>
        public override System.Collections.IEnumerator Initialize() {
            UnityEngine.GameObject dlgObject = UnityEngine.GameObject.Find("2DUI/dlgPanel");
            UnityEngine.GameObject obj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(105);
            obj.transform.parent = dlgObject.transform;
            _dialogObject = obj;
            UnitLayoutBase.AttachFont(_dialogObject);
            _buttonLeft = ((UnityEngine.Component)_dialogObject.transform.FindChild("Win_Dialog_Set01/Btn_Dialog_L")).gameObject;
            _buttonRight = ((UnityEngine.Component)_dialogObject.transform.FindChild("Win_Dialog_Set01/Btn_Dialog_R")).gameObject;
            // UIButtonMessage sends its functionName to its target on click, so handlers named
            // convertButtonN and convertButtonY must exist on this dialog's GameObject for the
            // buttons to do anything.
            UIButtonMessage messageL = _buttonLeft.AddComponent<UIButtonMessage>();
            UIButtonMessage messageR = _buttonRight.AddComponent<UIButtonMessage>();
            messageL.target = base.gameObject;
            messageR.target = base.gameObject;
            messageL.functionName = "convertButtonN";
            messageR.functionName = "convertButtonY";
            yield return null;
            TweenAlpha alpha = _dialogObject.GetComponent<TweenAlpha>();
            RegisterTweenAnimation((UITweener)alpha);
            TweenScale scale = _dialogObject.GetComponent<TweenScale>();
            RegisterTweenAnimation((UITweener)scale);
            yield return null;
        }
        public override void SetActive(bool active) {
            base.SetActive(active);
        }
        /// <summary>
        /// Hides or shows the prefab root together with the base state, so a hidden dialog's
        /// buttons can't be clicked.
        /// </summary>
        public override void SetVisibility(bool visible) {
            base.SetVisibility(visible);
            if ((UnityEngine.Object)_dialogObject != (UnityEngine.Object)null) {
                _dialogObject.SetActive(visible);
            }
        }
        /// <summary>
        /// Locks or unlocks every UIButton under 2DUI except the dialog's own left and right
        /// buttons, so the dialog stays usable while the rest of the screen is frozen;
        /// UIImageButtons are all toggled with no exclusion.
        /// </summary>
        public void SetOtherButtonActive(bool active) {
            UnityEngine.GameObject root = UnityEngine.GameObject.Find("2DUI");
            System.Collections.Generic.List<UIImageButton> imageButtons = UIToolCommon.FindObjectsOfComponent2D<UIImageButton>(root.transform);
            System.Collections.Generic.List<UIButton> buttons = UIToolCommon.FindObjectsOfComponent2D<UIButton>(root.transform);
            foreach (UIButton button in buttons) {
                // Both dialog buttons are looked up again by path on each pass, so renaming
                // Btn_Dialog_L or Btn_Dialog_R breaks this comparison as well as Initialize.
                if ((UnityEngine.Object)button != (UnityEngine.Object)((UnityEngine.Component)_dialogObject.transform.FindChild("Win_Dialog_Set01/Btn_Dialog_L")).gameObject.GetComponent<UIButton>() && (UnityEngine.Object)button != (UnityEngine.Object)((UnityEngine.Component)_dialogObject.transform.FindChild("Win_Dialog_Set01/Btn_Dialog_R")).gameObject.GetComponent<UIButton>()) {
                    button.isEnabled = active;
                }
            }
            foreach (UIImageButton imageButton in imageButtons) {
                imageButton.isEnabled = active;
            }
        }
        /// <summary>
        /// The item id is medalIndex offset by 10, so medalIndex 2 shows item 12 on the left and
        /// get_ConvertedItem(12) on the right.
        /// </summary>
        public void Activated(int medalIndex) {
            int itemId = 10 + medalIndex;
            UnityEngine.GameObject nameLeft = ((UnityEngine.Component)_dialogObject.transform.FindChild("Label_MedalName_L")).gameObject;
            nameLeft.GetComponent<UILabel>().text = g_db.ItemParam.get_Name(itemId);
            UnityEngine.GameObject nameRight = ((UnityEngine.Component)_dialogObject.transform.FindChild("Label_MedalName_R")).gameObject;
            nameRight.GetComponent<UILabel>().text = g_db.ItemParam.get_Name(g_db.ItemParam.get_ConvertedItem(itemId));
            UnityEngine.GameObject messageObject = ((UnityEngine.Component)_dialogObject.transform.FindChild("Label_DialogMes_001")).gameObject;
            // The message is the left name plus message 32 filled with the before count, then the
            // right name plus message 33 filled with the after count; only element 0 of values is
            // reused between the two calls.
            int[] values = new int[]{g_db.ItemParam.get_Convert_BeforeNum(itemId)};
            string message = g_db.ItemParam.get_Name(itemId) + AttractInput.AttractUserInput.Singleton.ExchangeMessageString(g_db.UIMessageTable.get_message(32), values);
            values[0] = g_db.ItemParam.get_Convert_AfterNum(itemId);
            message = message + g_db.ItemParam.get_Name(g_db.ItemParam.get_ConvertedItem(itemId)) + AttractInput.AttractUserInput.Singleton.ExchangeMessageString(g_db.UIMessageTable.get_message(33), values);
            messageObject.GetComponent<UILabel>().text = message;
            UnityEngine.GameObject header = ((UnityEngine.Component)_dialogObject.transform.FindChild("Win_Dialog_Set01/Label_DialogHeader")).gameObject;
            header.GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(32);
            UnityEngine.GameObject iconLeft = ((UnityEngine.Component)_dialogObject.transform.FindChild("Icon_Medal_L")).gameObject;
            iconLeft.GetComponent<UISprite>().spriteName = g_db.ItemParam.get_IconSpriteName(itemId);
            UnityEngine.GameObject iconRight = ((UnityEngine.Component)_dialogObject.transform.FindChild("Icon_Medal_R")).gameObject;
            iconRight.GetComponent<UISprite>().spriteName = g_db.ItemParam.get_IconSpriteName(g_db.ItemParam.get_ConvertedItem(itemId));
            // Other buttons are locked before the frame-in starts, and nothing in this method
            // unlocks them, so the button handlers must call SetOtherButtonActive(true).
            SetOtherButtonActive(false);
            FrameIn();
        }
    }
}
