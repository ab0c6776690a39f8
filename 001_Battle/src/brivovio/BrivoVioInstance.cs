/*
 * Boots the app once and keeps it alive across scenes. Awake destroys duplicates of the singleton,
 * marks the object persistent and starts subsystems synchronously. Start is a coroutine that
 * polls, frame by frame, for the database and app-info request, for the user data download, and
 * for the compose manager request. It then loads the shaders and font asynchronously and waits
 * until all of them are done. Only then does it register log forwarding and set
 * _bInitializeFinish, which Update uses to hold back audio and effect updates. The static getters
 * hand out the loaded shader and font handles.
 */
using System;
using System.Collections;
using UnityEngine;
using TBBattle;

namespace brivovio
{
	public class BrivoVioInstance : TBsingletonMonoBehaviour<BrivoVioInstance>
	{
		/// <summary>
		/// Static, so it is shared by every instance: cleared in Awake, set as the last step of
		/// Start, and read by IsInitialize and Update.
		/// </summary>
		private static bool                        _bInitializeFinish = false;
		private static TBassetBundleHandle[]       _shaderList;
		public static string[]  _shaderName =
		{
			"TBadditive",
			"TBaddMultiply",
			"TBalphablended",
			"TBmultiply",
			"TBshading",
			"TBshadingSlope",
			"TBstageInvisible",
			"TBunlit",
			"TBunlitAlpha",
			"TBunlitAlphaZwriteOff",
			"TBunlitAlphaCullOff",
			"TBunlitSlope",
			"TBshadow",
			"UnlitDiffuse",
			"UnlitDiffuseTexAlpha",
			"EffectAddMultiply",
			"StageObjectBumpDiffuse",
			"StageObjectCutoutDiffuse",
			"StageObjectUnlitDiffuse",
			"TBunlitAlpha(AlphaClip)",
			"TBadditive(AlphaClip)",
			"TBunlitAlphaCullOff(AlphaClip)"
		};

		private static TBassetBundleHandle         _fontData;

		private static GameObject                  _instance = null;

		public                 string              _fontAssetName = "FOT-RodinNTLGPro-B";

