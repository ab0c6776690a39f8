/*
 * Runs the shared lifecycle of a scenario mode: its state, asset loading and teardown, with
 * virtual hooks for subclasses. ScenarioInitialize must run first because it creates the id queue
 * and the asset loader that the CheckLoad methods and CheckLoadQue use. The CheckLoad methods fill
 * the queue with asset ids, CheckLoadQue hands them all to the loader, and LoadUpdate and
 * IsLoadData let a caller pump and poll that loader. After SetPtr supplies the stage and scenario
 * objects, StartMessage moves to MAIN and starts playback, and CallFadeOut makes the next OnUpdate
 * finish the scenario. The queue is kept after loading so that ReleaseData can unload the same ids
 * on an error exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Tutorial;

namespace Scenario
{
    public class ScenarioModeBase
    {
        /// <summary>
        /// Only INIT, MAIN, FADEOUT, NET_ERROR and END are assigned in this class, and IsFinish
        /// treats only END as finished.
        /// </summary>
        protected enum STORY_STATE
        {
            NONE = 0,
            INIT,
            FADEIN,
            MAIN,
            FADEOUT,
            NET_ERROR,
            END
        }

        /// <summary>
        /// Holds the asset ids to load. It is kept after CheckLoadQue so ReleaseData can unload the
        /// same ids.
        /// </summary>
        protected Queue<int> _loadDataQue;
        protected STORY_STATE _state;
        protected Common.Menu.MultiLoad.UIAssetLoad _uiAssetLoad;

        public int _missionId;

        protected StageScenario m_MainPtr;
        protected ScenarioMain m_scenario;
        /// <summary>
        /// Zero means there is no scenario to show, and CheckLoadFile then ends at once.
        /// </summary>
        protected int _scenarioLabel;

        public bool LoadInitialize;

        public ScenarioModeBase()
        { 

        }

        public void OnUpdate()
        {
            // Only FADEOUT has work to do. ScenarioFinish switches the state to END, so the finish
            // runs once per CallFadeOut.
            switch (_state)
            {
                case STORY_STATE.FADEIN:
                    break;

                case STORY_STATE.MAIN:
                    break;

                case STORY_STATE.FADEOUT:
                    ScenarioFinish();
                    break;
            }
        }

        public void SetPtr(StageScenario m_MainPtr, ScenarioMain m_scenario)
        {
            this.m_MainPtr = m_MainPtr;
            this.m_scenario = m_scenario;
        }

        protected void CheckLoadFile(bool _event)
        {
            // With no scenario, the loading display is stopped and the state goes straight to END,
            // leaving the queue empty.
            if (_scenarioLabel == 0)
            {
                AttractInput.AttractUserInput.Singleton.StopLoading();
                _state = STORY_STATE.END;
                return;
            }

            // These fixed ids are enqueued without the duplicate check used in CheckLoadChara.
            _loadDataQue.Enqueue(341);   //イベント背景
            _loadDataQue.Enqueue(342);   //キャラ立ち絵左
            _loadDataQue.Enqueue(343);   //キャラ立ち絵右
            _loadDataQue.Enqueue(166);   //立ち絵１
            _loadDataQue.Enqueue(384);   //回想選択用
            _loadDataQue.Enqueue(385);   //回想選択用
            _loadDataQue.Enqueue(386);   //回想選択用
            _loadDataQue.Enqueue(177);   //TipsMessage
            _loadDataQue.Enqueue(168);   //TipsMessage_mask（ほほ）
            _loadDataQue.Enqueue(167);   //TipsMessage_mask
            _loadDataQue.Enqueue(243);   //TipsMessage_mask
            _loadDataQue.Enqueue(244);   //TipsMessage_mask
            _loadDataQue.Enqueue(254);   //TipsMessage_mask
            if (_event)
            {
                // Event scenarios also need the tutorial system. Its object is created only if it
                // is not already present.
                OutGameTutorialSystem.CreateInstance();

                if (OutGameTutorialSystem.instance.tutorialPackedObject == null)
                {
                    OutGameTutorialSystem.instance.CreateTutorialObject();
                }
            }
        }

        protected void CheckLoadChara(bool isPrologue)
        {
            int eventCharaAtlas = 0;

            if (isPrologue)
            {
                // The mission's load-list id selects which character and background slots are
                // read. Zero means there is nothing extra to load.
                eventCharaAtlas = g_db.MissionBattleParam.get_PrologueLoad(this._missionId);
            }
            else
            {
                eventCharaAtlas = g_db.MissionBattleParam.get_EpilogueLoad(this._missionId);
            }

            if (eventCharaAtlas == 0)
            {
                return;
            }

            // Each of the 12 character slots with a nonzero profile and a nonzero event atlas adds
            // atlas components 0 and 2 and then the atlas itself, skipping ids already queued. For
            // example, two characters that share one atlas queue it only once.
            for (int i = 0; i < 12; i++)
            {
                int charaA = g_db.CharacterLoadList.get_profileList(eventCharaAtlas, i);

                if (charaA != 0)
                {
                    int atlas = g_db.CharacterProfile.get_evtAtlas(charaA);
                    if (atlas != 0)
                    {
                        if (!_loadDataQue.Contains(g_db.UIParam.get_atlasComponent(atlas, 0)))
                        {
                            _loadDataQue.Enqueue(g_db.UIParam.get_atlasComponent(atlas, 0));
                        }

                        if (!_loadDataQue.Contains(g_db.UIParam.get_atlasComponent(atlas, 2)))
                        {
                            _loadDataQue.Enqueue(g_db.UIParam.get_atlasComponent(atlas, 2));
                        }

                        if (!_loadDataQue.Contains(atlas))
                        {
                            _loadDataQue.Enqueue(atlas);
                        }
                    }
                }
            }

            // Up to 5 background ids are handled the same way as the character atlases.
            for (int i = 0; i < 5; i++)
            {
                int bg = g_db.CharacterLoadList.get_BGList(eventCharaAtlas, i);
                if (bg != 0)
                {
                    if (!_loadDataQue.Contains(g_db.UIParam.get_atlasComponent(bg, 0)))
                    {
                        _loadDataQue.Enqueue(g_db.UIParam.get_atlasComponent(bg, 0));
                    }

                    if (!_loadDataQue.Contains(g_db.UIParam.get_atlasComponent(bg, 2)))
                    {
                        _loadDataQue.Enqueue(g_db.UIParam.get_atlasComponent(bg, 2));
                    }

                    if (!_loadDataQue.Contains(bg))
                    {
                        _loadDataQue.Enqueue(bg);
                    }
                }
            }
        }

        protected void CheckLoadQue()
        {
            // This is a snapshot in queue order, and the queue itself is not drained.
            int[] data = _loadDataQue.ToArray();

            for (int i = 0; i < data.Length; i++)
            {
                _uiAssetLoad.AddLoadAsset(data[i]);
            }
        }

        public void LoadUpdate()
        {
            _uiAssetLoad.OnUpdate();
        }

        public bool IsLoadData()
        {
            return _uiAssetLoad._loadStart;
        }

        public bool IsFinish()
        {
            return (_state == STORY_STATE.END);
        }

        public void FistCreate()
        {
            m_scenario.LoadAndCreateObject();
        }

        public void CallFadeOut()
        {
            _state = STORY_STATE.FADEOUT;
        }

        public void StartMessage()
        {
            _state = STORY_STATE.MAIN;
            // The fade screen is removed before the scenario object is initialized and started.
            // SetPtr must have run first so that m_scenario is set.
            AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
            m_scenario.ScenarioMainInitialize();
            m_scenario.StartScenario();
        }

        public void ScenarioFinish()
        {
            ScenarioEndEvent();
            _state = STORY_STATE.END;
        }

        public void ScenarioErrorFinish()
        {
            // NET_ERROR is set before ScenarioEndEvent, so an override can tell an error exit from
            // a normal one. IsFinish stays false in this state.
            _state = STORY_STATE.NET_ERROR;
            ScenarioEndEvent();
            ReleaseData();
        }

        protected virtual void ReleaseData()
        {
            // Unloads the textures and bundle objects for every queued id, then asks Unity to free
            // unused assets and forces a garbage collection.
            int[] data = _loadDataQue.ToArray();

            for (int i = 0; i < data.Length; i++)
            {
                AttractInput.AttractUserInput.Singleton.GetUIBundle().TextureListUnload(data[i]);
                AttractInput.AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(data[i]);
            }

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        
        public virtual void CallBackResultMain(Menu.Result.ResultMain result_main)
        {

        }
        
        /// <summary>
        /// Must run before any CheckLoad call, because it replaces the queue and the loader and
        /// resets the state to INIT.
        /// </summary>
        public virtual void ScenarioInitialize()
        {
            LoadInitialize = false;
            _loadDataQue = new Queue<int>();
            _uiAssetLoad = new Common.Menu.MultiLoad.UIAssetLoad();
            _uiAssetLoad.Initialize();
            _state = STORY_STATE.INIT;
        }

        /// <summary>
        /// Hook called by both finish paths. It is empty here.
        /// </summary>
        protected virtual void ScenarioEndEvent()
        {

        }
    }
}
