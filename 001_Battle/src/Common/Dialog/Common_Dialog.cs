/*
 * Builds and runs NGUI dialog windows. Manage instantiates a dialog prefab under a panel and
 * attaches a DialogBase subclass. That subclass's Start coroutine turns each entry of its button
 * table into a BaseButton on a named child, lets the subclass hide or label buttons, then
 * registers the open and close tweens. Each button passes clicks, tagged with its table index, to
 * the dialog, which forwards them to its own callbacks only while fully open. Open and Close drive
 * a four-phase cycle that Update advances when the tween stops. Callers must wait for the dialog's
 * initialized flag before calling Open or the button setters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 

namespace Common.Dialog
{
	/// <summary>
	/// ダイアログの各コンポーネントを操作するための基底クラス.
	/// </summary>
	class BaseComponent : MonoBehaviour 
	{
		#region メンバ変数

		/// <summary>
		/// 初期化済みか？.
		/// </summary>
		[SerializeField] protected bool _initialized;

        #endregion

		#region メソッド

		/// <summary>
		/// 子オブジェクトを再起処理で探索する.
		/// </summary>
		/// <param name="obj">オブジェクト.</param>
		/// <param name="name">名前.</param>
		/// <returns></returns>
		public static GameObject SearchObject(GameObject obj, string name)
		{ 
			// Depth-first, pre-order search: obj itself is tested first, then each child subtree
			// in child order, so the first match in that order wins and later objects with the
			// same name are never reached.
			Transform child_tran = obj.transform;
			if (child_tran.name.Equals(name) == true) {
				return child_tran.gameObject;
			}
			
			// 孫オブジェクト以下を探す
			for(int i = 0; i < child_tran.childCount; ++i) {
				Transform grand_child_tran = child_tran.GetChild(i);
				if (grand_child_tran != null) {
					// Recurse into the child; a non-null result ends the whole search at once.
					GameObject grand_child_obj = SearchObject(grand_child_tran.gameObject, name);
					if (grand_child_obj != null) {
						return grand_child_obj;
					}
				}
			}
			
			// No object in this subtree has the name, so callers that use the result without a
			// check need the name to exist.
			return null;
		}

		/// <summary>
		/// オブジェクトのレイヤー名を再帰処理で設定する.
		/// </summary>
		/// <param name="obj">オブジェクト.</param>
		/// <param name="layer_name">レイヤー名.</param>
		protected void SetupLayerName(GameObject obj, string layer_name)
		{
			// Sets obj's own layer first, then the loop below walks every descendant, so the whole
			// hierarchy ends on the same layer.
			obj.layer = LayerMask.NameToLayer(layer_name);
			
			// オブジェクトに子供がいれば再帰的呼び出し
			Transform child = obj.transform;
			for(int i = 0; i < child.childCount; ++i) {
				Transform grand_child = child.GetChild(i);
				if (grand_child != null) {
					SetupLayerName(grand_child.gameObject, layer_name);
				}
			}
		}

		/// <summary>
		/// オブジェクト以下のラベルにフォントを付ける.
		/// </summary>
		/// <param name="obj">オブジェクト.</param>
		protected static void AttachFont(GameObject obj)
		{
			// A null obj ends this branch of the recursion without doing anything.
			if (obj != null) {
				UILabel[] label = obj.GetComponents<UILabel>();
				if (label != null) {
					// When the label check passes, a ComposeLabelSetter is added to this object;
					// the loop below repeats the step for every child, so the whole subtree is
					// covered.
					obj.AddComponent<composeScene.ComposeLabelSetter>();
				}
				
				// オブジェクトに子供がいれば再帰的呼び出し
				Transform child = obj.transform;
				for(int i = 0; i < child.childCount; ++i) {
					AttachFont(child.GetChild(i).gameObject);
				}
			}
		}

		/// <summary>
		/// 番号をスプライトに設定する.
		/// </summary>
		/// <param name="sprite">スプライト.</param>
		/// <param name="num">表示したい番号.</param>
		/// <param name="digit">桁数</param>
		protected static void SetupSpriteNum(UISprite sprite, int num, int digit = 3)
		{
			// Swaps the trailing digits of the current sprite name for num, zero-padded. With
			// spriteName "icon_000", digit 3 and num 7, the last three characters are removed to
			// give "icon_", and "007" is appended to give "icon_007". The name must be at least
			// digit characters long, or Remove throws.
			string name = sprite.spriteName;
			name = name.Remove(name.Length - (int)digit, digit);
			// For digit 3 this builds the format "D03", meaning at least three digits; a num with
			// more digits, such as 1234, is written in full, so the name grows.
			string num_format = string.Format("D0{0}", digit);
			sprite.spriteName = name + num.ToString(num_format);
		}

        /// <summary>
        /// Every ConfirmHit overload ends in the int version; this one and the GameObject one take
        /// the layer and collider from the object itself.
        /// </summary>
        protected static bool ConfirmHit(UIWidget widget, Vector2 touch_pos)
        {
            return ConfirmHit(widget.gameObject.layer, widget.gameObject.collider, touch_pos);
        }
        protected static bool ConfirmHit(GameObject obj, Vector2 touch_pos)
        {
            return ConfirmHit(obj.layer, obj.collider, touch_pos);
        }
        /// <summary>
        /// Converts a layer name to its index first; a name that maps to 0 makes the check below
        /// fail.
        /// </summary>
        protected static bool ConfirmHit(string layer_str, Collider collider, Vector2 touch_pos)
        {
            return ConfirmHit(LayerMask.NameToLayer(layer_str), collider, touch_pos);
        }
        protected static bool ConfirmHit(int layer, Collider collider, Vector2 touch_pos)
        {
            // Layer 0 counts as no hit, as does an absent collider, so objects on layer 0 never
            // report a touch.
            if (layer == 0 || collider == null)
            {
                return false;
            }
            // Uses the NGUI camera that renders this layer to turn the screen-space touch point
            // into a world ray.
            Camera camera = NGUITools.FindCameraForLayer(layer);
            Ray ray = camera.ScreenPointToRay(touch_pos);

            RaycastHit hit;
            // Collider.Raycast tests only this one collider, so other objects in front of it do
            // not block the hit; hits farther than 1000 units are ignored.
            if (collider.Raycast(ray, out hit, 1000.0f) == true)
            {
                return true;
            }
            return false;
        }

		#endregion

		#region プロパティ

		/// <summary>
		/// 初期化完了したか？.
		/// </summary>
		public bool initialized { get { return _initialized; } protected set { _initialized = value; } }

		#endregion

		#region クラスMonoBehaviourのメソッド(再定義)

		/// <summary>
		/// 開始イベント.
		/// </summary>
		virtual protected IEnumerator Start()
		{
			// The base component needs no setup, so it reports ready at once; subclasses that
			// override Start set the flag themselves when their own work ends.
			_initialized = true;
			yield break;
		}

        #endregion
    }
	
	/// <summary>
	/// ダイアログのボタンデータの構造体.
	/// </summary>
	struct BUTTON_DATA
	{
		/// <summary>
		/// ボタンのコンポーネントの型.
		/// </summary>
		public System.Type type;

		/// <summary>
		/// Spriteのオブジェクト名.
		/// </summary>
		public string spriteName;
		
		/// <summary>
		/// Labelのオブジェクト名.
		/// </summary>
		public string labelName;

		/// <summary>
		/// ボタンテキスト.
		/// </summary>
		public string initialText;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="sprite">Sprite.</param>
		/// <param name="label">Label.</param>
		/// <param name="text">Text.</param>
		public BUTTON_DATA(System.Type _type, string sprite, string label, string text = "")
		{
			// _type is later passed to AddComponent and cast to BaseButton, so it must be
			// BaseButton or a subclass; text defaults to an empty label.
			type = _type;
			spriteName = sprite;
			labelName = label;
			initialText = text;
		}

		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="sprite">Sprite.</param>
		/// <param name="label">Label.</param>
		/// <param name="messageId">メッセージid.</param>
		public BUTTON_DATA(System.Type _type, string sprite, string label, int messageId)
		{
			type = _type;
			spriteName = sprite;
			labelName = label;
			// Looks the button text up by id through UIMessageTable.get_message when the data is
			// built, so the text is fixed at that point.
			initialText = g_db.UIMessageTable.get_message(messageId);
		}

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="sprite">Sprite.</param>
        /// <param name="label">Label.</param>
        /// <param name="text">Text.</param>
        public BUTTON_DATA(string sprite, string label, string text = "")
        {
            // Overloads that take no type always create a plain BaseButton.
            type = typeof(BaseButton);
            spriteName = sprite;
            labelName = label;
            initialText = text;
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="sprite">Sprite.</param>
        /// <param name="label">Label.</param>
        /// <param name="messageId">メッセージid.</param>
        public BUTTON_DATA(string sprite, string label, int messageId)
        {
            type = typeof(BaseButton);
            spriteName = sprite;
            labelName = label;
            initialText = g_db.UIMessageTable.get_message(messageId);
        }
	}
	
	/// <summary>
	/// ボタン.
	/// </summary>
	class BaseButton : BaseComponent
	{
		#region デリゲート宣言

		/// <summary>
		/// コールバック関数.
		/// </summary>
		public delegate void OnClickMethod(int index);

        #endregion

        #region メンバ変数

		/// <summary>
		/// インデックス.
		/// </summary>
		private int mIndex;

		/// <summary>
		/// ラベル.
		/// </summary>
		private UILabel mLabel;

        /// <summary>
        /// ボタン.
        /// </summary>
        private UIButton mButton;
		
		/// <summary>
		/// オブジェクトのパスをlabelオブジェクトまで記載.
		/// </summary>
		private string mLabelName = string.Empty;
		
		/// <summary>
		/// ボタンの名前.
		/// </summary>
		private string mText = string.Empty;

        /// <summary>
        /// ボタンコールバック.
        /// </summary>
        private OnClickMethod mDelegate;

		#endregion

		#region イベントDelegate

		/// <summary>
		/// ボタン.
		/// </summary>
		private event OnClickMethod _delegate {
			add
			{
				mDelegate += value;
			}
			remove
			{
				mDelegate -= value;
			}
		}

		#endregion		
		
		#region メソッド

		/// <summary>
		/// 子オブジェクトを再起処理で探し、パーツを並べた.
		/// </summary>
		/// <param name="obj">Parent.</param>
		/// <param name="index">Index.</param>
		/// <returns></returns>
		public static BaseButton CreateObject(GameObject obj, int index, ref BUTTON_DATA data)
		{ 
			// Finds the child named by data.spriteName anywhere under obj; that child must exist,
			// because a failed search returns null and the result is used directly.
			GameObject symbol = BaseComponent.SearchObject(obj, data.spriteName);

			// The as cast yields null when data.type is not a BaseButton type, and Initialize
			// would then fail. Initialize runs in the same call as AddComponent, so the label name
			// and text are stored before the new component's Start runs.
			BaseButton button = symbol.AddComponent(data.type) as BaseButton;
			return button.Initialize(index, data.labelName, data.initialText);
		}

        /// <summary>
        /// 子オブジェクトを再起処理で探し、パーツを並べた.
        /// </summary>
        /// <param name="obj">Parent.</param>
        /// <returns></returns>
        public static BaseButton CreateObject(GameObject obj, ref BUTTON_DATA data)
        {
            GameObject symbol = BaseComponent.SearchObject(obj, data.spriteName);
            // This overload ignores data.type and sets no index, so mIndex stays 0 and every click
            // from this button reports index 0.
            return symbol.AddComponent<BaseButton>().Initialize(data.labelName, data.initialText);
        }
		
		/// <summary>
		/// オブジェクトを生成.
		/// </summary>
		/// <param name="label_name">ラベル名.</param>
		/// <param name="text">テキスト.</param>
		/// <returns></returns>
		virtual protected BaseButton Initialize(string label_name, string text)
		{
			// Only stores the values; the label lookup waits for SetupInitialData, which reads
			// mLabelName.
			mLabelName = label_name;
			mText = text;
			return this;
		}
		
		/// <summary>
		/// オブジェクトを生成.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="label_name">ラベル名.</param>
		/// <param name="text">テキスト.</param>
		/// <returns></returns>
		virtual protected BaseButton Initialize(int index, string label_name, string text)
		{
			// index is the value handed to click callbacks; SetupButtons passes the button's
			// position in the dialog's button table.
			mIndex = index;
			mLabelName = label_name;
			mText = text;
			
			return this;
		}

        /// <summary>
        /// 初期化処理.
        /// </summary>
        virtual protected IEnumerator SetupInitialData()
        {
            // Caches the UIButton on this same object; SetEnabled and IsEnabled depend on it.
            this.mButton = this.gameObject.GetComponent<UIButton>();

            // ラベル
            GameObject label_obj = BaseComponent.SearchObject(this.gameObject, this.mLabelName);
            // The search starts at this button's own object, so when several buttons each hold a
            // child with the same label name ("Label_BtnTxt" in CommonSingle), each finds its own
            // label. If no object under the button has that name, this line fails.
            this.mLabel = label_obj.GetComponent<UILabel>();
            this.mLabel.text = this.mText;

            yield break;
        }
		
		/// <summary>
		/// 開始イベント.
		/// </summary>
		override protected IEnumerator Start()
		{
			// Waits for the setup, which a subclass may override, so a subclass such as
			// SwitchButton finishes caching its parts before the button is wired up.
			yield return StartCoroutine(SetupInitialData());
			
			//ボタンメッセージに自分自身の情報を取りに行くように設定する
			var message = this.gameObject.AddComponent<UIButtonMessage>();
			// NGUI's UIButtonMessage calls the method named below on the target object, which
			// routes presses to this component's protected Click.
			message.target = this.gameObject;
			message.functionName = "Click";

			// Set last: SetupButtons polls this flag, so once it is true the label, the UIButton
			// and the click routing are all in place.
			_initialized = true;
		}
		
		#endregion

		#region シグナルハンドモンドラ

		/// <summary>
		/// ボタンの文字列設定.
		/// </summary>
		public void SetButtonText(string text)
		{
			// Needs mLabel from SetupInitialData, so it works only after the button is
			// initialized; the text is also kept in mText.
			this.mText = text;
			this.mLabel.text = this.mText;
		}

		/// <summary>
		/// ボタン押した瞬間の処理.
		/// </summary>
		protected void Click()
		{
            // Calls every registered callback with this button's index; with none registered a
            // click does nothing.
            if (this.mDelegate != null)
            {
                this.mDelegate(this.mIndex);
            }
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// ボタンを無効にする.
		/// </summary>
		/// <param name="enable">ボタンの状態true:有効 false:無効.</param>
		/// <returns></returns>
		public void SetEnabled(bool enable)
		{
			// Switches NGUI's UIButton state; requires SetupInitialData to have cached mButton.
			this.mButton.isEnabled = enable;
		}

        /// <summary>
        /// ボタンの状態取得.
        /// </summary>
        /// <returns>true:有効 false:無効.</returns>
        public bool IsEnabled()
        {
            return this.mButton.isEnabled;
        }

		/// <summary>
		/// ボタンの表示/非表示.
		/// </summary>
		/// <param name="visible">Visible.</param>
		public void SetVisibility(bool visible)
		{
			// Activates or deactivates the whole button object, together with its label children.
			gameObject.SetActive(visible);
		}

        /// <summary>
        /// ボタンラジオボタンを利用したとき
        /// </summary>
        /// <param name="idx"></param>
        public virtual void SetToggle(int idx)
        {
        }

        /// <summary>
        /// ボタンラジオボタンの現在のインデックスを返す
        /// </summary>
        /// <returns></returns>
        public virtual int GetToggleIndex()
        {
            // A plain button has no toggles, so it reports -1 and its SetToggle does nothing.
            return -1;
        }

		#endregion

		#region プロパティ

		/// <summary>
		/// コールバック関数の設定.
		/// </summary>
		/// <param name="method">Method.</param>
		public void RegisterClickCallback(OnClickMethod method)
		{
			// Adds to the multicast delegate, so registering the same method twice makes it run
			// twice per click.
			mDelegate += method;
		}
        #endregion		 
	}

	/// <summary>
	/// ON/OFFスイッチ.
	/// </summary>
	class SwitchButton : BaseButton
	{
		#region 定義
		
		/// <summary>
		/// ON.
		/// </summary>
		public const int SWITCH_ON = 0;
		
		/// <summary>
		/// OFF
		/// </summary>
		public const int SWITCH_OFF = 1;
		
		/// <summary>
		/// ステートの数
		/// </summary>
		private const int NUM_OF_STATE = 2;

        #endregion

        #region メンバ変数

        /// <summary>
        /// Toggle.
        /// </summary>
        private UIToggle[] mToggle;
		
		/// <summary>
		/// 現在の状態.
		/// </summary>
		private int mState = -1;

        #endregion

        #region メソッド        

        /// <summary>
        /// 初期化処理.
        /// </summary>
        override protected IEnumerator SetupInitialData()
        {
            // Runs the base setup first so the label and UIButton are cached, then collects the
            // toggles.
            yield return StartCoroutine(base.SetupInitialData());

            // Takes the UIToggle components on this same object, in component order; their
            // positions are the indices SetToggle uses, matching SWITCH_ON 0 and SWITCH_OFF 1.
            this.mToggle = GetComponents<UIToggle>();
        }

        /// <summary>
        /// ボタンラジオボタンを利用したとき
        /// </summary>
        /// <param name="idx"></param>
        public override void SetToggle(int idx)
        {
            // Turns on only the toggle at idx: with two toggles and idx 1 the values become false,
            // true. An idx outside the array turns every toggle off.
            for (int i = 0; i < this.mToggle.Length; ++i)
            {
                this.mToggle[i].value = (i == idx);
            }
            // Stores the index as given, even when no toggle matches it; the value stays -1 until
            // the first call.
            this.mState = idx;
        }

        /// <summary>
        /// ボタンラジオボタンの現在のインデックスを返す
        /// </summary>
        /// <returns></returns>
        public override int GetToggleIndex()
        {
            // Returns the last index passed to SetToggle, not a value read back from the toggles.
            return this.mState;
        }

        #endregion
	}

	/// <summary>
	/// ダイアログの表示物をまとめたもの.
	/// </summary>
	abstract class DialogBase : BaseComponent
	{
		#region デリゲート宣言

		/// <summary>
		/// コールバック関数.
		/// </summary>
		public delegate void OnClickMethod(int index);

		/// <summary>
		/// コールバック関数.
		/// </summary>
		public delegate void OnCloseMethod();

		#endregion
		
		#region ダイアログ凡例

		[Serializable]
		protected enum Phase
		{
			/// <summary>
			/// The phases run in a cycle. Open moves CLOSE to OPEN_ANIMATION, Update moves it to
			/// OPEN when the tween stops, Close moves OPEN to CLOSE_ANIMATION, and Update returns
			/// it to CLOSE. mPhase starts at CLOSE, the default value 0.
			/// </summary>
			CLOSE = 0,
			OPEN_ANIMATION = 1,
			OPEN = 2,
			CLOSE_ANIMATION = 3,
		};
		
		#endregion
		
		#region メンバ変数

		/// <summary>
		/// 現フェーズ.
		/// </summary>
		[SerializeField] private Phase mPhase;

        /// <summary>
        /// ダイアログのトゥインクル
        /// </summary>
		private TweenController mTweenController;

        /// <summary>
        /// 閉じたときのコールバック
        /// </summary>
		private OnCloseMethod mCloseCallback;
		
		/// <summary>
		/// 操作可能かのフラグ.
		/// </summary>
		private bool mActive;

        /// <summary>
        /// 表示したいダイアログのボタンリストとハンドラ
        /// </summary>
        [SerializeField] private BaseButton[] mDialogButtons;

        /// <summary>
        /// ボタンのハンドラ
        /// </summary>
		private OnClickMethod mDelegate;

		#endregion

		#region イベントDelegate
		
		/// <summary>
		/// コールバック.
		/// </summary>
		private event OnClickMethod _clickCallback {
			add
			{
                mDelegate += value;
			}
			remove
			{
                mDelegate -= value;
			}
		}

		#endregion

		#region 抽象メソッド
		
		/// <summary>
		/// 初期化.
		/// </summary>
		abstract protected System.Collections.IEnumerator Setup();
		
		#endregion

		#region メソッド

		/// <summary>
		/// トゥインクルさせる番の取得
		/// </summary>
		virtual protected int tweenIndex { get { return 1; } }

        /// <summary>
        /// ダイアログのボタン一覧
        /// </summary>
        virtual protected BUTTON_DATA[] buttons { get { return null; } }

        /// <summary>
        /// ダイアログのボタン数
        /// </summary>
        protected int buttonCount
        {
            get
            {
                // Zero for dialogs without a button table, because mDialogButtons is created only
                // by SetupButtons.
                return this.mDialogButtons == null ? 0 : this.mDialogButtons.Length;
            }
        }
		
		#endregion
		
		#region クラスMonoBehaviourのメソッド(再定義)

		/// <summary>
		/// 開始イベント.
		/// </summary>
		override protected IEnumerator Start()
		{
			// Buttons are created and initialized before Setup runs, because subclass Setup
			// methods index into mDialogButtons to hide buttons.
			yield return StartCoroutine(SetupButtons());
			yield return StartCoroutine(Setup());
			
			// ラベルにフォントをアタッチしてNGUIが持つ同じ名前のフォントを使用しないで対処
			AttachFont(gameObject);

            // The tween controller is created only here, so Open and Close must not be called
            // before the initialized flag is set.
            mTweenController = gameObject.AddComponent<TweenController>();
			// tweenIndex is passed through as the subclass chose it; DialogCommon uses 0, the
			// others keep 1.
			mTweenController.RegisterTweenAnimations(gameObject, this.tweenIndex, false, true);
			
			// Marks the dialog ready once buttons, setup, fonts and tweens are all done.
			_initialized = true;
		}

        /// <summary>
        /// ボタンの初期化を行う
        /// </summary>
        /// <returns></returns>
        private IEnumerator SetupButtons()
        {
            // buttons is a property that subclasses may build afresh on each read, so it is read
            // once here and that array is indexed below.
            var data = this.buttons;
            if (data == null)
            {
                // ボタンはないのならばスルー
                yield break;
            }

            int button_count = data.Length;
            this.mDialogButtons = new BaseButton[button_count];

            for (int i = 0; i < button_count; ++i)
            {
                // i becomes the button's index, so the order of the buttons table sets the indices
                // reported to click callbacks.
                BaseButton button = BaseButton.CreateObject(this.gameObject, i, ref data[i]);
                // Waits frame by frame until the new button's Start has finished, so its label and
                // UIButton exist before the callback is registered.
                while (button.initialized == false)
                {
                    yield return null;
                }

                // コールバック
                button.RegisterClickCallback(OnClickButton);

                // ボタンリスト
                this.mDialogButtons[i] = button;
            }
        }
		
		/// <summary>
		/// 更新イベント.
		/// </summary>
		virtual protected void Update()
		{
			// Only the two animation phases do work here; CLOSE and OPEN wait for Open or Close.
			switch(mPhase) {
			case Phase.OPEN_ANIMATION:
				// When the open tween finishes, buttons are enabled and input is accepted;
				// OnClickButton ignores clicks during the animation.
				if ((mTweenController.IsStopAnimation() == true)) {
                    if (this.mDialogButtons != null)
                    {
                        foreach (var button in this.mDialogButtons)
                        {
                            button.SetEnabled(true);
                        }
                    }
					mActive = true;
					mPhase = Phase.OPEN;
				}
				break;
			case Phase.CLOSE_ANIMATION:
				if ((mTweenController.IsStopAnimation() == true)) {
                    // The close callback runs before the object is hidden; hiding deactivates the
                    // object, which also stops Update until Open shows it again.
                    if (mCloseCallback != null) {
                        mCloseCallback();
                    }
					// ダイアログ非表示
					SetVisibility(false);
					mPhase = Phase.CLOSE;
				}
				break;
			}
		}

		#endregion

		#region public メソッド群
		
		/// <summary>
		/// Dialogを出す.
		/// </summary>
		virtual public void Open()
		{
			// Ignored unless the dialog is fully closed, so repeated calls during an animation or
			// while open do nothing.
			if (mPhase == Phase.CLOSE) {
				// 可視化
				SetVisibility(true);
				// Plays the registered tweens forward; Update watches for them to end.
				mTweenController.PlayFoward(false);
				mPhase = Phase.OPEN_ANIMATION;
			}
		}
		
		/// <summary>
		/// Dialogを閉じる.
		/// </summary>
		virtual public void Close()
		{
			// Only an open dialog can close; a call during the open animation is ignored.
			if (mPhase == Phase.OPEN) {
                if (this.mDialogButtons != null)
                {
                    foreach (var button in this.mDialogButtons)
                    {
                        button.SetEnabled(false);
                    }
                }
				// Input is cut off before the reverse tween starts, so no click reaches the
				// callbacks while closing.
				SetActive(false);
				mTweenController.PlayReverse(false);
				mPhase = Phase.CLOSE_ANIMATION;
			}
		}

        /// <summary>
        /// Dialogをキャンセルされたときの処理
        /// </summary>
        virtual public void Cancel()
        {
        }

        /// <summary>
        /// ダイアログの初期データの設定.
        /// </summary>
        /// <param name="id">表示するメッセージid.</param>
        virtual public void SetupDialog(int id)
        {
			// The same id selects both the header and the message text from UIMessageTable.
			SetHeaderText(id);
            SetMessageText(id);
        }
		
		/// <summary>
		/// ダイアログのヘッダー文字列設定.
		/// </summary>
		/// <param name="message">表示するメッセージid</param>
		/// <returns></returns>
		public void SetHeaderText(int message)
		{
			// Fetches the header text for the id and hands it to the string overload.
			SetHeaderText(g_db.UIMessageTable.get_header(message));
		}
		
		/// <summary>
		/// ダイアログのヘッダー文字列設定.
		/// </summary>
		/// <param name="text">表示するメッセージ文字列.</param>
		/// <returns></returns>
		virtual public void SetHeaderText(string text)
		{
			// The prefab must contain an object named Label_DialogHeader; it is searched for on
			// every call.
			GameObject label_obj = BaseComponent.SearchObject(this.gameObject, "Label_DialogHeader");
			UILabel label = label_obj.GetComponent<UILabel>();
			label.text = text;
		}

		/// <summary>
		/// ダイアログのメッセージ文字列設定.
		/// </summary>
		/// <param name="message">表示するメッセージid</param>
		/// <returns></returns>
		public void SetMessageText(int message)
		{
			SetMessageText(g_db.UIMessageTable.get_message(message));
		}

        /// <summary>
        /// ダイアログのメッセージ文字列設定.
        /// </summary>
        /// <param name="text">表示するメッセージ文字列.</param>
        /// <returns></returns>
        virtual public void SetMessageText(string text)
        {
			// Works like the header setter, but targets the object named Label_Text_001.
			GameObject label_obj = BaseComponent.SearchObject(this.gameObject, "Label_Text_001");
			UILabel label = label_obj.GetComponent<UILabel>();
			label.text = text;
        }

        /// <summary>
        /// ダイアログのボタンの文字列設定.
        /// </summary>
        /// <param name="index">ボタンのIndex.</param>
        /// <param name="text">表示する文字列</param>
        protected void SetButtonText(int index, string text)
        {
            // index is a position in the button table; it must be in range, and the buttons must
            // already exist.
            this.mDialogButtons[index].SetButtonText(text);
        }

        /// <summary>
        /// ダイアログのボタン状態に設定.
        /// </summary>
        /// <param name="index">ボタンのIndex.</param>
        /// <param name="check">true:有効 false:無効.</param>
        protected void SetButtonEnabled(int index, bool check)
        {
            this.mDialogButtons[index].SetEnabled(check);
        }

        /// <summary>
        /// ボタンが有効かどうか
        /// </summary>
        protected bool IsButtonEnabled(int index)
        {
            return this.mDialogButtons[index].IsEnabled();
        }

        /// <summary>
        /// ダイアログのボタンの表示に設定.
        /// </summary>
        /// <param name="index">ボタンのIndex.</param>
        /// <param name="visivle">true:表示 false:非表示.</param>
        protected void SetButtonVisibility(int index, bool visivle)
        {
            this.mDialogButtons[index].SetVisibility(visivle);
        }

        /// <summary>
        /// ボタンラジオボタンの設定
        /// </summary>
        /// <param name="index"></param>
        /// <param name="toggle_index"></param>
        protected void SetButtonToggle(int index , int toggle_index)
        {
            this.mDialogButtons[index].SetToggle(toggle_index);
        }

        /// <summary>
        /// ボタンラジオボタンのインデックスの取得
        /// </summary>
        /// <param name="index"></param>
        /// <returns name="toggle_index"></returns>
        protected int GetButtonToggleIndex(int index)
        {
            return this.mDialogButtons[index].GetToggleIndex();
        }

        /// <summary>
        /// ボタンのハンドラ
        /// </summary>
        /// <param name="index"></param>
        virtual protected void OnClickButton(int index)
        {
            // Clicks count only while OPEN and active, so presses during animations or after
            // SetActive(false) are dropped.
            if (IsActive() == false) {
                return;
            }
			if (this.mDelegate != null)
			{
				this.mDelegate(index);
			}
        }

        #endregion
		
		#region プロパティ
		
		/// <summary>
		/// コールバック関数の設定.
		/// </summary>
		/// <param name="method">Method.</param>
		public void RegisterClickCallback(OnClickMethod method)
		{
            // Adds to the existing handlers; SetClickCallback below replaces them, and
            // ClearClickCallback removes them all.
            mDelegate += method;
		}

        /// <summary>
        /// コールバック関数の設定
        /// </summary>
        /// <param name="method"></param>
		public void SetClickCallback(OnClickMethod method)
		{
            mDelegate = method;
		}

        /// <summary>
        /// コールバックの削除
        /// </summary>
		public void ClearClickCallback()
		{
            mDelegate = null;
		}
		
		/// <summary>
		/// コールバック関数の設定.
		/// </summary>
		/// <param name="method">Method.</param>
		public void RegisterCloseCallback(OnCloseMethod method)
		{
			// Close callbacks run from Update each time a close animation finishes.
			mCloseCallback += method;
		}
		
		/// <summary>
		/// コールバック関数の設定.
		/// </summary>
		/// <param name="method">Method.</param>
		public void SetCloseCallback(OnCloseMethod method)
		{
			mCloseCallback = method;
		}

        /// <summary>
        /// コールバックの削除
        /// </summary>
        public void ClearCloseCallback()
        {
            this.mCloseCallback = null;
        }
		
		/// <summary>
		/// 設定を有効/無効にする.
		/// </summary>
		/// <param name="active">true:有効 false:無効.</param>
		public void SetActive(bool active)
		{
			// Only the flag changes; IsActive also needs the OPEN phase, so setting true during an
			// animation does not enable input.
			this.mActive = active;
		}
		
		/// <summary>
		/// 有効化チェック.
		/// </summary>
		/// <returns><c>true</c>, if active was ised, <c>false</c> otherwise.</returns>
		public bool IsActive()
		{
			return (mPhase == Phase.OPEN && mActive == true);
		}

		/// <summary>
		/// 表示/非表示を設定.
		/// </summary>
		/// <param name="visibility">true:表示 false:非表示.</param>
		public void SetVisibility(bool visibility)
		{
			// Hiding deactivates the whole dialog object, which also stops this component's
			// Update.
			gameObject.SetActive(visibility);
		}
		
		/// <summary>
		/// 表示/非表示を取得する
		/// </summary>
		/// <returns><c>true</c>, if shown was ised, <c>false</c> otherwise.</returns>
		public bool IsVisibility()
		{
			// Reports activeSelf, the object's own flag, not whether a parent is hidden.
			return gameObject.activeSelf;
		}

		#endregion
	}
    
	/// <summary>
	/// 共通のパーツをまとめたもの.
	/// </summary>
	class DialogCommon : DialogBase
	{
		/// <summary>
		/// ボタンを表示しないもの.
		/// </summary>
		override protected int tweenIndex { get { return 0; } }
		
		/// <summary>
		/// 初期化.
		/// </summary>
		override protected IEnumerator Setup() 
		{
			// A dialog without buttons has nothing extra to prepare.
			yield break;
		}

		/// <summary>
		/// ダイアログの初期データの設定.
		/// </summary>
		/// <param name="message">表示するメッセージ.</param>
		override public void SetupDialog(int message)
		{
            SetHeaderText(message);
            SetMessageText(message);
		}
	}

    /// <summary>
	/// 中央と右ボタンを省略したもの.
	/// </summary>
	class CommonSingle : DialogCommon
	{
		#region 定義
		
		/// <summary>
		/// セントラルボタン.
		/// </summary>
		public const int BUTTON_CENTER = 0;
		
		/// <summary>
		/// レフトボタン.
		/// </summary>
		public const int BUTTON_LEFT = 1;
		
		/// <summary>
		/// ライトボタン.
		/// </summary>
		public const int BUTTON_RIGHT = 2;
		
		/// <summary>
		/// ボタンの数.
		/// </summary>
		private const int BUTTON_NUM = 3;
		
		#endregion

        /// <summary>
        /// Table order sets the indices: centre 0, left 1, right 2, matching the BUTTON_ constants.
        /// No text is given, so the labels stay empty until SetupDialog fills them. Each read
        /// builds a new array.
        /// </summary>
        override protected BUTTON_DATA[] buttons { get { return new BUTTON_DATA[] { new BUTTON_DATA("Btn_Dialog_C", "Label_BtnTxt"), new BUTTON_DATA("Btn_Dialog_L", "Label_BtnTxt"), new BUTTON_DATA("Btn_Dialog_R", "Label_BtnTxt") }; } }

        /// <summary>
		/// 初期化.
		/// </summary>
		override protected IEnumerator Setup() 
		{
            // Of the three buttons, only the centre one stays visible.
            SetButtonVisibility(BUTTON_LEFT, false);
            SetButtonVisibility(BUTTON_RIGHT, false);
            yield return null;
		}
		
		/// <summary>
		/// ダイアログの初期データの設定.
		/// </summary>
		/// <param name="message">表示するメッセージ.</param>
		override public void SetupDialog(int message)
		{
            // Only the centre button gets text; the hidden buttons keep empty labels.
            SetButtonText(BUTTON_CENTER, g_db.UIMessageTable.get_btnC_Text(message));
            SetHeaderText(message);
            SetMessageText(message);
		}

		/// <summary>
		/// ダイアログをキャンセルしたときの処理
		/// </summary>
		override public void Cancel()
		{
			// Cancelling acts like pressing the centre button, so it is dropped unless the dialog
			// is open and active.
			OnClickButton(BUTTON_CENTER);
			base.Cancel();
		}
	}

    /// <summary>
	/// 左右ボタンを持つダイアログ
	/// </summary>
	class CommonDouble : CommonSingle
	{
		/// <summary>
		/// 初期化.
		/// </summary>
		override protected IEnumerator Setup() 
		{
            // Reuses the three-button table and hides the centre button, leaving left and right
            // visible; CommonSingle's Setup is replaced, not run.
            SetButtonVisibility(BUTTON_CENTER, false);
            yield return null;
		}

		/// <summary>
		/// ダイアログの初期データの設定.
		/// </summary>
		/// <param name="message">表示するメッセージ.</param>
		override public void SetupDialog(int message)
		{
            SetButtonText(BUTTON_LEFT, g_db.UIMessageTable.get_btnL_Text(message));
            SetButtonText(BUTTON_RIGHT, g_db.UIMessageTable.get_btnR_Text(message));
            SetHeaderText(message);
            SetMessageText(message);
		}

		/// <summary>
		/// ダイアログをキャンセルしたときの処理
		/// </summary>
		override public void Cancel()
		{
			// Cancelling presses the left button (index 1) and goes through the same active check.
			OnClickButton(BUTTON_LEFT);
		}
	}

    /// <summary>
	/// ダイアログメンテナンスクラス
	/// </summary>
	static class Manage
	{
		/// <summary>
		/// ダイアログの生成.
		/// </summary>
		/// <param name="type">ダイアログの種類.</param>
        public static DialogBase CreateDialog(int type)
		{
			GameObject obj = null;
			DialogBase dialog = null;

			// type picks the prefab and the class: 0 gives Win_Dialog_001 with DialogCommon, while
			// 1 and 2 share Win_Dialog_002 as CommonSingle or CommonDouble. The returned component
			// has not run Start yet, so callers wait for initialized before calling Open.
			switch(type) {
                case 0:
                    obj = LoadObjectFromResources("2D/Prefabs/Win_Dialog_001");
                    dialog = obj.AddComponent<DialogCommon>();
                    break;
                case 1:
                    obj = LoadObjectFromResources("2D/Prefabs/Win_Dialog_002");
                    dialog = obj.AddComponent<CommonSingle>();
                    break;
                case 2:
                    obj = LoadObjectFromResources("2D/Prefabs/Win_Dialog_002");
                    dialog = obj.AddComponent<CommonDouble>();
                    break;			
			}			
			// Any other type loads nothing and returns null.
			return dialog;
		}
		
		/// <summary>
		/// プレハブを読み込み、NGUIのRootに張り付けた
		/// </summary>
		/// <param name="path">呼び出すプレハブのパス.</param>
		/// <returns></returns>
		private static GameObject LoadObjectFromResources(string path)
		{
			// Finds the panel by its hierarchy path; it must exist in the scene.
			GameObject nguiRoot = GameObject.Find("2DUI/dlgPanel");
			GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>(path)) as GameObject;
			// Setting parent keeps the world transform, so local position and scale are reset
			// afterwards to place the dialog at the panel's origin at unit scale.
			obj.transform.parent = nguiRoot.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			return obj;
		}
		
		/// <summary>
		/// 子オブジェクトを再起処理で探し、パーツを並べた.
		/// </summary>
		/// <param name="obj">Parent.</param>
		/// <param name="name">名前.</param>
		/// <returns></returns>
		private static GameObject SearchObject(GameObject obj, string name)
		{ 
			// Uses the same depth-first, first-match search as BaseComponent.SearchObject, kept
			// private to Manage.
			Transform child_tran = obj.transform;
			if (child_tran.name.Equals(name) == true) {
				return child_tran.gameObject;
			}
			
			// 孫オブジェクト以下を探す
			for(int i = 0; i < child_tran.childCount; ++i) {
				Transform grand_child_tran = child_tran.GetChild(i);
				if (grand_child_tran != null) {
					GameObject grand_child_obj = SearchObject(grand_child_tran.gameObject, name);
					if (grand_child_obj != null) {
						return grand_child_obj;
					}
				}
			}
			
			return null;
		}
	}
}
