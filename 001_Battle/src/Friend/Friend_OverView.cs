/*
 * Lists the player's friends as cards under the layout's scroll grid, reusing the request list's
 * load-then-build flow: Initialize loads both assets, calls RequestList, waits for the network,
 * then calls BuildCards. Each card gets only a right button, which sends a remove request for that
 * character id and drops the card on success. The sort and order buttons change the
 * Friend_OverViewGrid's key and direction, refresh both button labels and reposition the grid.
 * Every click handler shares the AttractUserInput IsInput flag, so only one action runs at a time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Friend
{
	/// <summary>
	/// Friend overview: one card per friend (main/friend/get_friend_list) on a
	/// Friend_OverViewGrid, sorted by the chosen key and order; a card's right button removes
	/// that friend.
	/// </summary>
	public class Friend_OverView : Friend_RequestList
	{
		/// <summary>
		/// Only the layout id differs from the request list; the card asset is the same.
		/// </summary>
		public override int[] rlx
		{
			get { return new int[] { 172, 175 }; }	// layout, friend card
		}

		protected override void RequestList()
		{
			FriendSceneManager.Instance.RequestFriendList(CallFriendNetFailed);
		}

		protected override List<REM_STRUCT_friend_data> GetList()
		{
			return FriendSceneManager.Instance.GetFriendList();
		}

		public Friend_OverViewGrid SortGrid
		{
			get { return Grid.GetComponent<Friend_OverViewGrid>(); }
		}

		protected override void BuildCards()
		{
			List<REM_STRUCT_friend_data> list = GetList();
			for (int i = 0; i < list.Count; i++)
			{
				REM_STRUCT_friend_user user = list[i].friend_user;
				GameObject card = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(rlx[1]);
				card.name = "Card_" + user.character_id;
				card.transform.parent = Grid;
				SetupCard(card, user);
				// Unlike request cards, each friend card keeps its user data in a FriendParam
				// component.
				card.AddComponent<FriendParam>().SetData(user);
				// The id is captured per card, so each click delegate removes its own card long
				// after the loop has ended.
				int id = user.character_id;
				SetButton(card, "Btn_R", g_db.UIMessageTable.get_btnR_Text(56), delegate { OnClickCard(id, true); });
				// Friend cards have no left action, so the left button is hidden.
				card.transform.Find("Btn_L").gameObject.SetActive(false);
			}
			SortGrid.sorted = true;
			Transform layout = _objList[0].transform;
			layout.Find("Btn_Sort").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClickSort));
			layout.Find("Btn_Order").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnClickOrder));
			UpdateSortLabel();
			UpdateEmpty();
		}

		// Sort key: the next of the grid's ten keys.
		public void OnClickSort()
		{
			if (AttractInput.AttractUserInput.Singleton.IsInput) return;
			// Cycles through keys 0 to 9, and from 9 wraps back to 0.
			SortGrid._sortIndex = (SortGrid._sortIndex + 1) % 10;
			UpdateSortLabel();
			SortGrid.Reposition();
		}

		// Order: ascending (0) or descending (1).
		public void OnClickOrder()
		{
			if (AttractInput.AttractUserInput.Singleton.IsInput) return;
			// Flips between 0 and 1: 1 - 0 = 1 and 1 - 1 = 0.
			SortGrid._sortOrder = 1 - SortGrid._sortOrder;
			UpdateSortLabel();
			SortGrid.Reposition();
		}

		private void UpdateSortLabel()
		{
			Transform layout = _objList[0].transform;
			layout.Find("Btn_Sort/Label_BtnTxt").GetComponent<UILabel>().text = _sortLabelName[SortGrid._sortIndex];
			// Message 47 labels descending order (1) and message 46 labels ascending order (0).
			layout.Find("Btn_Order/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(SortGrid._sortOrder == 1 ? 47 : 46);
		}

		// The right button removes the friend.
		protected override void OnClickCard(int characterId, bool right)
		{
			// Ignored while any request runs or another click holds the input lock. The lock is
			// taken before the request is sent, so a second click is dropped.
			if (NetworkManager.instance.IsRunning() || AttractInput.AttractUserInput.Singleton.IsInput) return;
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			FriendSceneManager.Instance.RequestRemove(characterId, delegate { RemoveCard(characterId); }, CallFriendNetFailed);
			NetworkManager.instance.StartRequest();
			// WaitRequestEnd releases the lock only once the network is idle, whether the removal
			// succeeded or failed.
			StartCoroutine(WaitRequestEnd());
		}

		private System.Collections.IEnumerator WaitRequestEnd()
		{
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			AttractInput.AttractUserInput.Singleton.IsInput = false;
		}
	}
}
