/*
 * Builds, once per scene, the lookup from unit category and weapon to the motion entries a unit
 * uses. Start reads rows 1 to 203 of the motion-type assignment table and groups them by animator
 * type into MOTION_ARRAY entries. It then loads rows 1 to 16 of the animator-type assignment
 * table. GetMotionEventData maps a weapon id to a weapon animator type, picks an animator type
 * from that second table and returns the matching group. The first instance is published as Self
 * and cleared on disable.
 */
using System;
using System.Collections.Generic;
using tbdata;
using UnityEngine;

namespace Battle
{
    public class UnitMotionDatabase : BattleBehaviour
    {
        [SerializeField]
        private List<MOTION_ARRAY> _motionArray = new List<MOTION_ARRAY>();

        [SerializeField]
        private List<ANIMATOR_TYPE_ASSIGN_TABLE_DATA> _animatorTypeAssignTable_Data;

        private static UnitMotionDatabase _self;

        public static UnitMotionDatabase Self { get { return _self; } }

        private void OnDisable() {
            // Clears Self only while it still points at this instance, so disabling a destroyed
            // duplicate leaves the live one in place.
            if (_self == this) {
                _self = null;
            }
        }

        /// <summary>
        /// A second instance destroys itself and returns, so the first instance stays Self.
        /// </summary>
        private void Awake() {
            if (_self != null) {
                UnityEngine.Object.Destroy(this);
                return;
            }
            _self = this;
            // initialized is raised here, before Start has filled the tables.
            initialized = true;
        }

        private void Start() {
            List<TMP_MOTION_ARRAY> array = new List<TMP_MOTION_ARRAY>();
            for (int i = 1; i < 204; ++i) {
                int id = g_db.AnimatorAssignMotionTypeParam.get_animatorType(i);
                // Groups keep first-seen order. A missing group comes back as the -1 NullData
                // sentinel and is created and added here.
                TMP_MOTION_ARRAY tmp = ConfirmList(id, array);
                if (tmp.id == -1) {
                    tmp = new TMP_MOTION_ARRAY(id, new List<MOTION_EVENT_DATA>());
                    array.Add(tmp);
                }

                int category = g_db.AnimatorAssignMotionTypeParam.get_motionCategory(i);
                string nameMotiontype = g_db.MotionType.get_name(category);

                // Each row holds four call state ids, matching the four slots MOTION_EVENT_DATA
                // expects.
                int[] states = new int[4];
                for(int j = 0; j<4; ++j)
                {
                    int call_state = g_db.AnimatorAssignMotionTypeParam.get_call_state(i,j);
                    states[j] = call_state;
                }

                MOTION_EVENT_DATA data = new MOTION_EVENT_DATA(category, states, 0, 0);
                data.nameMotionType = nameMotiontype;
                // tmp refers to the element held in array, so adding here fills the stored group.
                tmp.list.Add(data);
            }
            
            foreach(TMP_MOTION_ARRAY tmp in array) {
                _motionArray.Add(new MOTION_ARRAY(tmp.id, tmp.list.ToArray()));
            }

            LoadAnimatorTypeAssignTableDatabase();
        }

        /// <summary>
        /// Returns the stored array itself, not a copy, so changes made by a caller show in the
        /// database. Returns null when no group has that id.
        /// </summary>
        private MOTION_EVENT_DATA[] GetMotionEventDataByInputAnimatorType(int inputAnimatorType) {
            foreach (MOTION_ARRAY data in _motionArray) {
                if (data.id == inputAnimatorType) {
                    return data.data;
                }
            }
            return null;
        }

        private void LoadAnimatorTypeAssignTableDatabase() {
            _animatorTypeAssignTable_Data = new List<ANIMATOR_TYPE_ASSIGN_TABLE_DATA>();
            for (int i = 1; i < 17; i++) {
                int unitCategory = g_db.AnimatorTypeAssignTable.get_unitCategoryLabel(i);
                int weaponAnimatorType = g_db.AnimatorTypeAssignTable.get_firstWeponAnimatorType(i);
                int animatorType = g_db.AnimatorTypeAssignTable.get_animatorType(i);
                _animatorTypeAssignTable_Data.Add(new ANIMATOR_TYPE_ASSIGN_TABLE_DATA(unitCategory, weaponAnimatorType, animatorType));
            }
        }

        public MOTION_EVENT_DATA[] GetMotionEventData(int unitCategory, int weaponId) {
            int weaponCategory = g_db.WeaponParam.get_weaponCategory(weaponId);
            int weaponAnimatorType = g_db.WeaponCategory.get_weaponAnimatorType(weaponCategory);

            int inputAnimatorType = 0;

            // There is no break, so every row is checked and the last matching row wins. If none
            // matches, inputAnimatorType stays 0 and the lookup returns group 0 or null.
            foreach (ANIMATOR_TYPE_ASSIGN_TABLE_DATA data in _animatorTypeAssignTable_Data) {
                if (data.IsEqual(unitCategory, weaponAnimatorType)) {
                    inputAnimatorType = data.animatorType;
                }
            }

            return GetMotionEventDataByInputAnimatorType(inputAnimatorType);
        }

        /// <summary>
        /// Returns the existing group for id, or a fresh NullData with id -1 and a null list, which
        /// the caller replaces before using list.
        /// </summary>
        private TMP_MOTION_ARRAY ConfirmList(int id, List<TMP_MOTION_ARRAY> array) {
            foreach (TMP_MOTION_ARRAY tmp in array) {
                if (tmp.id == id) {
                    return tmp;
                }
            }
            return TMP_MOTION_ARRAY.NullData;
        }

        [Serializable]
        public class MOTION_ARRAY
        {
            public string name;
            public int id;
            public MOTION_EVENT_DATA[] data;

            public MOTION_ARRAY(int id, MOTION_EVENT_DATA[] data) {
                this.name = g_db.AnimatorType.get_name(id);
                this.id = id;
                this.data = data;
            }
        }

        private class TMP_MOTION_ARRAY
        {
            public int id;

            public List<MOTION_EVENT_DATA> list;

            public TMP_MOTION_ARRAY(int id, List<MOTION_EVENT_DATA> list) {
                this.id = id;
                this.list = list;
            }

            public static TMP_MOTION_ARRAY NullData { get { return new TMP_MOTION_ARRAY(-1, null); } }
        }

        [Serializable]
        public class ANIMATOR_TYPE_ASSIGN_TABLE_DATA
        {
            public int unitCategory;
            public int weaponAnimatorType;
            public int animatorType;

            public ANIMATOR_TYPE_ASSIGN_TABLE_DATA(int unitCategory, int weaponAnimatorType, int animatorType) {
                this.unitCategory = unitCategory;
                this.weaponAnimatorType = weaponAnimatorType;
                this.animatorType = animatorType;
            }

            /// <summary>
            /// A weapon animator type of 0 matches on unit category alone, whatever the row's
            /// weapon type; otherwise both must match. For example, unit category 3 with type 0
            /// matches every row of category 3, while with type 2 it matches only rows holding 3
            /// and 2.
            /// </summary>
            public bool IsEqual(int unitCategory, int weaponAnimatorType) {
                if (weaponAnimatorType == 0 && this.unitCategory == unitCategory) {
                    return true;
                }
                else if(this.weaponAnimatorType == weaponAnimatorType && this.unitCategory == unitCategory) {
                    return true;
                }
                return false;
            }
        }
    }
}
