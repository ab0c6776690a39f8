/*
 * Keeps one large combo display and one large damage display for the battle UI, holding the
 * objects handed in by callers and driving their Combo_L_Ctrl and Damage_L_Ctrl components.
 * Initialize must run first, because it creates the two lists that ClearData, AddComboLarge and
 * IsAttackedRegist use. The Add, first-view and clear-order methods do nothing until a Create call
 * has stored an object of their kind. Each Create call destroys the object it replaces. ClearData
 * only drops the references and leaves the objects alive. The side chosen at creation is kept in
 * _leftDisp and passed on to the clear orders.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AttackLargeUI {

    // 大きいコンボ・ダメージ表示の制御
    public class AttackLargeDispCtrl {
        private GameObject _comboLargeObj;
        /// <summary>
        /// Is true after ClearData and false only after SetComboFistView has run on a stored
        /// object. IsComboLargeObj returns this flag, so it tells whether the first view is still
        /// pending, not whether an object exists.
        /// </summary>
        private bool _isComboFirst;
        private GameObject _damageLargeObj;
        private bool _isDamageFirst;
        /// <summary>
        /// Holds the combo ids already counted since the last ClearData, so each id adds to the
        /// display at most once.
        /// </summary>
        private List<int> _comboAddList;
        /// <summary>
        /// Both Create methods write this flag, so the most recent creation of either kind decides
        /// the side passed to both clear orders.
        /// </summary>
        protected bool _leftDisp;
        protected List<int> _atkRegistAddList;
        protected Vector3 RIGHT_COMOBO_BASEPOS = new Vector3(388f, 136f, 0f);
        protected Vector3 LEFT_COMOBO_BASEPOS = new Vector3(-220f, 136f, 0f);
        protected Vector3 RIGHT_DAMAGE_BASEPOS = new Vector3(320f, 96f, 0f);
        protected Vector3 LEFT_DAMAGE_BASEPOS = new Vector3(-294f, 96f, 0f);

        /// <summary>
        /// Must be called before ClearData, AddComboLarge or IsAttackedRegist, which would
        /// otherwise dereference null lists.
        /// </summary>
        public void Initialize() {
            _comboAddList = new List<int>();
            _atkRegistAddList = new List<int>();
        }

        public void ClearData() {
            _comboLargeObj = null;
            _damageLargeObj = null;
            // Setting both flags back to true lets the next created object receive its first-view
            // call.
            _isComboFirst = true;
            _isDamageFirst = true;
            _comboAddList.Clear();
            _atkRegistAddList.Clear();
        }

        public bool IsComboLargeObj() {
            return _isComboFirst;
        }

        public void SetComboFistView() {
            if (_comboLargeObj != null) {
                _comboLargeObj.GetComponent<Combo_L_Ctrl>().SetFistView();
                _isComboFirst = false;
            }
        }

        /// <summary>
        /// Takes over obj and destroys any previously held combo object. The left side uses the
        /// offset2 values of UIParam row 18 and the right side uses the plain offsets of the same
        /// row. Combo_L_Ctrl is added here, whereas damage objects must already carry
        /// Damage_L_Ctrl.
        /// </summary>
        public void CreateComboLargeObj(GameObject obj, bool left) {
            if (_comboLargeObj != null) {
                Object.Destroy(_comboLargeObj);
            }
            _leftDisp = false;
            _comboLargeObj = obj;
            if (left) {
                _leftDisp = true;
                _comboLargeObj.transform.localPosition = new Vector3(g_db.UIParam.get_offsetX2(18), g_db.UIParam.get_offsetY2(18), g_db.UIParam.get_offsetZ2(18));
            } else {
                _comboLargeObj.transform.localPosition = new Vector3(g_db.UIParam.get_offsetX(18), g_db.UIParam.get_offsetY(18), g_db.UIParam.get_offsetZ(18));
            }
            _comboLargeObj.AddComponent<Combo_L_Ctrl>();
        }

        public bool IsDamageLargeObj() {
            return _isDamageFirst;
        }

        public void SetDamageFistView() {
            if (_damageLargeObj != null) {
                _damageLargeObj.GetComponent<Damage_L_Ctrl>().SetFistView();
                _isDamageFirst = false;
            }
        }

        /// <summary>
        /// For a heal, the child named "Damage_L" gets the recovery font sprite and the controller
        /// is marked as a cure. That child must exist, or Find returns null and the next line
        /// throws.
        /// </summary>
        public void CreateDamageLargeObj(GameObject obj, bool left, bool isCure) {
            if (_damageLargeObj != null) {
                Object.Destroy(_damageLargeObj);
            }
            _leftDisp = false;
            _damageLargeObj = obj;
            if (left) {
                _leftDisp = true;
                _damageLargeObj.transform.localPosition = new Vector3(g_db.UIParam.get_offsetX2(19), g_db.UIParam.get_offsetY2(19), g_db.UIParam.get_offsetZ2(19));
            } else {
                _damageLargeObj.transform.localPosition = new Vector3(g_db.UIParam.get_offsetX(19), g_db.UIParam.get_offsetY(19), g_db.UIParam.get_offsetZ(19));
            }
            if (isCure) {
                Transform damage = _damageLargeObj.transform.Find("Damage_L");
                damage.GetComponent<UISprite>().spriteName = "Font_Recover_L_001";
                _damageLargeObj.GetComponent<Damage_L_Ctrl>()._isCure = true;
            }
        }

        public void ComboLargeClearOrder() {
            if (_comboLargeObj != null) {
                _comboLargeObj.GetComponent<Combo_L_Ctrl>().SetClearOrder(_leftDisp);
            }
        }

        /// <summary>
        /// Clearing the damage display also clears the combo display, using the same side flag.
        /// </summary>
        public void DamageLargeClearOrder() {
            if (_damageLargeObj != null) {
                _damageLargeObj.GetComponent<Damage_L_Ctrl>().SetClearOrder(_leftDisp);
            }
            if (_comboLargeObj != null) {
                _comboLargeObj.GetComponent<Combo_L_Ctrl>().SetClearOrder(_leftDisp);
            }
        }

        /// <summary>
        /// For example, after ClearData, AddComboLarge(5) records 5 and calls AddCombo once. A
        /// second AddComboLarge(5) finds 5 in the list and does nothing.
        /// </summary>
        public void AddComboLarge(int comboId) {
            if (_comboLargeObj != null && _comboAddList.IndexOf(comboId) == -1) {
                _comboAddList.Add(comboId);
                _comboLargeObj.GetComponent<Combo_L_Ctrl>().AddCombo();
            }
        }

        /// <summary>
        /// Unlike combos there is no duplicate check, so every call forwards its amount.
        /// </summary>
        public void AddDamageLarge(int damage) {
            if (_damageLargeObj != null) {
                _damageLargeObj.GetComponent<Damage_L_Ctrl>().AddDamage(damage);
            }
        }

        /// <summary>
        /// Returns true the first time an attackId is seen since ClearData and records it. Repeats
        /// return false. For example, 7 gives true and then 7 gives false.
        /// </summary>
        public bool IsAttackedRegist(int attackId) {
            if (_atkRegistAddList.IndexOf(attackId) > -1) {
                return false;
            }
            _atkRegistAddList.Add(attackId);
            return true;
        }
    }
}
