/*
 * Shows the player found by the ID search, read from FriendSceneManager.Get_SearchTar, with
 * buttons to send a friend request or go back to the friend top. Initialize loads and fills the
 * single layout and wires the apply and cancel buttons. OnClickApply takes the shared IsInput lock
 * and sends the request, and WaitApply releases the lock once the network is idle. ApplySuccess
 * sets _applied, after which the message changes, the apply button is disabled and further applies
 * are refused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Friend
{
	/// <summary>
	/// The player found by ID search (FriendSceneManager.Get_SearchTar): name, rank, leader;
	/// "apply" sends a friend request (main/friend/apply_friend), "cancel" goes back to the top.
	/// </summary>
	public class Friend_SearchResult : Friend_Base
	{
		private NetworkManager.ResultData	_netResult;
		/// <summary>
		/// Set only by ApplySuccess and never cleared, so one screen sends at most one successful
		/// request.
		/// </summary>
		private bool						_applied;

		public override int[] rlx
		{
			get { return new int[] { 174 }; }
		}

		public bool IsApplied
		{
			get { return _applied; }
		}

		protected override IEnumerator Initialize()
		{
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			_objList	= new GameObject[rlx.Length];
			_tweenList	= new List<GameObject>();
			Common.Menu.MultiLoad.UIAssetLoad load = new Common.Menu.MultiLoad.UIAssetLoad();
			load.Initialize();
			load.AddLoadAsset(rlx[0]);
			while (load._loadStart)
			{
				load.OnUpdate();
				yield return null;
			}
			_objList[0] = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(rlx[0]);
			Transform t = _objList[0].transform;

			// The search target must be set before this screen opens; its name, rank and leader
			// level are read once here.
			REM_STRUCT_other_user user = FriendSceneManager.Instance.Get_SearchTar()._friendCharacterData;
			t.Find("Label_Name").GetComponent<UILabel>().text	= user.name;
			t.Find("Label_Rank").GetComponent<UILabel>().text	= user.rank.ToString();
			t.Find("Label_Level").GetComponent<UILabel>().text	= user.leader.Level.ToString();
			t.Find("Label_Message").GetComponent<UILabel>().text	= g_db.UIMessageTable.get_message(42);
			SetButton(t.Find("Btn_Apply"), g_db.UIMessageTable.get_btnR_Text(42), OnClickApply);
			SetButton(t.Find("Btn_Cancel"), g_db.UIMessageTable.get_btnL_Text(42), OnClickReturn);
			AttractInput.AttractUserInput.Singleton.SettingRodinFont(_objList[0]);

			SetupReturenButton();
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);
			_loadEnd = true;
		}

		private static void SetButton(Transform btn, string text, EventDelegate.Callback cb)
		{
			btn.Find("Label_BtnTxt").GetComponent<UILabel>().text = text;
			// Adds the handler without clearing onClick; Initialize wires each button once.
			btn.GetComponent<UIButton>().onClick.Add(new EventDelegate(cb));
		}

		protected override void Main()
		{
		}

		public void OnClickApply()
		{
			// Refused after a successful apply, while a request runs, or while the input lock is
			// held.
			if (_applied || NetworkManager.instance.IsRunning() || AttractInput.AttractUserInput.Singleton.IsInput) return;
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			// Cleared so that _netResult reflects only this request.
			_netResult = null;
			// The target's id is read again at click time from the search target.
			int id = FriendSceneManager.Instance.Get_SearchTar()._friendCharacterData.character_id;
			FriendSceneManager.Instance.RequestApply(id, ApplySuccess, CallFriendNetFailed);
			NetworkManager.instance.StartRequest();
			StartCoroutine(WaitApply());
		}

		private void ApplySuccess()
		{
			_applied = true;
		}

		// After the request: "request sent" (message 45) and the apply button off; an error was
		// shown by the error dialog.
		private IEnumerator WaitApply()
		{
			while (NetworkManager.instance.IsRunning())
			{
				yield return null;
			}
			// The lock is released before the result is shown, on success and on failure alike.
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			if (_applied)
			{
				Transform t = _objList[0].transform;
				t.Find("Label_Message").GetComponent<UILabel>().text = g_db.UIMessageTable.get_message(45);
				t.Find("Btn_Apply").GetComponent<UIButton>().isEnabled = false;
			}
		}

		public void CallFriendNetFailed(NetworkManager.ResultData result)
		{
			_netResult = result;
		}

		protected override void SetupReturenButton()
		{
			base.SetupReturenButton();
			_escapeInput = OnClickReturn;
		}

		protected override void OnClickReturn()
		{
			if (NetworkManager.instance.IsRunning() || AttractInput.AttractUserInput.Singleton.IsInput) return;
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			// Clearing _escapeInput keeps the escape key from starting a second transition during
			// the fade-out.
			_escapeInput = null;
			FriendSceneManager.Instance.NextLayout(FriendSceneManager.FRIEND_LAYOUT.TOP);
			_statePhase = STATE_PHASE.FADE_OUT;
		}
	}
}
