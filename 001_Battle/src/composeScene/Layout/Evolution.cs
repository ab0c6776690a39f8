/*
 * Drives a unit evolution panel. Initialize creates table object 0x5c under the 2DUI object,
 * builds a UnitView for the base and evolved icons and level plate, four MaterialView medal slots
 * and an elixir cost number, then calls SetUnitData(0) to show the empty state. SetUnitData
 * decodes a packed unit value, reads unit and evolution-type tables, fills the views and takes the
 * first failing condition (no unit, level not at maximum, medal shortage, elixir shortage) as the
 * button's label and enabled state. SetActive adds or removes the UIButtonMessage that routes
 * presses to PushEvolutionButton, and owners plug in behavior through the Register methods and
 * SetCallPushButton.
 */
using AttractInput;
using System;
using System.Collections;
using System.Collections.Generic;
using TBextensionMethod;
using UnitDetail;
using UnityEngine;

namespace composeScene.Layout
{
    public class Evolution : UnitLayoutBase
    {
        /// <summary>
        /// These four values index ButtonMessages, so they must follow the order of that array.
        /// </summary>
        private const int MessageReady = 0;
        private const int MessageLevelShortage = 1;
        private const int MessageMedalShortage = 2;
        private const int MessageElixirShortage = 3;
        private GameObject root;
        private UnitView unitView;
        private MaterialView[] materialViews;
        private NumberSet elixirCost;
        private UIWidget elixirCostWidget;
        private UIButton evolutionButton;
        private UILabel buttonLabel;
        /// <summary>
        /// Result of the last SetUnitData; SetActive combines it with the active flag to enable the
        /// button.
        /// </summary>
        private bool canEvolve;
        /// <summary>
        /// Packed unit value decoded by UnitDataInfo; 0 means no unit is selected, and both detail
        /// handlers do nothing while it is 0.
        /// </summary>
        private int unitData;
        private Action<int> baseUnitDetailCallback;
        private Action<int> evolUnitDetailCallback;
        private Action removeBaseUnitCallback;
        /// <summary>
        /// Starts at MessageReady, so Initialize shows the ready label until SetUnitData picks one.
        /// </summary>
        private int buttonMessageIndex;
        private DefaultHandler pushButtonHandler;

        public Evolution()
        {
        }

        public override IEnumerator Initialize()
        {
            // Needs a 2DUI object in the scene: Find returns null when there is none, and the
            // transform access below then throws.
            var rootObject = GameObject.Find("2DUI");
            var panel = AttractUserInput.Singleton.CreateObjectFromTable(0x5c);

            panel.transform.parent = rootObject.transform;
            this.root = panel;
            AttachFont(this.root);
            // Passing this component's gameObject as owner lets the left icon's UIButtonMessage
            // reach RemoveBaseUnit here; ShowDetail and ShowEvolDetail become the two icons'
            // detail callbacks.
            this.unitView = new UnitView(this.gameObject, this.root,
                new StartDetailControl.CallBackMessage(this.ShowDetail),
                new StartDetailControl.CallBackMessage(this.ShowEvolDetail));
            this.materialViews = new MaterialView[4];
            var index = 0;

            // Finds slots Win_MedalCost01 through Win_MedalCost04: index 0 gives (0 +
            // 1).ToString("D02"), which is "01". The count of four matches the four medal entries
            // read in SetUnitData and IsOverCostMaterials.
            while (index < 4)
            {
                var currentName = "Win_MedalCost" + (index + 1).ToString("D02");
                var view = new MaterialView(panel.transform.FindChild(currentName).gameObject);

                this.materialViews[index] = view;
                index = index + 1;
            }

            this.elixirCost = new NumberSet(new NumberSet.Infomation(UnitLayoutBase.SearchObject(this.root, "Win_ElixirPlate"),
                8, "Num_ElixirCost_", "D03"));
            // Kept so SetUnitData can dim the cost to alpha 0.2 while no unit is selected.
            this.elixirCostWidget = this.elixirCost.RootObject.GetComponent<UIWidget>();
            var label = UnitLayoutBase.SearchObject(this.root, "Label_Infomation");

            label.GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(0xc1);
            var button = UnitLayoutBase.SearchObject(this.root, "Btn_UnitEvolution");

            this.evolutionButton = button.GetComponent<UIButton>();
            label = UnitLayoutBase.SearchObject(button, "Label_BtnTxt");
            this.buttonLabel = label.GetComponent<UILabel>();
            this.buttonLabel.text = this.ButtonMessages[this.buttonMessageIndex];
            // Puts every view into the no-unit state and ends with a SetActive(false) call.
            this.SetUnitData(0);
            this.RegisterTweenAnimation(this.root.GetComponent<TweenPosition>());
            this.RegisterTweenAnimation(this.root.GetComponent<TweenAlpha>());
            yield return null;
            this._initialized = true;
        }

