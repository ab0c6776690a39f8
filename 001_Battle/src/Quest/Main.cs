using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

namespace Quest
{
	/// <summary>
	/// Root of scene "Quest" (QuestMain): loads the quest layout, fetches the quest list and shows the
	/// open and cleared quests (two tabs) or the received ones. A cleared row receives its reward, any
	/// other row opens the detail dialog; button 1 receives every reward, button 2 switches between
	/// the lists, button 3 goes back to My page.
	/// </summary>
	public class Main : MonoBehaviour
	{
		public const string LAYOUT_PATH = "2D/Prefabs/Win_MissionDialog";
		const int ITEM_ATLAS = 343;

		GameObject _root;
		ButtonSet _buttonSet;
		MainScrollManage _mainList;
		RecievedScrollManage _receivedList;
		List<DATA> _dataList = new List<DATA>();
		DialogShowDetail _dialog;
		DATA _dialogData;
		bool _showReceived;
		bool _busy = true;

		/// <summary>
		/// True once the lists are built and no request is running.
		/// </summary>
		public bool IsReady { get { return !_busy; } }

		void Awake()
		{
			// As the other out-game roots: the input hub and the UI root come from their prefabs when
			// the scene has none.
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
			while (!brivovio.BrivoVioInstance.Instance.IsInitialize())
			{
				yield return null;
			}
			AttractInput.AttractUserInput.Singleton.Initialize();
			UIToolCommon.CreateMainStatusWindow();
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
			// The detail dialog's item icons come from atlas 343 (Common.Item.Converter), loaded before the dialog opens.
			yield return StartCoroutine(Common.Menu.MultiLoad.UIAssetLoad.Load(ITEM_ATLAS));

			_root = Instantiate(Resources.Load<GameObject>(LAYOUT_PATH)) as GameObject;
			_root.name = _root.name.Replace("(Clone)", string.Empty);
			_root.transform.parent = GameObject.Find("2DUI").transform;
			_root.transform.localPosition = Vector3.zero;
			_root.transform.localScale = Vector3.one;

			_buttonSet = ButtonSet.Create(_root);
			while (!_buttonSet.IsInitialized)
			{
				yield return null;
			}
			_buttonSet.RegisterClickCallback(OnClickButton);

			yield return StartCoroutine(MainScrollManage.Create(_root, _buttonSet, m => _mainList = m));
			yield return StartCoroutine(RecievedScrollManage.Create(_root, _buttonSet, m => _receivedList = m));
			while (!_mainList.initialized || !_receivedList.initialized)
			{
				yield return null;
			}
			yield return StartCoroutine(_mainList.SetupObjects(_root));
			yield return StartCoroutine(_receivedList.SetupObjects(_root));
			_mainList.RegisterClickElementCallback(OnClickElement);
			_receivedList.RegisterClickElementCallback(OnClickElement);
			_mainList.RegisterClickTagCallback((tag, offset) => _mainList.UpdateDataList(OpenQuests(), tag, offset));
			_receivedList.RegisterClickTagCallback((tag, offset) => _receivedList.UpdateDataList(ReceivedQuests(), tag, offset));

			_mainList.SetSelectTagIndex(BaseScrollManage.TAG_MISSION);
			yield return StartCoroutine(Request(() => QuestRequest.GetList(this, SetList)));
		}

		// Runs one call, waits for the network queue to finish (also after an error dialog) and shows
		// the current list again.
		IEnumerator Request(System.Action send)
		{
			_busy = true;
			send();
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			ShowList(_showReceived);
			// A received reward changes the user's money or diamonds (kept from the reply): the header follows.
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
			_busy = false;
		}

		void SetList(Result.QuestList reply)
		{
			_dataList.Clear();
			foreach (REM_STRUCT_quest_info info in reply.quest_list)
			{
				_dataList.Add(new DATA(info));
			}
		}

		// Not yet received (state 1 open, 2 cleared); state 3 is received.
		List<DATA> OpenQuests() { return _dataList.FindAll(d => d.state != 3); }

		List<DATA> ReceivedQuests() { return _dataList.FindAll(d => d.state == 3); }

		void ShowList(bool received)
		{
			_showReceived = received;
			BaseScrollManage show = received ? (BaseScrollManage)_receivedList : _mainList;
			BaseScrollManage hide = received ? (BaseScrollManage)_mainList : _receivedList;
			hide.SetActive(false);
			hide._rootObject.SetActive(false);
			show._rootObject.SetActive(true);
			show.SetActive(true);
			List<DATA> list = received ? ReceivedQuests() : OpenQuests();
			show.UpdateDataList(list);
			show.SetupButtonSet(list);
		}

		void OnClickButton(int index)
		{
			if (_busy)
			{
				return;
			}
			switch (index)
			{
				case ButtonSet.BUTTON_01:
					StartCoroutine(Request(() => QuestRequest.ReceiveAllReward(this, SetList)));
					break;
				case ButtonSet.BUTTON_02:
					ShowList(!_showReceived);
					break;
				case ButtonSet.BUTTON_03:
					_busy = true;
					Common.Menu.CommonMoveScene.MoveScene("Mypage");
					break;
			}
		}

		void OnClickElement(DATA data)
		{
			if (_busy)
			{
				return;
			}
			if (data.state == 2)
			{
				StartCoroutine(Request(() => QuestRequest.ReceiveReward(this, data.questId, SetList)));
			}
			else
			{
				StartCoroutine(OpenDetail(data));
			}
		}

		IEnumerator OpenDetail(DATA data)
		{
			_busy = true;
			if (_dialog == null)
			{
				_dialog = (DialogShowDetail)DialogManage.CreateDialog(_root, Dialog.Type.SHOW_DETAIL);
				while (!_dialog.initialized)
				{
					yield return null;
				}
				_dialog.RegisterClickCallback(OnClickDialog);
			}
			_dialogData = data;
			_dialog.SetHeaderText(g_db.QuestParam.get_missionMessage(data.questId));
			_dialog.Oepn(data);
			_busy = false;
		}

		// Left and centre close; the right (action) button opens the quest's page if it has one and
		// reports the quest type done (main/quest/update_quest_status), then closes.
		void OnClickDialog(int index)
		{
			if (index == DialogShowDetail.BUTTON_RIGHT)
			{
				if (!string.IsNullOrEmpty(_dialogData.postText))
				{
					Application.OpenURL(_dialogData.postText);
				}
				int type = _dialogData.questGroup;
				StartCoroutine(Request(() => QuestRequest.UpdateQuestStatus(this, type, SetList)));
			}
			_dialog.Close();
		}
	}
}
