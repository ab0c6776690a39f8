/*
 * An abstract MonoBehaviour base that drives a per-frame state machine: fade in, wait for loading,
 * run the subclass's MainUpdate, fade out, then finish. Start takes the network object from
 * GuildSceneManager and calls Initialize, which sets FADE_IN. Update then advances the state each
 * frame and calls the overridable hooks at each transition. This class never sets FADE_OUT, so
 * only a subclass can move the state out of UPDATE.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Guild
{
    /// <summary>
    /// 管理基礎類
    /// </summary>
    public abstract class Guild_Base : MonoBehaviour
    {
        [SerializeField]
        protected BASE_STATE _baseState;

        protected Guild_Net _net;

        /// <summary>
        /// Never assigned here, but the default IsFadeInEnd reads it, so a subclass must set it or
        /// override that check before the first Update.
        /// </summary>
        protected Guild_LayoutBase _layout;

        //各派生クラスのアップデート部分
        protected abstract void MainUpdate();


        private void Start()
        {
            _net   = GuildSceneManager.instance.net;

            // Runs after _net is set, so overrides can use it; overrides must call the base to
            // enter FADE_IN.
            Initialize();
        }

        /// <summary>
        /// 初期化手続き
        /// </summary>
        protected virtual void Initialize()
        {
            _baseState = BASE_STATE.FADE_IN;
        }

        private void Update()
        {
            switch (_baseState)
            {
                case BASE_STATE.FADE_IN:
                    if (IsFadeInEnd() == true)
                    {
                        // The state leaves FADE_IN before the coroutine starts, so it is started
                        // only once; LOADING_WAIT does nothing meanwhile.
                        _baseState = BASE_STATE.LOADING_WAIT;
                        StartCoroutine(WaitLoadingToUpdate());
                    }
                    break;
                case BASE_STATE.LOADING_WAIT:
                    break;
                case BASE_STATE.UPDATE:
                    MainUpdate();
                    break;
                case BASE_STATE.FADE_OUT:
                    if (IsFadeOutEnd() == true)
                    {
                        // FINISH is set first so that FadeOutEnd runs only once.
                        _baseState = BASE_STATE.FINISH;
                        FadeOutEnd();
                    }
                    break;
                case BASE_STATE.FINISH:
                    Finish();
                    // END has no case, so Update does nothing afterwards.
                    _baseState = BASE_STATE.END;
                    break;
            }
        }

        /// <summary>
        /// フェードインが終了しているか確認
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsFadeInEnd()
        {
            return _layout.isFadeEnd;
        }

        /// <summary>
        /// サーバー通信待ちの後にUpdateをはじめる
        /// </summary>
        /// <returns></returns>
        protected IEnumerator WaitLoadingToUpdate()
        {
            yield return StartCoroutine(AttractInput.AttractUserInput.Singleton.WaitStopLoading());
            // UPDATE is set before FadeInEnd, so MainUpdate first runs on the next frame.
            _baseState = BASE_STATE.UPDATE;

            FadeInEnd();
        }

        /// <summary>
        /// フェードインが終了した時に行う
        /// </summary>
        protected virtual void FadeInEnd()
        {
            //各クラスが個々に実装する
        }

        /// <summary>
        /// フェードアウトが終了しているか確認
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsFadeOutEnd()
        {
            // By default the fade-out counts as finished at once.
            return true;
        }

        /// <summary>
        /// フェードアウトが終了した時に行う
        /// </summary>
        protected virtual void FadeOutEnd()
        {
            //各クラスが個々に実装する
        }

        /// <summary>
        /// 終了した時に行う
        /// </summary>
        protected virtual void Finish()
        {
            //各クラスが個々に実装する
            Destroy(this);
        }

        protected enum BASE_STATE : int
        {
            /// <summary>
            /// This class never enters NONE or INIT.
            /// </summary>
            NONE,
            INIT,
            FADE_IN,
            LOADING_WAIT,
            UPDATE,
            FADE_OUT,
            FINISH,
            END
        }

    }
}
