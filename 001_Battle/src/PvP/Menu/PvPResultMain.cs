/*
 * Runs the PvP battle result screen. Start waits for BrivoVioInstance, the AttractUserInput
 * singleton and NetworkManager, loads bundles in LoadResource, then builds the screen in
 * Initialize behind a fade, removes the fade and starts the frame-in. After frame-in,
 * FinishedFrameIn runs the tutorial check, and a chain of coroutines follows: StartShowText plays
 * the win or lose text, StartCountUpTrophyCount counts both trophy numbers up from zero, and
 * ConfrimUserInput waits for a tap and frames out to the event info view. One shared
 * _tweenController is cleared and re-registered at each stage. _isWinner decides colors, tweens
 * and sounds throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using AttractInput;
using brivovio;
using PvP.Menu.BattleLoadItem;

namespace PvP.Menu
{
    class PvPResultMain : MenuBase
    {
        /// <summary>
        /// Count-up duration.
        /// </summary>
        private const float CountUpTime = 0.5f;

        /// <summary>
        /// SetupSpriteColor applies these to the trophy number sprites. When the player won, the
        /// player's number uses AttackerColor and the opponent's uses DefenderColor. When the
        /// player lost, the two are swapped, so the two numbers always differ in color.
        /// </summary>
        readonly static Color AttackerColor = new Color32((byte)0xfa, (byte)0x78, (byte)0x14, (byte)0xff);
        readonly static Color DefenderColor = new Color32((byte)0x00, (byte)0xc8, (byte)0xff, (byte)0xff);

        /// <summary>
        /// Table of ui resource ids.
        /// </summary>
        private List<int> _uiLabels = new List<int>()
        {
            341,
            342,
            343,
            299,
            300,
            301,
            289,
            363,
            364,
            365,
            166,
        };

        /// <summary>
        /// Set from DataManager.IsWin in Initialize. Every later stage reads it: number colors,
        /// which character tween plays, text tween group 3 or 4, and whether the WIN_LEAGUE cue
        /// plays.
        /// </summary>
        private bool _isWinner = true;

        /// <summary>
        /// Initialize replaces this with the player's BaseTrophy. StartCountUpTrophyCount counts
        /// the left number from 0 up to this value.
        /// </summary>
        private int _currentUtPoint = 200;
        private int _attackerUtPointDif = 0;
        /// <summary>
        /// Initialize replaces this with the opponent's BaseTrophy, which is the target of the
        /// right-hand count-up.
        /// </summary>
        private int _defenderUtPoint = -200;
        private int _defenderUtPointDif = 0;

        /// <summary>
        /// Root object created from table id 289. Initialize does its child lookups here, and every
        /// tween group except 11 is registered on it.
        /// </summary>
        private GameObject _objBase;
        private GameObject _attackerLeageTrophyNumber;
        private GameObject _defenderUtPointNumber;
        private PlayerInfoView _attakerView;
        private PlayerInfoView _defenderView;

        /// <summary>
        /// The "Font_TouchScreen" child of _objBase. It is only activated by ConfrimUserInput, when
        /// the screen starts waiting for a tap.
        /// </summary>
        private GameObject _tutorialObj;

        /// <summary>
        /// Passed to SetupFixedMessageArray with _objBase in Initialize. It pairs one label name
        /// with one message id.
        /// </summary>
        private static readonly FixedMessageData[] _fmdArray =
        {
            new FixedMessageData("Label_Alice", 490),
        };
        
        /// <summary>
        /// Fills DataManager from three saved JSON responses in persistentDataPath: init, then
        /// get_match, then end. Each file is parsed into its response type and wrapped in a
        /// ResultData. The results are then pushed into DataManager: event, player and league data
        /// first, then opponent data, then the battle result. These are exactly the values
        /// LoadResource and Initialize read.
        /// </summary>
        void LoadDebugRequestInfo()
        {
            DataManager dataMnager = DataManager.GetObject();

            // One buffer is passed by ref to all three FileLoadText calls. Each load refills it
            // before the matching Init parses it.
            string _jsonText = string.Empty;

            REM_RENLANO_main_pvp_init mp = new REM_RENLANO_main_pvp_init();

            Common.JsonParser.FileLoadText(Application.persistentDataPath + "/responce_pvp_init.json", ref _jsonText);
            mp.Init(_jsonText);
            NHInit.ResultData init_result = new NHInit.ResultData(mp);

            dataMnager.SetupEventInfo(init_result.eventInfo);
            dataMnager.SetupPlayerData(init_result.playerData);
            dataMnager.SetupLeagueRecordData(init_result.leagueRecordData);

            REM_RENLANO_main_pvp_get_match mp2 = new REM_RENLANO_main_pvp_get_match();
            Common.JsonParser.FileLoadText(Application.persistentDataPath + "/responce_pvp_get_match.json", ref _jsonText);
            mp2.Init(_jsonText);
            NHGetMatchingUserData.ResultData GetMatchingUserData_result = new NHGetMatchingUserData.ResultData(mp2);
            dataMnager.SetupOpponentUserData(GetMatchingUserData_result.userData);

            REM_RENLANO_main_pvp_end mp3 = new REM_RENLANO_main_pvp_end();
            Common.JsonParser.FileLoadText(Application.persistentDataPath + "/responce_pvp_end.json", ref _jsonText);
            mp3.Init(_jsonText);
            NHBattleEnd.ResultData End_result = new NHBattleEnd.ResultData(mp3);
            dataMnager.SetupBattleResultData(End_result.battleResult);

        }

        /// <summary>
        /// Creates the AttractUserInput object from its prefab only when none with that name
        /// exists. The rename removes the "(Clone)" suffix Instantiate adds, so later
        /// GameObject.Find calls locate it and no second copy is made.
        /// </summary>
        void Awake()
        {

            GameObject input = GameObject.Find("AttractUserInput");

            if (input == null)
            {
                GameObject obj = Instantiate(Resources.Load("Prefabs/AttractUserInput"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                obj.name = "AttractUserInput";
            }
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected override IEnumerator Start()
        {
            // Polls once per frame; nothing below runs until the instance reports it is
            // initialized.
            while (!brivovio.BrivoVioInstance.Instance.IsInitialize())
            {
                yield return null;
            }

            // ※ロード中の表示準備が終わっていない場合はここで待機
            while (AttractUserInput.Singleton == null)
            {
                yield return null;
            }

            //フェード演出
            MenuCommon.FadeOutController _fadeoutCtrl = new MenuCommon.FadeOutController();
            // The fade is removed only by DeleteFade after LoadResource and Initialize have both
            // finished, so it spans the whole build of the screen.
            _fadeoutCtrl.CreateFadeOutCustom("2DUI/dlgPanel", 100, 0.0f, float.PositiveInfinity, 1.0f, Color.black);

            // Initialize is called before Load on the same singleton, and both run before the
            // bundle loads that depend on it.
            AttractUserInput.Singleton.Initialize();

            AttractUserInput.Singleton.Load();

            // ※基本UIの読み込み中はここで待機
            while (NetworkManager.instance == null)
            {
                // Waits for NetworkManager before LoadResource, which starts the bundle loads.
                yield return null;
            }

            // 各種リソースのロード
            yield return StartCoroutine(this.LoadResource());

            // フレーム演出の初期化
            yield return StartCoroutine(this.Initialize());

            // Loading is stopped only after Initialize has built the whole screen.
            AttractUserInput.Singleton.StopLoading();

            _fadeoutCtrl.DeleteFade();
            _fadeoutCtrl = null;

            // Waits one frame after deleting the fade, then plays the lose cue and starts the
            // frame-in. The cue plays for every result; winners also hear WIN_LEAGUE later in
            // StartShowText.
            yield return null;

            // ※フレームインの直前にはここを通過するように
            TBaudio.Play((int)Audio.eCueID.WIN_LEAGUE_LOSE);

            // フレームインを開始　
            this.StartFrameIn(() =>
            {
                // FinishedFrameIn starts only from the frame-in callback, so the tutorial check
                // and the result animation never overlap the entry animation.
                this.StartCoroutine(this.FinishedFrameIn());
            });
        }

        /// <summary>
        /// フレームインが終わった事を確認後のコールバック
        /// </summary>
        private IEnumerator FinishedFrameIn()
        {
            //チュートリアル確認
            yield return StartCoroutine(SceneManager.ConfirmTutorialForResult(DataManager.GetObject(), OutGameTutorialCallback));


            // Opens the input gate. ConfrimUserInput reacts to a tap only while IsActive is true.
            this.SetActive(true);

            this.StartCoroutine(StartShowText());
        }

        /// <summary>
        /// Loads the resource.
        /// </summary>
        public override IEnumerator LoadResource()
        {
            DataManager dataManager = DataManager.GetObject();
            // The player's leader unit and the opponent's main unit are loaded below so
            // SetupUnitStandSprite can show them in Initialize.
            PlayerData myPlayer = dataManager.PlayerData;
            MatchingUserData opponent = dataManager.OpponentUserData;

            //
            // アウトゲームのUI系リソースを読み込み
            //  ロードを開始するコルーチンを呼び開始する
            //  ロード完了までは待つこと
            //

            foreach (int uiLabel in _uiLabels)
            {
                // Loads the bundles one at a time and waits for each before the next starts.
                yield return StartCoroutine(this.LoadBundleResource(uiLabel));
            }

            // ユニット取得
            yield return StartCoroutine(this.LoadBundleResourceFromUnitId(myPlayer.LeaderUnitId));
            yield return StartCoroutine(this.LoadBundleResourceFromUnitId(opponent.MainUnitId));

            // Set only after every UI bundle and both unit bundles have finished loading.
            _isLoaded = true;

            yield break;
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public override IEnumerator Initialize()
        {
            _objBase = AttractUserInput.Singleton.CreateObjectFromTable(289);
            _tutorialObj = BaseComponent.SearchObject(_objBase, "Font_TouchScreen");

            // Background object from table 166. Its "Bg_001" child sprite gets the atlas from the
            // table 365 object and a fixed sprite name.
            GameObject bg = AttractUserInput.Singleton.CreateObjectFromTable(166);
            Transform bgBody = bg.transform.Find("Bg_001");
            GameObject atlas = AttractUserInput.Singleton.CreateObjectFromTable(365);
            bgBody.GetComponent<UISprite>().atlas = atlas.GetComponent<UIAtlas>();
            bgBody.GetComponent<UISprite>().spriteName = "Bg_Scenario_016";

            DataManager dataManager = DataManager.GetObject();
            BattleResultData battleResultData = dataManager.BattleResultData;

            PlayerData playerData = dataManager.PlayerData;
           LeagueRecordData.NowData recordData = dataManager.LeagueRecord.Now;

            MatchingUserData opponentUserData = dataManager.OpponentUserData;

            _isWinner = dataManager.IsWin;

            // BaseTrophy is cast to int here, while the opponent's BaseTrophy below is assigned
            // directly.
            _currentUtPoint = (int)battleResultData.PlayerResult.BaseTrophy;
            _attackerUtPointDif = battleResultData.PlayerResult.GetTrophyNum;

            _defenderUtPoint = battleResultData.EnemyResult.BaseTrophy;
            _defenderUtPointDif = battleResultData.EnemyResult.GetTrophyNum;

            GameObject parent = null;

            parent = BaseComponent.SearchObject(_objBase, "PlayerInfo_L");

            // The left panel is the player's; the right panel is the opponent's.
            _attakerView = PlayerInfoView.CreateComponent(parent, PlayerInfoView.Type.ATTACKER);

            // セットアップ完了を待つ
            while (_attakerView.IsReady != true)
            {
                // SetupPlayerData must not run until the view reports IsReady, so this polls once
                // per frame.
                yield return null;
            }

            // The player's attack count and wins come from the current league record, and the
            // trophy total from PlayerData.
            _attakerView.SetupPlayerData(playerData.UserName, recordData.AttackCount, recordData.AttackWin, playerData.Trophy);

            _attackerLeageTrophyNumber = BaseComponent.SearchObject(parent, "Num_Record01_Set02");
            // Both numbers start at 0 with four digits, so the later count-up visibly begins from
            // zero.
            BaseComponent.SetLeftNumber(_attackerLeageTrophyNumber, 0, 4);
            SetupSpriteColor(_attackerLeageTrophyNumber, (_isWinner == false) ? DefenderColor : AttackerColor);


            parent = BaseComponent.SearchObject(_objBase, "Chara_L");
            this.SetupUnitStandSprite(parent, playerData.LeaderUnitId);
            // The color tween plays on the losing side's character: left (the player) on a loss,
            // right (the opponent) on a win.
            if (!_isWinner)
            {
                parent.GetComponent<TweenColor>().enabled = true;
                parent.GetComponent<TweenColor>().PlayForward();
            }

            parent = BaseComponent.SearchObject(_objBase, "PlayerInfo_R");
            _defenderView = PlayerInfoView.CreateComponent(parent, PlayerInfoView.Type.DEFENDER);
            // セットアップ完了を待つ
            while (_defenderView.IsReady != true)
            {
                yield return null;
            }


            // The opponent side shows defense count and defense wins instead of attack figures.
            _defenderView.SetupPlayerData(opponentUserData.Name, opponentUserData.DefenseCount, opponentUserData.DefenseWin, opponentUserData.Trophy);

            _defenderUtPointNumber = BaseComponent.SearchObject(parent, "Num_Record01_Set02");
            BaseComponent.SetLeftNumber(_defenderUtPointNumber, 0, 4);
            SetupSpriteColor(_defenderUtPointNumber, (_isWinner == true) ? DefenderColor : AttackerColor);

            parent = BaseComponent.SearchObject(_objBase, "Chara_R");
            this.SetupUnitStandSprite(parent, opponentUserData.MainUnitId);
            if (_isWinner)
            {
                parent.GetComponent<TweenColor>().enabled = true;
                parent.GetComponent<TweenColor>().PlayForward();
            }

            //デフォルトメッセージ
            this.SetupFixedMessageArray(_objBase, _fmdArray);

            //階級情報
            SetupClassInfo( _objBase, dataManager.EventInfo.classId );


            // The controller is created once here with group 1. StartFrameOut, StartShowText and
            // ConfrimUserInput each clear it and register their own group, so it holds one group
            // at a time.
            _tweenController = this.gameObject.AddComponent<TweenController>();
            _tweenController.RegisterTweenAnimations(_objBase, 1, false, true);

            AttractUserInput.Singleton.SettingRodinFont(_objBase);
            // Runs last, after every object on _objBase is configured.
            yield return StartCoroutine(base.Initialize());
        }

        /// <summary>
        /// シーンのフレームインが開始された時に呼び出されます
        /// </summary>
        public override void StartFrameIn(Action callback)
        {
            base.StartFrameIn(callback);
        }

        /// <summary>
        /// シーンのフレームアウトが開始された時に呼び出されます
        /// </summary>
        public override void StartFrameOut(Action callback)
        {
            // Registers frame-out group 2 and plays it. The callback is handed to
            // ConfirmFrameControl rather than called here.
            _tweenController.Clear();
            _tweenController.RegisterTweenAnimations(_objBase, 2, false, true);
            _tweenController.PlayFoward(true);


            this.StartCoroutine(ConfirmFrameControl(callback));
        }
        private IEnumerator StartShowText()
        {
            _tweenController.Clear();
            // Group 3 on a win, group 4 on a loss.
            _tweenController.RegisterTweenAnimations(_objBase, (_isWinner == true) ? 3 : 4, false, true);
            _tweenController.PlayFoward(false);

            yield return null;

            if (_isWinner == true)
            {
                TBaudio.Play((int)Audio.eCueID.WIN_LEAGUE);
            }

            // The trophy count-up starts only after the win or lose text tween has stopped.
            while (!_tweenController.IsStopAnimation())
            {
                yield return null;
            }

            this.StartCoroutine(StartCountUpTrophyCount());
        }

        private IEnumerator StartCountUpTrophyCount()
        {
            float attackerTrophyCount = (int)0;
            float defenderTrophyCount = (int)0;

            float timeCount = 0.0f;
            float ratio = 0.0f;

            // The ratio is time over CountUpTime, capped at 1. With a fixedDeltaTime of 0.02 and a
            // base of 200, frame 13 has timeCount 0.24, so ratio 0.48 and the number shows 96. The
            // loop ends on the frame where the ratio reaches 1.
            while (ratio < 1.0f)
            {
                ratio = timeCount / CountUpTime;

                if (ratio > 1)
                {
                    ratio = 1;
                }

                attackerTrophyCount = ratio * _currentUtPoint;
                defenderTrophyCount = ratio * _defenderUtPoint;

                BaseComponent.SetLeftNumber(_attackerLeageTrophyNumber, (int)attackerTrophyCount, 4);
                BaseComponent.SetLeftNumber(_defenderUtPointNumber, (int)defenderTrophyCount, 4);

                // Each frame adds Time.fixedDeltaTime, so the count-up takes about CountUpTime /
                // fixedDeltaTime frames, whatever the frame's real length.
                timeCount += Time.fixedDeltaTime;

                yield return null;
            }

            // Writes the exact integer totals after the loop, since each frame's value was
            // truncated from a float product.
            BaseComponent.SetLeftNumber(_attackerLeageTrophyNumber, _currentUtPoint, 4);
            BaseComponent.SetLeftNumber(_defenderUtPointNumber, _defenderUtPoint, 4);


            this.StartCoroutine(ConfrimUserInput());
        }

        /// <summary>
        /// ユーザー入力待ち
        /// </summary>
        private IEnumerator ConfrimUserInput()
        {
            // The touch prompt is shown and animated with group 11, registered on _tutorialObj
            // rather than on _objBase.
            _tutorialObj.SetActive(true);

            _tweenController.Clear();
            _tweenController.RegisterTweenAnimations(_tutorialObj, 11, false, true);
            _tweenController.PlayFoward(false);
            while (true)
            {
                // Acts on a left-button release only once the screen is active. SetActive(false)
                // and the break make the first release the only one handled.
                if (IsActive() == true && Input.GetMouseButtonUp(0) == true)
                {
                    SetActive(false);
  
                    this.StartFrameOut(() =>
                        {
                            //PvP選択画面へ　
                            SceneManager.StartScene(PvPMenuType.EVENT_INFO_VIEW);

                        });

                    break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Sets the active.
        /// </summary>
        public override void SetActive(bool flag)
        {
            _active = flag;
        }

        /// <summary>
        /// Sets up the class name and league icon.
        /// </summary>
        private void SetupClassInfo(GameObject baseObj, int classId)
        {
            GameObject label = BaseComponent.SearchObject(baseObj, "Label_Class");
            UILabel uiLabel = label.GetComponent<UILabel>();
            uiLabel.text = g_db.PvPClassParam.get_className(classId);
            
            GameObject icon = BaseComponent.SearchObject(baseObj, "Icon_League");
            UISprite sprite = icon.GetComponent<UISprite>();
            sprite.spriteName = g_db.PvPClassParam.get_iconSpriteName(classId);
        }

        /// <summary>
        /// Colors only the direct children of baseObj; deeper descendants keep their color.
        /// Children without a UISprite are skipped.
        /// </summary>
        private void SetupSpriteColor(GameObject baseObj, Color color)
        {
            Transform child = null;
            UISprite sprite = null;

            for (int i = 0; i < baseObj.transform.childCount; ++i)
            {
                child = baseObj.transform.GetChild(i);

                sprite = child.GetComponent<UISprite>();

                if (sprite != null)
                {
                    sprite.color = color;
                }
            }
        }

        /// <summary>
        /// Passed to ConfirmTutorialForResult. It only logs the command id and finishes in the same
        /// frame.
        /// </summary>
        private IEnumerator OutGameTutorialCallback(int command)
        {
            Debug.Log("task id = " + command.ToString());

            yield break;
        }
    }
}
