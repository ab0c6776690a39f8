using System.Collections;
using UnityEngine;
using brivovio;

namespace Guild
{
	/// <summary>
	/// Root of the "Guild" scene: builds the shared out-game UI, keeps the guild requests
	/// (Guild_Net) and the UI slots (ObjectIndex), and hosts one screen at a time: Guild_Seek
	/// (no guild, applied) or Guild_Top (member); GUILD_END goes back to My page.
	/// </summary>
	public class GuildSceneManager : MonoBehaviour
	{
		public enum GUILD_SCENE
		{
			NONE = -1,
			LAYOUT_SEEK = 0,
			LAYOUT_TOP,
			GUILD_END,
		}

		// The scene's UI objects by ObjectIndex slot.
		public class ObjectArray
		{
			private GameObject[] _objs = new GameObject[ObjectIndex.OBJ_MAX];
			public GameObject GetObj(int index) { return _objs[index]; }
			public void SetObj(int index, GameObject obj) { _objs[index] = obj; }
		}

		public static GuildSceneManager instance;

		public Guild_Net net;
		public ObjectArray ui_Array = new ObjectArray();
		public GuildCommon common = new GuildCommon();

		private GUILD_SCENE _next = GUILD_SCENE.NONE;
		private Guild_Base _scene;

		void Awake()
		{
			instance = this;
			if (GameObject.Find("2DUI") == null)
			{
				Instantiate(Resources.Load("Prefabs/2DUI")).name = "2DUI";
			}
			if (GameObject.Find("AttractUserInput") == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject;
				go.name = "AttractUserInput";
			}
			net = gameObject.AddComponent<Guild_Net>();
		}

		void OnDisable()
		{
			if (instance == this) instance = null;
		}

		IEnumerator Start()
		{
			while (!BrivoVioInstance.Instance.IsInitialize())
			{
				yield return null;
			}
			AttractInput.AttractUserInput.Singleton.LoadWithTips();
			AttractInput.AttractUserInput.Singleton.Initialize();

			ui_Array.SetObj(ObjectIndex.GUILDUI_ROOT, GameObject.Find("2DUI"));
			ui_Array.SetObj(ObjectIndex.MAIN_STATUSWINDOW, UIToolCommon.CreateMainStatusWindow());
			ui_Array.SetObj(ObjectIndex.MAIN_BACKBTN, UIToolCommon.CreateBackBtn());
			ui_Array.SetObj(ObjectIndex.MAIN_HEADER, UIToolCommon.CreateBackBtnHeader());
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(161));
			GameObject menu = UIToolCommon.CreateMainMenuWindow();
			menu.GetComponentInChildren<MenuControl>().Initialize(true);
			ui_Array.SetObj(ObjectIndex.MAINMENUWINDOW, menu);
			UIToolCommon.ShopMoveEnavle(false);
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

			GuildNextScene(GUILD_SCENE.LAYOUT_SEEK);
		}

		// The next screen starts once the current one has finished and destroyed itself.
		void Update()
		{
			if (_scene != null || _next == GUILD_SCENE.NONE)
			{
				return;
			}
			switch (_next)
			{
			case GUILD_SCENE.LAYOUT_SEEK:	_scene = gameObject.AddComponent<Guild_Seek>();	break;
			case GUILD_SCENE.LAYOUT_TOP:	_scene = gameObject.AddComponent<Guild_Top>();	break;
			case GUILD_SCENE.GUILD_END:		Common.Menu.CommonMoveScene.MoveScene("Mypage");	break;
			}
			_next = GUILD_SCENE.NONE;
		}

		public void GuildNextScene(GUILD_SCENE scene)
		{
			_next = scene;
		}

		// The back button runs the current screen's action; one at a time. The same action again (a panel
		// change inside a screen, maybe from the back button itself) stays as it is: a new delegate in its
		// place would run at once in the list that is running.
		public void SetBackButton(EventDelegate.Callback callback)
		{
			UIButton button = ui_Array.GetObj(ObjectIndex.MAIN_BACKBTN).GetComponent<UIButton>();
			if (button.onClick.Count == 1 && button.onClick[0].Equals(callback)) return;
			button.onClick.Clear();
			button.onClick.Add(new EventDelegate(callback));
		}

		public void CreateFade()
		{
			AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 90, 1.0f, "FADE_SCREEN");
		}

		public void DestroyFade()
		{
			AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
		}
	}
}
