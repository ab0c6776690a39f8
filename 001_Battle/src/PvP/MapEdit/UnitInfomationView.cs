/*
 * Shows one unit's icon, type icon, weapon name and attack, HP and bonus numbers in a map-edit
 * info panel. CreateObject instantiates the panel and attaches this component, and Start runs
 * Setup to cache the icon button, sprites, label and number groups. Either SetUnitData overload
 * then looks the unit up in the g_db tables and turns each value into an int array with
 * NumberNumData. It draws one sprite per element by setting sprite names on fixed child slots. A
 * unit id of 0, which comes from null input, hides all four numbers, while the icon, type icon and
 * weapon name are still set from id 0.
 */
using System.Collections;
using Battle;
using BattleObserver;
using UnityEngine;

namespace PvP.MapEdit
{
    /// <summary>
    /// ユニット情報ビュー
    /// </summary>
    public class UnitInfomationView : UIBehaviour
    {
        // =====================================================================

        /// <summary>
        /// 親要素を指定して生成
        /// </summary>
        /// <param name="parent"></param>
        public static UnitInfomationView CreateObject(GameObject parent, string layerName="")
        {
            // The panel comes from UIResourceManager, and an empty layerName keeps the instance's
            // own layer.
            GameObject obj = UIResourceManager.GetInstance().SearchMapEditUIInstantiate(297, false);
            if (layerName != string.Empty) {
                UIBehaviour.SetLayerName(obj, layerName);
            }
            // The panel is parented and placed at the parent's local origin at unit scale. Only
            // then does it receive this component, whose Start runs Setup unless Setup was already
            // called.
            obj.transform.parent = parent.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            return obj.AddComponent<UnitInfomationView>();
        }
        private IEnumerator Start()
        {
            // Setup may be called directly before Start; the initialized check keeps Start from
            // running it a second time.
            if (initialized == false) {
                yield return StartCoroutine(this.Setup());
            }
        }

