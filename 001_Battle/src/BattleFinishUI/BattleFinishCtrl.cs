/*
 * Plays every tween in tweenGroup 1 under a target object and destroys the target after the last
 * of them finishes. Start counts each tween as it plays it and hooks the caller's callback to it.
 * OnEndedTween lowers that count and returns true once it reaches zero, destroying the target and
 * resetting state at that point.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace BattleFinishUI {

    // バトル終了演出のTween管理
    public sealed class BattleFinishCtrl {
        private Object _target;
        private int _tweenCount;

        private Object Target {
            get {
                return _target;
            }
            set {
                _target = value;
            }
        }

        private int TweenCount {
            get {
                return _tweenCount;
            }
            set {
                _tweenCount = value;
            }
        }

        /// <summary>
        /// Destroys any target still held, so a new Start discards an earlier run.
        /// </summary>
        public void Reset() {
            if (Target != null) {
                Object.Destroy(Target);
                Target = null;
            }
            TweenCount = 0;
        }

        /// <summary>
        /// For example, three tweens give a count of 3, and calls return false, false, then true.
        /// With no matching tweens the count is 0, so the first call returns true.
        /// </summary>
        public bool OnEndedTween() {
            TweenCount = TweenCount - 1;
            bool ended = TweenCount <= 0;
            if (ended) {
                Object.Destroy(Target);
                Reset();
            }
            return ended;
        }

        public void Start(EventDelegate.Callback onFinished, GameObject target) {
            Reset();
            Target = target;
            // Passing true includes tweens on inactive children in the count.
            UITweener[] tweeners = target.transform.GetComponentsInChildren<UITweener>(true);
            PlayTweeners(onFinished, tweeners.Where(tween => tween != null && tween.tweenGroup == 1));
        }

        private void PlayTweeners(EventDelegate.Callback onFinished, IEnumerable<UITweener> tweeners) {
            foreach (UITweener tween in tweeners) {
                TweenCount++;
                tween.AddOnFinished(new EventDelegate(onFinished));
                // Setting ignoreTimeScale to false makes these tweens slow down or pause with
                // Time.timeScale.
                tween.ignoreTimeScale = false;
                tween.PlayForward();
            }
        }
    }
}
