/*
 * Runs a result screen as a phase machine driven from Update. Start launches Initialize, which
 * loads every asset id in rqv and then moves the phase from NONE to INIT. Update then posts the
 * request once the network is idle, fades in, and calls the subclass Main each frame. After that
 * it waits for the reverse tweens during fade-out, then calls Finish and destroys this component.
 * Subclasses provide rqv and Main, and leave MAIN by calling StartFadeOut; they can queue reverse
 * tweens first with AllPlayReverseObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LocaleHelper;
using UnityEngine;

namespace Menu.Result
{
    public abstract class Result_Base : MonoBehaviour
    {
        protected bool _networkRequest;
        /// <summary>
        /// Set true only at the end of Initialize, once the loader has finished; both the default
        /// fade-in check and the one-time MAIN setup wait on it.
        /// </summary>
        protected bool _loadEnd;
        /// <summary>
        /// Keeps the MAIN-phase setup from running more than once, so the attract input flag is
        /// cleared a single time.
        /// </summary>
        protected bool _initEnd;

        protected List<UITweener> _tweenList;
        protected GameObject[] _objList;

        protected abstract void Main();

        /// <summary>
        /// Stays NONE while Initialize runs, so Update does nothing until the coroutine sets INIT.
        /// </summary>
        [SerializeField] protected STATE_PHASE _statePhase = STATE_PHASE.NONE;

        protected enum STATE_PHASE
        {
            NONE = -1,
            INIT,
            REQUEST,
            WAIT,
            FADE_IN,
            MAIN,
            FADE_OUT,
            FINALIZE,
        }

        /// <summary>
        /// Asset ids to load, one per slot in _objList; the base returns null, so a subclass must
        /// override it before Initialize reads its Length.
        /// </summary>
        public virtual int[] rqv
        {
            get { return null; }
        }

        private void Start()
        {
            _loadEnd = false;
            _initEnd = false;
            StartCoroutine(InitializeToInit());
        }

        private void Update()
        {
            switch (_statePhase)
            {
                case STATE_PHASE.INIT:
                    // The request is posted only when the network manager is idle; otherwise INIT
                    // is checked again next frame.
                    if (NetworkManager.instance.IsRunning() == false)
                    {
                        PostRequest();
                        _statePhase = STATE_PHASE.WAIT;
                    }
                    break;

                case STATE_PHASE.WAIT:
                    // With the base StartFadeIn, WAIT lasts a single frame before moving to
                    // FADE_IN.
                    StartFadeIn();
                    break;

                case STATE_PHASE.FADE_IN:
                    // With the base check this passes on the first frame, because _loadEnd was
                    // already set before INIT.
                    if (IsFinishedFadeIn())
                    {
                        EndLoading();
                        _statePhase = STATE_PHASE.MAIN;
                    }
                    break;

                case STATE_PHASE.MAIN:
                    if (_loadEnd && !_initEnd)
                    {
                        _initEnd = true;
                        AttractInput.AttractUserInput.Singleton.IsInput = false;
                    }
                    
                    Main();
                    break;

                case STATE_PHASE.FADE_OUT:
                    if (IsFinishedFadeOut())
                    {
                        _statePhase = STATE_PHASE.FINALIZE;
                    }
                    break;

                case STATE_PHASE.FINALIZE:
                    Finish();
                    // Removes only this component, not its GameObject, after Finish has destroyed
                    // the loaded objects.
                    Destroy(this);
                    System.GC.Collect();
                    break;
            }
        }

        private IEnumerator InitializeToInit()
        {
            yield return StartCoroutine(Initialize());
            _statePhase = STATE_PHASE.INIT;
        }
        
        //リザルトアセットの読み込みの処理
        protected virtual IEnumerator Initialize()
        {
            AttractInput.AttractUserInput.Singleton.Load();

            _objList = new GameObject[rqv.Length];
            _tweenList = new List<UITweener>();
            _tweenList.Clear();

            Common.Menu.MultiLoad.UIAssetLoad multiload = new Common.Menu.MultiLoad.UIAssetLoad();
            multiload.Initialize();
            for (int i = 0; i < rqv.Length; i++)
            {
                multiload.AddLoadAsset(rqv[i]);
            }
            // Polls the loader once per frame until it clears _loadStart.
            while (multiload._loadStart)
            {
                multiload.OnUpdate();
                yield return null;
            }

            _loadEnd = true;
            
            AttractInput.AttractUserInput.Singleton.StopLoading();
        }

        protected virtual void PostRequest() { }
        protected virtual void EndLoading() { }
       
        public virtual void Finish()
        {
            for (int i = 0; i < rqv.Length; i++)
            {
                if (_objList[i] != null)
                {
                    Destroy(_objList[i]);
                }
            }
        }

        protected virtual void StartFadeIn()
        {
            _statePhase = STATE_PHASE.FADE_IN;
        }

        protected virtual void StartFadeOut()
        {
            _statePhase = STATE_PHASE.FADE_OUT;
        }

        protected virtual bool IsFinishedFadeIn()
        {
            return _loadEnd;
        }

        /// <summary>
        /// True once every tracked tween is disabled; with an empty list, fade-out ends on the
        /// first check.
        /// </summary>
        protected virtual bool IsFinishedFadeOut()
        {
            bool ret = true;
            for (int i = 0; i < _tweenList.Count; ++i)
            {
                if (_tweenList[i].enabled)
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Plays each alpha, scale and position tween found on go in reverse and records it so
        /// IsFinishedFadeOut waits for it.
        /// </summary>
        protected void PlayBack(GameObject go)
        {
            TweenAlpha task_alpha = go.GetComponent<TweenAlpha>();

            if (task_alpha != null)
            {
                task_alpha.PlayReverse();
                _tweenList.Add(task_alpha);
            }

            TweenScale task_scale = go.GetComponent<TweenScale>();

            if (task_scale != null)
            {
                task_scale.PlayReverse();
                _tweenList.Add(task_scale);
            }


            TweenPosition task_pos = go.GetComponent<TweenPosition>();

            if (task_pos != null)
            {
                task_pos.PlayReverse();
                _tweenList.Add(task_pos);
            }
        }

        /// <summary>
        /// Reverses the tweens of each non-null loaded object; if this runs before StartFadeOut,
        /// fade-out waits for them.
        /// </summary>
        protected void AllPlayReverseObject()
        {
            for (int i = 0; i < rqv.Length; i++)
            {
                if (_objList[i] != null)
                {
                    PlayBack(_objList[i]);
                }
            }
        }

        /// <summary>
        /// Finds url as a child path under go; returns null when the child is missing or has no T.
        /// </summary>
        protected T SerachObject<T>(GameObject go, string url) where T : Component
        {
            var t = go.transform.Find(url);

            if (t != null)
            {
                T component = t.GetComponent<T>();
                return component;
            }
            return null;
        }
    }
}
