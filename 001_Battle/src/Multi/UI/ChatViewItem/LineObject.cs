using UnityEngine;

namespace Multi.UI.ChatViewItem
{
	/// <summary>
	/// One chat row. It is latched from Show until its tween stops.
	/// </summary>
	class LineObject : Battle.BattleBehaviour
	{
		/// <summary>
		/// 文言の持ち時間（秒数）
		/// </summary>
		private const int LIFE_TIME = 6;

		/// <summary>
		/// 持ち時間の猶予時間を引いた、ログの削除開始の時間（秒数）
		/// </summary>
		private const int DELETE_TIME = 4;

		/// <summary>
		/// 所有しているチャットビュー
		/// </summary>
		private MultiChatView _multiChatView;

		/// <summary>
		/// 表示文言のラベル
		/// </summary>
		private UILabel _text;

		/// <summary>
		/// トゥイーン管理クラス
		/// </summary>
		private Common.TweenController _tc;

		/// <summary>
		/// 表示の残り時間の値
		/// </summary>
		[SerializeField]
		private int _textTimer = DELETE_TIME;

		/// <summary>
		/// 新しく表示文言入れ替えたか判別するラッチ
		/// </summary>
		[SerializeField]
		private bool _latchNewText = false;

		/// <summary>
		/// インスタンスを作成する
		/// </summary>
		public static LineObject CreateObject(MultiChatView owner, GameObject baseModel, int num)
		{
			// 行のオブジェクト名
			string baseTableName = string.Format("Label_{0:000}", num + 1);

			// 行オブジェクトを取得する
			GameObject lineObject = SearchObject(baseModel, baseTableName);

			// 行のスクリプトをアタッチして、初期化する
			LineObject instance = lineObject.AddComponent<LineObject>();
			// Start has not run yet at this point. The view waits for initialized before using the
			// line.
			instance._multiChatView = owner;

			return instance;
		}

		/// <summary>
		/// 行の余力を返す
		/// </summary>
		public int levelOfResidion
		{
			get
			{
				return this._textTimer;
			}
		}

		/// <summary>
		/// 新しい文言を張り付けた事が確定しているかどうか
		/// </summary>
		public bool latchStick
		{
			get 
			{ 
				return _latchNewText;
			}
		}

		// Use this for initialization
		private void Start()
		{
			// 表示文言のラベルを取得する
			this._text = this.GetComponent<UILabel>();

			// フォントの設定を行う
			UIMgr.BattleUIManager.Instance.SettingRodinFont(this.gameObject);

			// トゥイーンのコントロールクラスを、自身に追加する。
			_tc = this.gameObject.AddComponent<Common.TweenController>();
			// 関連付けられているトゥイーンのコントロールを設定する。
			_tc.RegisterTweenAnimations(this.gameObject);

			// DELETE_TIME is the timer value while no text is shown.
			this._textTimer = DELETE_TIME;

			// MultiChatView's Start polls this flag before it stores the line.
			this.initialized = true;	// 初期化済みフラグを立てる
		}

		// Update is called once per frame
		private void Update()
		{
			// メッセージログを張り付けた事が確定していて、アニメーションが停止している場合
			if (_latchNewText == true && IsActive())
			{
				// テキスト交換回数減算
				if (_textTimer == CoopBattle.CoopBattleCmdAccess.TEXT_CHANGE_NONE)
				{
					// Clearing the latch makes the line available again to
					// ConfirmActiveLineObject.
					CoopBattle.MultiChatManager.Instance.SubstractSendCount();
				}

				// ログ張り付けたフラグをリセットする
				_latchNewText = false;
			}
		}

		/// <summary>
		/// 表示を行う
		/// </summary>
		/// <param name="labelText">表示するテキスト</param>
		public void Show(int textLevel, string labelText)
		{
			// textLevel replaces the timer, so it decides whether the send count is reduced later.
			this._textTimer = textLevel;
			
			this._text.text = labelText;
			
			// トゥイーンの実行を行う
			_tc.PlayFoward();
			
			// The latch is set after the tween starts, so the view skips this line until the
			// animation stops.
			_latchNewText = true;
		}

		/// <summary>
		/// 表示を行う
		/// </summary>
		/// <param name="value">表示用データ構造体</param>
		public void Show(TEXT_DATA value)
		{
			Show(value.protectionTime, value.text);
		}

		/// <summary>
		/// インスタンスの遺留品を削除する
		/// </summary>
		public void Reset() 
		{
			this._textTimer = DELETE_TIME;

			_text.text = string.Empty;
		}

		/// <summary>
		/// オブジェクトがアクティブかどうか調べる
		/// </summary>
		/// <returns>true:アクティブ,false:非アクティブ</returns>
		public bool IsActive() 
		{
			// トゥイーンが停止している状態を
			// アクティブ状態として扱う
			return _tc.IsStopAnimation();
		}
	}
}
