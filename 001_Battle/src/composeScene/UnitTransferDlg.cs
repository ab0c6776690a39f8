/*
 * Builds and drives a dialog that shows up to ten unit icons with Yes and No buttons. Initialize
 * must run first: it creates the dialog under 2DUI/dlgPanel, fills ten icon slots, and stores the
 * buttons and tweens. ShowDialog then fills the slots from registration ids, hides each icon's
 * level and rarity, and frames the dialog in. While the dialog is visible, Update flips the icons
 * between level and rarity display every three seconds. Callers attach button clicks and the alpha
 * tween's finish through the event setters.
 */
using System.Collections;
using UnityEngine;

namespace composeScene
{
    public class UnitTransferDlg : UnitLayoutBase
    {
        protected GameObject _dlgObj;

        /// <summary>
        /// Overlay kinds; ChangeIconDisp toggles between them with XOR 1, so they must stay 0 and
        /// 1.
        /// </summary>
        private const int ICON_LEVEL_TYPE = 0;
        private const int ICON_RARITY_TYPE = 1;
        private const int ICON_DISP_MAX = 2;

        private UIAtlas _atlas;
        
        GameObject[] targetObject;
        UnitIconSetter[] unitIconSetter;

        /// <summary>
        /// Overlay kind last applied; ChangeIconDisp also accepts -1 and maps it to the level kind.
        /// </summary>
        [SerializeField]
        private int nowType = ICON_LEVEL_TYPE;
        private UIButton[] buttons = new UIButton[2];
        private const string ASSETBUNDLE_NAME = "win_BuildUpDialog_000_00";
        private const string ATLAS_NAME = "win_BuildUpDialog_000_01";

        /// <summary>
        /// Registration id for each icon slot, in the same order as unitIconSetter; slots that
        /// ShowDialog skips keep 0.
        /// </summary>
        [SerializeField]
        private int[] regIds;
        /// <summary>
        /// Seconds until the next overlay switch; Update counts it down and refills it with
        /// IconTransferTime.
        /// </summary>
        [SerializeField]
        private float elapsedTime = IconTransferTime;
        private const float IconTransferTime = 3.0f;

        protected override GameObject InstanceObject { get { return _dlgObj; } }
		/// <summary>
		/// Lists 95, the same table id that Initialize creates the dialog from.
		/// </summary>
		public override int[] LODNumbers{
			get{
				return new int[]{
					95
				};
			}
		}

        /// <summary>
        /// Starts LoadResource by name, so the string must match the method name exactly.
        /// </summary>
        public void StartLoadRoutine()
        {
            this.StartCoroutine("LoadResource");
        }
        IEnumerator LoadResource()
        {
            _atlas = LoadFaceAtlas(ICON_LEVEL_TYPE);
            yield return null;
        }

        /// <summary>
        /// Coroutine that creates the dialog and its ten icon slots. The transforms of dlgPanel and
        /// of each named slot are used directly, so those objects must exist.
        /// </summary>
        public override IEnumerator Initialize()
        {
            //規定の位置に生成
            GameObject root = GameObject.Find("2DUI");
            GameObject parent = SearchObject(root, "dlgPanel");

            GameObject obj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(95);

            obj.name = "UnitTransferDlg";
            obj.transform.parent = parent.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            _dlgObj = obj;

            //フォント設定
            AttachFont(this._dlgObj);

            targetObject = new GameObject[10];
            unitIconSetter = new UnitIconSetter[10];
            for (int count = 0; count < 10; count++)
            {
                // Slot names are numbered from 001: count 0 gives BB_Unit_Icon_Set_001, and count
                // 9 gives BB_Unit_Icon_Set_010.
                parent = SearchObject(_dlgObj, "BB_Unit_Icon_Set_" + (count + 1).ToString("D03"));
                obj = AttractInput.AttractUserInput.Singleton.CreateObjectFromTableNoParent(63);

                //位置補正
                obj.transform.parent = parent.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                targetObject[count] = obj;
                unitIconSetter[count] = targetObject[count].AddComponent<UnitIconSetter>();
                unitIconSetter[count].Initialize();
            }

            // Yes and No go into indices 0 and 1, the same indices that ButtonYesClickEvent and
            // ButtonNoClickEvent read.
            obj = SearchObject(_dlgObj, "Btn_Dialog_Yes");
            buttons[ICON_LEVEL_TYPE] = obj.GetComponent<UIButton>();

            obj = SearchObject(_dlgObj, "Btn_Dialog_No");
            buttons[ICON_RARITY_TYPE] = obj.GetComponent<UIButton>();

            RegisterTweenAnimation(_dlgObj.GetComponent<TweenScale>());
            RegisterTweenAnimation(_dlgObj.GetComponent<TweenAlpha>());

            yield return null;
        }
        private void Update()
        {
            // No countdown while hidden, so the timer resumes where it stopped when the dialog is
            // shown again.
            if (!_visibility)
            {
                return;
            }

            // Example: ShowDialog leaves elapsedTime at 0, so the first visible frame switches at
            // once and the next switch comes three seconds later.
            this.elapsedTime -= Time.deltaTime;
            if (this.elapsedTime <= 0.0f)
            {
                this.ChangeIconDisp();
                this.elapsedTime = IconTransferTime;
            }
        }


