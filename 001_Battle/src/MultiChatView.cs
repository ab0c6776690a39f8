/*
 * Shows incoming chat phrases in six label rows. Start wraps each row in a LineObject, waits for
 * the rows to initialize, and then registers ShowText with the chat manager. Received or directly
 * supplied texts go into a queue. Each frame, Update moves at most one queued text into the first
 * row whose latch is clear; a row clears its latch once its tween stops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Multi.UI.ChatViewItem;
using AttractInput;

/// <summary>
/// メッセージを交換しやすくする為のテキストビューのクラス
/// </summary>
public class MultiChatView : Battle.BattleBehaviour
{
	/// <summary>
	/// 表示できる最大行数
	/// </summary>
	private const int rowMax = 6;
	/// <summary>
	/// 余力のある残り行数
	/// </summary>
	private const int RESIDUAL_ROW = 4;

	/// <summary>
	/// 表示用行オブジェクトの配列
	/// </summary>
	[SerializeField]
	private LineObject[] _lineObject = new LineObject[rowMax];

	/// <summary>
	/// 表示テキストのキュー
	/// </summary>
	private Queue<TEXT_DATA> _textDataQueue = new Queue<TEXT_DATA>();

	/// <summary>
	/// インスタンスを作成する
	/// </summary>
	public static MultiChatView CreateObject()
	{
		// マルチチャットビューのオブジェクトを生成する
		GameObject obj = null;

		// 無保証でUIマネージャの「_instance」を使うと、アトラクトのビューにAssetBundle側の
		// オブジェクトを表示させるに破綻しない。開発時はたまたまAssetBundleのパラメーターを
		// 使うようにしていたので問題なかったが、ローカルではUIMgr.BattleUIManager.Instance
		// がnullになっているって事に注意
		if (UIMgr.BattleUIManager.Instance != null)
		{
			obj = UIMgr.BattleUIManager.Instance.CreateObjectFromTable(281);
		}
		else if (AttractUserInput.Singleton != null)
		{
			obj = AttractUserInput.Singleton.CreateObjectFromTable(281);
		}

		// When neither manager exists, no object is built and CreateObject returns null, so
		// callers must check.
		MultiChatView instance;
		if (obj != null)
		{
			// テキストビューのスクリプトをアタッチして、初期化する
			instance = obj.AddComponent<MultiChatView>();
		}
		else
		{
			instance = null;
		}

		return instance;
	}

	/// <summary>
	/// テキスト色の配列
	/// </summary>
	public static string[] textColor
	{
		get
		{
			// Builds a new array on every access; ShowText picks one tag by textColorIndex and
			// closes it with [-].
			return new string[] { "[FF0020]", "[00DC00]", "[F0C800]", "[0078FF]" };
		}
	}

	// Use this for initialization
	private IEnumerator Start()
	{
		// リストの最大行数分のメッセージオブジェクトを生成する
		for (int i = 0; i < rowMax; i++)
		{
			// Rows are created and awaited one at a time until their Start sets initialized, so
			// every slot of _lineObject is filled before ShowText is registered.
			LineObject obj = LineObject.CreateObject(this, this.gameObject, i);
			// オブジェクトが出来上がるまで待つ
			while (obj == null || !obj.initialized)
			{
				yield return null;
			}

			this._lineObject[i] = obj;
		}

		// テキスト交換マネージャーを取得するまで待つ
		while (CoopBattle.MultiChatManager.Instance == null)
		{
			yield return null;
		}

		// テキスト受信を受けた際の機能を、テキスト交換マネージャーに設定する
		CoopBattle.MultiChatManager.Instance.RegisterReceiveMethod(ShowText);
	}

	/// <summary>
	/// チャットでメッセージを受け取る適時呼ばれる
	/// </summary>
	/// <param name="textColorIndex">色のインデックス</param>
	/// <param name="tableInstId">固定文言テーブルのインスタンスＩＤ</param>
	private void ShowText(Int32 textColorIndex, Int32 tableInstId)
	{
		// 範囲外の値は受け取り無視
		var fixedPhrases = g_db.MissionMultiChatFixedPhrase;
		// With four colors, index 4 or any negative index is dropped, as is a phrase id at or
		// beyond the table size.
		if (textColorIndex < 0 ||
			textColorIndex >= textColor.Length ||
			tableInstId < 0 ||
			tableInstId >= fixedPhrases.GetSize())
		{
			return;
		}

		string text = string.Format("{0}{1}[-]", textColor[textColorIndex], g_db.MissionMultiChatFixedPhrase.get_text(tableInstId));

		// 表示文言のキューに登録する
		this._textDataQueue.Enqueue(new TEXT_DATA(textColorIndex, text));
	}

	/// <summary>
	/// アトラクト画面等から文言を直接表示する
	/// </summary>
	/// <param name="text"></param>
	public void ShowText(string text)
	{
		// Passes 0 as the first TEXT_DATA value and adds no color tag, so the text is shown as
		// given.
		this._textDataQueue.Enqueue(new TEXT_DATA(0, text));
	}

	/// <summary>
	/// 表示待ちの文言が存在し、表示可能の行があるかを確認し、表示を確定する
	/// </summary>
	private void ConfirmActiveLineObject()
	{
		if (this._textDataQueue.Count <= 0)
		{
			return;
		}

		// Fills only the first row whose latch is clear, so at most one text leaves the queue per
		// frame; if all six rows are latched, the text waits in the queue.
		foreach (LineObject lineObject in this._lineObject)
		{
			if (lineObject.latchStick == true)
			{
				continue;
			}

			lineObject.Show(this._textDataQueue.Dequeue());
			break;
		}
	}

	// Update is called once per frame
	private void Update()
	{
		// 各行オブジェクトのステータスを順に確認し、キューから取り出した文言を表示させていくか判別する
		ConfirmActiveLineObject();
	}
}
