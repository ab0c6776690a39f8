using System.Collections;
using UnityEngine;
using AttractInput;
using brivovio;
using Common.Menu;

/// <summary>
/// Root of the "Mypage" scene, the hub: logs in and fetches the page's counts and banners
/// (MyPage_net), checks the master tables, shows the header from UserInfo, the rotation banner,
/// the unit actors of the primary deck and the notice pop-ups, and moves to the scene a menu
/// button or a banner names.
/// </summary>
public class MyPageMain : MonoBehaviour
{
	// PoPUpManager location of the notices shown on My page.
	public const int POPUP_LOCATION = 1;

	// Menu button (in 2D/Prefabs/MyPage_Main) -> the scene it moves to; the present box (Btn_Present) is a window over the page.
	static readonly string[,] MENU = {
		{ "Btn_Unit", "UnitCompose" }, { "Btn_Gacha", "Gacha" }, { "Btn_Shop", "Shop" }, { "Btn_Quest", "Quest" },
		{ "Btn_Sortie", "Select_Stage" }, { "Btn_PvP", "PVP" }, { "Btn_Friend", "Friend" }, { "Btn_Guild", "Guild" },
		{ "Btn_Option", "Option" },
	};

	public MyPage_net net;
	MyPage.Mypage_RotationBanner m_banner;
	MyPgAC.MyPage_UnitACMgr m_unitMgr;
	GameObject m_layout;
	bool m_ready;
	bool m_moving;

	public bool IsReady { get { return m_ready; } }
	public bool IsPopUpEnd { get; private set; }

	void Awake()
	{
		if (GameObject.Find("AttractUserInput") == null)
		{
			GameObject input = Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject;
			input.name = "AttractUserInput";
		}
		if (GameObject.Find("2DUI") == null)
		{
			GameObject ui = Instantiate(Resources.Load("Prefabs/2DUI")) as GameObject;
			ui.name = "2DUI";
		}
	}

	IEnumerator Start()
	{
		while (!BrivoVioInstance.Instance.IsInitialize())
		{
			yield return null;
		}
		AttractUserInput.Singleton.Initialize();
		AttractUserInput.Singleton.LoadWithTips();
		// Tutorial steps of the later screens run through the resident tutorial system.
		Tutorial.OutGameTutorialSystem.CreateInstance();

		net = gameObject.AddComponent<MyPage_net>();
		net.Initialize(this);
		net.RequestLogin();
		net.RequestInfo();
		net.RequestCheckDB();
		NetworkManager.instance.StartRequest();
		while (NetworkManager.instance.IsRunning())
		{
			yield return null;
		}
		// A failed info request leaves no banner list: the carousel starts empty.
		if (net.RotatingBanner == null)
		{
			net.CallBack_CallInfoSuccess(0, 0, 0, new System.Collections.Generic.List<REM_STRUCT_rotating_banner>());
		}

		UIToolCommon.CreateMainStatusWindow();
		UIToolCommon.CreateMainMenuWindow().GetComponentInChildren<MenuControl>().Initialize(false);
		AttractUserInput.Singleton.InitHeaderInfo();
		CreateLayout();

		m_banner = new MyPage.Mypage_RotationBanner();
		m_banner.Mypage_RotationBannerInitialize(this);
		m_banner.CreateBannerFirst(m_layout.transform.Find("BannerPanel").gameObject);

		CreateUnits();

		yield return StartCoroutine(AttractUserInput.Singleton.WaitStopLoading());
		m_ready = true;
		PoPUpManager._endEvent += OnPopUpEnd;
		PoPUpManager.StartPopUpDlg(POPUP_LOCATION);
	}

	void CreateLayout()
	{
		m_layout = Instantiate(Resources.Load("2D/Prefabs/MyPage_Main")) as GameObject;
		m_layout.name = "MyPage_Main";
		Transform parent = GameObject.Find("2DUI/FrontPanel").transform;
		m_layout.transform.parent = parent;
		AttractUserInput.Singleton.SettingRodinFont(m_layout);
		for (int i = 0; i < MENU.GetLength(0); i++)
		{
			string scene = MENU[i, 1];
			UIToolCommon.SetUIButtonClickEvent(m_layout.transform.Find(MENU[i, 0]), new EventDelegate(() => OnClickScrollBtn(scene)));
		}
		UIToolCommon.SetUIButtonClickEvent(m_layout.transform.Find("Btn_Present"), new EventDelegate(OnClickPresent));
		ShowBadges();
		m_layout.transform.Find("Label_LoginBonus").gameObject.SetActive(net.data != null && net.data.getFirstLoginFlag());
		if (net.SupportPoint != null)
		{
			UIToolCommon.SetLabelText(m_layout.transform.Find("Label_SupportPoint"), net.SupportPoint.TotalSupportPoint.ToString());
		}
	}

