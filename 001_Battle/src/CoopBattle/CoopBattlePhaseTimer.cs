/*
 * Measures the overall time of a co-op battle phase against a limit read from the battle
 * adjustment parameters, and drives the countdown UI near that limit. UpdateTimer must be called
 * every frame: it advances the clock and steps a small state machine that creates the UI timer
 * shortly before the limit and destroys it at the limit. The stop and restart methods let callers
 * pause the UI animation and poll until the UI confirms the stop.
 */
using UnityEngine;
using brivovio;

namespace CoopBattle
{
    public class CoopBattlePhaseTimer
    {
        private TBtime m_coopOverallBattleTimer;
        private bool m_isStopUITimer;
        private enum UI_TIMER_STATE
        {
            NONE,
            LOAD,
            LOADED,
            CREATE,
            CREATED,
            DESTROY,
            DESTROYED,
        }
        private UI_TIMER_STATE m_ui_timer_state;

        public CoopBattlePhaseTimer()
        {
            InitializeTimer();
        }

        /// <summary>
        /// Read from the database on every access, so a changed parameter takes effect at the next
        /// check.
        /// </summary>
        private static float TIMER_TIME
        {
            get
            {
                return g_db.BattleAdjustmentParam.get_floatValue(GameManager.BATTLE_ADJUSTMENT_PARAM.COOP_MAX_TIME_COURSE_INTERRUPT);
            }
        }

        public void InitializeTimer()
        {
            m_coopOverallBattleTimer = null;
            m_coopOverallBattleTimer = new TBtime();
            m_coopOverallBattleTimer.UseUnScaledDeltaTimeIfNotTimeScale0();
            m_isStopUITimer = false;
        }

        public void StartTimer()
        {
            // Replaces the clock with a new one, and DeleteUITimer then resets the UI state to
            // NONE, so a restart begins with no UI timer shown.
            InitializeTimer();
            m_coopOverallBattleTimer.StartTime();
            DeleteUITimer();
        }

        public void DeleteTimer()
        {
            // Logged before InitializeTimer, because that call replaces the clock and loses the
            // elapsed time.
            Debug.Log("now timer:" + m_coopOverallBattleTimer.GetTime());
            InitializeTimer();
            DeleteUITimer();
        }

        /// <summary>
        /// The flag is cleared before the stop order so that CheckStopUITimer reports true only
        /// after the UI calls SetUiTimerStopFlag; the method returns whatever
        /// MultiPlayTimer_StopOrder returns.
        /// </summary>
        public bool StopUITimer()
        {
            m_isStopUITimer = false;
            bool isExistUITimer = UIMgr.BattleUIManager.Instance.MultiPlayTimer_StopOrder(this.SetUiTimerStopFlag);
            return isExistUITimer;
        }
        private void SetUiTimerStopFlag()
        {
            m_isStopUITimer = true;
        }

        public bool CheckStopUITimer()
        {
            // Also true when no UI timer exists, so a caller polling after StopUITimer is not left
            // waiting on a timer that was never created.
            return (m_isStopUITimer || (false == UIMgr.BattleUIManager.Instance.MultiPlayTimer_IsExist()));
        }

        public void RestartUITimer()
        {
            m_isStopUITimer = false;
            UIMgr.BattleUIManager.Instance.MultiPlayTimer_RestartAnimation();
        }

        public void UpdateTimer()
        {
            m_coopOverallBattleTimer.Update();
            // Each call moves at most one state. With a 30-second limit, the state becomes LOAD at
            // 15 s and LOADED on the next call, then CREATE once 20 s is reached, and the UI timer
            // is created on the call after that. It becomes DESTROY at 30 s and the UI is
            // destroyed on the next call; DESTROYED then stays until DeleteUITimer.
            switch (m_ui_timer_state)
            {
                case UI_TIMER_STATE.NONE:
                    if (m_coopOverallBattleTimer.GetTime() >= TIMER_TIME - 15.0f)
                    {
                        m_ui_timer_state = UI_TIMER_STATE.LOAD;
                    }
                    break;
                case UI_TIMER_STATE.LOAD:
                    m_ui_timer_state = UI_TIMER_STATE.LOADED;
                    break;
                case UI_TIMER_STATE.LOADED:
                    if (m_coopOverallBattleTimer.GetTime() >= TIMER_TIME - 10.0f)
                    {
                        m_ui_timer_state = UI_TIMER_STATE.CREATE;
                    }
                    break;
                case UI_TIMER_STATE.CREATE:
                    UIMgr.BattleUIManager.Instance.InGameUI_CreateMultiInputTimer();
                    m_ui_timer_state = UI_TIMER_STATE.CREATED;
                    break;
                case UI_TIMER_STATE.CREATED:
                    if (m_coopOverallBattleTimer.GetTime() >= TIMER_TIME)
                    {
                        m_ui_timer_state = UI_TIMER_STATE.DESTROY;
                    }
                    break;
                case UI_TIMER_STATE.DESTROY:
                    UIMgr.BattleUIManager.Instance.MultiPlayTimer_Destory();
                    m_ui_timer_state = UI_TIMER_STATE.DESTROYED;
                    break;
                case UI_TIMER_STATE.DESTROYED:
                    m_ui_timer_state = UI_TIMER_STATE.DESTROYED;
                    break;
                default:
                    break;
            }
            return;
        }

        public void DeleteUITimer()
        {
            m_ui_timer_state = UI_TIMER_STATE.NONE;
            UIMgr.BattleUIManager.Instance.MultiPlayTimer_Destory();
            return;
        }

        public bool CheckTimerFinish()
        {
            if (null == m_coopOverallBattleTimer)
            {
                return false;
            }
            else if (m_coopOverallBattleTimer.GetTime() >= TIMER_TIME)
            {
                return true;
            }
            return false;
        }

    }
}