        /// <summary>
        /// Its accessors change the same delegate that RegisterLogCallback and RemoveLogCallback
        /// use, but under a lock.
        /// </summary>
        private static event Application.LogCallback _logCallback
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _logCallbackHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _logCallbackHandler -= value;
            }
        }

        public bool IsInitialize()
		{
			return _bInitializeFinish;
		}
		
		private void Awake()
		{
			// インスタンスチェック
			if(this != TBsingletonMonoBehaviour<BrivoVioInstance>.Instance)
			{
				// インスタンスがあったら破棄
				int childCount = transform.childCount;
				// A duplicate destroys its children and then only this component; its GameObject
				// itself is kept.
				for(int i = 0; i < childCount; ++i)
				{
					Transform child = transform.GetChild(i);
					UnityEngine.Object.Destroy(child.gameObject);
				}
				UnityEngine.Object.Destroy(this);
				return ;
			}
			
			_bInitializeFinish = false;
			
			// 常駐アセット.
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			
			// ローカルSAVEの初期化.
			LocalSaveData.Initialize();
			// アプリ制御用データを保存しておく.
			AppInfo.app_endService = LocalSaveData.SystemInfo.GetAppliServiceEnd();
			AppInfo.app_endPurchase = LocalSaveData.SystemInfo.GetAppliPurchaseEnd();
			AppInfo.app_FreeScenarioOpen = LocalSaveData.SystemInfo.GetFreeScenarioOpen();

			// データベース（DBアクセサ）の初期化.
			g_db.Initialize();
			// アセットバンドルの初期化.
			TBassetBundleManager.Initialize();
			// デバック給餌の初期化.
			TBdebug.Initialize();
			// 入力系の初期化.
			TBinput.Iniitalize();
			// グローバルタイムの初期化.
			TBtime.InitializeGlobalTime();
			// ネットワークモジュールの初期化.
			NetworkManager.CreateInstance();
			// NW周りの初期化(多重接続防止用).
			BattleClient.NetworkObject.CreateInstance();
			// エラーダイアログの初期化.
			ErrorDlgManager.CreateInstance();
			// リトライデータ保存マネージャー.
			Common.RetryDataManager.CreateInstance(null);
			// GPSのサービス開始.
			GPGS.Manage.CreateInstance();

			// UI常駐オブジェクトのインスタンス生成.
			GameObject uiResidentObject = GameObject.Find("UIResident");
			if (uiResidentObject == null)
			{
				uiResidentObject = new GameObject("UIResident");
				uiResidentObject.transform.position = new Vector3(100, 100, -100);
				uiResidentObject.transform.localScale = Vector3.one;
				UnityEngine.Object.DontDestroyOnLoad(uiResidentObject);
			}
		}

		private IEnumerator Start()
		{
			// AppInfoの取得待ちループ開始.
			NetworkManager.instance.RegisterClient(new NHandleAppInfo(this, this.AppliGetConfirm));
			NetworkManager.instance.StartRequest();
			// Both conditions must clear, so this waits for the database load and for the queued
			// app-info request to finish.
			while(g_db.IsLoading || NetworkManager.instance.IsRunning())
			{
				yield return null;
			}

			// パーティトーラック開始.
			Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");

			// オーディオの初期化.
			TBaudio.Initialize();
			// 端末ロードデータの初期化.
			LocalSaveData.Settings();
			// 演出の初期化.
			TBeffect.Initialize();
			// GameInfoの初期化.
			GameInfo.Initialize();
			// UnitDataInfoの初期化.
			UnitDataInfo.Initialize();
			// FriendDataInfo.
			FriendDataInfo.Initialize();
			// PopUpManagerの初期化.
			Common.Menu.PoPUpManager.PopUpMgrInitialize();

			// ユーザデータのインスタンス化.
			UserInfo.CreateInstance();
			// There is no timeout here or in the wait below, so initialization stays unfinished
			// until these flags turn true.
			while (TBsingletonMonoBehaviour<UserInfo>.Instance == null || TBsingletonMonoBehaviour<UserInfo>.Instance.bDownloadEnd == false)
			{
				yield return null;
			}

			// 合成マネージャのインスタンス化.
			ComposeMgr.UnitComposeManager.CreateInstance();
			while (TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance == null || TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.isRequestEnd == false)
			{
				yield return null;
			}

			// シェーダの準備.
			_shaderList = new TBassetBundleHandle[_shaderName.Length];
			{
				for(int i=0; i<_shaderName.Length; i++)
				{
					// Every shader comes from the same bundle, looked up by name, and slot i
					// matches _shaderName[i], which both GetShaderHundle overloads rely on.
					_shaderList[i] = TBassetBundleManager.LoadObjectAsyncStreamingAssets( "Shader/shader000" , _shaderName[i] , typeof(UnityEngine.Shader) , false );
				}
			}

			// フォントの準備.
			_fontData = TBassetBundleManager.LoadObjectAsyncStreamingAssets( "font/messi_font" , _fontAssetName , typeof(UnityEngine.Font) , false );

			while(true)
			{
				bool alldone = true;
				
				// One unfinished shader is enough to wait another frame, so the scan stops there;
				// the font is still checked on its own.
				for(int i=0; i<_shaderName.Length; i++)
				{
					if( !_shaderList[i].IsDone() )
					{
						alldone = false;
						break;
					}
				}
				
				if( !_fontData.IsDone() )
				{
					alldone = false;
				}
				
				if(alldone)
				{
					break;
				}
				yield return null;
			}

			// SNSApiのインスタンス化.
			SNSApi.CreateInstance();

			// 初期データのセットアップ.
			UserInfo.Instance.SetupInitialData();

			// メニュー表示データを更新.
			MyPage.RotationBannerData.RotationBannerDataInitialize();

            // ロールアウトログ情報の送信.
			Application.RegisterLogCallback(HandleLog);
            // Adds to the handler that HandleLog, registered with Unity above, invokes on every
            // log message.
            RegisterLogCallback(SmartBeat.SmartBeat.HandleLog);
   			_bInitializeFinish = true;
		}
		
		private void Update()
		{
			TBassetBundleManager.Update();
			GameInfo.Update();
			TBtime.UpdateGlobalTime();
			TBinput.Update();	// debug
			TBdebug.Update();

			// 初期化が最後まで終わっていない時は更新しない.
			if (!_bInitializeFinish)
			{
				return;
			}

			// These two run only after Start finishes, since they depend on subsystems it
			// initializes.
			TBaudio.Update();
			TBeffect.Update();
		}

		private void OnGUI()
		{
			TBdebug.OnGUI();	// debug
		}

		/// <summary>
		/// Reuses an object named "brivovio" already in the scene before instantiating the prefab. The
		/// result is cached for later calls.
		/// </summary>
		public static GameObject CreateInstance()
		{
			if( _instance == null )
			{
				GameObject instance = GameObject.Find("brivovio");
				if(instance == null)
				{
					_instance = UnityEngine.Object.Instantiate( Resources.Load("Prefabs/brivovio") , new Vector3(0.0f,0.0f,0.0f) , Quaternion.identity ) as GameObject;
				}
				else
				{
					_instance = instance;
				}
			}
			return _instance;
		}

		public static TBassetBundleHandle GetShaderHundle(int p)
		{
			// Only the upper bound is tested, and _shaderList is filled in Start, so indexes are
			// meaningful only after initialization.
			if( _shaderName.Length > p)
			{
				return _shaderList[p];
			}
			return null;
		}

		public static TBassetBundleHandle GetShaderHundle(string p)
		{
			int num = _shaderName.Length;
			// This is a substring match, and the first name in array order wins: "TBunlit" returns
			// slot 7 rather than TBunlitAlpha, and "TBadditive" returns slot 0 rather than its
			// AlphaClip variant at 20.
			for (int i = 0; i < num; i++)
			{
				if (_shaderName[i].Contains(p) == true)
				{
					return _shaderList[i];
				}
			}
			return null;
		}

		public static TBassetBundleHandle GetFontData()
		{
			return _fontData;
		}
		
		// ログ取得のデリゲート登録.
        static readonly Application.LogCallback _defaultLogCallback = (condition, stackTrace, type) => { };
        /// <summary>
        /// The no-op default keeps the multicast delegate non-null, so HandleLog can invoke it
        /// without a check even after every added callback is removed.
        /// </summary>
        private static Application.LogCallback _logCallbackHandler = _defaultLogCallback;
        private static void HandleLog(string condition, string stackTrace, LogType type)
        {
            _logCallbackHandler(condition, stackTrace, type);
        }

        public static void RegisterLogCallback(Application.LogCallback callback)
        {
            _logCallbackHandler += callback;
        }

        public static void RemoveLogCallback(Application.LogCallback callback)
        {
            _logCallbackHandler -= callback;
        }

		// AppInfoのコールバック.
		public bool AppliGetConfirm(string _errStr,int _errNum)
		{
			// Accepts every app-info result, so errors reported here never stop the startup wait.
			return true;
		}
	}
}