	// The counts of friend requests, unreceived presents and quests to receive (MyPage_net.RequestInfo).
	void ShowBadges()
	{
		UIToolCommon.SetLabelText(m_layout.transform.Find("Btn_Friend/Label_Badge"), UserInfo._FriendRequestNum.ToString());
		UIToolCommon.SetLabelText(m_layout.transform.Find("Btn_Present/Label_Badge"), UserInfo._presentCount.ToString());
		UIToolCommon.SetLabelText(m_layout.transform.Find("Btn_Quest/Label_Badge"), UserInfo._questCount.ToString());
	}

	// The first units of the primary deck stand on the page, each placed by its MyPageUnitParam row.
	void CreateUnits()
	{
		m_unitMgr = new MyPgAC.MyPage_UnitACMgr();
		UserInfo.Instance.UpdateUnitList();
		GameObject stage = new GameObject("MyPageUnits");
		int[] ids = UserInfo.Instance.GetDeckData(UserInfo.Instance.GetPrimaryDeck() + 1).unitIdArray;
		int pos = 0;
		for (int i = 0; i < ids.Length && pos < MyPgAC.MyPage_UnitACMgr.UNIT_NUM_MAX; i++)
		{
			UnitDataInfo.UnitClassData unit = ids[i] != 0 ? UnitDataInfo.GetUnitData(ids[i]) : null;
			if (unit == null)
			{
				continue;
			}
			GameObject model = Instantiate(Resources.Load("Prefabs/MyPageUnit")) as GameObject;
			model.name = "Unit_" + pos;
			model.transform.parent = stage.transform;
			m_unitMgr.MyPgUnitInitilize(model, unit.UnitId, UnitDataInfo.GetDataLevel(unit), pos, 0);
			pos++;
		}
		m_unitMgr._unitNum = pos;
		m_unitMgr.StartTime();
	}

	public MyPgAC.MyPage_UnitACMgr UnitMgr { get { return m_unitMgr; } }

	void Update()
	{
		if (!m_ready)
		{
			return;
		}
		m_banner.OnUpdate();
		m_unitMgr.OnUpdate();
	}

	// The notice shown here is kept as seen (popupflg.json), so it does not come back on the next start.
	void OnPopUpEnd()
	{
		PoPUpManager.UpdatePoPUpDlgData(POPUP_LOCATION);
		IsPopUpEnd = true;
	}

	// The present box: a window over the page that closes by destroying itself; then the page's counts are fetched again for the badges.
	void OnClickPresent()
	{
		if (!m_ready || m_moving)
		{
			return;
		}
		m_moving = true;
		StartCoroutine(ShowPresentBox());
	}

	IEnumerator ShowPresentBox()
	{
		GameObject box = new GameObject("PresentBox");
		box.transform.parent = GameObject.Find("2DUI").transform;
		box.AddComponent<PresentBox.Main>();
		while (box != null)
		{
			yield return null;
		}
		net.RequestInfo();
		NetworkManager.instance.StartRequest();
		while (NetworkManager.instance.IsRunning())
		{
			yield return null;
		}
		ShowBadges();
		m_moving = false;
	}

	// A menu button or a banner: the scene it names.
	public void OnClickScrollBtn(string sceneName)
	{
		if (!m_ready || m_moving)
		{
			return;
		}
		m_moving = true;
		CommonMoveScene.MoveScene(sceneName);
	}

	// A banner with a web page: the page in the web view, closed by its frame's close button.
	public void OpenWebView(string url)
	{
		GameObject frame = UIToolCommon.CreateWebViewObject();
		UIToolCommon.CreateWebViewInterFace(frame, url, new EventDelegate(() =>
		{
			UIToolCommon.DeleteWebViewInterface();
			Destroy(frame);
		}), true);
	}
}
