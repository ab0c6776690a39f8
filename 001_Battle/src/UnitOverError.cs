/*
 * Shows a modal dialog telling the player how many units exceed their maximum, and routes their
 * choice to the Shop or UnitCompose scene. The Start coroutine adds a fade panel and disables
 * button input. Outside editor debug it also requests bundles and waits for them. It then builds
 * the dialog from table entry itemID, fills its texts, layers widget depths, wires the three
 * buttons and plays the opening tweens. A state value moves from 1 (opening) to 2 (interactive,
 * after the open tween or a 3-second fallback) to 3 (closing). A choice records the target, calls
 * the manager callback and reverses the tweens; when they finish the object is destroyed, and
 * OnDisable unloads the bundle, removes the fade and changes scene.
 */
using UnityEngine;
using System.Collections;
using AttractInput;
using UIGameBundle;
using Common.Menu;

public class UnitOverError : MonoBehaviour
{
	#region Callback_Manager
	/// <summary>
	/// Called on any button choice, before the closing animation.
	/// </summary>
	public delegate void Callbak_Manager();
	#endregion

	#region Enum
	enum SELECTTYPE
	{
		SHOP,
		TRANS,
		BUILD,
	}
	#endregion

	#region Constant
	/// <summary>
	/// Used both to create the fade panel and to delete it in OnDisable.
	/// </summary>
	public const string fade_name = "UnitOverErrorFade";
	#endregion

	GameObject dlg_go;

	//閉じるスイッチ
	int dlg_active = 0;
	//シーンスイッチ
	SELECTTYPE select_type = SELECTTYPE.SHOP;
	Callbak_Manager call_back = null;
	/// <summary>
	/// Seconds left before Update forces the interactive state; reset in Start.
	/// </summary>
	float end = 3.0f;

	public void SetCallBack(Callbak_Manager _manage){
		call_back = _manage;
	}

	//Initializeのコール
	IEnumerator Start ()
	{
		//初期化
		dlg_active = 1;
		// State 1 makes every click handler return early until state 2.
		end = 3.0f;
		select_type = SELECTTYPE.SHOP;
		// The same literal is unloaded in OnDisable.
		int itemID = 205;

		AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 105, 0.7f, fade_name);
		AttractUserInput.Singleton.ButtonInputActiveChange(false);

		if(AttractUserInput.Singleton.IsEditorDebug() == false)
		{
			//アトラス取得
			AssetBundleUIwrapper _bundle = AttractUserInput.Singleton.GetUIBundle();

			// Requested only when not already loaded or requested, so repeated dialogs do not
			// queue duplicates.
			if(!_bundle.IsTextureLoaded(341) && !_bundle.IsRequest(341))
			{
				_bundle.AddBundleLoad(341);
			}

			if(!_bundle.IsTextureLoaded(342) && !_bundle.IsRequest(342))
			{
				_bundle.AddBundleLoad(342);
			}

			// Only this bundle and itemID are waited on; 341 and 342 are requested without
			// waiting.
			if(!_bundle.IsRequest(343))
			{
				_bundle.AddBundleLoad(343);
			}

			while (true)
			{
				if (_bundle.IsLoaded(343))
				{
					break;
                }

				yield return null;
			}

			if(!_bundle.IsRequest(itemID) && !_bundle.IsLoaded(itemID))
			{
				_bundle.AddBundleLoad(itemID);
			}

			while (true)
			{
				if (_bundle.IsLoaded(itemID))
				{
					break;
				}

				yield return null;
			}

		}



		dlg_go = AttractUserInput.Singleton.CreateObjectFromTable(itemID);

		// Example: 105 units with max_unit 100 gives 5, which is inserted into message 97 via
		// ExchangeMessageString.
		int unitOverNum = UnitDataInfo.GetUnitDataTotal()-TBsingletonMonoBehaviour<UserInfo>.Instance.GetUserData().max_unit;

		AttractUserInput.Singleton.SettingRodinFont(dlg_go);

		// A missing child is skipped. Depths layer the parts: frames at 110–111, text and marks at
		// 112, specular at 113, press effect at 114, so effects draw above text.
		Transform _temp = dlg_go.transform.Find("Win_Dialog_000");
		if((bool)_temp)
		{
			_temp.GetComponent<UIWidget>().depth = 110;
		}

		_temp = dlg_go.transform.Find("Win_Dialog_001");
		if((bool)_temp)
		{
			_temp.GetComponent<UIWidget>().depth = 111;
		}

		_temp = dlg_go.transform.Find("Label_DialogHeader");
		if((bool)_temp)
		{
			UILabel lbl = _temp.GetComponent<UILabel>();

			if(lbl != null)
			{
				lbl.text = g_db.UIMessageTable.get_header(97);
			}

			_temp.GetComponent<UIWidget>().depth = 111;
		}

