using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using Scroll = Common.Menu.Scroll;

namespace PresentBox
{
	/// <summary>
	/// The present box screen: loads its layout, fetches the present list and shows it in a pool of
	/// rows (unreceived first, newest first, with how long ago each came; received ones with when
	/// they were received). A tap on an unreceived row receives it, "receive all" receives every
	/// one, close removes the screen. An empty box shows message 543.
	/// </summary>
	public class Main : MonoBehaviour
	{
		public const string LAYOUT_PATH = "2D/Prefabs/Win_PresentBox";
		const int MAX_ELEMENT_COUNT = 7;
		const int ITEM_ATLAS = 343;

		GameObject _root;
		MyScrollManage _scrollManage;
		UILabel _nothingLabel;
		UIButton _receiveAllButton;
		List<DATA> _dataList = new List<DATA>();
		bool _busy = true;

		/// <summary>
		/// True once the list is shown and no request is running.
		/// </summary>
		public bool IsReady { get { return !_busy; } }

		void Awake()
		{
			// The rows are made through the input hub (UIParam 216/217).
			if (GameObject.Find("AttractUserInput") == null)
			{
				GameObject input = Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject;
				input.name = "AttractUserInput";
			}
		}

		IEnumerator Start()
		{
			// The rows' item icons come from atlas 343 (Common.Item.Converter), loaded before any row is filled.
			yield return StartCoroutine(Common.Menu.MultiLoad.UIAssetLoad.Load(ITEM_ATLAS));
			_root = Instantiate(Resources.Load<GameObject>(LAYOUT_PATH)) as GameObject;
			_root.name = _root.name.Replace("(Clone)", string.Empty);
			_root.transform.parent = transform;
			_root.transform.localPosition = Vector3.zero;
			_root.transform.localScale = Vector3.one;

			GameObject scrollObject = Scroll.BaseComponent.SearchObject(_root, "PresentScroll View");
			Scroll.ScrollPanel scrollPanel = scrollObject.AddComponent<Scroll.ScrollPanel>();
			GameObject grid = Scroll.BaseComponent.SearchObject(scrollObject, "Grid");
			_scrollManage = grid.AddComponent<MyScrollManage>();
			while (!scrollPanel.initialized || !_scrollManage.initialized)
			{
				yield return null;
			}
			UIScrollBar scrollBar = Scroll.BaseComponent.SearchObject(_root, "Present_Scroll Bar").GetComponent<UIScrollBar>();
			_scrollManage.Initialize(scrollPanel, scrollBar);
			_scrollManage.SetupOffset(new Vector3(0, 182f));
			for (int i = 0; i < MAX_ELEMENT_COUNT; i++)
			{
				ElementObject element = ElementObject.CreateObject(grid, i, OnClickElement);
				while (!element.initialized)
				{
					yield return null;
				}
				_scrollManage.RegisterElementObject(element);
			}
			_scrollManage.ResetElements();
			_scrollManage.SetActive(true);

			_nothingLabel = Scroll.BaseComponent.SearchObject(_root, "Label_NothingPresent").GetComponent<UILabel>();
			_nothingLabel.text = g_db.UIMessageTable.get_message(543);
			_receiveAllButton = SetupButton("Btn_ReceiveAll", "OnClickReceiveAll");
			SetupButton("Btn_Close", "OnClickClose");

			yield return StartCoroutine(Request(() => PresentRequest.GetPresentList(this, SetList)));
		}

		UIButton SetupButton(string name, string method)
		{
			GameObject obj = Scroll.BaseComponent.SearchObject(_root, name);
			UIButtonMessage msg = obj.AddComponent<UIButtonMessage>();
			msg.target = gameObject;
			msg.functionName = method;
			return obj.GetComponent<UIButton>();
		}

		// Runs one call, waits for the network queue to finish (also after an error dialog) and shows
		// the list again.
		IEnumerator Request(System.Action send)
		{
			_busy = true;
			send();
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			ShowList();
			// A received present changes the user's money or diamonds (kept from the reply): the header follows.
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();
			_busy = false;
		}

		void SetList(PresentList reply)
		{
			System.DateTime now = Common.UnixTime.NowServerOffetDateTime();
			_dataList.Clear();
			foreach (REM_STRUCT_present_data p in reply.present_list)
			{
				_dataList.Add(new DATA(p, now));
			}
			// Unreceived before received; newer (higher uid) first within each.
			_dataList.Sort((a, b) => a.received != b.received ? (a.received ? 1 : -1) : b.uid - a.uid);
		}

		void ShowList()
		{
			_nothingLabel.gameObject.SetActive(_dataList.Count == 0);
			_receiveAllButton.isEnabled = _dataList.Exists(d => !d.received);
			_scrollManage.SetupDataList(_dataList.ToArray());
		}

		void OnClickElement(DATA data)
		{
			if (!_busy && !data.received)
			{
				StartCoroutine(Request(() => PresentRequest.ReceivePresent(this, data.uid, SetList)));
			}
		}

		void OnClickReceiveAll()
		{
			if (!_busy)
			{
				StartCoroutine(Request(() => PresentRequest.ReceiveAllPresent(this, SetList)));
			}
		}

		void OnClickClose()
		{
			if (!_busy)
			{
				Destroy(gameObject);
			}
		}
	}
}