        public void SetUnitData(int data)
        {
            this.unitData = data;
            // Splits the packed value into unit id and level; an id of 0 is handled below as no
            // unit.
            var unitId = UnitDataInfo.GetDataUnitId(data);
            var level = UnitDataInfo.GetDataLevel(data);
            var levelMax = g_db.UnitParam.get_levelMax(unitId);
            var rarity = g_db.UnitParam.get_rarity(unitId);
            // The evolution type keys the four medal requirements and the elixir cost read below.
            var evolUnitId = g_db.UnitParam.get_evolutionUnit(unitId);
            var evolType = g_db.UnitParam.get_evolutionType(unitId);
            var evolRarity = g_db.UnitParam.get_rarity(evolUnitId);

            this.unitView.Update(data, unitId, evolUnitId, level, levelMax, rarity, evolRarity);
            var medalShortage = false;
            // Maps a medal item id to the owned count, as the ContainsKey lookup below uses it.
            Dictionary<int, int> medals = TBsingletonMonoBehaviour<UserInfo>.Instance.GetevoMedalsHashtable();

            // With no medal table, the material views keep their previous contents and medals count
            // as sufficient; an empty one shows every medal as not owned.
            if (medals != null)
            {
                for (var i = 0; i < 4; i++)
                {
                    var itemId = g_db.EvolutionType.get_itemId(evolType, i);
                    var needCount = g_db.EvolutionType.get_itemValue(evolType, i);
                    var haveCount = 0;

                    // A medal the user does not own keeps haveCount at 0, which is short of any need.
                    if (medals.ContainsKey(itemId))
                    {
                        haveCount = medals[itemId];
                    }
                    // Any single short slot makes the whole flag true and later slots cannot clear
                    // it: needing 3 with 2 owned sets it even if the other three slots are
                    // covered.
                    medalShortage |= needCount > haveCount;

                    // A slot whose item id is 0 is hidden by MaterialView.Setup.
                    var material = new EVOL_MATERIAL_DATA(itemId, needCount, haveCount);

                    this.SetMaterialData(i, material);
                }
            }

            var needElixir = g_db.EvolutionType.get_needElixir(evolType);

            this.elixirCost.UpdateNumber(needElixir, "Num_General01_", "D03");
            this.elixirCostWidget.alpha = (unitId == 0 ? 0.2f : 1f);
            // Starts from ready and lets the first matching branch below win: a unit below its
            // maximum level that also lacks medals shows only the level message.
            this.canEvolve = true;
            this.buttonMessageIndex = MessageReady;
            var elixir = TBsingletonMonoBehaviour<UserInfo>.Instance.GetElixir();

            // No unit keeps the ready message index but disables the button; the SetActive(false)
            // call at the end follows from the same unitId check.
            if (unitId == 0)
            {
                this.canEvolve = false;
            }
            else if (level != levelMax)
            {
                this.buttonMessageIndex = MessageLevelShortage;
                this.canEvolve = false;
            }
            else if (medalShortage)
            {
                this.buttonMessageIndex = MessageMedalShortage;
                this.canEvolve = false;
            }
            else if (elixir < needElixir)
            {
                this.buttonMessageIndex = MessageElixirShortage;
                this.canEvolve = false;
            }

            // Once the layout is loaded and initialized, SetActive below recomputes this as active
            // && canEvolve, so this value stands only when the panel is active or not yet
            // initialized.
            this.evolutionButton.isEnabled = this.canEvolve;
            this.buttonLabel.text = this.ButtonMessages[this.buttonMessageIndex];
            this.SetActive(unitId != 0);
        }