		_temp = dlg_go.transform.Find("Label_Text_001");
		if((bool)_temp){
			UILabel lbl = _temp.GetComponent<UILabel>();

			if(lbl != null)
			{
				int[] number = new int[]{unitOverNum};
				string messageStr = AttractUserInput.Singleton.ExchangeMessageString(g_db.UIMessageTable.get_message(97), number);
				lbl.text = messageStr;
			}


			_temp.GetComponent<UIWidget>().depth = 111;
		}

		Transform _btnl = dlg_go.transform.Find("Btn_Dialog_L");
		if((bool)_btnl)
		{
			UIButton btn = _btnl.GetComponent<UIButton>();

			if(btn != null)
			{
				// The left button leads to Shop, the center to UnitCompose with init value 2, and
				// the right to UnitCompose with init value 4.
				btn.onClick.Add(new EventDelegate(OnClick_Extension));
			}

			Transform lblT = _btnl.FindChild("Btn_Frame");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 111;
			}

			lblT = _btnl.Find("Label_BtnTxt");
			if((bool)lblT)
			{
				UILabel lbl = lblT.GetComponent<UILabel>();
				if(lbl != null)
				{
					lbl.text = g_db.UIMessageTable.get_btnL_Text(97);
				}
				lbl.GetComponent<UIWidget>().depth = 112;
			}

