/*
 * Shows pending friend applications as cards in the layout's Scroll View/Grid and serves as the
 * base for the friend list screen. Initialize holds the input lock, loads every asset in rlx,
 * creates the layout, then sends the list request through NetworkManager and waits for it before
 * BuildCards fills the grid. Subclasses swap in their own RequestList, GetList and BuildCards.
 * Card clicks send one permit or reject request at a time, guarded by the shared IsInput flag,
 * which WaitRequest releases when the network goes idle. On success, RemoveCard drops the card and
 * UpdateEmpty recounts. The return button and the escape key both go back to the friend top
 * layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Friend
{
	/// <summary>
	/// Friend request list: one card per player who applied (main/friend/get_applied_friend);
	/// the right button permits, the left one rejects, and the card leaves the list.
	/// </summary>
	public class Friend_RequestList : Friend_Base
	{
		protected NetworkManager.ResultData	_netResult;

		public override int[] rlx
		{
			get { return new int[] { 171, 175 }; }	// layout, friend card
		}

		protected override IEnumerator Initialize()
		{
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			// _objList is sized by rlx, but only slot 0, the layout, is stored; cards are created
			// per entry in BuildCards.
			_objList	= new GameObject[rlx.Length];
			_tweenList	= new List<GameObject>();
			Common.Menu.MultiLoad.UIAssetLoad load = new Common.Menu.MultiLoad.UIAssetLoad();
			load.Initialize();
			for (int i = 0; i < rlx.Length; i++)
			{
				load.AddLoadAsset(rlx[i]);
			}
			// The loader is pumped once a frame until _loadStart drops; only then can
			// CreateObjectFromTable create the layout.
			while (load._loadStart)
			{
				load.OnUpdate();
				yield return null;
			}
			_objList[0] = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(rlx[0]);

			// RequestList only registers the call; StartRequest sends it. BuildCards waits for
			// IsRunning to end so that GetList holds the answer, and it runs after the wait
			// whether the request failed or not.
			RequestList();
			NetworkManager.instance.StartRequest();
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			BuildCards();
			AttractInput.AttractUserInput.Singleton.SettingRodinFont(_objList[0]);
			SetupReturenButton();
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);
			_loadEnd = true;
		}

		protected virtual void RequestList()
		{
			FriendSceneManager.Instance.RequestAppliedList(CallFriendNetFailed);
		}

		protected virtual List<REM_STRUCT_friend_data> GetList()
		{
			return FriendSceneManager.Instance.GetAppliedList();
		}

		protected Transform Grid
		{
			// Looked up on every access, so the layout in slot 0 must exist before any card or
			// count code runs.
			get { return _objList[0].transform.Find("Scroll View/Grid"); }
		}

		// One card per entry under the grid, named by the other player's character id.
		protected virtual void BuildCards()
		{
			List<REM_STRUCT_friend_data> list = GetList();
			for (int i = 0; i < list.Count; i++)
			{
				REM_STRUCT_friend_user user = list[i].friend_user;
				GameObject card = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(rlx[1]);
				card.name = "Card_" + user.character_id;
				card.transform.parent = Grid;
				SetupCard(card, user);
				int id = user.character_id;
				// Both labels come from row 55, one from the right-button text and one from the
				// left-button text.
				SetButton(card, "Btn_R", g_db.UIMessageTable.get_btnR_Text(55), delegate { OnClickCard(id, true); });
				SetButton(card, "Btn_L", g_db.UIMessageTable.get_btnL_Text(55), delegate { OnClickCard(id, false); });
			}
			UpdateEmpty();
		}

		protected void UpdateEmpty()
		{
			int count = 0;
			// Cards whose name starts with '-' are being removed and are not counted. For example,
			// three cards with one just removed gives a count of 2, and the empty label stays
			// hidden.
			foreach (Transform child in Grid)
			{
				if (!child.name.StartsWith("-")) count++;
			}
			Transform empty = _objList[0].transform.Find("Label_Empty");
			// Label_Empty, with message 44, shows only when no live card is left.
			empty.gameObject.SetActive(count == 0);
			empty.GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(44);
			UIGrid grid = Grid.GetComponent<UIGrid>();
			// Repositions only when the grid has a UIGrid, so the remaining cards close the gap.
			if (grid != null) grid.Reposition();
		}

		public static void SetupCard(GameObject card, REM_STRUCT_friend_user user)
		{
			card.transform.Find("Label_Name").GetComponent<UILabel>().text	= user.name;
			card.transform.Find("Label_Rank").GetComponent<UILabel>().text	= user.rank.ToString();
			// Groups the invite code in threes, so 123456789 shows as "123 456 789".
			card.transform.Find("Label_ID").GetComponent<UILabel>().text	= user.invite_code.ToString("### ### ###");
			card.transform.Find("Label_Level").GetComponent<UILabel>().text	= user.leader.Level.ToString();
		}

		protected static void SetButton(GameObject card, string path, string text, EventDelegate.Callback cb)
		{
			Transform btn = card.transform.Find(path);
			btn.Find("Label_BtnTxt").GetComponent<UILabel>().text = text;
			UIButton button = btn.GetComponent<UIButton>();
			// Clearing first means rewiring a card replaces its handler instead of adding a second
			// one.
			button.onClick.Clear();
			button.onClick.Add(new EventDelegate(cb));
		}

		// Right: permit, left: reject. One request at a time.
		protected virtual void OnClickCard(int characterId, bool right)
		{
			// Same guard as the overview: a click while a request runs or the lock is held does
			// nothing.
			if (NetworkManager.instance.IsRunning() || AttractInput.AttractUserInput.Singleton.IsInput) return;
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			if (right)
				FriendSceneManager.Instance.RequestPermit(characterId, delegate { RemoveCard(characterId); }, CallFriendNetFailed);
			else
				FriendSceneManager.Instance.RequestReject(characterId, delegate { RemoveCard(characterId); }, CallFriendNetFailed);
			NetworkManager.instance.StartRequest();
			StartCoroutine(WaitRequest());
		}

		protected void RemoveCard(int characterId)
		{
			Transform card = Grid.Find("Card_" + characterId);
			// A card that is already gone is skipped, but UpdateEmpty still runs.
			if (card != null)
			{
				card.name = "-" + card.name;	// out of the count at once; destroyed at frame end
				card.gameObject.SetActive(false);
				Destroy(card.gameObject);
			}
			UpdateEmpty();
		}

		private IEnumerator WaitRequest()
		{
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			// Releases the lock after the network goes idle, whether the request succeeded or
			// failed.
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}

		public void CallFriendNetFailed(NetworkManager.ResultData result)
		{
			_netResult = result;
		}

		protected override void Main()
		{
		}

		protected override void SetupReturenButton()
		{
			base.SetupReturenButton();
			// The escape key runs the same handler as the return button.
			_escapeInput = OnClickReturn;
		}

		protected override void OnClickReturn()
		{
			if (NetworkManager.instance.IsRunning() || AttractInput.AttractUserInput.Singleton.IsInput) return;
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			// Clearing _escapeInput keeps the escape key from starting a second transition while
			// the screen fades out to TOP.
			_escapeInput = null;
			FriendSceneManager.Instance.NextLayout(FriendSceneManager.FRIEND_LAYOUT.TOP);
			_statePhase = STATE_PHASE.FADE_OUT;
		}
	}
}