        private UnitIconButton _buttonIcon;
        private UISprite _imageArms;
        private UILabel _labelWeaponName;
        protected Transform _atk;
        /// <summary>
        /// Digit slot names run from the ones slot (00001) up to the 10000 slot. SetAtk and SetHP
        /// fill them from index 0, so element i of the value array goes to the i-th slot in this
        /// order.
        /// </summary>
        protected string[] _ATKIndexName = new string[5] { "Num_UnitInfo_ATK_00001", "Num_UnitInfo_ATK_00010", "Num_UnitInfo_ATK_00100", "Num_UnitInfo_ATK_01000", "Num_UnitInfo_ATK_10000" };
        protected Transform _hp;
        protected string[] _HPIndexName = new string[5] { "Num_UnitInfo_HP_00001", "Num_UnitInfo_HP_00010", "Num_UnitInfo_HP_00100", "Num_UnitInfo_HP_01000", "Num_UnitInfo_HP_10000" };
        protected Transform _hpBonus;
        /// <summary>
        /// Bonus slot names run the other way, from the 10000 slot down to 00001. The ATK and HP
        /// bonuses use the same names but are found under different parents.
        /// </summary>
        protected string[] _hpBonusIndex = new string[5] { "Num_UnitInfo_Plus_10000", "Num_UnitInfo_Plus_01000", "Num_UnitInfo_Plus_00100", "Num_UnitInfo_Plus_00010", "Num_UnitInfo_Plus_00001" };
        protected Transform _atkBonus;
        protected string[] _atkBonusIndex = new string[5] { "Num_UnitInfo_Plus_10000", "Num_UnitInfo_Plus_01000", "Num_UnitInfo_Plus_00100", "Num_UnitInfo_Plus_00010", "Num_UnitInfo_Plus_00001" };
        public IEnumerator Setup()
        {
            // Setup needs BB_UnitIcon_001, Icon_UC_StatusFrame_Arms_001 and Label_WeaponName_001
            // to be found by SearchObject. The four number groups must be direct children, since
            // Transform.Find with a plain name only searches direct children.
            GameObject obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "BB_UnitIcon_001");
            _buttonIcon = UnitIconButton.CreateObject(obj, 0);
            obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "Icon_UC_StatusFrame_Arms_001");
            _imageArms = obj.GetComponent<UISprite>();
            obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "Label_WeaponName_001");
            _labelWeaponName = obj.GetComponent<UILabel>();

            _atk = this.transform.Find("Num_UnitInfo_ATK_Set_01");
            _hp = this.transform.Find("Num_UnitInfo_HP_Set_01");
            _atkBonus = this.transform.Find("Num_UnitInfo_Plus_ATK");
            _hpBonus = this.transform.Find("Num_UnitInfo_Plus_HP");

            initialized = true;
            yield break;
        }
        /// <summary>
        /// ステータスにデータを設定する
        /// </summary>
        /// <param name="obj">棟アイコンデータの情報</param>
        public void SetUnitData(ObjectBase obj)
        {
            // This overload has no initialized check, so it must only be called after Setup has
            // run; the UnitClassData overload returns early instead.
            UnitIconButton.DATA data;
            // A null unit is shown as an icon built from id 0, and id 0 then hides every number
            // below.
            if (obj != null) {
                data  = new UnitIconButton.DATA(obj); 
            } else {
                data  = new UnitIconButton.DATA(0);
            }
            _buttonIcon.SetupDATA(IconViewType.NONE, data);

            int id = (obj != null) ? obj.unitId : 0;
            int type = g_db.UnitParam.get_type(id);
            int weaponNo = g_db.UnitParam.get_weapons(id, 0);
            // Level defaults to 1 for a null unit here, whereas the UnitClassData overload uses 0.
            int level = ((obj != null) ? obj.level : 1);

            _imageArms.spriteName = g_db.UnitType.get_unitInfoIconSpriteName(type);
            _labelWeaponName.text = g_db.WeaponParam.get_weaponName(weaponNo);

            // ATK情報
            int[] atkCount = null;
            // Attack comes from UnitDataCalculation.CalcViewAtkValueGrowthParam and HP from
            // CalcHpGrowthParam, both for the same id and level. Each value is turned into an int
            // array by NumberNumData before drawing.
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(UnitDataCalculation.CalcViewAtkValueGrowthParam(id, level));
            SetAtk((id != 0), atkCount);
            // HP情報
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(UnitDataCalculation.CalcHpGrowthParam(id, level));
            SetHP((id != 0), atkCount);

            // Bonuses are read from battleData and, like the main stats, are hidden when the id is
            // 0 even though a value is still computed.
            int calcCount = (obj != null) ? obj.battleData.atkBonus : 0;
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(calcCount);
            SetAtkBonus((id != 0), atkCount);
            calcCount = (obj != null) ? obj.battleData.hpBonus : 0;
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(calcCount);
            SetHPBonus((id != 0), atkCount);
        }

        /// <summary>
        /// ステータスにデータを設定する
        /// </summary>
        /// <param name="obj">棟アイコンデータの情報</param>
        public void SetUnitData(UnitDataInfo.UnitClassData data)
        {
            // Calls before Setup are ignored rather than failing on the uncached fields.
            if (initialized == false) {
                return;
            }

            UnitIconButton.DATA icondata  = new UnitIconButton.DATA(data == null ? 0 :data.UnitId); 
            _buttonIcon.SetupDATA(IconViewType.NONE, icondata);
            
            int id = (data == null ? 0 : data.UnitId);
            int type = g_db.UnitParam.get_type(id);
            int weaponNo = g_db.UnitParam.get_weapons(id, 0);
            int level = (data == null ? 0 : data.Level);

            _imageArms.spriteName = g_db.UnitType.get_unitInfoIconSpriteName(type);
            _labelWeaponName.text = g_db.WeaponParam.get_weaponName(weaponNo);

            // ATK情報
            int[] atkCount = null;
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(UnitDataCalculation.CalcViewAtkValueGrowthParam(id, level));
            SetAtk((id != 0), atkCount);
            // HP情報
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(UnitDataCalculation.CalcHpGrowthParam(id, level));
            SetHP((id != 0), atkCount);

            int calcCount = (data == null ? 0 : data.ATKBonus);
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(calcCount);
            SetAtkBonus((id != 0), atkCount);
            calcCount = (data == null ? 0 : data.HPBonus);
            atkCount = UIMgr.BattleUIManager.Instance.NumberNumData(calcCount);
            SetHPBonus((id != 0), atkCount);
        }
        
        /// <summary>
        /// 攻撃力数値
        /// </summary>
        /// <param name="isvisible"></param>
        /// <param name="count"></param>
        private void SetAtk(bool isVisible, int[] count)
        {
            if (isVisible == true) {
                for (int i = 0; i < _ATKIndexName.Length; i++) {
                    Transform parent = _atk.Find(_ATKIndexName[i]);
                    // Slots past the end of count are hidden: a three-element array shows the
                    // first three slots and hides the 01000 and 10000 slots. An element value of 7
                    // selects sprite Num_UnitInfo_ATK_001_07.
                    if (i < count.Length) {
                        parent.GetComponent<UISprite>().spriteName = string.Format("Num_UnitInfo_ATK_001_{0:00}", count[i]);
                        parent.GetComponent<UISprite>().enabled = true;
                    } else {
                        parent.GetComponent<UISprite>().enabled = false;
                    }
                }
            } else {
                for (int i = 0; i < _ATKIndexName.Length; i++) {
                    Transform parent = _atk.Find(_ATKIndexName[i]);
                    parent.GetComponent<UISprite>().enabled = false;
                }
            }
        }

        /// <summary>
        /// HP数値
        /// </summary>
        /// <param name="isvisible"></param>
        /// <param name="count"></param>
        private void SetHP(bool isVisible, int[] count)
        {
            if (isVisible == true) {
                for (int i = 0; i < _HPIndexName.Length; i++) {
                    Transform parent = _hp.Find(_HPIndexName[i]);
                    if (i < count.Length) {
                        // Same scheme as SetAtk, with the HP sprite prefix.
                        parent.GetComponent<UISprite>().spriteName = string.Format("Num_UnitInfo_HP_001_{0:00}", count[i]);
                        parent.GetComponent<UISprite>().enabled = true;
                    } else {
                        parent.GetComponent<UISprite>().enabled = false;
                    }
                }
            } else {
                for (int i = 0; i < _HPIndexName.Length; i++) {
                    Transform parent = _hp.Find(_HPIndexName[i]);
                    parent.GetComponent<UISprite>().enabled = false;
                }
            }
        }

        /// <summary>
        /// 攻撃力Bonus
        /// </summary>
        /// <param name="isvisible"></param>
        /// <param name="count"></param>
        private void SetAtkBonus(bool isVisible, int[] count)
        {
            if (isVisible == true) {
                // Bonus digits are drawn from the last array element backwards into the first
                // slots. With a two-element array, slot 10000 gets count[1], slot 01000 gets
                // count[0], and the remaining three slots are hidden.
                int wCountIndex = count.Length - 1;
                for (int i = 0; i < _atkBonusIndex.Length; i++) {
                    Transform parent = _atkBonus.Find(_atkBonusIndex[i]);
                    if (wCountIndex >= 0) {
                        UISprite wImage = parent.GetComponent<UISprite>();
                        if (wImage != null) {
                            wImage.enabled = true;
                            // The new sprite name is derived by
                            // UIToolCommon.NumberExhchangeTexture from the slot's current sprite
                            // name and the digit, instead of from a fixed format string.
                            string wKeyName = UIToolCommon.NumberExhchangeTexture(wImage.spriteName, count[wCountIndex]);
                            wImage.spriteName = wKeyName;
                        }
                        wCountIndex--;
                    } else {
                        parent.GetComponent<UISprite>().enabled = false;
                    }
                }
                Transform wMazi = _atkBonus.Find("Font_UnitInfo_PlusNum_001");
                // The plus-sign sprite is hidden for an empty array and shown otherwise.
                if (count.Length == 0) {
                    // プラス文字も消す
                    wMazi.GetComponent<UISprite>().enabled = false;
                } else {
                    wMazi.GetComponent<UISprite>().enabled = true;
                }
            } else {
                // When hidden, all five slots and the plus sign are disabled.
                for (int i = 0; i < _atkBonusIndex.Length; i++) {
                    Transform parent = _atkBonus.Find(_atkBonusIndex[i]);
                    parent.GetComponent<UISprite>().enabled = false;
                }
                Transform wMazi = _atkBonus.Find("Font_UnitInfo_PlusNum_001");
                wMazi.GetComponent<UISprite>().enabled = false;
            }

        }
        /// <summary>
        /// HP Bonus
        /// </summary>
        /// <param name="isvisible"></param>
        /// <param name="count"></param>
        private void SetHPBonus(bool isVisible, int[] count)
        {
            if (isVisible == true) {
                // Mirrors SetAtkBonus for the HP bonus group, filling slots from count's last
                // element backwards.
                int wCountIndex = count.Length - 1;
                for (int i = 0; i < _hpBonusIndex.Length; i++) {
                    Transform parent = _hpBonus.Find(_hpBonusIndex[i]);
                    if (wCountIndex >= 0) {
                        UISprite wImage = parent.GetComponent<UISprite>();
                        if (wImage != null) {
                            wImage.enabled = true;
                            string wKeyName = UIToolCommon.NumberExhchangeTexture(wImage.spriteName, count[wCountIndex]);
                            wImage.spriteName = wKeyName;
                        }
                        wCountIndex--;
                    } else {
                        parent.GetComponent<UISprite>().enabled = false;
                    }
                }
                Transform wMazi = _hpBonus.Find("Font_UnitInfo_PlusNum_001");
                if (count.Length == 0) {
                    // プラス文字も消す
                    wMazi.GetComponent<UISprite>().enabled = false;
                } else {
                    wMazi.GetComponent<UISprite>().enabled = true;
                }
            } else {
                for (int i = 0; i < _hpBonusIndex.Length; i++) {
                    Transform parent = _hpBonus.Find(_hpBonusIndex[i]);
                    parent.GetComponent<UISprite>().enabled = false;
                }
                Transform wMazi = _hpBonus.Find("Font_UnitInfo_PlusNum_001");
                wMazi.GetComponent<UISprite>().enabled = false;
            }
        }
    }
}
