using System.Collections;
using UnityEngine;
using brivovio;
using Common.Menu;

namespace Title
{
	/// <summary>
	/// Root of the "Title" scene: once the resident bring-up has the user, a user whose name is not
	/// set yet goes through the tutorial name entry (Tutorial.TutorialUserInput on the tutorial
	/// UI pack), is in the tutorial, and the title starts again; a named user goes on to "Mypage",
	/// or in the tutorial to the tutorial gacha ("Gacha").
	/// </summary>
	public class TitleMain : MonoBehaviour
	{
		GameObject m_nameInput;

		public bool IsNameInput { get { return m_nameInput != null; } }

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
			AttractInput.AttractUserInput.Singleton.Initialize();
			if (!string.IsNullOrEmpty(UserInfo.Instance.GetUserName()))
			{
				// A new user's tutorial goes on with the tutorial gacha (which moves on to My page).
				CommonMoveScene.MoveScene(UserInfo.isTutorial ? "Gacha" : "Mypage");
				yield break;
			}

			// The name dialog is a piece of the tutorial UI pack, which the tutorial system loads.
			Tutorial.OutGameTutorialSystem.CreateInstance();
			while (Tutorial.OutGameTutorialSystem.instance.tutorialPackedObject == null)
			{
				yield return null;
			}
			m_nameInput = new GameObject("TutorialUserInput");
			m_nameInput.AddComponent<Tutorial.TutorialUserInput>();
			// TutorialUserInput destroys itself once the server has taken the name.
			while (m_nameInput != null)
			{
				yield return null;
			}
			// A user who has entered a name is in the tutorial.
			UserInfo.isTutorial = true;
			CommonMoveScene.MoveScene("Title");
		}
	}
}