			lblT = _btnl.FindChild("Btn_Mark");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 112;
			}

			lblT = _btnl.FindChild("Btn_Specular");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 113;
			}

			lblT = _btnl.FindChild("Btn_PressEffect");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 114;
			}

			_btnl.GetComponent<UIWidget>().depth = 111;
		}

		Transform _btnc = dlg_go.transform.Find("Btn_Dialog_C");
		if((bool)_btnc)
		{
			UIButton btn = _btnc.GetComponent<UIButton>();


			if(btn != null)
			{
				btn.onClick.Add(new EventDelegate(OnClick_Reinforce));
			}

			Transform lblT = _btnc.FindChild("Btn_Frame");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 111;
			}

			lblT = _btnc.Find("Label_BtnTxt");
			if((bool)lblT)
			{
				UILabel lbl = lblT.GetComponent<UILabel>();
				if(lbl != null)
				{
					lbl.text = g_db.UIMessageTable.get_btnC_Text(97);
				}
				lbl.GetComponent<UIWidget>().depth = 112;
			}

			lblT = _btnc.FindChild("Btn_Mark");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 112;
			}

			lblT = _btnc.FindChild("Btn_Specular");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 113;
			}

			lblT = _btnc.FindChild("Btn_PressEffect");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 114;
			}

			_btnc.GetComponent<UIWidget>().depth = 111;
		}

		Transform _btnr = dlg_go.transform.Find("Btn_Dialog_R");
		if((bool)_btnr)
		{
			UIButton btn = _btnr.GetComponent<UIButton>();


			if(btn != null)
			{
				btn.onClick.Add(new EventDelegate(OnClick_Transfer));
			}

			Transform lblT = _btnr.FindChild("Btn_Frame");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 111;
			}

			lblT = _btnr.Find("Label_BtnTxt");
			if((bool)lblT)
			{
				UILabel lbl = lblT.GetComponent<UILabel>();
				if(lbl != null)
				{
					lbl.text = g_db.UIMessageTable.get_btnR_Text(97);
				}
				lbl.GetComponent<UIWidget>().depth = 112;
			}

			lblT = _btnr.FindChild("Btn_Mark");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 112;
			}

			lblT = _btnr.FindChild("Btn_Specular");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 113;
			}

			lblT = _btnr.FindChild("Btn_PressEffect");
			if((bool)lblT)
			{
				lblT.GetComponent<UIWidget>().depth = 114;
			}

			_btnr.GetComponent<UIWidget>().depth = 111;
		}

		TweenAlpha alpha = dlg_go.GetComponent<TweenAlpha>();
		if((bool)alpha)
		{
			// Added as one-shot, so ForwardEnd fires once when the fade-in ends.
			EventDelegate.Add(alpha.onFinished, new EventDelegate(ForwardEnd),true);
			alpha.PlayForward();
		}
		
		TweenScale scale = dlg_go.GetComponent<TweenScale>();
		if((bool)scale)
		{
			scale.PlayForward();
		}
	}

	//出現終了
	protected void ForwardEnd()
	{
		// Makes the buttons respond.
		dlg_active = 2;
	}

	void Update ()
	{
		// Fallback if the tween is missing or slow. Example: at deltaTime 0.016, end drops below
		// zero on about the 188th frame.
		if(dlg_active == 1 && dlg_go != null)
		{
			//3秒で操作可能にする
			end -= Time.deltaTime;

			if(end < 0)
			{
				dlg_active = 2;
			}
		}else if(dlg_active == 2)
		{
			//Escキーで拡張ボタンと同じ挙動
			if(brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape, false, false, false, false))
			{
				OnClick_Extension();
			}
		}
	}

	/// <summary>
	/// Runs when the object is disabled, including after CallEndEventDelegate destroys it, so the
	/// scene move happens here. Each call is guarded so nothing is called on a missing singleton.
	/// </summary>
	void OnDisable()
	{
		if(AttractUserInput.Singleton != null)
		{
			AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(205);
		}

		// Shop is the default when no choice changed select_type.
		string next = "Shop";

		switch(select_type)
		{
		case SELECTTYPE.SHOP:
			next = "Shop";
			break;
		// Both compose choices flag the scene move and initialize the compose scene with a
		// different value before moving.
		case SELECTTYPE.BUILD:
			
			if(AttractUserInput.Singleton != null)
			{
				AttractUserInput.Singleton.SetComposeSceneMove();
				AttractUserInput.Singleton.ComposeSceneInitialize(2);
			}
			next = "UnitCompose";
			break;
		case SELECTTYPE.TRANS:
			
			if(AttractUserInput.Singleton != null)
			{
				AttractUserInput.Singleton.SetComposeSceneMove();
				AttractUserInput.Singleton.ComposeSceneInitialize(4);
			}
			next = "UnitCompose";
			CommonMoveScene.MoveScene("UnitCompose");
			break;
		}

		if(AttractUserInput.Singleton != null)
		{
			AttractUserInput.Singleton.DeleteFadeOut(fade_name);
		}

		CommonMoveScene.MoveScene(next);
	}

	//拡張ボタン
	protected void OnClick_Extension()
	{
		// Clicks count only in state 2 while no other input is in progress. Setting state 3 below
		// blocks repeated clicks and Escape.
		if(dlg_active != 2)
		{
			return;
		}

		if (AttractUserInput.Singleton.IsInput)
		{
			return;
		}

		if (call_back != null)
		{
			call_back();
		}

		dlg_active = 3;
		select_type = SELECTTYPE.SHOP;

		TweenAlpha alpha = dlg_go.GetComponent<TweenAlpha>();
		if((bool)alpha)
		{
			// Cleared so that only the destroy delegate runs when the reverse fade ends.
			alpha.onFinished.Clear();
			EventDelegate.Add(alpha.onFinished, new EventDelegate(CallEndEventDelegate),true);

			alpha.PlayReverse();
		}
		
		TweenScale scale = dlg_go.GetComponent<TweenScale>();
		if((bool)scale)
		{
			scale.PlayReverse();
		}
	}

	//強化
	protected void OnClick_Reinforce()
	{
		if(dlg_active != 2)
		{
			return;
		}

		if( AttractUserInput.Singleton.IsInput ){
			return;
		}

		if (call_back != null)
		{
			call_back();
		}
		
		dlg_active = 3;
		select_type = SELECTTYPE.BUILD;

		TweenAlpha alpha = dlg_go.GetComponent<TweenAlpha>();
		if((bool)alpha)
		{
			alpha.onFinished.Clear();
			EventDelegate.Add(alpha.onFinished, new EventDelegate(CallEndEventDelegate),true);
			alpha.PlayReverse();
		}
		
		TweenScale scale = dlg_go.GetComponent<TweenScale>();
		if((bool)scale)
		{
			scale.PlayReverse();
		}
	}

	//収納
	protected void OnClick_Transfer()
	{
		if(dlg_active != 2)
		{
			return;
		}

		if( AttractUserInput.Singleton.IsInput ){
			return;
		}

		if (call_back != null)
		{
			call_back();
		}
		
		dlg_active = 3;
		select_type = SELECTTYPE.TRANS;

		TweenAlpha alpha = dlg_go.GetComponent<TweenAlpha>();
		if((bool)alpha)
		{
			alpha.onFinished.Clear();
			EventDelegate.Add(alpha.onFinished, new EventDelegate(CallEndEventDelegate),true);

			alpha.PlayReverse();
		}
		
		TweenScale scale = dlg_go.GetComponent<TweenScale>();
		if((bool)scale)
		{
			scale.PlayReverse();
		}
	}

	/// <summary>
	/// Destroying the object triggers OnDisable, which performs the scene change.
	/// </summary>
	protected void CallEndEventDelegate()
	{
		Destroy(this.gameObject);
	}
}
