using UnityEngine;
using System.Collections;

namespace Battle.Multi.SystemMessageViewItem
{
	/// <summary>
	/// Label and tween used to play a single system notice.
	/// </summary>
	class MessageObject : BattleBehaviour
	{
		/// <summary>
		/// トゥイーンコントローラ
		/// </summary>
		private Common.TweenController _tc;
		
		/// <summary>
		/// ラベル
		/// </summary>
		private UILabel _label;

		// Use this for initialization
		private IEnumerator Start()
		{
			// トゥイーンのコントロールクラスを、自身に追加する。
			_tc = this.gameObject.AddComponent<Common.TweenController>();
			// 関連付けられているトゥイーンのコントロールを設定する。
			_tc.RegisterTweenAnimations(this.gameObject);

			// ラベル取得
			_label = this.gameObject.GetComponent<UILabel>();
			
			// Other code waits for this flag before calling Play.
			initialized = true;	// 初期化済みフラグを立てる

			yield break;
		}

		public void Play(string sentence)
		{
			// ラベルに文字列を設定
			_label.text = sentence;

			// トゥイーンの実行を行う
			_tc.PlayFoward();
		}

		/// <summary>
		/// 再生中かどうか
		/// </summary>
		public bool IsPlaying()
		{
			// A running tween counts as playing.
			return !_tc.IsStopAnimation();
		}
		
		public void Reset()
		{
			// Clears the text and stops the tween, so IsPlaying reports false afterwards.
			_label.text = string.Empty;

			// トゥイーン
			_tc.Stop();
		}
	}
}
