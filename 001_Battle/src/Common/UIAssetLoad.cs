/*
 * Requests UI asset bundles for setup ids through the shared AttractUserInput bundle loader, then
 * finishes them once every request is done. In that finishing pass, textures are created, added to
 * the texture list and their bundle objects unloaded, while atlas types get their atlas material
 * set. AddLoadAsset queues handles into a list, and _loadStart stays true until OnUpdate finishes
 * the batch. Initialize must run first because it creates the list; the static Load coroutine runs
 * the whole sequence for one id.
 */
using UnityEngine;
using System.Collections.Generic;
using AttractInput;
using TBasset;

namespace Common
{
    namespace Menu.MultiLoad
	{
        public class UIAssetLoad
        {
            protected List<PairHandleLabel> _uiLoadHandle;
			/// <summary>
			/// True from the first queued request until OnUpdate finishes the batch; Load polls it.
			/// </summary>
			public bool _loadStart;
           
            /// <summary>
            /// Because this is a struct, list entries are replaced whole rather than edited in
            /// place.
            /// </summary>
            public struct PairHandleLabel
            {
                public int _label;
                /// <summary>
                /// Set once a texture has been extracted, so a later finishing pass does not create
                /// it again.
                /// </summary>
                public bool _unload;
                public TBassetBundleHandle _tbhandle;

                public PairHandleLabel(int label, bool ul, TBassetBundleHandle name)
                {
                    _label = label;
                    _unload = ul;
                    _tbhandle = name;
                }
            };

			public void Initialize()
			{
                _uiLoadHandle         = new List<PairHandleLabel>();
				_loadStart   = false;
			}

			/// <summary>Loads one setup id's asset and waits until it is in (a coroutine).</summary>
			public static System.Collections.IEnumerator Load(int setup_id)
			{
				// If nothing gets queued (editor debug, already loaded, or another bundle type),
				// _loadStart stays false and the coroutine ends without yielding.
				UIAssetLoad load = new UIAssetLoad();
				load.Initialize();
				load.AddLoadAsset(setup_id);
				while (load._loadStart)
				{
					// Polls once per frame; yield return null resumes on the next frame.
					load.OnUpdate();
					yield return null;
				}
			}

			public void Reset()
			{
                // Drops the handles without cancelling or unloading them.
                _uiLoadHandle.Clear();
				_loadStart = false;
            }

			public void AddLoadAsset(int setup_id)
			{
                // In editor debug mode no bundle is requested at all.
                if (!AttractUserInput.Singleton.IsEditorDebug())
                {

                    UITool.UIPRAM_BUNDLETYPE iBundleType = (UITool.UIPRAM_BUNDLETYPE)g_db.UIParam.get_bundleType(setup_id);
                    // Textures and RES ask whether the id is already loaded, while atlas types ask
                    // whether it was already requested.
                    if (iBundleType == UITool.UIPRAM_BUNDLETYPE.TEXTURE)
                    {
                        if (!AttractUserInput.Singleton.IsLoaded(setup_id))
                        {
                            TBassetBundleHandle handle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(setup_id);
                            PairHandleLabel pair = new PairHandleLabel(setup_id, false, handle);
                            _uiLoadHandle.Add(pair);
                            _loadStart = true;
                        }
                    }
                    else if ((iBundleType == UITool.UIPRAM_BUNDLETYPE.ATLAS) || (iBundleType == UITool.UIPRAM_BUNDLETYPE.ATLAS_ADD) || (iBundleType == UITool.UIPRAM_BUNDLETYPE.CULLOFF_ATLAS))
                    {
                        // request済みかどうか
                        if (!AttractUserInput.Singleton.GetUIBundle().IsRequest(setup_id))
                        {
                            TBassetBundleHandle handle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(setup_id);
                            PairHandleLabel pair = new PairHandleLabel(setup_id, false, handle);
                            _uiLoadHandle.Add(pair);
                            _loadStart = true;
                        }
                        else
                        {
                            // bundleがloadedか
                            if (AttractUserInput.Singleton.GetUIBundle().IsLoaded(setup_id))
                            {
                                // An atlas that was requested earlier and has already loaded gets
                                // its material set here directly; one still loading is left alone,
                                // with no handle queued for it.
                                AttractUserInput.Singleton.SetAtlasMaterial(setup_id, (int)iBundleType);
                            }
                        }
                    }
                    else if (iBundleType == UITool.UIPRAM_BUNDLETYPE.RES)
                    {//res
                        if (!AttractUserInput.Singleton.IsLoaded(setup_id))
                        {
                            TBassetBundleHandle handle = AttractUserInput.Singleton.GetUIBundle().AddBundleLoad(setup_id);
                            PairHandleLabel pair = new PairHandleLabel(setup_id, false, handle);
                            _uiLoadHandle.Add(pair);
                            _loadStart = true;
                        }
                    }
                }
            }

			public void OnUpdate()
			{
				// TBAssetBundleの終了確認
				//load中なら
				if (_loadStart == true)
				{
					bool isAllDone = true;
                    // All-or-nothing: a single unfinished handle postpones the whole batch to a
                    // later call.
                    for (int i = 0; i < _uiLoadHandle.Count; ++i)
					{
                        if (!_uiLoadHandle[i]._tbhandle.IsDone())
						{
							isAllDone = false;
							break;
						}
					}
					//終了していたら実際にload開始
					if (isAllDone == true)
					{
                        for(int i = 0; i < _uiLoadHandle.Count; ++i)
                        {
                            int iLabel = _uiLoadHandle[i]._label;
                            UITool.UIPRAM_BUNDLETYPE iBundleType = (UITool.UIPRAM_BUNDLETYPE)g_db.UIParam.get_bundleType(iLabel);
                            // RES handles get no finishing step here.
                            if(iBundleType == UITool.UIPRAM_BUNDLETYPE.TEXTURE && !_uiLoadHandle[i]._unload)
                            {
                                UnityEngine.Texture2D resultTexture = AttractUserInput.Singleton.GetUIBundle().
                                    CreateBundleObjectFromTable(iLabel) as UnityEngine.Texture2D;
                                AttractUserInput.Singleton.AddTextureList(iLabel, resultTexture);
                                AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(iLabel);
                                // Writes the entry back with _unload true, because the list
                                // indexer returns a copy of the struct.
                                PairHandleLabel iPari = new PairHandleLabel(iLabel, true, _uiLoadHandle[i]._tbhandle);
                                _uiLoadHandle[i] = iPari;
                            }
                            else if ((iBundleType == UITool.UIPRAM_BUNDLETYPE.ATLAS) || (iBundleType == UITool.UIPRAM_BUNDLETYPE.ATLAS_ADD) || (iBundleType == UITool.UIPRAM_BUNDLETYPE.CULLOFF_ATLAS))
                            {
                                AttractUserInput.Singleton.SetAtlasMaterial(iLabel, (int)iBundleType);
                            }
                        }

                        //全部に行えた時にloadをOffにする
                        _loadStart = false;

                    }
				}
			}
        };
    }
}
