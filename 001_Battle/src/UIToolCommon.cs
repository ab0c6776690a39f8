using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared UI helpers of the out-game screens: labels and buttons, the common dialog, the loading
/// and connecting screens, the main status/menu windows and back buttons, tweens, number sprites
/// and the web view. The shared windows are kept here once made; the *Transfer calls, made by
/// CommonMoveScene before a scene change, carry each one that exists over the next LoadLevel.
/// </summary>
public static class UIToolCommon
{
	private const string PREFAB_PATH = "2D/Prefabs/";
	private const string DLG_PANEL = "2DUI/dlgPanel";
	private const string FRONT_PANEL = "2DUI/FrontPanel";

	private static GameObject _connecting;
	private static GameObject _loading;
	private static GameObject _mainFloorWindow;
	private static GameObject _mainMenuWindow;
	private static GameObject _mainStatusWindow;
	private static GameObject _mainBackBtn;
	private static GameObject _mainBackBtnHeader;
	private static GameObject _commonDialog;
	private static GameObject _webViewObject;

	// Parks a live shared object under the resident UI root ("UIResident", kept over LoadLevel) until a screen reuses it.
	private static void Transfer(GameObject obj)
	{
		GameObject resident = GameObject.Find("UIResident");
		if (obj != null && resident != null) obj.transform.parent = resident.transform;
	}

	public static void ConnectingDontDestroyTransfer() { Transfer(_connecting); }
	public static void LoadingDontDestroyTransfer() { Transfer(_loading); }
	public static void MainFloorWindowTransfer() { Transfer(_mainFloorWindow); }
	public static void MainMenuWindowTransfer() { Transfer(_mainMenuWindow); }
	public static void MainStatusWindowTransfer() { Transfer(_mainStatusWindow); }
	public static void MainBackBtnTransfer() { Transfer(_mainBackBtn); }
	public static void MainBackBtnHeaderTransfer() { Transfer(_mainBackBtnHeader); }
	public static void CommonDialogTransfer() { Transfer(_commonDialog); }

	// Returns the kept object, put under the current scene's parent, or a new one from the prefab
	// "2D/Prefabs/<name>" when none is alive. The object is named without "(Clone)".
	private static GameObject Reuse(ref GameObject kept, string name, string parentPath)
	{
		if (kept == null)
		{
			kept = Object.Instantiate(Resources.Load<GameObject>(PREFAB_PATH + name)) as GameObject;
			kept.name = name;
		}
		GameObject parent = GameObject.Find(parentPath);
		if (parent != null && kept.transform.parent != parent.transform)
		{
			Vector3 scale = kept.transform.localScale;
			Vector3 pos = kept.transform.localPosition;
			kept.transform.parent = parent.transform;
			kept.transform.localScale = scale;
			kept.transform.localPosition = pos;
			kept.layer = parent.layer;
		}
		kept.SetActive(true);
		return kept;
	}

	#region labels, buttons, sprites

	public static void SetLabelText(Transform trans, string text)
	{
		if (trans == null) return;
		UILabel label = trans.GetComponent<UILabel>();
		if (label != null) label.text = text;
	}

	public static void SetLabelText(GameObject obj, string text)
	{
		if (obj != null) SetLabelText(obj.transform, text);
	}

	// The delegate is added to the button's click list; a transform without UIButton is left alone.
	public static void SetUIButtonClickEvent(Transform trans, EventDelegate del)
	{
		if (trans == null) return;
		UIButton button = trans.GetComponent<UIButton>();
		if (button != null) EventDelegate.Add(button.onClick, del);
	}

	public static void SetUIButtonClickEvent(GameObject obj, EventDelegate del)
	{
		if (obj != null) SetUIButtonClickEvent(obj.transform, del);
	}

	public static void ChangeSpriteData(Transform trans, string spriteName)
	{
		UISprite sprite = trans.GetComponent<UISprite>();
		if (sprite != null) sprite.spriteName = spriteName;
	}

	// Digit sprites end in one digit ("Num_0" .. "Num_9"): the last character is replaced by num.
	public static string NumberExhchangeTexture(string spriteName, int num)
	{
		return spriteName.Substring(0, spriteName.Length - 1) + num.ToString();
	}

	// objectNames[i] below root shows digit nums[i] (ones first, as NumberNumData gives them).
	public static void SetNumSprite(Transform root, string[] objectNames, int[] nums)
	{
		for (int i = 0; i < objectNames.Length && i < nums.Length; i++)
		{
			Transform t = FindChild(root, objectNames[i]);
			if (t == null) continue;
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = NumberExhchangeTexture(sprite.spriteName, nums[i]);
		}
	}

	public static int CountChar(string str, char key)
	{
		int count = 0;
		foreach (char c in str) if (c == key) count++;
		return count;
	}

	private static Transform FindChild(Transform root, string name)
	{
		if (root.name == name) return root;
		for (int i = 0; i < root.childCount; i++)
		{
			Transform t = FindChild(root.GetChild(i), name);
			if (t != null) return t;
		}
		return null;
	}

