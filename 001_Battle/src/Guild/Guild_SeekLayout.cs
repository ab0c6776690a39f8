using UnityEngine;

namespace Guild
{
	/// <summary>
	/// UI of Guild_Seek (GuildSeek_Set01): the top with create and search, the create form (name,
	/// policy, join permission, comment; confirmed in the guild dialog), the search by name with
	/// one banner per guild and its detail dialog to apply, and the wait for an application.
	/// </summary>
	public class Guild_SeekLayout : Guild_LayoutBase
	{
		private static readonly string[] PANELS = { "Top", "Create", "Search", "Pending" };

		private Guild_Seek _seek;
		private string _panel;
		private int _policy = 5;	// the form's first policy (Label_Policy_01): the create request sends nothing with policy 0
		private int _permission = 1;

		void Start()
		{
			_seek = GetComponent<Guild_Seek>();
			_root = CreateUI("GuildSeek_Set01", GameObject.Find("2DUI").transform);
			ShowPanel(null, PANELS);
			SetButton("Top/Btn_Create", delegate { Open("Create"); });
			SetButton("Top/Btn_Search", delegate { Open("Search"); });
			foreach (Transform label in Find("Create/Policy"))
			{
				string name = label.name;
				SetButton(label, delegate { common.GetSelectPolisy(name, out _policy); ShowSelection(); });
			}
			foreach (Transform label in Find("Create/Permission"))
			{
				GameObject go = label.gameObject;
				SetButton(label, delegate { common.GetSelectPermission(go, out _permission); ShowSelection(); });
			}
			Find("Create/Input_Comment").GetComponent<UICommentInputCtrl>().Initialize();
			SetButton("Create/Btn_Decide", OnClickCreate);
			SetButton("Search/Btn_Search", OnClickSearch);
			ShowSelection();
			isFadeEnd = true;
		}

		// No guild: the top with create and search.
		public void InitializeSeekGuild()
		{
			Open("Top");
		}

		// Applied: the application waits for the guild's answer.
		public void InitializePendingWait()
		{
			Open("Pending");
			SetLabel("Pending/Label_Message", g_db.UIMessageTable.get_message(387));
			SetLabel("Pending/Label_RegimentName", net.MyGuildInfo != null ? net.MyGuildInfo.guild_name : string.Empty);
		}

		private void Open(string panel)
		{
			_panel = panel;
			ShowPanel(panel, PANELS);
			GuildSceneManager.instance.SetBackButton(OnClickBack);
			_seek._inputEscape = OnClickBack;
		}

		// Back from the create and search forms goes to the top, else to My page.
		private void OnClickBack()
		{
			if (!_seek.IsUpdate) return;
			if (_panel == "Create" || _panel == "Search") Open("Top");
			else _seek.ReturnMyPage();
		}

		private void ShowSelection()
		{
			SetLabel("Create/Label_PolicySelect", common.GuildPolicyText(_policy));
			SetLabel("Create/Label_PermissionSelect", common.GuildJoinPermissionText(_permission));
		}

		// An empty name is refused here; otherwise the values are confirmed in the guild dialog first.
		private void OnClickCreate()
		{
			if (!_seek.IsUpdate) return;
			string name = InputText("Create/Input_Name");
			if (name.Length == 0)
			{
				MessageDialog(384);
				return;
			}
			string comment = common.CheckOverReturnNum(InputText("Create/Input_Comment"));
			Guild_Net.NewGuildParam param = new Guild_Net.NewGuildParam(name, _policy, _permission, comment);
			OpenDialog(244, delegate(GameObject dlg) { common.SetCreateGuildInfoDialog(dlg, param); }, delegate
			{
				_seek._requestEndLayout = OnRequestEnd;
				_seek.GuildCreateRequeset(param);
			});
		}

		// After create or apply: the guild state again, which moves on to the top or the wait.
		private void OnRequestEnd()
		{
			if (net.IsError) _seek.ClearNetError();
			else _seek.ResetTop();
		}

		private void OnClickSearch()
		{
			if (!_seek.IsUpdate) return;
			_seek._requestEndLayout = ShowSearchResult;
			_seek.GuildSearchRequeset(new Guild_Net.SearchGuildParam(InputText("Search/Input_Name"), 0, 0, string.Empty));
		}

		private void ShowSearchResult()
		{
			if (net.IsError)
			{
				_seek.ClearNetError();
				return;
			}
			Transform grid = Find("Search/Grid");
			ClearList(grid);
			foreach (REM_STRUCT_guild_info info in net.GuildInfoList)
			{
				GameObject row = CreateUI("GuildBanner_Set01", grid);
				row.name = "Guild_" + info.guild_id;
				common.SetGuildInfoBanner(row, info);
				REM_STRUCT_guild_info target = info;
				SetButton(row.transform.Find("Btn_Detail"), delegate { OpenDetail(target); });
			}
			Find("Search/Label_Empty").gameObject.SetActive(net.GuildInfoList.Count == 0);
			SetLabel("Search/Label_Empty", g_db.UIMessageTable.get_message(385));
		}

		private void OpenDetail(REM_STRUCT_guild_info info)
		{
			if (!_seek.IsUpdate) return;
			OpenDialog(386, delegate(GameObject dlg) { common.GuildDetailDialog(dlg, info); }, delegate
			{
				_seek._requestEndLayout = OnRequestEnd;
				_seek.GuildApplicationHopeRequeset(info.guild_id);
			});
		}
	}
}
