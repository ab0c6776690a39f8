/*
 * Builds and runs the dialogs of the map-edit screen. DialogCommonSingle shows one center button
 * and DialogCommonDouble shows a left and right pair, both taking their texts from a message
 * index, while DialogMenu and DialogRule fill fixed message ids into their own labels.
 * DialogManager is added to the dialog panel object by CreateObject, then in Start tries to create
 * a dialog for every DialogType, waits for each to finish initializing, hides it and sorts the
 * list by priority. Touches reach the dialogs through DialogControlMethod once RegisterTouchEvent
 * has been called, and OpenDialog finds a dialog by type, opens it with a callback and can fill
 * its texts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Coroutine = System.Collections.IEnumerator;

namespace PvP.MapEdit
{
	/// <summary>
	/// ダイアログボタン(単独)基底クラス
	/// </summary>
	public class DialogCommonSingle : DialogCommon
	{
		/// <summary>
		/// These indices follow the order of the entries in GetButtonDatas: 0 is center, 1 is left
		/// and 2 is right.
		/// </summary>
		public const int BUTTON_CENTER = 0;
		public const int BUTTON_LEFT = 1;
		public const int BUTTON_RIGHT = 2;

		const int DISP_BUTTON_COUNT = 3;

		/// <summary>
		/// The array order fixes the button indices. The label text is left blank here and is
		/// filled in later by SetupDialog.
		/// </summary>
		protected override DIALOG_BUTTON_DATA[] GetButtonDatas
		{
			get
			{
				return new DIALOG_BUTTON_DATA[]{
					new DIALOG_BUTTON_DATA("Btn_Dialog_C", "Label_BtnTxt", string.Empty),
					new DIALOG_BUTTON_DATA("Btn_Dialog_L", "Label_BtnTxt", string.Empty),
					new DIALOG_BUTTON_DATA("Btn_Dialog_R", "Label_BtnTxt", string.Empty),
				};
			}
		}

		/// <summary>
		/// Hides left and right, so the single-button dialog shows only the center button.
		/// </summary>
		protected override Coroutine Setup()
		{
			SetButtonVisibility(BUTTON_LEFT, false);
			SetButtonVisibility(BUTTON_RIGHT, false);
			yield return null;
		}

		/// <summary>
		/// Cancelling counts as a press of the center button, so its callback runs before the
		/// dialog closes.
		/// </summary>
		public override void Cancel()
		{
			OnClickButton(BUTTON_CENTER);
			Close();
		}

		public override void SetupDialog(int msgTextIndex)
		{
			// The button label, header and message all read the same message index.
			SetButtonText(BUTTON_CENTER, g_db.UIMessageTable.get_btnC_Text(msgTextIndex));
			SetHeaderText(msgTextIndex);
			SetMessageText(msgTextIndex);
		}
	}

	/// <summary>
	/// ダイアログボタン(２択)基底クラス
	/// </summary>
	public class DialogCommonDouble : DialogCommonSingle
	{

		/// <summary>
		/// This override does not call the base Setup, so left and right are not hidden. Only the
		/// center button is switched off.
		/// </summary>
		protected override Coroutine Setup()
		{
			SetButtonVisibility(BUTTON_CENTER, false);
			yield return null;
		}

		/// <summary>
		/// Cancelling counts as a press of the left button.
		/// </summary>
		public override void Cancel()
		{
			OnClickButton(BUTTON_LEFT);
			Close();
		}

		public override void SetupDialog(int msgTextIndex)
		{
			SetButtonText(BUTTON_LEFT, g_db.UIMessageTable.get_btnL_Text(msgTextIndex));
			SetButtonText(BUTTON_RIGHT, g_db.UIMessageTable.get_btnR_Text(msgTextIndex));
			SetHeaderText(msgTextIndex);
			SetMessageText(msgTextIndex);
		}
	}

	/// <summary>
	/// メニュー画面ダイアログ
	/// </summary>
	public class DialogMenu : DialogBase
	{
		/// <summary>
		/// These indices follow the order of the entries in GetButtonDatas.
		/// </summary>
		public const int BUTTON_TEST_PLAY = 0;
		public const int BUTTON_INTERMIT = 1;
		public const int BUTTON_AUTO_PLACE = 2;
		public const int BUTTON_RESET = 3;
		public const int BUTTON_FINISH = 4;

		const int DISP_BUTTON_COUNT = 5;

		protected override DIALOG_BUTTON_DATA[] GetButtonDatas
		{
			get
			{
				// Here the third argument is a numeric message id instead of literal text.
				return new DIALOG_BUTTON_DATA[]{
					new DIALOG_BUTTON_DATA("Btn_Dialog_TestPlay", "Label_BtnTxt", 426),// テストプレイ
					new DIALOG_BUTTON_DATA("Btn_Dialog_Intermit", "Label_BtnTxt", 431),		// 中断して終了
					new DIALOG_BUTTON_DATA("Btn_AutoPlace",		 "Label_BtnTxt", 433),// 自動配置
					new DIALOG_BUTTON_DATA("Btn_Reset",			 "Label_BtnTxt", 435),// リセット
					new DIALOG_BUTTON_DATA("Btn_Finish",			 "Label_BtnTxt", 437),// 完了
				};
			}
		}

		protected override Coroutine Setup()
		{
			int msgId = 425;

			// ダイアログテキスト
			SetHeaderText(msgId);
			SetMessageText(msgId);
			yield return null;
		}

		/// <summary>
		/// Closes without OnClickButton, so no button callback runs.
		/// </summary>
		public override void Cancel()
		{
			// ダミー。キャンセル不可
			Close();
		}

		/// <summary>
		/// The menu sends its message to Label_MapEdit instead of the label used by the base class.
		/// </summary>
		public override void SetMessageText(string strTxt)
		{
			GameObject obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "Label_MapEdit");
			UILabel l_Label = obj.GetComponent<UILabel>();
			l_Label.text = strTxt;
		}
	}

	/// <summary>
	/// ルール(旧操作ガイド)ダイアログ
	/// </summary>
	class DialogRule : DialogBase
	{
		const int DISP_BUTTON_COUNT = 1;

		protected override DIALOG_BUTTON_DATA[] GetButtonDatas
		{
			get
			{
				return new DIALOG_BUTTON_DATA[]{
					new DIALOG_BUTTON_DATA("Btn_Back", "Label_BtnTxt", string.Empty),
				};
			}
		}

		protected override Coroutine Setup()
		{
			int msgId = 430;

			// ダイアログテキスト
			SetHeaderText(msgId);
			SetMessageText(msgId);

			// 「戻る」テキスト
			string[] BUTTON_TEXTS = {
								g_db.UIMessageTable.get_btnC_Text(msgId),
							};
			// DISP_BUTTON_COUNT is 1, which matches the single Btn_Back entry and BUTTON_TEXTS. If
			// it were raised without adding entries, the loop would index out of range.
			for (int i = 0 ; i < DISP_BUTTON_COUNT ; ++i)
			{
				SetButtonText(i, BUTTON_TEXTS[i]);
			}
			yield return null;
		}

		public override void SetHeaderText(string strTxt)
		{
			GameObject obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "Label_Dialog_Header");
			UILabel l_Label = obj.GetComponent<UILabel>();
			l_Label.text = strTxt;
		}

		public override void SetMessageText(string strTxt)
		{
			GameObject obj = Battle.BattleBehaviour.SearchObject(this.gameObject, "Label_EditRule");
			UILabel l_Label = obj.GetComponent<UILabel>();
			l_Label.text = strTxt;
		}
	}

	/// <summary>
	/// ダイアログ管理クラス
	/// </summary>
	public class DialogManager : UIBehaviour
	{
		MapEditScene ctrlMgr;
		List<DialogBase> dialogList = new List<DialogBase>();


		public DialogManager() { }

		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="ctrlMgr">コントロールマネージャ</param>
		/// <returns>インスタンス</returns>
		public static DialogManager CreateObject(MapEditScene ctrlMgr)
		{
			// If this path is not in the scene, Find returns null and AddComponent throws.
			GameObject top = GameObject.Find("2DUI/dlgPanel/Win_MapEditMenuDialog_Set01");
			// Initialize returns this, so the new component comes back already holding ctrlMgr.
			// Unity runs Start later.
			return top.AddComponent<DialogManager>().Initialize(ctrlMgr);
		}

		DialogManager Initialize(MapEditScene ctrlMgr)
		{
			this.ctrlMgr = ctrlMgr;
			return this;
		}

		/// <summary>
		/// Start
		/// </summary>
		/// <returns>コルーチン</returns>
		Coroutine Start()
		{
			// 子ダイアログを生成して登録
			foreach (DialogType dialogType in Enum.GetValues(typeof(DialogType)))
			{
				DialogBase dialog = DialogBase.CreateDialog(gameObject, this, dialogType);
				if (dialog != null)
				{
					// Waits frame by frame so each dialog is hidden and registered only after its
					// own setup is done.
					while (false == dialog.initialized)
					{
						yield return null;
					}
					dialog.SetVisibility(false);
					dialogList.Add(dialog);
				}
			}

			// 優先順位順にソート
			dialogList.Sort
			(
				delegate(DialogBase a, DialogBase b)
				{
					// Sorts in ascending order. For example, a at 0 and b at 100 gives -100, so
					// dialogs with priority 0 come before MENU, RULE, UNIT_MENU and
					// PLATOON_SELECT.
					return (int)(GetDialogPriority(a.GetDialogType()) - GetDialogPriority(b.GetDialogType()));
				}
			);

			yield return null;

			// The flag is set only after every dialog is registered and sorted.
			initialized = true;
		}

		/// <summary>
		/// [タッチ処理]
		/// ボタン操作を受け付けるイベントメソッド
		/// </summary>
		public void RegisterTouchEvent()
		{
			ctrlMgr.touchManager.RegisterTouchEventMethod(DialogControlMethod);
		}

		/// <summary>
		/// [タッチ処理]
		/// ダイアログ操作
		/// </summary>
		/// <param name="phase">フェーズ</param>
		/// <param name="touchPoint">タッチポイント</param>
		void DialogControlMethod(TouchPhase phase, Vector2 touchPoint)
		{
			bool isTouchEnable = false;

			// Acts only while no one else owns touch input or the dialogs already own it.
			if (ctrlMgr.touchStatus == TouchStatus.NONE || ctrlMgr.touchStatus == TouchStatus.DIALOG_CONTROL)
			{
				foreach (DialogBase dialog in dialogList)
				{
					if (dialog.IsVisibility())
					{
						// Any visible dialog claims touch input for the dialogs, even an inactive
						// one. The loop stops at the first active dialog that reports a button
						// hit.
						isTouchEnable = true;
						if (dialog.IsActive())
						{
							if (dialog.ConfirmHitButton(phase, touchPoint))
							{
								break;
							}
						}
					}
				}

				if (isTouchEnable)
				{
					ctrlMgr.touchStatus = TouchStatus.DIALOG_CONTROL;
				}
				else if (ctrlMgr.touchStatus == TouchStatus.DIALOG_CONTROL)
				{
					// Gives touch input back only when the dialogs held it.
					ctrlMgr.touchStatus = TouchStatus.NONE;
				}
			}
		}

		/// <summary>
		/// ダイアログを表示する
		/// </summary>
		/// <param name="type">ダイアログの種類</param>
		/// <param name="act">アクション</param>
		/// <returns>ダイアログ</returns>
		public DialogBase OpenDialog(DialogType type, Action act)
		{
			DialogBase dialog = GetDialog(type);
			if (dialog != null)
			{
				dialog.Open(act);
			}
			return dialog;
		}

		/// <summary>
		/// ダイアログを表示する
		/// </summary>
		/// <param name="type">ダイアログの種類</param>
		/// <param name="msgTextIndex">テキストインデックス</param>
		/// <param name="act">アクション</param>
		/// <returns>ダイア(ry</returns>
		public DialogBase OpenDialog(DialogType type, int msgTextIndex, Action act = null)
		{
			// The dialog is opened first and its texts are set afterwards. act defaults to null.
			DialogBase dialog = OpenDialog(type, act);
			if (dialog != null)
			{
				dialog.SetupDialog(msgTextIndex);
			}
			return dialog;
		}

		/// <summary>
		/// 指定した種類のダイアログを取得する
		/// </summary>
		/// <param name="type">ダイアログの種類</param>
		/// <returns>ダイアログ</returns>
		DialogBase GetDialog(DialogType type)
		{
			foreach (DialogBase dialog in dialogList)
			{
				if (dialog.GetDialogType() == type)
				{
					return dialog;
				}
			}
			// Returns null when no dialog of this type was created, and then OpenDialog opens
			// nothing.
			return null;
		}

		/// <summary>
		/// 暗転を表示する
		/// </summary>
		MenuCommon.FadeOutController fade = null;
		public void ShowFade()
		{
			fade = new MenuCommon.FadeOutController();
			fade.CreateFadeOutCustom("2DUI/dlgPanel", 1, 0f, float.PositiveInfinity, 0.7f, Color.black);
		}

		/// <summary>
		/// 暗転を解除する
		/// </summary>
		public void HideFade()
		{
			// Calling this without an earlier ShowFade does nothing. Clearing the reference also
			// makes a second call do nothing.
			if (fade != null)
			{
				fade.DeleteFade();
				fade = null;
			}
		}

		/// <summary>
		/// ダイアログの優先順位を取得する
		/// </summary>
		/// <param name="type">ダイアログの種類</param>
		/// <returns>優先順位(大きいほど高い)</returns>
		int GetDialogPriority(DialogType type)
		{
			switch (type)
			{
				case DialogType.MENU:
				case DialogType.RULE:
				case DialogType.UNIT_MENU:
				case DialogType.PLATOON_SELECT:
					// These four types get 100 and every other type gets 0.
					return 100;
			}
			return 0;
		}
	}
}
class PvPMapEditDialogManager : PvP.MapEdit.DialogManager
{
}