        /// <summary>
        /// Invoked by the base icon's StartDetailControl; it passes the packed unit value, whereas
        /// ShowEvolDetail passes a plain unit id.
        /// </summary>
        private void ShowDetail()
        {
            if (this.baseUnitDetailCallback != null && this.unitData != 0)
            {
                this.baseUnitDetailCallback(this.unitData);
            }
        }

        private void ShowEvolDetail()
        {
            if (this.evolUnitDetailCallback != null && this.unitData != 0)
            {
                // Re-derives the evolution target from the stored unit value instead of keeping
                // the one found in SetUnitData.
                var evolUnitId = g_db.UnitParam.get_evolutionUnit(UnitDataInfo.GetDataUnitId(this.unitData));

                this.evolUnitDetailCallback(evolUnitId);
            }
        }

        public void RegisterBaseUnitDetailCallback(Action<int> a)
        {
            this.baseUnitDetailCallback = a;
        }

        public void RegisterEvolUnitDetailCallback(Action<int> callback)
        {
            this.evolUnitDetailCallback = callback;
        }

        public void RegisterRemoveBaseUnitCallback(Action a)
        {
            this.removeBaseUnitCallback = a;
        }

        /// <summary>
        /// Called by name through the UIButtonMessage added to the base icon in UnitView; does
        /// nothing until a callback is registered.
        /// </summary>
        private void RemoveBaseUnit()
        {
            if (this.removeBaseUnitCallback != null)
            {
                this.removeBaseUnitCallback();
            }
        }

        private void SetMaterialData(int index, EVOL_MATERIAL_DATA a)
        {
            var view = this.materialViews[index];
            view.Setup(a);
        }

