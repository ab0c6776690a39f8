/*
 * Holds one motion entry for a battle unit: a category, a layer, a transition duration and exactly
 * four call states. Each call state is a named animation state with a cross-fade flag and its own
 * transition duration. The constructor fills the four states by id from
 * g_db.CallAnimationStateParam. An entry with category 0 counts as invalid, and that is what
 * NullData produces.
 */
using tbdata;
using System;
using UnityEngine;

namespace Battle
{
    [Serializable]
    public class MOTION_EVENT_DATA
    {
        [Serializable]
        public class STATE
        {
            [SerializeField] private string _name;

            [SerializeField] private int _crossFade;

            [SerializeField] private float _transitionDuration;

            /// <summary>
            /// Leaves _name null and both numbers 0, unlike NullData, which uses an empty name and
            /// 0.2.
            /// </summary>
            public STATE()
            {
            }

            public STATE(string name, int crossFade, float transitionDuration = 0.2f)
            {
                _name = name;

                _crossFade = crossFade;

                _transitionDuration = transitionDuration;
            }

            public string name { get { return _name; } }

            public int crossFade { get { return _crossFade; } }

            public float transitionDuration { get { return _transitionDuration; } }

            public static STATE NullData { get { return new STATE(string.Empty, 0, 0.2f); } }

            /// <summary>
            /// Compares names only, so cross-fade and duration are ignored, and a null argument
            /// throws.
            /// </summary>
            public static bool IsEqual(STATE a, STATE b)
            {
                return a.name == b.name;
            }

            public bool IsEqual(STATE other)
            {
                return IsEqual(this, other);
            }
        }

        [SerializeField] private string _nameMotiontype;

        [SerializeField] private int _category;

        [SerializeField] private STATE[] _call_state;

        [SerializeField] private int _layer;

        [SerializeField] private float _transitionDuration;

        /// <summary>
        /// When state_ids is given it must hold at least four ids, because slot i reads
        /// state_ids[i]. With null, all four slots stay default STATE objects.
        /// </summary>
        public MOTION_EVENT_DATA(int category, int[] state_ids, int layer = 0, float transitionDuration = 0f)
        {
            _nameMotiontype = string.Empty;
            _category = category;

            _call_state = new STATE[4];
            for (int i = 0; i < 4; ++i)
            {
                _call_state[i] = new STATE();
                if (state_ids != null)
                {
                    string name = string.Empty;
                    int crossFade = 0;
                    float td = 0;
                    // An id of 0 marks an empty slot. It gets an empty name and 0 for both
                    // numbers, not the 0.2 default, because td is always passed explicitly.
                    if (state_ids[i] != 0)
                    {
                        name = g_db.CallAnimationStateParam.get_call_state_name(state_ids[i]);
                        crossFade = g_db.CallAnimationStateParam.get_use_CrossFade(state_ids[i]);
                        td = g_db.CallAnimationStateParam.get_transitionDuration(state_ids[i]);
                    }
                    _call_state[i] = new STATE(name, crossFade, td);
                }
            }

            _layer = layer;
            _transitionDuration = transitionDuration;
        }

        public string nameMotionType 
        {
            get 
            {
                return _nameMotiontype;
            }

            set 
            {
                _nameMotiontype = value;
            }
        }

        public int category { get { return _category; } }

        public STATE[] call_state { get { return _call_state; } }

        public int layer { get { return _layer; } }

        public float transitionDuration { get { return _transitionDuration; } }

        /// <summary>
        /// Category 0 is the invalid marker, as produced by NullData.
        /// </summary>
        public bool isValid { get { return category != 0; } }

        public static MOTION_EVENT_DATA NullData { get { return new MOTION_EVENT_DATA(0, null, 0, 0f); } }
    }
}