        private void ChangeIconDisp()
        {
            // XOR with 1 flips 0 to 1 and 1 to 0.
            int nextType = (this.nowType == -1) ? ICON_LEVEL_TYPE : (this.nowType ^ 1);
            this.PlayIconDisp(nextType);
        }
        private void PlayIconDisp(int iconType)
        {
            // Walks regIds in step with unitIconSetter, so both arrays share slot indices.
            for (int index = 0; index < this.regIds.Length; index++)
            {
                var regId = this.regIds[index];
                this.PlayIconDisp(iconType, regId, this.unitIconSetter[index]);
            }

            // nowType is written only after every slot is handled, so during the loop it still
            // holds the previous kind.
            this.nowType = iconType;
        }
        /// <summary>
        /// Looks up the unit's level, level cap and rarity, then plays one overlay; slots whose reg
        /// id gives unit id 0 are left untouched.
        /// </summary>
        private void PlayIconDisp(int iconType, int regId, UnitIconSetter dispIcon)
        {
            var unitId = UnitDataInfo.GetDataUnitId(regId);
            var lv = UnitDataInfo.GetDataLevel(regId);
            var maxLv = g_db.UnitParam.get_levelMax(unitId);
            var rarity = g_db.UnitParam.get_rarity(unitId);

            if (unitId == 0)
            {
                return;
            }

            // Switches on this.nowType, which at this point is still the kind set before the
            // current PlayIconDisp call.
            switch (this.nowType)
            {
                case ICON_LEVEL_TYPE:
                    // The third argument is true when lv >= maxLv, e.g. level 80 against a cap of
                    // 80.
                    dispIcon.SetLevel(true, AttractInput.AttractUserInput.Singleton.NumberNumData(lv), (lv >= maxLv), true);
                    dispIcon.PlayLevel();
                    break;

                case ICON_RARITY_TYPE:
                    dispIcon.SetRarity(true, rarity);
                    dispIcon.PlayRarity();
                    break;
            }
        }
        /// <summary>
        /// Zeroes the timer and nowType so the alternation restarts on the next visible frame, then
        /// hides both overlays on every slot.
        /// </summary>
        private void ResetIconDisp()
        {
            this.elapsedTime = 0.0f;
            this.nowType = 0;

            for (int index = 0; index < this.regIds.Length; index++)
            {
                var regId = this.regIds[index];
                this.ResetIconDisp(regId, this.unitIconSetter[index]);
            }

        }
        /// <summary>
        /// Sets both overlays with their show flag false and plays their disappear animations,
        /// leaving only the bare icon.
        /// </summary>
        private void ResetIconDisp(int regId, UnitIconSetter dispIcon)
        {
            var unitId = UnitDataInfo.GetDataUnitId(regId);
            var lv = UnitDataInfo.GetDataLevel(regId);
            var maxLv = g_db.UnitParam.get_levelMax(unitId);
            var rarity = g_db.UnitParam.get_rarity(unitId);

            dispIcon.SetRarity(false, rarity);
            dispIcon.SetLevel(false, AttractInput.AttractUserInput.Singleton.NumberNumData(lv), (lv >= maxLv), true);
            dispIcon.DisApearRarity();
            dispIcon.DisApearLevelforTween();
        }