        /// <summary>
        /// Takes a unit id and reports whether owned medals cover its evolution type. It returns
        /// false only when an owned medal's count is below its need, e.g. need 5 with 3 owned; a
        /// medal missing from the table is passed over, and a null or empty table returns true.
        /// Level and elixir are not checked.
        /// </summary>
        public static bool IsOverCostMaterials(int a)
        {
            var evolType = g_db.UnitParam.get_evolutionType(a);
            Dictionary<int, int> medals = TBsingletonMonoBehaviour<UserInfo>.Instance.GetevoMedalsHashtable();

            if (medals != null && medals.Count > 0)
            {
                for (var i = 0; i < 4; i++)
                {
                    var itemId = g_db.EvolutionType.get_itemId(evolType, i);
                    var needCount = g_db.EvolutionType.get_itemValue(evolType, i);
                    var haveCount = 0;

                    if (medals.ContainsKey(itemId))
                    {
                        haveCount = medals[itemId];

                        if (haveCount < needCount)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public void SetCallPushButton(DefaultHandler handler)
        {
            this.pushButtonHandler = handler;
        }

        /// <summary>
        /// Reached by name through the UIButtonMessage set in SetActive(true); it needs a handler
        /// from SetCallPushButton, since a null one throws here. Deactivating afterwards removes
        /// the message component so further presses are not routed.
        /// </summary>
        private void PushEvolutionButton()
        {
            this.pushButtonHandler();
            this.SetActive(false);
        }

        public void ResetDetailControl()
        {
            this.unitView.ResetDetailControl();
        }

        /// <summary>
        /// base.SetActive runs first in every case; the button is touched only once the layout is
        /// loaded and initialized.
        /// </summary>
        public override void SetActive(bool active)
        {
            base.SetActive(active);

            if (!this.IsLoaded || !this.IsInitialized)
            {
                return;
            }

            // Disabled whenever the panel is inactive, otherwise follows the last SetUnitData
            // result.
            this.evolutionButton.isEnabled = active && this.canEvolve;

            if (active)
            {
                var message = this.evolutionButton.gameObject.GetComponent<UIButtonMessage>();

                // Reuses an existing component so repeated activation does not stack messages.
                if (message == null)
                {
                    message = this.evolutionButton.gameObject.AddComponent<UIButtonMessage>();
                }

                message.target = this.gameObject;
                // Must match the private method PushEvolutionButton, because UIButtonMessage looks
                // it up by name; renaming the method breaks presses without a compile error.
                message.functionName = "PushEvolutionButton";
            }
            else
            {
                var message = this.evolutionButton.gameObject.GetComponent<UIButtonMessage>();

                // Removing the component stops presses from reaching PushEvolutionButton while the
                // panel is inactive.
                Destroy(message);
            }
        }

        public override void SetVisibility(bool visible)
        {
            base.SetVisibility(visible);

            if (this.root != null)
            {
                this.root.SetActive(visible);
            }
        }

        public override int[] LODNumbers
        {
            get
            {
                // 0x5c is the table object that Initialize creates as the panel.
                int[] ids = new int[] { 0x5c };

                return ids;
            }
        }

        /// <summary>
        /// Built anew on each read; entries 0xc2 to 0xc5 line up with MessageReady through
        /// MessageElixirShortage.
        /// </summary>
        private string[] ButtonMessages
        {
            get
            {
                string[] messages = new string[] { g_db.UIMessageTable.get_message(0xc2), g_db.UIMessageTable.get_message(
                    0xc3), g_db.UIMessageTable.get_message(0xc4), g_db.UIMessageTable.get_message(0xc5) };

                return messages;
            }
        }

        protected override GameObject InstanceObject
        {
            get { return this.root; }
        }

        /// <summary>
        /// One medal slot's item id with its required and owned counts; an item id of 0 makes
        /// MaterialView hide the slot.
        /// </summary>
        public class EVOL_MATERIAL_DATA
        {
            private int itemId;
            private int needCount;
            private int haveCount;

            public EVOL_MATERIAL_DATA()
            {
                this.ItemId = 0;
                this.NeedCount = 0;
                this.HaveCount = 0;
            }

            public EVOL_MATERIAL_DATA(int itemId, int needCount, int haveCount)
            {
                this.ItemId = itemId;
                this.NeedCount = needCount;
                this.HaveCount = haveCount;
            }

            public int ItemId
            {
                get { return this.itemId; }
                set
                {
                    this.itemId = value;
                }
            }

            public int NeedCount
            {
                get { return this.needCount; }
                set
                {
                    this.needCount = value;
                }
            }

            public int HaveCount
            {
                get { return this.haveCount; }
                set
                {
                    this.haveCount = value;
                }
            }
        }

        /// <summary>
        /// Holds the base and evolved unit icons, the selected and no-data icon sets, and the level
        /// plate; Update switches between the two sets by whether a unit is selected.
        /// </summary>
        [Serializable]
        private class UnitView
        {
            private GameObject selectedSet;
            private IconView baseIcon;
            private IconView evolIcon;
            private LevelView levelView;
            private GameObject noDataSet;

            /// <summary>
            /// The right icon is a clone of the left one taken from the table object before the
            /// left one gets its setter, detail control and RemoveBaseUnit message.
            /// </summary>
            public UnitView(GameObject owner, GameObject root, StartDetailControl.CallBackMessage baseCallback, StartDetailControl.CallBackMessage evolCallback)
            {
                GameObject levelPlate = null;

                this.selectedSet = UnitLayoutBase.SearchObject(root, "FaceIcon_SelectedSet");
                this.noDataSet = UnitLayoutBase.SearchObject(root, "FaceIcon_NoDataSet");
                // Hidden at the start; Update decides which set is shown.
                this.noDataSet.SetActive(false);
                var iconParent = UnitLayoutBase.SearchObject(root, "BB_UnitIcon_L");
                var icon = AttractUserInput.Singleton.CreateObjectFromTableNoParent(0x3f);
                var evolObject = UnityEngine.Object.Instantiate(icon) as GameObject;

                this.baseIcon = new IconView(icon, iconParent, baseCallback);
                var message = icon.AddComponent<UIButtonMessage>();

                message.target = owner;
                message.functionName = "RemoveBaseUnit";
                iconParent = UnitLayoutBase.SearchObject(root, "BB_UnitIcon_R");
                this.evolIcon = new IconView(evolObject, iconParent, evolCallback);
                levelPlate = UnitLayoutBase.SearchObject(root, "Win_LevelPlateSet");
                this.levelView = new LevelView(levelPlate);
            }

            /// <summary>
            /// With unitId 0 only the no-data set shows and the level plate is hidden; otherwise
            /// both icons, both detail controls and the level plate are refreshed.
            /// </summary>
            public void Update(int unitData, int unitId, int evolUnitId, int level, int levelMax, int rarity, int evolRarity)
            {
                if (unitId != 0)
                {
                    this.selectedSet.SetActive(true);
                    this.noDataSet.SetActive(false);
                    var color = UnitIconSetter.GetUnitTypeColor(g_db.UnitParam.get_type(unitId));

                    this.baseIcon.IconSetter.SetCharaIcon(unitId);
                    this.baseIcon.IconSetter.SetFrame1(true, color);
                    var openState = TBsingletonMonoBehaviour<UserInfo>.Instance.GetDirectoryOpenStateFromUnitId(evolUnitId);

                    // Directory open state 0 or 1 fades the evolved icon and 2 shows it normally;
                    // any other value leaves the fade and unknown state from the previous call.
                    switch (openState)
                    {
                        case 0:
                        case 1:
                            this.evolIcon.IconSetter.SetFade(true);
                            this.evolIcon.IconSetter.SetUnknown(false);
                            break;

                        case 2:
                            this.evolIcon.IconSetter.SetFade(false);
                            this.evolIcon.IconSetter.SetUnknown(false);
                            break;
                    }

                    // The first argument is false when the unit has no evolution target, that is
                    // when evolUnitId is 0.
                    this.evolIcon.IconSetter.SetCharaIcon(evolUnitId != 0, evolUnitId);
                    color = UnitIconSetter.GetUnitTypeColor(g_db.UnitParam.get_type(evolUnitId));
                    this.evolIcon.IconSetter.SetFrame1(true, color);
                    // The base icon's detail control gets the packed unit value, while the evolved
                    // one gets 0 in its place together with the evolved unit id.
                    this.baseIcon.DetailControl.SetCharaData(unitData, unitId, 0, false, true);
                    this.evolIcon.DetailControl.SetCharaData(0, evolUnitId, 0, true, true);
                    this.levelView.SetActive(true);
                    this.levelView.Setup(level, levelMax, rarity, evolRarity);
                }
                else
                {
                    this.selectedSet.SetActive(false);
                    this.noDataSet.SetActive(true);
                    this.levelView.SetActive(false);
                }
            }

            /// <summary>
            /// Only the base icon's detail control is reset.
            /// </summary>
            public void ResetDetailControl()
            {
                this.baseIcon.ResetDetailControl();
            }

            private class IconView
            {
                [SerializeField]
                private GameObject iconObject;
                private UnitIconSetter iconSetter;
                private StartDetailControl detailControl;

                /// <summary>
                /// Moves the icon into its slot at zero local position, adds a UnitIconSetter and a
                /// StartDetailControl wired to the callback, and hides the Icon_Charisma01 child.
                /// </summary>
                public IconView(GameObject a, GameObject parent, StartDetailControl.CallBackMessage b)
                {
                    this.iconObject = a;
                    // Saved before reparenting because setting parent keeps the world scale and so
                    // changes localScale; it is restored after the move.
                    var scale = a.transform.localScale;
                    a.transform.parent = parent.transform;
                    a.transform.localPosition = Vector3.zero;
                    a.transform.localScale = scale;
                    this.iconSetter = a.AddComponent<UnitIconSetter>();
                    this.iconSetter.Initialize();
                    this.iconSetter.AllClean();
                    this.detailControl = a.AddComponent<StartDetailControl>();
                    this.detailControl.SetCallBack(b);
                    var charisma = UnitLayoutBase.SearchObject(this.iconObject, "Icon_Charisma01");
                    charisma.SetActive(false);
                }

                public UnitIconSetter IconSetter
                {
                    get { return this.iconSetter; }
                    private set
                    {
                        this.iconSetter = value;
                    }
                }

                public StartDetailControl DetailControl
                {
                    get { return this.detailControl; }
                }

                public void ResetDetailControl()
                {
                    this.detailControl.Reset();
                }
            }

            private class LevelView
            {
                private GameObject root;
                private NumberSet levelNumber;
                private GameObject levelSet;
                private GameObject maxLabel;
                private NumberSet rarityNumber;
                private NumberSet evolRarityNumber;

                public LevelView(GameObject a)
                {
                    this.root = a;
                    this.levelSet = UnitLayoutBase.SearchObject(a, "Num_CurrentLevel_Set");
                    this.maxLabel = UnitLayoutBase.SearchObject(a, "Font_MAX");
                    this.levelNumber = new NumberSet(new NumberSet.Infomation(this.levelSet, 3, "Num_CurrentLevel_", "D02"));
                    this.rarityNumber = new NumberSet(new NumberSet.Infomation(a, 1, "Num_CurrentRarity", "D03"));
                    this.evolRarityNumber = new NumberSet(new NumberSet.Infomation(a, 1, "Num_EvolutionRarity", "D03"));
                }

                /// <summary>
                /// At maximum level the MAX label replaces the digits: level 40 of 40 shows MAX, 39
                /// of 40 shows 39. Both rarity numbers update either way.
                /// </summary>
                public void Setup(int level, int levelMax, int rarity, int evolRarity)
                {
                    if (level == levelMax)
                    {
                        this.levelSet.SetActive(false);
                        this.maxLabel.SetActive(true);
                    }
                    else
                    {
                        this.levelSet.SetActive(true);
                        this.levelNumber.UpdateNumber(level, "Num_CostStock_001_", "D02");
                        this.maxLabel.SetActive(false);
                    }

                    this.rarityNumber.UpdateNumber(rarity, "Num_CostStock_001_", "D02");
                    this.evolRarityNumber.UpdateNumber(evolRarity, "Num_CostStock_001_", "D02");
                }

                public void SetActive(bool a)
                {
                    this.root.SetActive(a);
                }
            }
        }

        [Serializable]
        private class MaterialView
        {
            private GameObject root;
            private UISprite icon;
            private UILabel nameLabel;
            private GameObject currentSet;
            private NumberSet currentNumber;
            private NumberSet afterNumber;
            private GameObject arrow;
            private GameObject shortageSet;
            private NumberSet shortageNumber;
            /// <summary>
            /// The two objects Num_CostMedal_001 and Num_CostMedal_002 draw the required count.
            /// </summary>
            private GameObject[] costDigits = new GameObject[2];
            /// <summary>
            /// Captured once in the constructor so each Setup offsets from the original arrow spot
            /// instead of adding offsets up.
            /// </summary>
            private Vector3 arrowBasePosition = Vector3.zero;

            public MaterialView(GameObject root)
            {
                this.root = root;
                this.icon = UnitLayoutBase.SearchObject(this.root, "Icon_Medal").GetComponent<UISprite>();
                this.nameLabel = UnitLayoutBase.SearchObject(this.root, "Label_MedalName").GetComponent<UILabel>();
                var index = 0;

                while (index < 2)
                {
                    this.costDigits[index] = UnitLayoutBase.SearchObject(this.root, "Num_CostMedal_" + (index + 1).ToString("D03"));
                    index = index + 1;
                }

                this.currentSet = UnitLayoutBase.SearchObject(this.root, "CurrentMedalSet");
                var currentInfo = new NumberSet.Infomation(UnitLayoutBase.SearchObject(
                    this.currentSet, "Num_CurrentMedal_Set"), 4, NumberSet.Pivot.LEFT, new Vector3(-18f, 0f), "Num_CurrentMedal_", "D03");

                this.currentNumber = new NumberSet(currentInfo);
                var afterInfo = new NumberSet.Infomation(UnitLayoutBase.SearchObject(
                    this.currentSet, "Num_AfterMedal_Set"), 4, NumberSet.Pivot.LEFT, new Vector3(-18f, 0f), "Num_AfterMedal_", "D03");

                this.afterNumber = new NumberSet(afterInfo);
                this.arrow = UnitLayoutBase.SearchObject(this.root, "Arrow_Set");
                this.arrowBasePosition = this.arrow.transform.localPosition;
                this.shortageSet = UnitLayoutBase.SearchObject(this.root, "ShortageMedalSet");
                var shortageInfo = new NumberSet.Infomation(UnitLayoutBase.SearchObject(this.shortageSet, "Num_Shortage_Set"), 2, NumberSet.Pivot.LEFT, new Vector3(-18f, 0f), "Num_Shortage_", "D03");

                this.shortageNumber = new NumberSet(shortageInfo);
            }

            /// <summary>
            /// An item id of 0 hides the slot and leaves its contents as they were.
            /// </summary>
            public void Setup(EVOL_MATERIAL_DATA data)
            {
                if (data.ItemId == 0)
                {
                    this.root.SetActive(false);
                    return;
                }

                this.root.SetActive(true);
                this.icon.spriteName = g_db.ItemParam.get_IconSpriteName(data.ItemId);
                this.nameLabel.text = g_db.ItemParam.get_Name(data.ItemId);
                int[] digits = AttractUserInput.Singleton.NumberNumData(data.NeedCount);

                UnitLayoutBase.UpdateNumberSprite(this.costDigits, digits, "Num_UnitEvo_001_", "D03");

                // With enough medals the slot shows owned and remaining counts, e.g. 7 owned and 3
                // needed shows 7 and 4; otherwise it shows the shortfall, e.g. 2 owned and 5
                // needed shows 3. Owning exactly the need lands here with 0 remaining.
                if (data.HaveCount >= data.NeedCount)
                {
                    this.currentSet.SetActive(true);
                    this.shortageSet.SetActive(false);
                    this.currentNumber.UpdateNumber(data.HaveCount, "Num_UnitInfo_HP_001_", "D02");
                    Vector3 afterPosition = this.afterNumber.UpdateNumber(data.HaveCount - data.NeedCount, "Num_UnitInfo_HP_001_", "D02");
                    // Shifts the arrow and the remaining number 18 units right per digit of the
                    // current count beyond the first: a DigitCount of 3 gives an offset of 36.
                    var offset = new Vector3(18f, 0f) * ((float)(this.currentNumber.DigitCount - 1));

                    this.arrow.transform.localPosition = this.arrowBasePosition + offset;
                    // The offset is added to the position that UpdateNumber returns for the
                    // remaining number.
                    this.afterNumber.Root.transform.localPosition = afterPosition + offset;
                }
                else
                {
                    this.currentSet.SetActive(false);
                    this.shortageSet.SetActive(true);
                    this.shortageNumber.UpdateNumber(data.NeedCount - data.HaveCount, "Num_UnitInfo_ATK_001_", "D02");
                }
            }
        }
    }
}
