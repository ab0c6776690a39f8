/*
 * Holds the current combo display and attack-up objects for the battle UI, and reports when a
 * combo display created with recvEnd has finished its animation. CreateComboDisp registers
 * EndRecvComboAnime with the object's child UIAnimationControl. When that callback runs, it
 * destroys the combo object and sets IsEndRecvCombo.
 */
using UnityEngine;

namespace comboUI {

    public class BattleComboCtrl {
        protected GameObject comboObj;
        protected GameObject atkUpObj;
        private bool _isEndRecvCombo;

        public bool IsEndRecvCombo {
            get {
                return _isEndRecvCombo;
            }
            private set {
                _isEndRecvCombo = value;
            }
        }

        /// <summary>
        /// Drops the references without destroying the objects.
        /// </summary>
        public void ClearData() {
            comboObj = null;
            atkUpObj = null;
            IsEndRecvCombo = false;
        }

        public void CreateComboDisp(GameObject obj, bool recvEnd) {
            // The flag is reset on each creation, so it follows only the latest combo object. If
            // recvEnd is false or there is no animation control, it stays false.
            IsEndRecvCombo = false;
            comboObj = obj;
            UIAnimationControl animCtrl = comboObj.GetComponentInChildren<UIAnimationControl>();
            if (animCtrl != null && recvEnd) {
                animCtrl.AddAnimeEndMessage(new UIAnimationControl.CallBackMessage(EndRecvComboAnime));
            }
        }

        public void CreateAtkUp(GameObject obj) {
            atkUpObj = obj;
        }

        public void EndRecvComboAnime() {
            Debug.Log("EndRecvComboAnime");
            Object.Destroy(comboObj);
            comboObj = null;
            IsEndRecvCombo = true;
        }
    }
}