	// Components T on root and below; inactive objects are skipped unless activeStateIgnore.
	public static List<T> FindObjectsOfComponent2D<T>(Transform root, bool activeStateIgnore = false) where T : Component
	{
		List<T> list = new List<T>();
		Collect(root, activeStateIgnore, list);
		return list;
	}

	private static void Collect<T>(Transform t, bool activeStateIgnore, List<T> list) where T : Component
	{
		if (!activeStateIgnore && !t.gameObject.activeSelf) return;
		list.AddRange(t.GetComponents<T>());
		for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), activeStateIgnore, list);
	}

	#endregion

	#region tweens

	public static void PlayTween<T>(Transform trans, bool forward) where T : UITweener
	{
		T tween = trans.GetComponent<T>();
		if (tween != null)
		{
			tween.ResetToBeginning();
			tween.Play(forward);
		}
	}

	// Plays every tween of the group below root (reset first when reset is true) and returns the
	// longest delay + duration, the time until all have finished.
	public static float PlayAllChildTween(GameObject root, bool forward, bool reset, int group)
	{
		float time = 0f;
		foreach (UITweener tween in root.GetComponentsInChildren<UITweener>(true))
		{
			if (tween.tweenGroup != group) continue;
			if (reset) tween.ResetToBeginning();
			tween.Play(forward);
			time = Mathf.Max(time, tween.delay + tween.duration);
		}
		return time;
	}

	#endregion

	#region common dialog, loading, connecting

	// A new common dialog (prefab Win_Dialog_002) on the dialog panel; CommonDlg02_Initialize fills it.
	public static CommonDlgCtrl002 CreateCommonDialog()
	{
		_commonDialog = null;
		GameObject obj = Reuse(ref _commonDialog, "Win_Dialog_002", DLG_PANEL);
		CommonDlgCtrl002 ctrl = obj.GetComponent<CommonDlgCtrl002>();
		return ctrl != null ? ctrl : obj.AddComponent<CommonDlgCtrl002>();
	}

	public static GameObject CreateLoading() { return Reuse(ref _loading, "Loading", DLG_PANEL); }

	// The same loading screen; its tips panel has no text of its own here (LoadingTipsParam holds ids only).
	public static GameObject CreateLoadingWithTipsDialog() { return CreateLoading(); }

	public static void StopLoading()
	{
		if (_loading != null) _loading.SetActive(false);
	}

	public static GameObject CreateConnecting() { return Reuse(ref _connecting, "Connecting", DLG_PANEL); }

	public static void StopConnecting()
	{
		if (_connecting != null) _connecting.SetActive(false);
	}

	#endregion

	#region main windows

	public static GameObject CreateMainStatusWindow() { return Reuse(ref _mainStatusWindow, "MainStatus_Win", FRONT_PANEL); }
	public static GameObject CreateMainMenuWindow() { return Reuse(ref _mainMenuWindow, "MainMenu_Window", FRONT_PANEL); }
	public static GameObject CreateBackBtn() { return Reuse(ref _mainBackBtn, "Main_BackBtn", FRONT_PANEL); }
	public static GameObject CreateBackBtnHeader() { return Reuse(ref _mainBackBtnHeader, "Main_Header", FRONT_PANEL); }

	// Whether the menu's shop button may move to the shop; screens turn it off while they load.
	public static void ShopMoveEnavle(bool enable)
	{
		if (_mainMenuWindow == null) return;
		Transform btn = FindChild(_mainMenuWindow.transform, "Btn_Shop");
		if (btn != null)
		{
			UIButton button = btn.GetComponent<UIButton>();
			if (button != null) button.isEnabled = enable;
		}
	}

	// True while the in-game UI set (IngameUI_Set02) is kept under "UIResident".
	public static bool IsCacheInGameUISet()
	{
		GameObject resident = GameObject.Find("UIResident");
		return resident != null && resident.transform.Find("IngameUI_Set02") != null;
	}

	#endregion

	#region web view

	// The frame around the web view: prefab WebView_Frame on the dialog panel, kept for deletion.
	public static GameObject CreateWebViewObject()
	{
		_webViewObject = null;
		return Reuse(ref _webViewObject, "WebView_Frame", DLG_PANEL);
	}

	// Opens url in the native web view (WebViewInterFace loads it on Start) inside the frame; close
	// runs on the frame's close button and on the back key. The margins are the frame's fixed insets.
	public static WebViewInterFace CreateWebViewInterFace(GameObject frame, string url, EventDelegate close, bool isWebView)
	{
		WebViewInterFace view = WebViewInterFace.CreateInstance();
		view.Initialize(url, 40, 120, 40, 120, isWebView);
		view.CallEscapeEvent(close);
		if (frame != null) SetUIButtonClickEvent(FindChild(frame.transform, "Btn_Close"), close);
		return view;
	}

	public static void DeleteWebViewInterface()
	{
		WebViewInterFace.Delete();
		_webViewObject = null;
	}

	#endregion
}