        /// <summary>
        /// Slots beyond the given array, or whose reg id maps to unit id 0, are deactivated and
        /// keep reg id 0. For example, three ids fill slots 0 to 2 and hide slots 3 to 9.
        /// </summary>
        public void ShowDialog(int[] newRegIds)
        {
            this.regIds = new int[newRegIds.Length];

            for (int count = 0; count < 10; count++)
            {
                GameObject obj = this.targetObject[count];
                if (count >= newRegIds.Length)
                {
                    obj.SetActive(false);
                    continue;
                }
                var regId = newRegIds[count];
                var unitId = UnitDataInfo.GetDataUnitId(regId);
                if (unitId == 0)
                {
                    obj.SetActive(false);
                    continue;
                }
                obj.SetActive(true);

                UnitIconSetter iconSetter = unitIconSetter[count];

                int unitType = g_db.UnitParam.get_type(unitId);
                iconSetter.SetCharaIcon(unitId);
                // The frame colour comes from the unit's type through
                // UnitIconSetter.GetUnitTypeColor.
                iconSetter.SetFrame1(true, UnitIconSetter.GetUnitTypeColor(unitType));
                iconSetter.SetBuildUpItemIcon(unitId, true);

                this.regIds[count] = regId;
            }

            // Overlays are reset before FrameIn, so icons appear without a leftover level or
            // rarity.
            this.ResetIconDisp();
            FrameIn();
        }

        public void CloseDialog()
        {
            FrameOut();
        }

        /// <summary>
        /// Toggles the dialog object together with the base visibility; before Initialize _dlgObj
        /// is null, so only the base state changes.
        /// </summary>
        public override void SetVisibility(bool isVisible)
        {
            if (_dlgObj != null)
            {
                _dlgObj.SetActive(isVisible);
            }

            base.SetVisibility(isVisible);
        }

        /// <summary>
        /// Clearing before adding keeps exactly one handler, so a second call replaces the first.
        /// </summary>
        public void ButtonYesClickEvent(EventDelegate onClickYes)
        {
            if (buttons[0] != null)
            {
                buttons[0].onClick.Clear();
                buttons[0].onClick.Add(onClickYes);
            }
        }
        public void ButtonNoClickEvent(EventDelegate onClickNo)
        {
            if (buttons[1] != null)
            {
                buttons[1].onClick.Clear();
                buttons[1].onClick.Add(onClickNo);
            }
        }
        /// <summary>
        /// Enables or disables both buttons; Initialize must already have filled both array
        /// entries.
        /// </summary>
        public void ButtonesActiveEvent(bool active)
        {
            foreach (UIButton aButton in buttons)
            {
                aButton.isEnabled = active;
            }
        }

        /// <summary>
        /// AddOnFinished appends, so clear the handlers before calling TweenAlphaFinishedEvent on a
        /// reused dialog, or earlier handlers still run.
        /// </summary>
        public void ClearTweenAlphaFinishedEvent()
        {
            TweenAlpha tween = _dlgObj.GetComponent<TweenAlpha>();
            if (tween != null)
            {
                tween.onFinished.Clear();
            }
        }

        public void TweenAlphaFinishedEvent(EventDelegate ed)
        {
            TweenAlpha tween = _dlgObj.GetComponent<TweenAlpha>();
            if (tween != null)
            {
                tween.AddOnFinished(ed);
            }
        }

        /// <summary>
        /// Looks up the label by name on each call and does nothing if the object or its UILabel is
        /// missing.
        /// </summary>
        public void SetMessage(string mess)
        {
            GameObject obj = SearchObject(_dlgObj, "Label_DialogMes_001");
            if (obj != null)
            {
                UILabel label = obj.GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = mess;
                }
            }
        }

        /// <summary>
        /// Same lookup as SetMessage, applied to the header label.
        /// </summary>
        public void SetHeaderText(string aText)
        {
            GameObject label = SearchObject(_dlgObj, "Label_DialogHeader");
            if (label != null)
            {
                UILabel textLabel = label.GetComponent<UILabel>();
                if (textLabel != null)
                {
                    textLabel.text = aText;
                }
            }
        }
    }
}
