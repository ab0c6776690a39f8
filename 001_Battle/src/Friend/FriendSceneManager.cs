/*
 * Runs the friend screen. Once BrivoVioInstance reports initialization, it builds the common menu,
 * status and back-button UI. It then swaps Friend_Base components on its own GameObject one at a
 * time, driven by NextLayout requests that Update applies once the current layout is gone. It also
 * builds the friend requests as NetworkManager handlers; their results land in m_friendList,
 * m_appliedList and m_searchTar, read through the getters, or reach callers through success and
 * failure callbacks. Choosing RETURNPAGE leaves for the Mypage scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using brivovio;

namespace Friend
{
	/// <summary>
	/// Root of the "Friend" scene: builds the shared out-game UI, hosts one Friend_Base layout
	/// at a time, and sends the friend requests (main/friend/*) that the layouts use.
	/// </summary>
	public class FriendSceneManager : MonoBehaviour
	{
		/// <summary>
		/// RETURNPAGE adds no component; UpdateLayout turns it into the RETURNPAGE state, which
		/// leaves the scene.
		/// </summary>
		public enum FRIEND_LAYOUT
		{
			NONE = -1,
			TOP = 0,
			REQUEST,
			OVERVIEW,
			SEARCH_RESULT_ID,
			RETURNPAGE,
		}

		/// <summary>
		/// NONE leaves Update idle: it is the state before Start finishes and after the scene move
		/// has been started.
		/// </summary>
		private enum FRIEND_STATE
		{
			NONE = -1,
			UPDATE,
			RETURNPAGE,
		}

		public delegate void CallFailed(NetworkManager.ResultData result);

		static FriendSceneManager m_self;
		/// <summary>
		/// Set in Awake and cleared in OnDisable, so it is null before Awake and whenever the
		/// manager is disabled.
		/// </summary>
		public static FriendSceneManager Instance
		{
			get { return m_self; }
		}

		private FRIEND_STATE	m_state			= FRIEND_STATE.NONE;
		private FRIEND_LAYOUT	m_layoutKind	= FRIEND_LAYOUT.NONE;
		private Friend_Base		m_layout;

		private REM_RENLANO_main_friend_character_data	m_searchTar;
		private List<REM_STRUCT_friend_data>			m_friendList	= new List<REM_STRUCT_friend_data>();
		private List<REM_STRUCT_friend_data>			m_appliedList	= new List<REM_STRUCT_friend_data>();

		void Awake()
		{
			m_self = this;
			if (GameObject.Find("AttractUserInput") == null)
			{
				// Renamed because Instantiate appends "(Clone)", which would stop
				// GameObject.Find("AttractUserInput") from matching it.
				GameObject go = Instantiate(Resources.Load("Prefabs/AttractUserInput"), Vector3.zero, Quaternion.identity) as GameObject;
				go.name = "AttractUserInput";
			}
			// Removed by Friend_Top once its screen is built.
			AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 90, 1.0f, "FADE_SCREEN");
		}

		void OnDisable()
		{
			m_self = null;
		}

		IEnumerator Start()
		{
			// Polls once per frame; nothing below runs, and m_state stays NONE, until
			// BrivoVioInstance is initialized.
			while (!BrivoVioInstance.Instance.IsInitialize())
			{
				yield return null;
			}
			AttractInput.AttractUserInput.Singleton.LoadWithTips();
			AttractInput.AttractUserInput.Singleton.Initialize();

			UIToolCommon.CreateMainStatusWindow();
			UIToolCommon.CreateBackBtn();
			UIToolCommon.CreateBackBtnHeader();
			GameObject menuwindow = UIToolCommon.CreateMainMenuWindow();
			menuwindow.GetComponentInChildren<MenuControl>().Initialize(true);
			AttractInput.AttractUserInput.Singleton.InitHeaderInfo();

			// NextLayout only records the choice; UpdateLayout adds the TOP component on the first
			// Update after m_state becomes UPDATE.
			NextLayout(FRIEND_LAYOUT.TOP);
			m_state = FRIEND_STATE.UPDATE;
		}

		void Update()
		{
			switch (m_state)
			{
			case FRIEND_STATE.UPDATE:
				UpdateLayout();
				break;
			case FRIEND_STATE.RETURNPAGE:
				// The state is cleared before MoveScene so the move is started only once.
				m_state = FRIEND_STATE.NONE;
				Common.Menu.CommonMoveScene.MoveScene("Mypage");
				break;
			}
		}

		// The next layout is added once the current one has finished and destroyed itself.
		private void UpdateLayout()
		{
			// m_layout != null uses Unity's object comparison, so a layout that has destroyed
			// itself reads as null here and lets the queued layout in.
			if (m_layout != null || m_layoutKind == FRIEND_LAYOUT.NONE)
			{
				return;
			}
			switch (m_layoutKind)
			{
			case FRIEND_LAYOUT.TOP:					m_layout = gameObject.AddComponent<Friend_Top>();			break;
			case FRIEND_LAYOUT.REQUEST:				m_layout = gameObject.AddComponent<Friend_RequestList>();	break;
			case FRIEND_LAYOUT.OVERVIEW:			m_layout = gameObject.AddComponent<Friend_OverView>();		break;
			case FRIEND_LAYOUT.SEARCH_RESULT_ID:	m_layout = gameObject.AddComponent<Friend_SearchResult>();	break;
			case FRIEND_LAYOUT.RETURNPAGE:			m_state = FRIEND_STATE.RETURNPAGE;							break;
			}
			// Clearing the request means each NextLayout call adds at most one component; for
			// RETURNPAGE, m_layout stays null.
			m_layoutKind = FRIEND_LAYOUT.NONE;
		}

		/// <summary>
		/// Calls made before UpdateLayout runs overwrite one another, so only the last layout
		/// requested is built.
		/// </summary>
		public void NextLayout(FRIEND_LAYOUT layout)
		{
			m_layoutKind = layout;
		}

		//******************************************
		//	Requests (registered here; the caller starts NetworkManager)
		//******************************************
		public void RequestSearchCID(int inviteCode, CallFailed failed)
		{
			// Cleared so Get_SearchTar returns null until this search answers; a transport failure
			// leaves it null.
			m_searchTar = null;
			NetworkManager.instance.RegisterClient(new NHandleSearchCID(this, inviteCode, failed));
		}

		public REM_RENLANO_main_friend_character_data Get_SearchTar()
		{
			return m_searchTar;
		}

		/// <summary>
		/// The handler fills m_friendList in place, so a list obtained earlier from GetFriendList
		/// sees the new contents; after a failure it keeps the previous ones.
		/// </summary>
		public void RequestFriendList(CallFailed failed)
		{
			NetworkManager.instance.RegisterClient(new NHandleFriendList(this, "main/friend/get_friend_list", m_friendList, failed));
		}

		public void RequestAppliedList(CallFailed failed)
		{
			NetworkManager.instance.RegisterClient(new NHandleFriendList(this, "main/friend/get_applied_friend", m_appliedList, failed));
		}

		public List<REM_STRUCT_friend_data> GetFriendList()		{ return m_friendList; }
		public List<REM_STRUCT_friend_data> GetAppliedList()	{ return m_appliedList; }

		/// <summary>
		/// Apply, permit, reject and remove differ only in the path. Each sends the target
		/// character id and calls success only when the server reports success.
		/// </summary>
		public void RequestApply(int characterId, System.Action success, CallFailed failed)
		{
			NetworkManager.instance.RegisterClient(new NHandleFriendCommon(this, "main/friend/apply_friend", characterId, success, failed));
		}

		public void RequestPermit(int characterId, System.Action success, CallFailed failed)
		{
			NetworkManager.instance.RegisterClient(new NHandleFriendCommon(this, "main/friend/permit_friend", characterId, success, failed));
		}

		public void RequestReject(int characterId, System.Action success, CallFailed failed)
		{
			NetworkManager.instance.RegisterClient(new NHandleFriendCommon(this, "main/friend/reject_friend", characterId, success, failed));
		}

		public void RequestRemove(int characterId, System.Action success, CallFailed failed)
		{
			NetworkManager.instance.RegisterClient(new NHandleFriendCommon(this, "main/friend/remove_friend", characterId, success, failed));
		}

		#region handlers
		private class NHandleSearchCID : NetworkManager.Handler
		{
			private FriendSceneManager	_owner;
			private CallFailed			_failed;

			public NHandleSearchCID(FriendSceneManager owner, int inviteCode, CallFailed failed)
			{
				_owner	= owner;
				_failed	= failed;
				// client, method and failed are Handler fields. this.failed is needed because the
				// constructor parameter of the same name is the CallFailed callback kept in
				// _failed.
				client	= new WWWClient(owner, "main/friend/get_character_from_invite_code");
				RQM_RENLANO_main_friend_common req = new RQM_RENLANO_main_friend_common();
				req.data.setInviteCode(inviteCode);
				req.setRequestData(ref client);
				method	= new NetworkManager.Method(ResponceMethod);
				this.failed	= new NetworkManager.FailedMethod(FailedMethod);
			}

			private REM_RENLANO_Base ResponceMethod(string res)
			{
				REM_RENLANO_main_friend_character_data response = new REM_RENLANO_main_friend_character_data();
				response.Init(res);
				// Stored before the error-code check, so after an unknown invite code
				// Get_SearchTar returns this response with its error_code set rather than null.
				_owner.m_searchTar = response;
				// "No such ID" is answered by Friend_Top with its own dialog (51), so it is not
				// handed to the error dialog.
				if (response.error_code == "E0510149")
				{
					return null;
				}
				return response;
			}

			private void FailedMethod()
			{
				// Transport failures carry an empty ResultData. Server-side errors other than the
				// one above are not passed to _failed but are returned to NetworkManager.
				if (_failed != null) _failed(new NetworkManager.ResultData());
			}
		}

		private class NHandleFriendList : NetworkManager.Handler
		{
			private List<REM_STRUCT_friend_data>	_list;
			private CallFailed						_failed;

			public NHandleFriendList(FriendSceneManager owner, string path, List<REM_STRUCT_friend_data> list, CallFailed failed)
			{
				_list	= list;
				_failed	= failed;
				client	= new WWWClient(owner, path);
				new RQM_RENLANO_main_friend_common().setRequestData(ref client);
				method	= new NetworkManager.Method(ResponceMethod);
				this.failed	= new NetworkManager.FailedMethod(FailedMethod);
			}

			private REM_RENLANO_Base ResponceMethod(string res)
			{
				REM_RENLANO_main_friend_list response = new REM_RENLANO_main_friend_list();
				response.Init(res);
				if (response.isProcessSuccess())
				{
					// Clear then AddRange replaces the contents without replacing the list object
					// that the manager's getters hand out.
					_list.Clear();
					_list.AddRange(response.friend_user_list.getList());
				}
				else if (_failed != null)
				{
					// The failed response is still returned below, so NetworkManager receives it
					// as well.
					_failed(new NetworkManager.ResultData(response));
				}
				return response;
			}

			private void FailedMethod()
			{
				if (_failed != null) _failed(new NetworkManager.ResultData());
			}
		}

		private class NHandleFriendCommon : NetworkManager.Handler
		{
			private System.Action	_success;
			private CallFailed		_failed;

			public NHandleFriendCommon(FriendSceneManager owner, string path, int characterId, System.Action success, CallFailed failed)
			{
				_success	= success;
				_failed		= failed;
				client		= new WWWClient(owner, path);
				RQM_RENLANO_main_friend_common req = new RQM_RENLANO_main_friend_common();
				req.data.setTargetCharacterId(characterId);
				req.setRequestData(ref client);
				method		= new NetworkManager.Method(ResponceMethod);
				this.failed		= new NetworkManager.FailedMethod(FailedMethod);
			}

			private REM_RENLANO_Base ResponceMethod(string res)
			{
				REM_RENLANO_main_friend_common response = new REM_RENLANO_main_friend_common();
				response.Init(res);
				if (response.isProcessSuccess())
				{
					if (_success != null) _success();
				}
				else if (_failed != null)
				{
					_failed(new NetworkManager.ResultData(response));
				}
				return response;
			}

			private void FailedMethod()
			{
				if (_failed != null) _failed(new NetworkManager.ResultData());
			}
		}
		#endregion
	}
}
