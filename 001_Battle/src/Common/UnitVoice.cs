/*
 * Keeps unit voice sound groups loaded while any controller uses them, by keeping one
 * reference-counted handle per group. Each UnitVoiceController waits for the single
 * UnitVoiceDataManager to finish Start and registers with it. It then calls Load, which asks the
 * audio library to load the unit's voice group and raises the group's count. The manager's Update
 * polls the library and marks handles loaded, and the controller waits for that before it fires
 * its callback. Destroying a controller calls Unload, which lowers the count and releases the
 * group through the library once it reaches zero, unless SetReleaseGroup(true) is in effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Common
{
	namespace Unit
	{
		namespace UnitVoice
		{
			/// <summary>
			/// Per-group record of the group id, whether the library reports it loaded, and how
			/// many Load calls still hold it. It is a struct, so SetLoaded, AddRef and Release
			/// change only the copy they are called on and return that copy; the manager must write
			/// the result back into its list with SetHandle for the change to persist.
			/// </summary>
			[Serializable]
			internal struct SourceHandle
			{
				public SourceHandle(int id)
				{
					_cueSheetId = id;
					_loaded		= false;
					_reqCount	= 0;
				}

				[SerializeField]
				private int _cueSheetId;
				public  int CueSheetId { get { return this._cueSheetId; } }

				[SerializeField]
				private bool _loaded;
				public  bool Loaded { get { return this._loaded;} }

				[SerializeField]
				private int _reqCount;
				public  int Req { get { return this._reqCount; } }

				public SourceHandle SetLoaded()
				{
					this._loaded = true;
					return this;
				}

				public SourceHandle AddRef()
				{
					this._reqCount++;
					return this;
				}

				public SourceHandle Release()
				{
					this._reqCount--;
					return this;
				}

				/// <summary>
				/// SearchHandle returns a handle with this id to mean the group was not found.
				/// </summary>
				public bool IsEmpty ()
                {
                    return (_cueSheetId == (int)SoundFile.FileId.Empty);
                }

                /// <summary>
                /// Each read builds a fresh handle with count 0 that is not marked loaded.
                /// </summary>
                public static SourceHandle EMPTY { get { return new SourceHandle((int)SoundFile.FileId.Empty); } }
			}
		}

		/// <summary>
		/// Single owner of the handle list that survives scene loads; controllers reach it through
		/// Instance.
		/// </summary>
		public class UnitVoiceDataManager : MonoBehaviour
		{
			private const string _runtimeGameObjectName = "UnitVoiceDataManager";
			static UnitVoiceDataManager _instance = null;
			/// <summary>
			/// Returns the existing instance if one is set. Otherwise it reuses a GameObject with
			/// the runtime name, adding the component if it lacks one, or creates that object under
			/// parent. AddComponent runs Awake at once, which also assigns _instance. The parent is
			/// applied only to a newly created object.
			/// </summary>
			public static UnitVoiceDataManager CreateInstance ( GameObject parent = null )
			{
				GameObject instanceGameObject = GameObject.Find(_runtimeGameObjectName);
				if(_instance == null)
				{
					if (instanceGameObject == null )
					{
						instanceGameObject = new GameObject(_runtimeGameObjectName);
						_instance = instanceGameObject.AddComponent<UnitVoiceDataManager>();
						if( parent != null )
						{
							instanceGameObject.transform.parent = parent.transform;
						}
					}
					else
					{
						UnitVoiceDataManager monoBehaviorComponent = instanceGameObject.GetComponent<UnitVoiceDataManager>();
						if(monoBehaviorComponent == null)
						{
							monoBehaviorComponent = instanceGameObject.AddComponent<UnitVoiceDataManager>();
						}
						_instance = monoBehaviorComponent;
					}
				}

				return _instance;
			}

			public static UnitVoiceDataManager Instance { get { return _instance; } }

			private bool _releaseGroup = false;
			[SerializeField] private bool _initialized = false;
			public  bool Initialized { get { return _initialized; } }

			[SerializeField] List< UnitVoiceController > _controllers = new List< UnitVoiceController >();
			[SerializeField] List< Unit.UnitVoice.SourceHandle > _sourceHandles = new List<Unit.UnitVoice.SourceHandle>();

			void Awake ()
			{
				// A second manager destroys only its component and leaves its GameObject, so one
				// instance holds all handle counts.
				if(_instance != null)
				{
					Destroy( this );
					return;
				}
				
				_instance = this;
				DontDestroyOnLoad( this.gameObject );
				
				this._initialized = false;
			}

			void Start ()
			{
				// Initialized turns true only here, so controllers waiting in
				// ConfirmDataManagerInstance resume only after the manager's first Start. Start
				// also clears any release hold set before it.
				this._initialized		= true;
				this._releaseGroup		= false;
			}

			/// <summary>
			/// Finds or adds the handle for the unit's voice group and starts a library load while
			/// the handle is not yet marked loaded. It then writes back the handle with one more
			/// reference. A second Load for the same group before Update has seen the first load
			/// finish calls LoadGroup again and brings Req to 2.
			/// </summary>
			public void Load ( int unitId )
			{
				int soundGroupId = g_db.UnitParam.get_voice_group ( unitId );

				Unit.UnitVoice.SourceHandle soundHandle =  SearchHandle( soundGroupId );
				if( soundHandle.IsEmpty() )
				{
					// A new handle starts at count 0 and is appended before AddRef, so the
					// SetHandle below finds it and stores Req 1.
					soundHandle = new UnitVoice.SourceHandle( soundGroupId );
					this._sourceHandles.Add( soundHandle );
				}

				if( soundHandle.Loaded == false )
				{
					brivovio.TBaudio.LoadGroup( soundGroupId);
				}
				else
				{
					soundHandle.SetLoaded();
                }

				SetHandle( soundHandle.AddRef() );
			}

			/// <summary>
			/// Linear search by group id. It returns a copy, so any edit to the result must go back
			/// through SetHandle.
			/// </summary>
			private Unit.UnitVoice.SourceHandle SearchHandle ( int soundGroupId )
			{
				for (int i = 0; i < _sourceHandles.Count; i++)
				{
					if (_sourceHandles [ i ].CueSheetId == soundGroupId) 
					{
						return _sourceHandles [ i ];
					}
				}
				return UnitVoice.SourceHandle.EMPTY;
			}

			/// <summary>
			/// ハンドルの取得.
			/// </summary>
			/// <param name="soundGroupId">Sound group identifier.</param>
			/// <param name="handle">Handle.</param>
			private void SearchHandle ( int soundGroupId, out Unit.UnitVoice.SourceHandle handle )
			{
				for (int i = 0; i < _sourceHandles.Count; i++)
				{
					if (_sourceHandles [ i ].CueSheetId == soundGroupId) 
					{
						handle = _sourceHandles [ i ];
						return;
					}
				}
                handle = UnitVoice.SourceHandle.EMPTY;
                return;
			}

			/// <summary>
			/// Overwrites the stored handle with the same group id and returns the stored value.
			/// When no entry matches, nothing is stored and EMPTY with count 0 is returned.
			/// </summary>
			private Unit.UnitVoice.SourceHandle SetHandle (Unit.UnitVoice.SourceHandle handle)
			{
				for (int i = 0; i < _sourceHandles.Count; i++)
				{
					if (_sourceHandles [ i ].CueSheetId == handle.CueSheetId) 
					{
						_sourceHandles [ i ] = handle;
						return _sourceHandles [ i ];
					}
				}

                return UnitVoice.SourceHandle.EMPTY;
			}

			/// <summary>
			/// ロード終了確認.
			/// </summary>
			/// <returns><c>true</c>, if loaded was ised, <c>false</c> otherwise.</returns>
			/// <param name="unitId">Unit identifier.</param>
			public bool IsLoaded ( int unitId )
			{
				// Asks the library directly. IsLoadedHandle instead reads the Loaded flag that
				// Update copies in once it sees the load finish.
				int soundGroupId = g_db.UnitParam.get_voice_group ( unitId );
				return brivovio.TBaudio.IsLoadedGroup ( soundGroupId );
			}
			/// <summary>
			/// ロード終了確認込み.
			/// </summary>
			/// <returns><c>true</c>, if loaded handle was ised, <c>false</c> otherwise.</returns>
			/// <param name="unitId">Unit identifier.</param>
			public bool IsLoadedHandle ( int unitId )
			{
				// Returns false both while the group is still loading and when no handle exists
				// for it.
				int soundGroupId = g_db.UnitParam.get_voice_group ( unitId );
				foreach( var handle in _sourceHandles )
				{
					if(soundGroupId == handle.CueSheetId)
					{
						return handle.Loaded;
					}
				}
				return false;
			}

			/// <summary>
			/// ロード終了確認.
			/// </summary>
			/// <returns></returns>
			/// <param name="soundGroupId">Sound group identifier.</param>
			private bool IsLoadedSoundFileGroup ( int soundGroupId )
			{
				return brivovio.TBaudio.IsLoadedGroup ( soundGroupId );
			}

			/// <summary>
			/// ユニットボイスの開放予約
			/// </summary>
			/// <param name="flag"></param>
			public void SetReleaseGroup ( bool flag )
			{
				// While true, both ReleseSource overloads do nothing, so groups stay loaded and
				// their counts stay unchanged.
				this._releaseGroup = flag;
			}

			/// <summary>
			/// ロード状況に応じてリリースするか判断する.
			/// </summary>
			/// <param name="soundGroupId">Sound group identifier.</param>
			private void ReleseSource ( int soundGroupId )
			{
				if( this._releaseGroup == false )
				{
					// If the group is not found, the EMPTY copy drops to -1, but SetHandle stores
					// nothing and returns EMPTY with count 0, so nothing is released.
					Unit.UnitVoice.SourceHandle handle = SearchHandle( soundGroupId );

					handle = SetHandle(handle.Release() );

					// The library group is released only when no references remain, the id is a
					// real group, and TBaudio.CriAtomExists reports true.
					if(handle.Req <= 0)
					{
						if((int)SoundFile.FileId.Empty != handle.CueSheetId)
						{
							if(brivovio.TBaudio.CriAtomExists() )
							{
								brivovio.TBaudio.ReleaseGroup(handle.CueSheetId);
							}
						}
					}

					// Drops every handle at zero or below, not only this one, so unreferenced
					// entries never stay in the list.
					_sourceHandles.RemoveAll(sourceHandle => sourceHandle.Req <= 0);
				}
			}
			/// <summary>
			/// ロード状況に応じてリリースするか判断する.
			/// </summary>
			/// <param name="handle">Source handle.</param>
			private void ReleseSource ( Unit.UnitVoice.SourceHandle handle )
			{
				if(this._releaseGroup == false)
				{
					// The caller's copy must carry the current count, because Release works on
					// that copy before SetHandle stores it.
					handle = SetHandle( handle.Release() );

					if(handle.Req <= 0)
					{
						if((int)SoundFile.FileId.Empty != handle.CueSheetId)
						{
							if(brivovio.TBaudio.CriAtomExists() )
							{
								brivovio.TBaudio.ReleaseGroup(handle.CueSheetId);
							}

						}
					}

					_sourceHandles.RemoveAll(sourceHandle => sourceHandle.Req <= 0);
				}
			}
            /// <summary>
            /// リリース.
            /// </summary>
            /// <param name="unitId">Unit identifier.</param>
            public void Unload( int unitId )
			{
				// A unit whose group has no handle is skipped, so an extra Unload lowers no count.
				var soundHandle = SearchHandle( g_db.UnitParam.get_voice_group( unitId ) );
				if(soundHandle.IsEmpty() == false)
				{
					ReleseSource(soundHandle.CueSheetId);
				}
			}

			/// <summary>
			/// オールリリース
			/// </summary>
			public void AllUnLoad ()
            {
				// Each pass lowers every count by one and removes handles at zero. If
				// _releaseGroup is true, ReleseSource does nothing, so no pass is made.
				while(this._releaseGroup == false && 0 < _sourceHandles.Count)
				{
					for(int i = 0; i < _sourceHandles.Count; ++i )
					{
						ReleseSource( _sourceHandles[i].CueSheetId );
					}
				}
				// Also runs when the hold flag is set, in which case handles are dropped without
				// any ReleaseGroup call.
				_sourceHandles.Clear ();
			}

			public void RegisterController ( UnitVoiceController unit )
			{
				// The list is only added to here and pruned in Update.
				_controllers.Add ( unit );
			}

			void Update ()
			{
				// Iterates over a copy because SetHandle writes into the list. A handle is marked
				// loaded on the first frame the library reports its group loaded.
				foreach( var soundHandle in _sourceHandles.ToArray() )
				{
					if(soundHandle.Loaded == false && IsLoadedSoundFileGroup(soundHandle.CueSheetId) == true)
					{
						SetHandle(soundHandle.SetLoaded());
					}
				}

				// Unity's == null is true for destroyed components, so this removes controllers
				// that no longer exist.
				_controllers.RemoveAll(mono => mono == null);
			}
		}

		/// <summary>
		/// Per-unit component that holds one reference on the unit's voice group for its lifetime
		/// and plays that unit's voices.
		/// </summary>
		public class UnitVoiceController : MonoBehaviour
		{
			[SerializeField]
			bool _initilized;
			[SerializeField] int _unitId;
			public  bool Initialized { get { return _initilized; } }

			public delegate void InitilizedCallback (  );
			public  InitilizedCallback _initilizedCallback;

			int _unitVoiceIndex = 0;
			bool _loadRequested;
			brivovio.TBaudio.Handle _handle = brivovio.TBaudio.GetInitializeHandle();

            public static UnitVoiceController CreateController(GameObject obj, int unitId, InitilizedCallback initilizedCallback = null )
            {
                int soundGroupId = g_db.UnitParam.get_voice_group( unitId );
                // Returns null without adding a component when the unit has no voice group, so
                // callers must check the result.
                if(soundGroupId == (int)SoundFile.FileId.Empty)
                {
                    return null;
                }
                var controller = obj.AddComponent<UnitVoiceController>();
                controller.Initilize ( unitId, initilizedCallback );
                return controller;
            }

			void Initilize ( int unitId, InitilizedCallback initCb )
			{
				_unitId = unitId;
				_initilizedCallback = initCb;
				_initilized = false;
			}

            /// <summary>
            /// Order matters: the manager must exist and have run Start before RegisterController,
            /// and Load runs only after registration.
            /// </summary>
            IEnumerator Start ()
            {
                //ボイスマネージャーの有無を確認
                yield return StartCoroutine(ConfirmDataManagerInstance());

                //ボイスマネージャーに登録
				UnitVoiceDataManager.Instance.RegisterController( this );

                yield return StartCoroutine(InitilizeCoroutine());
            }

            IEnumerator ConfirmDataManagerInstance()
            {
                // CreateInstance returns the existing manager when there is one; the loop then
                // waits frame by frame until the manager's Start has run.
                UnitVoiceDataManager.CreateInstance();

                while (UnitVoiceDataManager.Instance.Initialized == false)
                {
                    yield return null;
                }
            }

            IEnumerator InitilizeCoroutine ()
            {
                UnitVoiceDataManager.Instance.Load ( _unitId );
                _loadRequested = true;

				// Waits on the manager's Loaded flag, then one more frame, before setting
				// Initialized and calling the callback once.
				while(UnitVoiceDataManager.Instance.IsLoadedHandle ( _unitId ) == false)
				{
					yield return null;
				}

                //ボイスセットが完了するまでは、ここで待機
                yield return null;
                _initilized = true;

                if(_initilizedCallback != null)
                {
                    _initilizedCallback();
                }
            }

			/// <summary>
			/// ユニットボイス再生.
			/// </summary>
			/// <param name="index">Index.</param>
			public brivovio.TBaudio.Handle Play( int index )
            {
                //UnitVoiceのロード完了を確認
				if(UnitVoiceDataManager.Instance.IsLoaded(_unitId))
				{
					int cueId = 682; // Default
					try
					{
						cueId = g_db.UnitParam.get_unit_voices( _unitId, index );
					}
					catch(Exception e)
					{
						Debug.LogError("arg : unitId:" + _unitId + " unitVoiceIndex:" + index.ToString(),this);
						throw e;
                    }
                    return _handle = brivovio.TBaudio.Play(cueId);
                }
                return brivovio.TBaudio.GetInitializeHandle ();
            }

            /// <summary>
            /// 再生停止
            /// </summary>
            public void Stop ()
            {
				// Stops only the most recent voice started by Play, then resets the stored handle.
				brivovio.TBaudio.Stop ( _handle );
				_handle = brivovio.TBaudio.GetInitializeHandle();
            }

            /// <summary>
            /// ユニットボイス再生（インデックス加算版）.
            /// </summary>
            public brivovio.TBaudio.Handle PlayUnitVoiceWithIndexUp()
            {
                // Plays the current index and advances it in a cycle of 20: index 19 plays, then
                // 19+1 < 20 fails and the index wraps to 0. The index advances even when Play
                // played nothing.
                brivovio.TBaudio.Handle handle = brivovio.TBaudio.GetInitializeHandle();

                //ユニットボイスの再生
                handle = this.Play(this._unitVoiceIndex);

				//インデックスを加算
                if(_unitVoiceIndex + 1 < 20)
                {
                    _unitVoiceIndex++;
                }
                else
                {
                    _unitVoiceIndex = 0;
                }

                return handle;
            }

            /// <summary>
            /// 初期化時のコールバックを設定する.
            /// </summary>
            /// <returns><c>true</c>, if initilized callback was set, <c>false</c> otherwise.</returns>
            /// <param name="callback">Callback.</param>
            public bool SetInitilizedCallback ( InitilizedCallback callback )
            {
                // Once initialized, the callback is not stored and true is returned, so a caller
                // that gets true should act at once instead of waiting.
                if( _initilized == false )
                {
                    _initilizedCallback = callback;
                }
                return _initilized;
            }

            public void Remove ()
			{
                // Destroys the component only, which runs OnDestroy and drops its group reference.
                Destroy(this);
            }

            /// <summary>
            /// Drops this controller's reference on its group. A controller destroyed before Load
            /// has run holds none, so it lowers no count.
            /// </summary>
            void OnDestroy ()
			{
				if( UnitVoiceDataManager.Instance != null && _loadRequested )
				{
					UnitVoiceDataManager.Instance.Unload( _unitId );
				}
			}

		}

		/// <summary>
		/// Ties a loader handle's lifetime to its GameObject: when the object is destroyed,
		/// UnloadResource is called if a handle was set.
		/// </summary>
		internal class OnDestroyUnloadResource : MonoBehaviour
		{
			CommonBattleUnitObjectCreator.LoadHandle _handle = null;

			public void SetHandle ( CommonBattleUnitObjectCreator.LoadHandle handle )
			{
				_handle = handle;
			}

            void OnDestroy ()
			{
                if (_handle != null)
                {
                    _handle.UnloadResource();
				}
			}
		}
	}
}
