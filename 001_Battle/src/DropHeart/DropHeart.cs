/*
 * Spawns heal-item hearts in the battle UI, animates them bursting out and falling, and later
 * flies each one to a target to heal it. DropHeartManager is a singleton that creates hearts from
 * DropHealItemParam labels by size, keeps track of them and starts their movement together. A
 * heart with several targets spawns one copy per target through CopyHeart and heals nobody itself.
 * Each heart destroys its own GameObject after its work, so IsFinishedMove returns true once every
 * tracked heart is gone. GameEndDestroy only stops the falling motion and forgets the hearts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace DropHeart {

    public class DropHeartManager : TBsingletonMonoBehaviour<DropHeartManager> {
        public float value;
        private List<DropHeart> _heartList;

        private void Awake() {
            // A second instance removes this component, so only the registered singleton acts.
            if (this != TBsingletonMonoBehaviour<DropHeartManager>.Instance) {
                Destroy(this);
            }
        }

        /// <summary>
        /// Clears the singleton when disabled, so a later instance can register.
        /// </summary>
        private void OnDisable() {
            TBsingletonMonoBehaviour<DropHeartManager>.ClearInstance();
        }

        private void Start() {
            _heartList = new List<DropHeart>();
        }

        private void Update() {
        }

        /// <summary>
        /// A label of 0 means the size has no UI entry, and nothing is created. The world position
        /// is converted to viewport space here, while CopyHeart receives a heart's own position and
        /// uses it as is.
        /// </summary>
        public void CreateHeart(Battle.ObjectBase[] targets, int healRatio, CREATE_SIZE size, Vector3 worldPos) {
            int label = g_db.DropHealItemParam.get_uiParamLabel((int)size);
            if (label != 0) {
                Vector3 pos = UIMgr.BattleUIManager.Instance.WorldtoViwPortPos(worldPos);
                GameObject obj = UIMgr.BattleUIManager.Instance.SearchInGameUIInstatiate(label, false);
                obj.transform.position = pos;
                DropHeart heart = obj.AddComponent<DropHeart>();
                heart.Initialize(targets, healRatio, size);
                _heartList.Add(heart);
            }
        }

        public void CopyHeart(Battle.ObjectBase target, int healRatio, CREATE_SIZE size, Vector3 worldPos) {
            int label = g_db.DropHealItemParam.get_uiParamLabel((int)size);
            if (label != 0) {
                GameObject obj = UIMgr.BattleUIManager.Instance.SearchInGameUIInstatiate(label, false);
                obj.transform.position = worldPos;
                DropHeart heart = obj.AddComponent<DropHeart>();
                heart.copyInitialize(target, healRatio, size);
                _heartList.Add(heart);
            }
        }

        public void StartHeartsMove() {
            // Destroyed hearts compare equal to null and are dropped first. Count is read again on
            // every pass, so copies that CopyHeart appends during the loop are also started in
            // this same call.
            _heartList.RemoveAll(heart => heart == null);
            for (int i = 0; i < _heartList.Count; i++) {
                _heartList[i].StartMoveTaerget();
            }
        }

        public void GameEndDestroy() {
            for (int i = 0; i < _heartList.Count; i++) {
                _heartList[i].GameEndDestroy();
            }
            _heartList.Clear();
        }

        public bool IsFinishedMove() {
            foreach (DropHeart heart in _heartList) {
                if (heart != null) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Values 1 to 8 are passed as ints to DropHealItemParam to pick the UI label for each
        /// size.
        /// </summary>
        public enum CREATE_SIZE : int {
            S_SMALL = 1,
            S_MIDDLE = 2,
            S_LARGE = 3,
            S_ELARGE = 4,
            A_SMALL = 5,
            A_MIDDLE = 6,
            A_LARGE = 7,
            A_ELARGE = 8,
        }
    }

    public class DropHeart : MonoBehaviour {
        protected DropHeartManager.CREATE_SIZE _size;
        protected bool _startEnd;
        protected Battle.ObjectBase[] _targetObjectList;
        protected Battle.ObjectBase _targetObject;
        protected bool _reverse;
        protected float _startTime;
        /// <summary>
        /// Vertical speed in local units per frame. Positive values move the heart up.
        /// </summary>
        protected float _v0;
        protected int _healRatio;
        protected int _healValue;
        /// <summary>
        /// Subtracted from _v0 every frame, acting as gravity.
        /// </summary>
        protected float _fallmove = 2f;
        protected float _vecX = 1f;

        public void Initialize(Battle.ObjectBase[] targets, int healRatio, DropHeartManager.CREATE_SIZE size) {
            _targetObjectList = targets;
            _healRatio = healRatio;
            _size = size;
        }

        public void copyInitialize(Battle.ObjectBase target, int healRatio, DropHeartManager.CREATE_SIZE size) {
            _targetObject = target;
            _healRatio = healRatio;
            _size = size;
        }

        private void Start() {
            _reverse = false;
            _startTime = 3f;
            brivovio.TBrand rand = new brivovio.TBrand();
            float addV = rand.Random(6f);
            _vecX = rand.Random(1.5f);
            // When dir is 0, both the speed offset and the horizontal drift are negated. The
            // launch speed is 20 plus that offset.
            int dir = rand.Random(2);
            if (dir == 0) {
                addV *= -1f;
                _vecX *= -1f;
            }
            _v0 = 20f + addV;
        }

        // 飛び出して落ちる動き
        private void Update() {
            // Position moves by fixed amounts per frame, while _startTime counts down in seconds.
            // For example, with _v0 at 20 the heart rises 18, then 16, and so on, and starts
            // falling after about ten frames.
            if (!_startEnd && _startTime > 0f) {
                _startTime -= Time.deltaTime;
                _v0 -= _fallmove;
                Vector3 pos = transform.localPosition;
                transform.localPosition = new Vector3(pos.x + _vecX, pos.y + _v0, pos.z);
                // When the next step would take local y below -175, the timer is forced negative
                // to end the current phase.
                if (transform.localPosition.y + _v0 < -175f) {
                    _startTime = -1f;
                }
                // The first end of the phase starts one bounce upward at speed 15 for up to one
                // second. After the second end, _reverse is already true, so the motion stops.
                if (_startTime < 0f && !_reverse) {
                    _reverse = true;
                    _startTime = 1f;
                    _v0 = 15f;
                }
            }
        }

        public void GameEndDestroy() {
            _startEnd = true;
        }

        /// <summary>
        /// A single target is taken over directly. With several targets, copies carry the targets,
        /// and this heart has no _targetObject, so MoveTarget destroys it at once. A copy has no
        /// list and keeps the target set by copyInitialize.
        /// </summary>
        public void StartMoveTaerget() {
            _startEnd = true;
            if (_targetObjectList != null) {
                if (_targetObjectList.Length == 1) {
                    _targetObject = _targetObjectList[0];
                } else {
                    foreach (Battle.ObjectBase target in _targetObjectList) {
                        TBsingletonMonoBehaviour<DropHeartManager>.Instance.CopyHeart(target, _healRatio, _size, transform.position);
                    }
                }
            }
            // Started by name, so the string must match the MoveTarget method.
            StartCoroutine("MoveTarget");
        }

        // 対象まで移動して回復する
        private IEnumerator MoveTarget() {
            if (_targetObject) {
                Vector3 startpos = transform.position;
                Vector3 targetpos = UIMgr.BattleUIManager.Instance.WorldtoViwPortPos(_targetObject.GetPosition());
                float start = Time.time;
                float journeyLength = Vector3.Distance(startpos, targetpos);
                bool end = false;
                while (!end) {
                    // Travel advances 4 units per second of game time, so fracJourney reaches 1
                    // after journeyLength / 4 seconds. For example, a distance of 2 takes 0.5s.
                    float distCovered = (Time.time - start) * 4f;
                    float fracJourney = distCovered / journeyLength;
                    transform.position = Vector3.Slerp(startpos, targetpos, fracJourney);
                    if (fracJourney >= 1f) {
                        end = true;
                    }
                    yield return null;
                }
                // The heal value comes from the target's HP ratio, worked out on arrival.
                if (_healValue == 0) {
                    _healValue = _targetObject.battleData.CalculateHpRatio(_healRatio);
                }
                UIWidget widget = GetComponent<UIWidget>();
                if (widget) {
                    // The heart is hidden instead of destroyed while the heal runs, so
                    // IsFinishedMove stays false until the heal process ends.
                    widget.alpha = 0f;
                }
                Battle.Action.Process process = _targetObject.StartHealAction(_healValue, false, false, null);
                while (process != null && !process.IsEnd) {
                    yield return null;
                }
            }
            // Reached in every case, including when there is no target.
            Destroy(gameObject);
        }
    }
}
