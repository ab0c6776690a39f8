using System.Collections;
using UnityEngine;
using brivovio;

namespace OptionMenu
{
	/// <summary>
	/// Root of the "Option" scene (the global OptionMenuManager is the scene's component): builds the
	/// out-game frame and the options layout (UIParam 203, MenuTop_Set01), holds the sound and battle
	/// switches the layouts show, and hosts one OptionMenu_Base layout at a time. The settings layout
	/// is the one the tree has; TOP (back from it) leaves the options for My page.
	/// </summary>
	public class OptionMenuManager : MonoBehaviour
	{
		public enum OPTION_LAYOUT
		{
			TOP = 0,
			SETTINGS,
		}

		public GameObject SettingsBtn;		// the settings panel (MenuOption_001 switches, MenuOption_002 sliders)
		public GameObject[] _Navi;			// status window, menu window, back button, the layout (its "Main_Scroll Bar")

		public bool SoundBGM { get { return LocalSaveData.GetEnableBGM(); } set { LocalSaveData.SetEnableBGM(value); } }
		public bool SoundSE { get { return LocalSaveData.GetEnableSE(); } set { LocalSaveData.SetEnableSE(value); } }
		public bool SoundCV { get { return LocalSaveData.GetEnableVOICE(); } set { LocalSaveData.SetEnableVOICE(value); } }
		public bool UseAutoSkillWithBattle { get { return LocalSaveData.Battle.GetAutoESP(); } set { LocalSaveData.Battle.SetAutoESP(value); } }

		void Awake()
		{
			if (GameObject.Find("AttractUserInput") == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject;
				go.name = "AttractUserInput";
			}
			if (GameObject.Find("2DUI") == null)
			{
				(Instantiate(Resources.Load("Prefabs/2DUI")) as GameObject).name = "2DUI";
			}
		}

		IEnumerator Start()
		{
			while (!BrivoVioInstance.Instance.IsInitialize())
			{
				yield return null;
			}
			AttractInput.AttractUserInput.Singleton.Initialize();
			GameObject status = UIToolCommon.CreateMainStatusWindow();
			UIToolCommon.CreateBackBtnHeader();
			GameObject menu = UIToolCommon.CreateMainMenuWindow();
			menu.GetComponentInChildren<MenuControl>().Initialize(true);
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

			GameObject layout = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(203);
			Transform back = layout.transform.Find("Main_BackBtn");
			back.parent = GameObject.Find("2DUI/FrontPanel").transform;
			SettingsBtn = layout.transform.Find("Scroll View/Settings").gameObject;
			_Navi = new GameObject[] { status, menu, back.gameObject, layout };
			NextLayout(OPTION_LAYOUT.SETTINGS);
		}

		public void NextLayout(OPTION_LAYOUT layout)
		{
			switch (layout)
			{
			case OPTION_LAYOUT.SETTINGS:
				gameObject.AddComponent<OptionMenu_Settings>().ui_mgr = this;
				break;
			case OPTION_LAYOUT.TOP:
				Common.Menu.CommonMoveScene.MoveScene("Mypage");
				break;
			}
		}
	}
}
