using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using brivovio;
using Gacha;

/// <summary>
/// Root of the "Gacha" scene: builds the shared out-game UI and the gacha top (tabs from tab_data, the
/// selected tab's gachas with their two draw buttons), gets the list (the tutorial's list in the
/// tutorial), draws through Gacha_Net, plays Gacha_Effect with the drawn units, then shows their names;
/// the back button (and the end of the tutorial draw) go to My page.
/// </summary>
public class GachaSceneManager : TBsingletonMonoBehaviour<GachaSceneManager>
{
	const string TOP_PREFAB = "2D/Prefabs/GachaTop_Set01";
	static readonly Color[] TAB_COLORS = { Color.white, new Color(1f, 0.8f, 0.2f), new Color(0.4f, 0.8f, 1f), new Color(1f, 0.4f, 0.6f), new Color(0.5f, 1f, 0.5f), new Color(0.8f, 0.6f, 1f) };

	public List<REM_STRUCT_tab_data> gacha_PickupList = new List<REM_STRUCT_tab_data>();
	public List<REM_STRUCT_tab_data> tab_data { get { return gacha_PickupList; } }
	// Tutorial list: the tutorial draw was made already.
	public bool finishTutorialGacha;
	// Whether the last request failed, and its control code (-1 when no reply came).
	public bool isRequestFailed;
	public int controlCode;

	private Gacha_Net _net;
	private Gacha_Effect _effect;
	private GameObject _top;
	private Transform _list;
	private List<REM_STRUCT_new_unit> _drawn;
	private bool _busy = true;

