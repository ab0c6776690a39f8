/*
 * A long-lived MonoBehaviour that polls each frame until the UI camera, the dialog panel, the
 * "2DUI" input-state component and BrivoVio are all ready. After that it spawns a tap effect on
 * each touch start and tracks the drag step for other screens to read. It owns a UITool, created
 * in Awake and released in OnDisable, and most public methods either forward to it or write values
 * into fixed paths under 2DUI/FrontPanel. Update runs two countdowns: an input timeout that clears
 * IsInput when it runs out, and a minimum loading time that WaitStopLoading waits out before
 * hiding the loading screen. LateUpdate plays a tap sound when a touch starts away from any UI
 * collider, unless SeOff was set that frame, and then clears SeOff.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using brivovio;
using uiSound;
using static g_db;

namespace AttractInput {

    //================================================<<Attract : 入力用クラス>>================================================

    public class AttractUserInput : MonoBehaviour {

        /// <summary>
        /// Seconds that LoadWithTips loads into MinLoadingTime; WaitStopLoading holds the loading
        /// screen until that time has counted down to zero.
        /// </summary>
        public const float MIN_LOADING_TIME = 1.5f;

        /// <summary>
        /// Becomes true in Update only when the camera, the dialog panel, the input-state component
        /// and BrivoVio were all found; Initialize sets it back to false so the search runs again.
        /// </summary>
        protected bool _initialize;
        /// <summary>
        /// Set by DisposeAttract so that no further tap effects or custom input are handled while
        /// the object is being destroyed.
        /// </summary>
        protected bool _destroyed;
        protected Camera _UI_camera;
        /// <summary>
        /// The UICameraFallthrough on "2DUI"; LateUpdate reads IsCollider from it and calls
        /// ResetInput on it each frame.
        /// </summary>
        protected UICameraFallthrough _nguiInputState;
        protected bool _inputFlg;
        /// <summary>
        /// Seconds left before IsInput is cleared. Setting IsInput to true starts it at 10, and
        /// Update counts it down.
        /// </summary>
        protected float _inputDisableTime;
        private UITool _uiTool;
        private bool _composeSceneMove = false;
        protected GameObject _currentDlg;
        public float _minusVelocity = 1000f;

        private static GameObject _instance = null;
        /// <summary>
        /// Cached by Singleton and cleared in OnDisable, so the next access searches the scene
        /// again.
        /// </summary>
        private static AttractUserInput _sigletonInstance = null;
        protected UICamera _uiFrontCamera;    //フロントカメラ
        protected GameObject _dlgPanel;    //ダイアログを挿入するパネル
        private MenuCommon.ScreenFade _fadeOut;
        private bool _continue = false;
        /// <summary>
        /// Screen position of the previous touch sample. OnCustomInput moves it forward on every
        /// Moved frame, so MoveDir is the step for one frame rather than the whole drag.
        /// </summary>
        private Vector2 _beganPosition;
        private Vector2 _scrollValue;
        protected float _minLoadingTime;
        /// <summary>
        /// Set by MinLoadingLock. While it is set, WaitMinLoadingTime keeps waiting whatever the
        /// timer says; LoadWithTips clears it when it restarts the timer.
        /// </summary>
        private bool _manualMinLoadingLock = false;
        private bool _beganSeOff = false;
        /// <summary>
        /// -1 means no compose-scene index is set; ClearComposeSceneMove restores this value.
        /// </summary>
        private int _nComposeSceneInitialize = -1;
        // Cleared by the compose scene when it starts; nothing here reads it.
        public bool useUnreadyChangeBundle;
        // Set while a screen fades out to leave (the unit directory), so a second back press is ignored.
        public bool _isHidePanel;

        public bool IsInitialize {
            get { return _initialize; }
        }
        public Camera InGameCamera { get { return _UI_camera; } }
        public bool SeOff { get { return _beganSeOff; } set { _beganSeOff = value; } }
        public bool BgmFadeFlg { get; private set; }
        /// <summary>
        /// Setting true starts a 10-second timeout; setting false leaves the timer as it is. For
        /// example, after IsInput = true, about 10 s of frames later Update clamps the timer to 0
        /// and sets IsInput back to false.
        /// </summary>
        public bool IsInput {
            get { return _inputFlg; }
            set {
                _inputFlg = value;
                if(value == true) _inputDisableTime = 10f;
            }
        }
        public float InputDisableTime { get { return _inputDisableTime; } set { _inputDisableTime = value; } }
        public UITool GetUITool() {
            return _uiTool;
        }
        public void SetCurrentDlg(GameObject dialog) {
            _currentDlg = dialog;
        }
        public bool IsCurrentDlgActive {
            get {
                // False when no dialog was set, when the dialog was destroyed (Unity's object bool
                // check) or when it is inactive.
                if(_currentDlg && _currentDlg.activeSelf) return true;
                else return false;
            }
        }

        //================================================

        public static AttractUserInput Singleton {
            // Looks the object up by name only while nothing is cached. A null result, because no
            // object named "AttractUserInput" exists or it lacks the component, is not cached, so
            // the next access tries again.
            get {
                if(_sigletonInstance == null) {
                    GameObject attractUserInputObject = GameObject.Find("AttractUserInput");
                    if(attractUserInputObject != null) {
                        _sigletonInstance = attractUserInputObject.GetComponent<AttractUserInput>();
                    }
                }
                return _sigletonInstance;
            }
        }
        public bool LongPress {
            get { return _continue; }
            set { _continue = value; }
        }

        //AttractUserInputはstartより前に初期化をやっておきたいのでawake使ってます
        void Awake() {
            //TBApiを作成しておく
            BrivoVioInstance.CreateInstance();
            _initialize = false;
            SeOff = false;
            _destroyed = false;
            _uiTool = new UITool();    //UIToolは初期の初期に作成しておく必要あり
            // The unused-asset sweep runs only on the first Awake; the flag is then cleared so
            // later instances skip it.
            if(OutGameUIInfo.first_flg) {
                Resources.UnloadUnusedAssets();
                OutGameUIInfo.first_flg = false;
            }
            _fadeOut = new MenuCommon.ScreenFade();
            // The object survives scene loads, so its UITool and loaded data stay in memory until
            // MoveSceneRelease, the unload methods or DisposeAttract free them.
            DontDestroyOnLoad(this.gameObject);
            _continue = false;
        }
        void OnDisable() {
            // After this, _fadeOut is null, so CreateFadeOut does nothing and DeleteFadeOut falls
            // back to searching the scene for the fade object.
            _uiTool.Release();
            _uiTool = null;
            _fadeOut = null;
            _sigletonInstance = null;
        }


        //内容=>既に生成されてればそれを、されてなければ生成して返す。
        public GameObject CreateInstance() {
            // Returns the cached object if there is one. Otherwise it reuses a scene object named
            // "AttractUserInput", or else instantiates the prefab from Resources at the origin.
            if(_instance == null) {
                GameObject attractUserInputObject = GameObject.Find("AttractUserInput");
                if(attractUserInputObject == null) {
                    _instance = Instantiate(Resources.Load("Prefabs/AttractUserInput"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                } else {
                    _instance = attractUserInputObject;
                }
            }
            return _instance;
        }

        // Use this for initialization
        void Start() {
        }

        //初期化
        public void Initialize() {
            // Clearing these makes Update search for the camera and input-state component again,
            // as needed after a new scene. The front UICamera and dialog panel are not cleared;
            // they are reassigned when the camera is found again.
            _initialize = false;
            _UI_camera = null;
            _nguiInputState = null;
        }

        /// <summary>
        /// 画面遷移時の開放処理.
        /// </summary>
        public void MoveSceneRelease() {
            _uiTool.BundleAllRelease();
        }


        //破棄
        public void DisposeAttract() {
            // Set before the unload and Destroy so that Update stops handling taps while the
            // object is being torn down.
            _destroyed = true;
            _uiTool.AllUIDataUnload();
            Resources.UnloadUnusedAssets();
            Destroy(this.gameObject);
        }

        //キャラクターデータを開放
        public void AllCharacterDataUnload() {
            _uiTool.AllCharacterDataUnload();
        }

        //UIデータを開放
        public void AllUIDataUnload() {
            _uiTool.AllUIDataUnload();
        }

        // Update is called once per frame
        void Update() {

            //無入力時間
            if(InputDisableTime > 0)
            {
                // The timer is clamped to 0 on the frame it crosses below zero, so IsInput is
                // cleared exactly once per timeout.
                InputDisableTime -= Time.deltaTime;
                if(InputDisableTime < 0)
                {
                    InputDisableTime = 0;
                    IsInput = false;
                }
            }

            // ローディング最低待機時間の更新
            if (MinLoadingTime > 0)
            {
                // Example: LoadWithTips sets 1.5; at 60 fps this reaches zero after about 90
                // frames and is clamped to 0, which releases WaitMinLoadingTime.
                MinLoadingTime -= Time.deltaTime;
                if (MinLoadingTime <= 0)
                {
                    MinLoadingTime = 0;
                }
            }


            // Initialisation is polled every frame until the camera, the input-state object and
            // BrivoVio are all ready; tap effects and custom input stay off until then.
            if (!_initialize) {
                // Each flag is set only when its reference was already found on an earlier frame.
                // A frame that finds the camera leaves flag1 false, so initialization completes a
                // frame later at the earliest.
                bool flag1 = false;
                bool flag2 = false;
                bool flag3 = false;

                //入力用カメラを取得する
                if(_UI_camera != null && _uiFrontCamera != null && _dlgPanel != null) {
                    flag1 = true;
                } else if(_UI_camera == null && GameObject.Find("2DUI/FrontCamera")) {
                    GameObject uiObj = GameObject.Find("2DUI/FrontCamera");
                    _UI_camera = uiObj.GetComponent<Camera>();
                    _uiFrontCamera = uiObj.GetComponent<UICamera>();
                    _dlgPanel = GameObject.Find("dlgPanel");
                } else if(_UI_camera != null && _dlgPanel == null) {
                    _dlgPanel = GameObject.Find("dlgPanel");
                }
                //入力状態監視用オブジェクトを取得する
                if(_nguiInputState != null) {
                    flag2 = true;
                } else if(_nguiInputState == null && GameObject.Find("2DUI")) {
                    _nguiInputState = GameObject.Find("2DUI").GetComponent<UICameraFallthrough>();
                }
                //TBAPiが初期化済みかチェックする
                if(BrivoVioInstance.Instance.IsInitialize()) {
                    flag3 = true;
                }
                //初期化完了
                if(flag1 && flag2 && flag3) {
                    _initialize = true;
                    // Reset so the first drag is not measured from a stale position left by an
                    // earlier scene.
                    _beganPosition = Vector2.zero;
                }
            } else if(!_destroyed && _UI_camera != null) {    //初期化完了
                Vector2 beganPos;    //タッチ開始位置
                beganPos = new Vector2();
                // A tap effect is spawned only on the frame a touch starts, and only when a dialog
                // panel exists to parent it to.
                if(TBinput.GetBeganPosition(0, ref beganPos) && _dlgPanel != null) {
                    Vector3 tapEffectPos = ScreenPostoWorldPos(beganPos);
                    string tapEffectName = "Touch_Efe01";
                    string tapPrefabName = "2D/Prefabs/";
                    Object ieft = Resources.Load(tapPrefabName + tapEffectName, typeof(GameObject));
                    GameObject prefab = Instantiate(ieft) as GameObject;
                    string fxname = prefab.name;
                    // Instantiate appends "(Clone)" to the name; it is stripped so the effect
                    // keeps its prefab name.
                    prefab.name = fxname.Replace("(Clone)", string.Empty);

                    //ParticalのレイヤはダイアログやUIと同じ物を使わないとおかしな挙動になる
                    UIPanel uiLayor = _dlgPanel.GetComponent<UIPanel>();
                    if(uiLayor != null) {
                        // Only the root and its direct children are moved to the panel's layer;
                        // deeper descendants keep their own layer.
                        prefab.layer = uiLayor.gameObject.layer;
                        for(int i = 0; i < prefab.transform.childCount; i++) {
                            Transform childTransform = prefab.transform.GetChild(i);
                            childTransform.gameObject.layer = uiLayor.gameObject.layer;
                        }
                    }

                    //ダイアログ表面に表示されるようにする為、ダイアログにつける
                    prefab.transform.parent = _dlgPanel.transform;
                    // Assigning transform.parent keeps the world transform, so the local scale is
                    // reset to one under the panel.
                    prefab.transform.localScale = Vector3.one;
                    // World position comes from the touch's screen position through the UI camera,
                    // with depth 0.
                    prefab.transform.position = tapEffectPos;
                    //これを入れないとエフェクトが一回しか動かなくなる
                    TouchEffectManage.CreateComponent(prefab, 1.6f);
                }
                //カスタムコントロールインプット
                OnCustomInput();
            }

            // UITool updates every frame, including before initialization completes.
            _uiTool.OnUpdate();
        }

        //更新(最後)
        void LateUpdate() {
            // LateUpdate runs after every Update. That lets a press handler such as CancelInputSE
            // set SeOff earlier in the frame and replace the default sound for that tap.
            if(_initialize && BrivoVioInstance.Instance.IsInitialize() && _nguiInputState != null) {
                // The default tap sound plays only on touch start, when the input-state object
                // reports no collider under the touch and SeOff is not set.
                if(TBinput.GetTouchPhase(0) == TBinput.TouchPhase.Began && !_nguiInputState.IsCollider && !SeOff) {
                    TBaudio.PlayCue(1u, "SE_MENU_003", 1f);
                }
                // Cleared every frame, so SeOff silences only the current tap.
                SeOff = false;
                _nguiInputState.ResetInput();
            }
        }

        //================================================

        //\brief カスタムコントロールインプット
        private bool spflg = false;
        private float _continueTime;

        public Vector2 MoveDir { get { return _scrollValue; } }
        public bool SpFlg { get { return spflg; } }
        public float ContinueTime { get { return _continueTime; } }
        // Set while a screen change loads (matching stages set it on a state change, clear it once loaded).
        public bool isAlofLoad;
        // True while a finger is on the screen, from the frame it touches until it is lifted.
        public bool IsTouching {
            get {
                TBinput.TouchPhase phase = TBinput.GetTouchPhase(0);
                return phase == TBinput.TouchPhase.Began || phase == TBinput.TouchPhase.Moved || phase == TBinput.TouchPhase.Stationary;
            }
        }

        public void OnCustomInput() {
            // Cleared before the early returns so it never carries over from an earlier frame.
            spflg = false;

            if(!_initialize) return;
            if(_UI_camera == null) return;

            Vector2 newPos = Vector2.zero;
            TBinput.TouchPhase touchState = TBinput.GetTouchPhase(0);

            //IDごとのタッチステート取得
            if(touchState == TBinput.TouchPhase.Began) {
                _continueTime = 0;
                //タッチ開始
                if(TBinput.GetBeganPosition(0, ref newPos)) {
                    _beganPosition = newPos;
                    _scrollValue = Vector2.zero;
                }
            } else if(touchState == TBinput.TouchPhase.Moved) {
                _continueTime = 0;
                //タッチ中
                if(TBinput.GetMovePosition(0, ref newPos)) {
                    // The step is measured in world units between this frame's position and the
                    // previous one. For example, positions mapping to (0,0) and then (0.02,-0.01)
                    // give MoveDir (0.02,-0.01) and SpFlg true; a step of length 0.0005 gives zero
                    // and false.
                    Vector3 move = _UI_camera.ScreenToWorldPoint(newPos) - _UI_camera.ScreenToWorldPoint(_beganPosition);
                    if(move.magnitude > 0.001f) {
                        _scrollValue = new Vector2(move.x, move.y);
                        spflg = true;
                    }
                    else {
                        _scrollValue = Vector2.zero;
                    }
                    // Advancing the anchor makes the next frame measure only its own step.
                    _beganPosition = newPos;
                }
            } else if(touchState == TBinput.TouchPhase.Ended) {
                // Stationary and other phases match no branch, so MoveDir keeps its last value
                // while the finger rests. Ended zeroes it.
                if(TBinput.GetEndPosition(0, ref newPos)) {
                    _continueTime = 0;
                    spflg = false;
                    _scrollValue = Vector2.zero;
                    _beganPosition = newPos;
                }
            }
        }

        //================================================<<UITOOL>>================================================
        //CreateObjectFromTable			//指定したindex番号の座標を返す

        public Vector3 OffsetValueFromTable(int index) {
			return _uiTool.OffsetValueFromTable(index);
        }
        //CreateObjectFromTable			//指定したindex番号のBuffをレンダラに入れたオブジェクトを呼び出す
        public GameObject CreateObjectFromTable(int dbPanelWin) {
			return _uiTool.CreateObjectFromTable(dbPanelWin);
        }
        //CreateObjectFromTable			//指定したindex番号のBuffをレンダラに入れたオブジェクトを呼び出す
        public GameObject CreateObjectFromTableNoParent(int dbPanelWin) {
			return _uiTool.CreateObjectFromTableNoParent(dbPanelWin);
        }
        //CreateObjectFromTable			//指定したindex番号のBuffをレンダラに入れたオブジェクトを呼び出す
        public GameObject CreateObjectFromTable(int dbPanelWin,Vector3 createPos) {
			return _uiTool.CreateObjectFromTable(dbPanelWin,createPos);
		}
		//CreateObjectFromTable			//指定したindex番号のBuffをレンダラに入れたオブジェクトを呼び出す
		public GameObject CreateMostFrontPanel(int dbPanelWin,Vector3 createPos) {
			return _uiTool.CreateMostFrontPanel(dbPanelWin,createPos);
		}
		//最前面用
		public GameObject SearchInGameUIInstatiate(GameObject obj,int _id,bool ForceInstance=false) {
			// Finds under obj the template named in UIParam for _id, clones it and activates the
			// clone. It returns null when no template is found.
			GameObject p_object = SearchObject(obj,UIParam.get_ObjectName(_id));
			GameObject obj1=null;
		    if (p_object != null) {
				obj1 = Instantiate(p_object) as GameObject;
				obj1.name = obj1.name.Replace("(Clone)", string.Empty);
				if(!obj1.activeSelf){
					obj1.SetActive(true);
				}
				// Unless ForceInstance is set, the clone is moved under the parent named in the
				// table. Its local scale and position are saved first because reparenting through
				// transform.parent keeps the world transform.
				if(!ForceInstance){
					Vector3 scale 		 = obj1.transform.localScale;		//本体のスケールを保存
					Vector3 position 	 = obj1.transform.localPosition;	//本体のポジションを保存
					GameObject parent_obj = GameObject.Find(UIParam.get_parentName(_id));		//親オブジェクトを探してくる
					obj1.transform.parent = parent_obj.transform;							//親子のつながりを作る
					obj1.transform.localScale    = scale;								//元々のスケールを適用
					obj1.transform.localPosition = position;								//元々のポジションを適用
				}
				// A sound id of 0 or less plays nothing. A delay of 0 plays at once, a positive
				// delay hands playback to a UISoundClass on the clone, and a negative delay plays
				// nothing.
				int p_Sound = UIParam.get_playSound(_id);
				if(p_Sound>0){
					float p_LaterSeconds = UIParam.get_LaterSeconds(_id);
					if(p_LaterSeconds==0){
						TBaudio.Play(p_Sound);
					}else if(p_LaterSeconds>0){
						obj1.AddComponent<UISoundClass>();
						obj1.GetComponent<UISoundClass>().Initialize(p_Sound,p_LaterSeconds);
					}
				}
		    }
		    return obj1;
		}

//World=>Camera
		public Vector3 WorldtoViwPortPos(Vector3 pos) {
			Vector3 viewportPos = _UI_camera.WorldToViewportPoint(pos);
			// Depth is dropped so callers get a flat 2D point.
			viewportPos.z = 0;
			return viewportPos;
		}
//World=>Screen
		public Vector3 WorldtoScreenPos(Vector3 pos) {
			Vector3 viewportPos = _UI_camera.WorldToScreenPoint(pos);
			viewportPos.z = 0;
			return viewportPos;
		}
//Screen=>World
		public Vector3 ScreenPostoWorldPos(Vector3 pos) {
			// The z of pos is the distance from the camera; a touch position passed as a Vector2
			// converts with z 0.
			return _UI_camera.ScreenToWorldPoint(pos);
		}
		public bool IsEditorDebug() {
			return _uiTool.IsEditorDebug();
		}
		//EditorCreateTableObject			//指定したindex番号のBuffを作る→Editorのみ
		public GameObject EditorCreateTableObject(int dbPanelWin) {
			return _uiTool.EditorCreateTableObject(dbPanelWin);
		}
		//EditorCreateTableObject			//指定したindex番号のBuffを作る→Editorのみ
		public GameObject EditorRawGameObject(int dbPanelWin) {
			return _uiTool.EditorRawGameObject(dbPanelWin);
		}
		//テクスチャをリストに追加
		public void AddTextureList(int dbPanelWin, Texture2D tex) {
			_uiTool.AddTextureList(dbPanelWin,tex);
		}
		//リストからテクスチャを取得
		public void GetTextureList(int dbPanelWin,out Texture2D tex) {
			_uiTool.GetTextureList(dbPanelWin,out tex);
		}
//Atlasを呼び出した後のセッティング
		public void SetAtlasMaterial(int index, int push_index) {
			_uiTool.SetAtlasMaterial(index, push_index);
		}
//アトラスを取得する
		public UIAtlas GetAtlas(int index) {
			// Outside editor debug the atlas comes from the UI asset bundle; in editor debug it
			// comes from the raw editor object for the same index.
			if (!IsEditorDebug()) {
				GameObject atlas = _uiTool.GetUIBundle().GetAtlasBundle(index);
				return atlas.GetComponent<UIAtlas>();
			} else {
				GameObject atlas = EditorRawGameObject(index);
				return atlas.GetComponent<UIAtlas>();
			}
		}
//ヘッダー内のUI情報の取得
		public void InitHeaderInfo() {
			// Refreshes every header field from UserInfo, but does nothing when the status window
			// is not in the scene.
			GameObject header = GameObject.Find("2DUI/FrontPanel/MainStatus_Win");

			//ヘッダーが無ければ何もしない
			if (header == null) {
				return;
			}

			int nRank = UserInfo.Instance.GetRank();
			//プレイヤー名前
			SetPlayerName(UserInfo.Instance.GetUserName());
            //ランク
            SetRank(nRank);
			//EXPゲージ
			int rankUp = UserParam.get_exMax(nRank + 1);
			SetEXP(UserInfo.Instance.GetEx(), rankUp);
			//ゴールド
			SetMoney(UserInfo.Instance.GetMoney());
			//超回復薬
			SetElixir(UserInfo.Instance.GetElixir());
			//GEM
			SetDiamond(UserInfo.Instance.GetDiamond());
			//APゲージ
			SetAP(UserInfo.Instance.GetAp(), UserParam.get_apMax(nRank));
		}
		public int[] NumberNumData(int num) {
			return _uiTool.NumberNumData(num);
		}
		//プレイヤー名
		public void SetPlayerName(string str) {
			GameObject font_playerName = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Font_PlayerName");
			// Unlike the other setters, this one does not check that the label was found.
			font_playerName.GetComponent<UILabel>().text = str;
		}
		//ランク
		public void SetRank(int value) {
			GameObject font_playerName = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Label_Rank_Num");
			if (font_playerName) {
				UILabel font_playerLabel = font_playerName.GetComponent<UILabel>();
				// Assigned only when the label has no font, so a font already set is kept.
				if(font_playerLabel != null && font_playerLabel.trueTypeFont == null){
					font_playerLabel.trueTypeFont = RetRodinFont();
				}
				UIToolCommon.SetLabelText (font_playerName.transform, value.ToString ());
			}
		}
		//EXPゲージ
		public void SetEXP(int nNowValue, int nMaxValue) {
			float nValue;
			if (nMaxValue > 0) {
				 // Fill fraction: for example, 30 of 120 gives 0.25. A maximum of 0 or less gives
				 // 0 instead of dividing.
				 nValue = ((float)nNowValue)/((float)nMaxValue);
			}else {
				nValue = 0;
			}
			GameObject font_expGauge;
			font_expGauge = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Gauge_Ex");
			font_expGauge.GetComponent<UISprite>().fillAmount = nValue ;
		}
		//ゴールド
		public void SetMoney(int money) {
            GameObject font_playerLabel = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Label_Money_Num");
			if(font_playerLabel) {
				UILabel font_playerLabel2 = font_playerLabel.GetComponent<UILabel>();
				if(font_playerLabel2 != null && font_playerLabel2.trueTypeFont == null){
					font_playerLabel2.trueTypeFont = RetRodinFont();
				}
				UIToolCommon.SetLabelText (font_playerLabel.transform, money.ToString ());
			}
		}
		//超回復薬
		public void SetElixir(int value) {
            GameObject font_playerName = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Label_Elixir_Num");
			if (font_playerName){
				UILabel font_playerLabel = font_playerName.GetComponent<UILabel>();
				if(font_playerLabel != null && font_playerLabel.trueTypeFont == null){
					font_playerLabel.trueTypeFont = RetRodinFont();
				}
				UIToolCommon.SetLabelText (font_playerName.transform, value.ToString ());
			}
		}
		//GEM
		public void SetDiamond(int money) {
            GameObject font_playerLabel = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Label_Dia_Num");
			if (font_playerLabel){
				UILabel font_playerLabel2 = font_playerLabel.GetComponent<UILabel>();
				if(font_playerLabel2 != null && font_playerLabel2.trueTypeFont == null){
					font_playerLabel2.trueTypeFont = RetRodinFont();
				}
				UIToolCommon.SetLabelText (font_playerLabel.transform, money.ToString ());
			}
		}
		//APゲージ
		public void SetAP(int spData,int spMaxData) {
			GameObject apNum = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Label_AP_Num");
			// The text shows current over maximum, for example "12/50".
			string sp = spData.ToString() + "/" + spMaxData.ToString();
			if (apNum) {
				UILabel apNumLabel = apNum.GetComponent<UILabel>();
				if(apNumLabel != null && apNumLabel.trueTypeFont == null){
					apNumLabel.trueTypeFont = _uiTool.RetRodinFont ();
				}
				UIToolCommon.SetLabelText (apNum.transform, sp);
			}
			float nValue;
			if (spMaxData > 0) {
				nValue = ((float)spData)/((float)spMaxData);
			}else {
				nValue = 0;
			}
			GameObject fontGauge;
			fontGauge = GameObject.Find("2DUI/FrontPanel/MainStatus_Win/Gauge_Ap");
			if (fontGauge) {
				 UISprite fill = fontGauge.GetComponent<UISprite>();
				if(fill) {
					fill.fillAmount = nValue ;
				}
			}
		}
		//ヘッダーの文字
		public void SetHeaderText(string str) {
			GameObject header = GameObject.Find("2DUI/FrontPanel/Main_Header/Label_HeaderTitle_001");
			// A missing header or label is ignored silently.
			if(header != null) {
				UILabel label = header.GetComponent<UILabel>();
				if(label != null) {
					label.text = str;
				}
			}
		}
		//ヘッダーの文字
		public string GetHeaderText() {
			GameObject header = GameObject.Find("2DUI/FrontPanel/Main_Header/Label_HeaderTitle_001");
			if(header != null) {
				UILabel label = header.GetComponent<UILabel>();
				if(label != null) {
					return label.text;
				}
			}
			// Returns an empty string when the header title label is not in the scene.
			return string.Empty;
		}

		/// <summary>
		/// 必要最低限のローディング時間を取得したいので.
		/// </summary>
		public float MinLoadingTime
		{
			get { return _minLoadingTime; }
			set { _minLoadingTime = value; }
		}
		public void MinLoadingLock() { _manualMinLoadingLock = true; }
		public void MinLoadingUnlock() { _manualMinLoadingLock = false; }
		public void Load() {
			UIToolCommon.CreateLoading();
		}
		public void LoadWithTips() {
			// The timer restarts only when it has run out or a lock is pending. For example, a
			// call at t=0 sets 1.5 s; a second call at t=1.0 with no lock keeps the remaining 0.5
			// s. The pending lock is consumed here, so a lock set before this call only forces the
			// restart.
			if(_manualMinLoadingLock || MinLoadingTime == 0) {
				_manualMinLoadingLock = false;
				MinLoadingTime = MIN_LOADING_TIME;
			}
			UIToolCommon.CreateLoadingWithTipsDialog();
		}
        public void StopLoading() {
			UIToolCommon.StopLoading();
		}
		public IEnumerator WaitStopLoading() {
			// The wait must run inside a coroutine; StartCoroutine runs it on this object, which
			// survives scene loads.
			yield return StartCoroutine(WaitMinLoadingTime());
			UIToolCommon.StopLoading();
		}
		//ローディングの最低待機時間を制御する
		IEnumerator WaitMinLoadingTime() {
			// Waits one frame at a time; Update counts MinLoadingTime down, and only
			// MinLoadingUnlock releases the lock.
			while(_manualMinLoadingLock || MinLoadingTime > 0) {
				yield return null;
			}
		}
		//UI内のボタンの起動状態を切り替える
		public void ButtonInputActiveChange(bool flg) {
			//UIの全てのButtonを取得する
			GameObject gmObj = GameObject.Find("2DUI");
			// Covers every UIImageButton and UIButton found under "2DUI".
			List<UIImageButton> _imageButtonList = UIToolCommon.FindObjectsOfComponent2D<UIImageButton>(gmObj.transform);
			for(int i = 0; i < _imageButtonList.Count; i++) {
				_imageButtonList[i].isEnabled = flg;
			}
			List<UIButton> _buttonList = UIToolCommon.FindObjectsOfComponent2D<UIButton>(gmObj.transform);
			for(int i = 0; i < _buttonList.Count; i++) {
				_buttonList[i].isEnabled = flg;
			}
		}
		//UI内のボタンの起動状態を切り替える
		public void ButtonInputActiveChange(GameObject panel, bool flg, bool activeStateIgnore) {
			// activeStateIgnore is passed through to the component search under the given panel.
			List<UIImageButton> _imageButtonList = UIToolCommon.FindObjectsOfComponent2D<UIImageButton>(panel.transform, activeStateIgnore);
			for(int i = 0; i < _imageButtonList.Count; i++) {
				_imageButtonList[i].isEnabled = flg;
			}
			List<UIButton> _buttonList = UIToolCommon.FindObjectsOfComponent2D<UIButton>(panel.transform, activeStateIgnore);
			for(int i = 0; i < _buttonList.Count; i++) {
				_buttonList[i].isEnabled = flg;
			}
		}

		//リストの中のデータから状態を取得する
		int MissionListState (List<REM_STRUCT_mission_data> questList, int index) {
			int nowmission = index;
			// Returns the state of the first entry whose mission_id equals index.
			return  questList.Find(exdata => exdata.mission_id == nowmission).state;
		}

		public GameObject CreateSprite(int spriteIndex, string path2D, string spriteName) {
			return _uiTool.CreateSprite(spriteIndex, path2D, spriteName);
		}
		public bool IsLoaded(int SpriteIndex) {
			return _uiTool.IsLoaded(SpriteIndex);
		}
		public UIGameBundle.AssetBundleUIwrapper GetUIBundle() {
			return _uiTool.GetUIBundle();
		}
		public Color UnitTypeColor(int TypeNum) {
			return _uiTool.UnitTypeColor(TypeNum);
		}
		public GameObject SearchObject(GameObject _parentObj, string _searchName) {
			return _uiTool.SearchObject(_parentObj,_searchName);
		}
		//ロディンフォントをセットする
		public void SettingRodinFont(GameObject obj) {
			_uiTool.SettingRodinFont(obj);
		}
		//フォントセッティング
		public Font RetRodinFont() {
			return _uiTool.RetRodinFont();
		}

		//SetButtonObjectを初期値をいれて呼び出す
		public void SetButtonObjectValue(GameObject obj,bool sequence) {
			_uiTool.SetButtonObjectValue(obj,sequence);
		}
		//文中にあるの➡に置換を入れて取得
		public string ExchangeMessageString(string message,int[] nums) {
			return _uiTool.ExchangeMessageString(message,nums);
		}
		//文中にあるの➡に置換を入れて取得
		public string ExchangeMessageString(string message,string[] strs) {
			return _uiTool.ExchangeMessageString(message,strs);
		}
		//文中にあるの➡に置換を入れて取得
		public string ExchangeMessageMulti(string message,int[] nums,string[] strs) {
			// Numbers are substituted first, and that result then receives the strings.
			string nstr = _uiTool.ExchangeMessageString(message,nums);
			string allstr = _uiTool.ExchangeMessageString(nstr,strs);
			return allstr;
		}
		public void InOUtTween(GameObject obj, EventDelegate ondelegate, bool forwardplay = true) {
			// Only tweens on obj itself are played, not on its children.
			TweenAlpha alpha = obj.GetComponent<TweenAlpha>();
			if (alpha != null) {
				// Earlier callbacks are cleared so they do not fire again. The delegate is
				// attached only to TweenAlpha, so without one it never runs.
				alpha.onFinished.Clear();
				if(ondelegate != null) { 
					alpha.onFinished.Add(ondelegate);
				}
				alpha.Play(forwardplay);
			}
			TweenScale scale = obj.GetComponent<TweenScale>();
			if (scale != null) {
				scale.Play(forwardplay);
			}
			TweenPosition position = obj.GetComponent<TweenPosition>();
			if (position != null) {
				position.Play(forwardplay);
			}
		}
		public float PlayTweenGroup (GameObject obj, int group, bool forwardplay = true) {
			// Plays every tween in the group on obj and its children and returns the longest
			// duration. For example, alpha 0.3 and scale 0.5 give 0.5; 0 means nothing in the
			// group was found.
			float MaxDuration = 0;
			var alphas = obj.GetComponentsInChildren<TweenAlpha>();
			if (alphas.Length > 0) {
				for (int i = 0; i < alphas.Length; ++i) {
					if(alphas[i].tweenGroup == group){
						alphas[i].Play(forwardplay);
						if (alphas[i].duration > MaxDuration)
						{
							MaxDuration = alphas[i].duration;
						}
					}
				}
			}
			var scales = obj.GetComponentsInChildren<TweenScale>();
			if (scales.Length > 0) {
				for (int i = 0; i < scales.Length; ++i) {
					if(scales[i].tweenGroup == group){
						scales[i].Play(forwardplay);
						if (scales[i].duration > MaxDuration)
						{
							MaxDuration = scales[i].duration;
						}
					}
				}
			}

			var positions = obj.GetComponentsInChildren<TweenPosition>();
			if (positions.Length > 0) {
				for (int i = 0; i < positions.Length; ++i) {
					if(positions[i].tweenGroup == group){
						positions[i].Play(forwardplay);
						if (positions[i].duration > MaxDuration)
						{
							MaxDuration = positions[i].duration;
						}
					}
				}
			}
			return MaxDuration;
		}
		public void SetComposeSceneMove() {
			_composeSceneMove = true;
		}
		public bool IsCheckComposeSceneMove() {
			return _composeSceneMove;
		}
		public void ComposeSceneInitialize(int idx) {
			_nComposeSceneInitialize = idx;
		}
		public int GetComposeSceneInitialize() {
			return _nComposeSceneInitialize;
		}
		public void ClearComposeSceneMove() {
			_composeSceneMove = false;
			// Restores both the move flag and the -1 "no index" value together.
			_nComposeSceneInitialize = -1;
		}

		//最後に遊んだ日のテキストを返す
		public string LastDateText(int unixTime) {
			// The elapsed time since unixTime is measured against the server-offset clock.
			System.DateTime serverTime = Common.UnixTime.NowServerOffetDateTime();
			System.DateTime lastLogin = Common.UnixTime.FromUnixTime(unixTime); //ユーザー情報ログイン時間
			//差分を求める
			System.TimeSpan DiffTime = serverTime.Subtract(lastLogin);
			//何日か？
			if(DiffTime.TotalDays >= 1) {
				return ((int)DiffTime.TotalDays).ToString() + UIMessageTable.get_message(375);
			}
			//何時間前か？
			if(DiffTime.TotalHours >= 1) {
				return ((int)DiffTime.TotalHours).ToString() + UIMessageTable.get_message(376);
			}
			//何分前か？
			if(DiffTime.TotalMinutes >= 1) {
				return ((int)DiffTime.TotalMinutes).ToString() + UIMessageTable.get_message(377);
			}

			int wk_sec;
			//秒に直す
			if(DiffTime.TotalSeconds < 0) {
				wk_sec = 0;
			} else {
				wk_sec = (int)DiffTime.TotalSeconds;
			}
			//何秒前か?
			return wk_sec.ToString() + UIMessageTable.get_message(378);
		}

		public void CreateFadeOut(string layerName, int nSortingOrder, float fTime, string objectName = "FADE_SCREEN") {
			// Does nothing once OnDisable has cleared the fade helper.
			if(_fadeOut != null) {
				_fadeOut.CreateScreenFade(layerName, nSortingOrder, fTime, objectName);
			}
		}
		public void DeleteFadeOut(string objecName = "FADE_SCREEN") {
			if(_fadeOut != null) {
				_fadeOut.DeleteScreenFade(objecName);
			} else {
				//イン、アウトの更新コンポーネント
				GameObject _residentObject = GameObject.Find("UIResident");
				GameObject _inOutFadeObj = GameObject.Find(objecName);	//FADE_SCREEN
				// The fallback acts only when both the resident object and the fade object exist.
				if(_residentObject && _inOutFadeObj) {
					_inOutFadeObj.SetActive(false);
					//親子繋ぎ直す
					_inOutFadeObj.transform.parent = _residentObject.transform;
				}
			}
		}
	}
}
