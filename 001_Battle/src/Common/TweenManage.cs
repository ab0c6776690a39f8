/*
 * Wraps one UITweener to give callers play, reset, stop and finish controls plus a count of
 * finished loops. It is added as a component through Create, which sets the wrapped tween; every
 * other method uses that tween. Update watches tweenFactor each frame and counts a loop whenever
 * the factor drops, and both play methods reset that count.
 */
namespace Common {
    using UnityEngine;

    /// <summary>
    /// TweenをforceStartする際などにコールバックを取得するためのクラスを
    /// </summary>
    public class TweenManage : MonoBehaviour {

        /// <summary>
        /// Update reads this without a null check, so the component has to be made through Create,
        /// which sets it in Initialize.
        /// </summary>
        [SerializeField] private UITweener m_tween;
        [SerializeField] private int m_loop_count;
        /// <summary>
        /// tweenFactor from the previous counted frame; a drop below it counts as one wrap.
        /// </summary>
        [SerializeField] private float m_old_factor;

        /// <summary>
        /// インスタンスの生成（Tweenの付属するGameObjectに対して自分自身を付属する）
        /// </summary>
        /// <param name="tween"></param>
        /// <returns></returns>
        public static TweenManage Create(UITweener tween) {
            GameObject game_object = tween.gameObject;
            // Puts the component on the tween's own GameObject and returns it already initialized.
            return game_object.AddComponent<TweenManage>().Initialize( tween );
        }

        /// <summary>
        /// インスタンスの生成（どのGameObjectに対しても自分自身を付属する）
        /// </summary>
        /// <param name="game_object"></param>
        /// <param name="tween"></param>
        /// <returns></returns>
        public static TweenManage Create(GameObject game_object, UITweener tween) {
            // The component can sit on a different GameObject from the tween it controls.
            return game_object.AddComponent<TweenManage>().Initialize( tween );
        }

        /// <summary>
        /// インスタンスの初期設定
        /// </summary>
        /// <param name="tween"></param>
        /// <returns></returns>
        private TweenManage Initialize(UITweener tween) {
            m_tween = tween;
            m_loop_count = 0;
            m_old_factor = 0.0f;
            
            return this;
        }

        /// <summary>
        /// 自身を削除する
        /// </summary>
        public void Remove() {
            Destroy( this );
        }

        /// <summary>
        /// Updateごとにループしているか判定しカウントを行う
        /// </summary>
        private void Update() {
            // Counting happens only while the tween is enabled and uses the Loop style.
            if (m_tween.enabled && m_tween.style == UITweener.Style.Loop) {
                // Example: a factor of 0.95 followed by 0.05 means the tween wrapped, so the count
                // goes up by one.
                if (m_old_factor > m_tween.tweenFactor) {
                    m_loop_count++;
                }

                m_old_factor = m_tween.tweenFactor;
            }
        }

        /// <summary>
        /// 再生する前の状態にリセットする
        /// </summary>
        public void ResetToBeginning () {
            m_tween.ResetToBeginning();
        }

        /// <summary>
        /// Tweenを前方向にからPlayする。reset = trueならば、生成状態から再生する。
        /// </summary>
        /// <param name="reset"></param>
        public void PlayForward(bool reset = false) {
            
            if (reset) {
                // Resetting before PlayForward makes playback start from the beginning.
                m_tween.ResetToBeginning();
            }

            m_tween.PlayForward();
            
            // ループ費回数のリセットを行う
            m_loop_count = 0;
            // With the previous factor at 0, the first frame after playing cannot count as a wrap.
            m_old_factor = 0.0f;
        }

        /// <summary>
        /// Tweenを逆方向にからPlayする。reset = trueならば、生成時の状態にリセットし逆再生する。
        /// </summary>
        /// <param name="reset"></param>
        public void PlayReverse(bool reset = false) {
            // With reset, the tween is played in reverse, then reset and played in reverse again.
            m_tween.PlayReverse();

            if (reset) {
                m_tween.ResetToBeginning();
                m_tween.PlayReverse();
            }
            
            // ループ費回数のリセットを行う
            m_loop_count = 0;
            m_old_factor = 0.0f;
        }

        /// <summary>
        /// Tweenを停止する
        /// </summary>
        public void Stop() {
            // Stopping just disables the tween, which IsStopedAnimation then reports.
            m_tween.enabled = false;
        }

        /// <summary>
        /// Tween終了フラグの取得
        /// </summary>
        public bool IsStopedAnimation() {
            // True whenever the tween component is disabled, whether by Stop or by anything else.
            return !m_tween.enabled;
        }

        /// <summary>
        /// tween.SampleによるTween終了後の初期化
        /// </summary>
        public void SetupFinishedValue() {
            // Samples the tween at factor 1 with the finished flag set, which puts it in its end
            // state.
            m_tween.Sample(1.0f, true);
        }

        /// <summary>
        /// Styleの種類を取得
        /// </summary>
        public UITweener.Style GetStyle() {
            return m_tween.style;
        }

        /// <summary>
        /// ループを行っている場合の経過回数（0なら１回目）
        /// </summary>
        public int GetLoopCount() {
            // Counts wraps since the last play, so 0 means the first pass is still running.
            return m_loop_count;
        }
    }
}