	void Awake()
	{
		if (GameObject.Find("2DUI") == null)
		{
			Instantiate(Resources.Load("Prefabs/2DUI")).name = "2DUI";
		}
		if (GameObject.Find("AttractUserInput") == null)
		{
			GameObject go = Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject;
			go.name = "AttractUserInput";
		}
		AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 90, 1.0f, "FADE_SCREEN");
	}

	IEnumerator Start()
	{
		while (!BrivoVioInstance.Instance.IsInitialize())
		{
			yield return null;
		}
		AttractInput.AttractUserInput.Singleton.LoadWithTips();
		AttractInput.AttractUserInput.Singleton.Initialize();
		UIToolCommon.CreateMainStatusWindow();
		UIToolCommon.SetUIButtonClickEvent(UIToolCommon.CreateBackBtn(), new EventDelegate(OnClickBack));
		UIToolCommon.CreateBackBtnHeader();
		AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(167));
		UIToolCommon.CreateMainMenuWindow().GetComponentInChildren<MenuControl>().Initialize(true);
		AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

		_net = gameObject.AddComponent<Gacha_Net>();
		_effect = gameObject.AddComponent<Gacha_Effect>();
		if (UserInfo.isTutorial)
		{
			_net.RequestTutorialGachaList();
		}
		else
		{
			_net.RequestDiaData();
			_net.RequestGachaList();
		}
		yield return StartCoroutine(WaitNet());
		while (!isRequestFailed && !_effect.isBuilt)
		{
			yield return null;
		}
		AttractInput.AttractUserInput.Singleton.StopLoading();
		DeleteFade();
		if (isRequestFailed)
		{
			_busy = false;
			yield break;
		}
		// The tutorial draw is made once; after it the tutorial goes on at My page.
		if (UserInfo.isTutorial && finishTutorialGacha)
		{
			Common.Menu.CommonMoveScene.MoveScene("Mypage");
			yield break;
		}
		_top = Instantiate(Resources.Load(TOP_PREFAB)) as GameObject;
		_top.name = "GachaTop_Set01";
		_top.transform.parent = GameObject.Find("2DUI").transform;
		_list = _top.transform.Find("List");
		Transform tabs = _top.transform.Find("Tabs");
		for (int i = 0; i < tab_data.Count; i++)
		{
			GameObject tab = Instantiate(_top.transform.Find("Tab").gameObject) as GameObject;
			tab.name = "Tab_" + i;
			tab.transform.parent = tabs;
			tab.SetActive(true);
			Tabparam param = tab.AddComponent<Tabparam>();
			param.index = i;
			param._callBackTop = (index, id) => SelectTab(index);
		}
		SelectTab(0);
		_busy = false;
	}

	private IEnumerator WaitNet()
	{
		yield return null;
		while (NetworkManager.instance.IsRunning())
		{
			yield return null;
		}
		isRequestFailed = _net.ErrCode != "E0000000";
		controlCode = _net.ControlCode;
	}

	public Color GachaTypeColor(int tabId)
	{
		return TAB_COLORS[tabId >= 0 && tabId < TAB_COLORS.Length ? tabId : 0];
	}

	// The tab's gachas, in their order, each with its draw buttons (a blank button is left hidden).
	private void SelectTab(int index)
	{
		if (index >= tab_data.Count) return;
		foreach (Tabparam tab in _top.GetComponentsInChildren<Tabparam>(true))
		{
			tab.SelectCurrent = tab.index == index;
			tab.transform.Find("tabActive").gameObject.SetActive(tab.SelectCurrent);
			tab.transform.Find("tabNonActive").gameObject.SetActive(!tab.SelectCurrent);
		}
		for (int i = _list.childCount - 1; i >= 0; i--)
		{
			DestroyImmediate(_list.GetChild(i).gameObject);
		}
		List<REM_STRUCT_gacha_data> gachas = tab_data[index].gacha_list;
		for (int i = 0; i < gachas.Count; i++)
		{
			REM_STRUCT_gacha_data gacha = gachas[i];
			GameObject row = Instantiate(_top.transform.Find("Gacha").gameObject) as GameObject;
			row.name = "Gacha_" + i;
			row.transform.parent = _list;
			row.SetActive(true);
			row.transform.Find("Label_Banner").GetComponent<UILabel>().text = gacha.banner_image.Length > 0 ? gacha.banner_image[0] : string.Empty;
			SetupButton(row.transform.Find("Btn_Gacha_1"), gacha, gacha.button1);
			SetupButton(row.transform.Find("Btn_Gacha_2"), gacha, gacha.button2);
		}
		_top.transform.Find("Label_Diamond").GetComponent<UILabel>().text = UserInfo.Instance.GetDiamond().ToString();
	}

	private void SetupButton(Transform btn, REM_STRUCT_gacha_data gacha, REM_STRUCT_gacha_button_data button)
	{
		btn.gameObject.SetActive(button.id != 0);
		btn.Find("Label_BtnTxt").GetComponent<UILabel>().text = button.main_string;
		btn.Find("Label_Cost").GetComponent<UILabel>().text = button.cost.ToString();
		UIToolCommon.SetUIButtonClickEvent(btn, new EventDelegate(() => OnClickDraw(gacha, button)));
	}

	private void OnClickDraw(REM_STRUCT_gacha_data gacha, REM_STRUCT_gacha_button_data button)
	{
		if (_busy) return;
		_busy = true;
		StartCoroutine(Draw(gacha, button));
	}

	// A refused draw (too few diamonds, ...) ends here: NetworkManager shows the server's error.
	private IEnumerator Draw(REM_STRUCT_gacha_data gacha, REM_STRUCT_gacha_button_data button)
	{
		_drawn = null;
		if (UserInfo.isTutorial)
		{
			_net.RequestTutorialLottery();
		}
		else
		{
			_net.RequestLottery(gacha.id, button.id, button.cost);
		}
		yield return StartCoroutine(WaitNet());
		if (_drawn == null)
		{
			_busy = false;
			yield break;
		}
		// The unit box and the diamonds as the server holds them after the draw.
		UserInfo.Instance.RequestUnitList();
		UserInfo.Instance.RequestUserData();
		NetworkManager.instance.StartRequest();
		yield return StartCoroutine(WaitNet());
		AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
		GachaEffectDef.UNIT_DATA[] units = new GachaEffectDef.UNIT_DATA[_drawn.Count];
		for (int i = 0; i < units.Length; i++)
		{
			units[i] = new GachaEffectDef.UNIT_DATA(_drawn[i].UnitId, _drawn[i].is_book_add);
		}
		_top.SetActive(false);
		_effect.SetVisibility(true);
		_effect.StartEffect(gacha.effect_id, units, OnEffectEnd);
	}

	public void RecvGachaRotteryList(List<REM_STRUCT_new_unit> units)
	{
		_drawn = units;
	}

	// The drawn units' names; OK goes back to the top (to My page after the tutorial draw).
	private void OnEffectEnd()
	{
		_effect.SetVisibility(false);
		_top.SetActive(true);
		Transform result = _top.transform.Find("Result");
		string names = string.Empty;
		foreach (REM_STRUCT_new_unit unit in _drawn)
		{
			names += (names.Length > 0 ? "\n" : string.Empty) + g_db.CharacterProfile.get_charName(g_db.UnitParam.profile(unit.UnitId)) + (unit.is_book_add != 0 ? " (NEW)" : string.Empty);
		}
		result.Find("Label_Units").GetComponent<UILabel>().text = names;
		result.gameObject.SetActive(true);
		UIToolCommon.SetUIButtonClickEvent(result.Find("Btn_OK"), new EventDelegate(OnClickResultOK));
		SelectTab(0);
	}

	private void OnClickResultOK()
	{
		_top.transform.Find("Result").gameObject.SetActive(false);
		if (UserInfo.isTutorial)
		{
			Common.Menu.CommonMoveScene.MoveScene("Mypage");
			return;
		}
		_busy = false;
	}

	public void DeleteFade()
	{
		AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
	}

	// End of the error dialog shown when the effect could not be built.
	public void Callback_GachaEffectErrorEnd(int button)
	{
		Common.Menu.CommonMoveScene.MoveScene("Mypage");
	}

	private void OnClickBack()
	{
		if (_busy) return;
		_busy = true;
		Common.Menu.CommonMoveScene.MoveScene("Mypage");
	}
}
