/*
 * Builds and drives the guild home screen from the GuildTop_Set01 layout under the 2DUI root.
 * Start creates the UI, hides the five panels, and wires every tab, settings, chat and stamp
 * button once. Each action goes through Send, which hands the request to Guild_Top.Request and
 * runs the matching Show method only when net reports no error. The Show methods clear their grid
 * and rebuild rows from net's lists, and ShowInfo refreshes the guild details and the tabs open to
 * the player's position. InitializeTop registers the back button and shows the members.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Guild
{
	/// <summary>
	/// UI of Guild_Top (GuildTop_Set01): the guild's details, and tabs for the members (the master
	/// appoints and dismisses sub-masters), the applications (master and sub-master permit or
	/// reject), the settings (master: name, description, policy, join permission), the chat (text
	/// and stamps), the history and PvP log, and leaving (the master disbands instead).
	/// </summary>
	public class Guild_TopLayout : Guild_LayoutBase
	{
		/// <summary>
		/// These are the position codes held by net.Position and member.position: 1 is master and 2
		/// is sub-master.
		/// </summary>
		private const int POSITION_MASTER = 1;
		private const int POSITION_SUBMASTER = 2;
		/// <summary>
		/// Child panel names of the layout; ShowPanel receives this full list together with the one
		/// to show, or null at start.
		/// </summary>
		private static readonly string[] PANELS = { "Members", "Applicants", "Settings", "Chat", "Log" };

		private Guild_Top _top;

		void Start()
		{
			_top = GetComponent<Guild_Top>();
			_root = CreateUI("GuildTop_Set01", GameObject.Find("2DUI").transform);
			ShowPanel(null, PANELS);
			// The members tab reloads the player's guild before showing its members.
			SetButton("Tabs/Btn_Members", delegate { Send(delegate { net.RequestAffiliationGuild(); }, ShowMembers); });
			SetButton("Tabs/Btn_Applicants", delegate { Send(net.RequestGuildJoinApplicantList, ShowApplicants); });
			SetButton("Tabs/Btn_Settings", ShowSettings);
			SetButton("Tabs/Btn_Chat", delegate { Send(net.RequestChatMessage, ShowChat); });
			// The log tab chains two requests, the user log and then the PvP log; ShowLog runs
			// only if both succeed.
			SetButton("Tabs/Btn_Log", delegate { Send(net.RequestGuildUserLog, delegate { Send(net.RequestGuildPVPLog, ShowLog); }); });
			SetButton("Tabs/Btn_Leave", OnClickLeave);
			// The name is read from the input field when the button is pressed.
			SetButton("Settings/Btn_ChangeName", delegate { Send(delegate { net.RequestGuildNameChange(InputText("Settings/Input_Name")); }, ShowSettings); });
			SetButton("Settings/Btn_ChangeComment", delegate { Send(delegate { net.RequestGuildDescriptionChange(common.CheckOverReturnNum(InputText("Settings/Input_Comment"))); }, ShowSettings); });
			foreach (Transform label in Find("Settings/Policy"))
			{
				// The label's name is copied to a local, so each delegate picks its own policy.
				string name = label.name;
				SetButton(label, delegate { int policy; common.GetSelectPolisy(name, out policy); Send(delegate { net.RequestGuildChangePolicy(policy); }, ShowSettings); });
			}
			foreach (Transform label in Find("Settings/Permission"))
			{
				GameObject go = label.gameObject;
				// The permission is taken from the pressed label's GameObject.
				SetButton(label, delegate { int perm; common.GetSelectPermission(go, out perm); Send(delegate { net.RequestGuildChangePermission(perm); }, ShowSettings); });
			}
			Find("Settings/Input_Comment").GetComponent<UICommentInputCtrl>().Initialize();
			SetButton("Chat/Btn_Send", OnClickSendText);
			foreach (Transform stamp in Find("Chat/Stamps"))
			{
				// The stamp id is the text after the last underscore of the child's name, so a
				// child named X_12 sends stamp 12. A name without a number there makes int.Parse
				// throw.
				int id = int.Parse(stamp.name.Substring(stamp.name.LastIndexOf('_') + 1));
				// Each stamp send passes the id of the last listed message, or 0 when there are
				// none.
				SetButton(stamp, delegate { Send(delegate { net.RequestSendStamp(id, LastMessageId()); }, ShowChat); });
			}
			isFadeEnd = true;
		}

		public void InitializeTop()
		{
			GuildSceneManager.instance.SetBackButton(OnClickBack);
			ShowMembers();
		}

		// Back from the settings form goes to the guild's members, else to My page.
		public void OnClickBack()
		{
			// Ignored while Guild_Top is not accepting input.
			if (!_top.IsUpdate) return;
			if (Find("Settings").gameObject.activeSelf) ShowMembers();
			else _top.NextScene(GuildSceneManager.GUILD_SCENE.GUILD_END);
		}

		private bool IsMaster { get { return net.Position == POSITION_MASTER; } }

		// One request through Guild_Top; show runs after a good answer (a server error has its dialog already).
		private void Send(System.Action send, System.Action show)
		{
			_top.Request(send, delegate { if (!net.IsError) show(); });
		}

		// The guild's details, the tabs the own position may use, and the leave (or disband) button.
		private void ShowInfo()
		{
			common.MyGuildDetailDialog(Find("Info").gameObject, net.MyGuildInfo);
			// The applicants tab is shown for master and sub-master, and the settings tab for the
			// master only.
			Find("Tabs/Btn_Applicants").gameObject.SetActive(net.Position == POSITION_MASTER || net.Position == POSITION_SUBMASTER);
			Find("Tabs/Btn_Settings").gameObject.SetActive(IsMaster);
			// The leave button reads row 389 for the master, who disbands, and row 388 for
			// everyone else.
			SetLabel("Tabs/Btn_Leave/Label_BtnTxt", g_db.UIMessageTable.get_btnR_Text(IsMaster ? 389 : 388));
		}

		private void ShowMembers()
		{
			ShowInfo();
			ShowPanel("Members", PANELS);
			Transform grid = Find("Members/Grid");
			// The grid is cleared before rebuilding, so rows never double up.
			ClearList(grid);
			foreach (REM_STRUCT_guild_member member in net.MemberList)
			{
				GameObject row = MemberRow(grid, member);
				int id = member.character_id;
				// The master appoints a member as sub-master (right) and dismisses a sub-master (left).
				RowButton(row, "Btn_R", 392, IsMaster && member.position != POSITION_MASTER && member.position != POSITION_SUBMASTER,
					delegate { Send(delegate { net.RequestAppointmentSubChief(id); }, ShowMembers); });
				// Only the master sees these buttons. A sub-master row shows only Btn_L, a plain
				// member's row shows only Btn_R, and the master's own row shows neither.
				RowButton(row, "Btn_L", 392, IsMaster && member.position == POSITION_SUBMASTER,
					delegate { Send(delegate { net.RequestCancelAppointmentSubChief(id); }, ShowMembers); });
			}
		}

		private void ShowApplicants()
		{
			ShowPanel("Applicants", PANELS);
			Transform grid = Find("Applicants/Grid");
			ClearList(grid);
			List<REM_STRUCT_guild_member> list = net.AppliedMemberList;
			foreach (REM_STRUCT_guild_member member in list)
			{
				GameObject row = MemberRow(grid, member);
				int id = member.character_id;
				// Permit (right) or reject (left); then the list and the members again.
				RowButton(row, "Btn_R", 391, true, delegate { Send(delegate { net.RequestGuildJoinPermit(id); }, RefreshApplicants); });
				// Both buttons of an applicant row are always shown.
				RowButton(row, "Btn_L", 391, true, delegate { Send(delegate { net.RequestJoinReject(id); }, RefreshApplicants); });
			}
			// Label_Empty, with message 390, shows only when no one has applied.
			Find("Applicants/Label_Empty").gameObject.SetActive(list.Count == 0);
			SetLabel("Applicants/Label_Empty", g_db.UIMessageTable.get_message(390));
		}

		private void RefreshApplicants()
		{
			// Reloads the guild first, so the info and members include a newly permitted player,
			// then reloads the applicant list. Each step runs only if the one before it succeeded.
			Send(delegate { net.RequestAffiliationGuild(); }, delegate
			{
				ShowInfo();
				Send(net.RequestGuildJoinApplicantList, ShowApplicants);
			});
		}

		private void ShowSettings()
		{
			ShowInfo();
			ShowPanel("Settings", PANELS);
			// Both fields are refilled from MyGuildInfo on every show, so unsent edits are
			// replaced after any settings change.
			Find("Settings/Input_Name").GetComponent<UIInput>().value = net.MyGuildInfo.guild_name;
			Find("Settings/Input_Comment").GetComponent<UIInput>().value = net.MyGuildInfo.description;
		}

		private void ShowChat()
		{
			ShowPanel("Chat", PANELS);
			Transform grid = Find("Chat/Grid");
			ClearList(grid);
			foreach (REM_STRUCT_guild_chat_message msg in net.ChatMessageList)
			{
				GameObject row = CreateUI("GuildChat_Set01", grid);
				row.name = "Message_" + msg.message_id;
				UIToolCommon.SetLabelText(row.transform.Find("Label_PlayerName"), msg.user_name);
				// A stamp message (stamp > 0) shows the stamp sprite and no text; a text message
				// hides the sprite.
				UIToolCommon.SetLabelText(row.transform.Find("Label_Text"), msg.stamp > 0 ? string.Empty : msg.text);
				Transform stamp = row.transform.Find("Stamp");
				stamp.gameObject.SetActive(msg.stamp > 0);
				UIToolCommon.ChangeSpriteData(stamp, "Stamp_" + msg.stamp);
				UIToolCommon.SetLabelText(row.transform.Find("Label_LastPlayTime"), AttractInput.AttractUserInput.Singleton.LastDateText(msg.created));
			}
		}

		private int LastMessageId()
		{
			List<REM_STRUCT_guild_chat_message> list = net.ChatMessageList;
			// Returns 0 when the list is null or empty.
			return list != null && list.Count > 0 ? list[list.Count - 1].message_id : 0;
		}

		// Text is wrapped to the chat's line length and cut to three lines; an empty text is not sent.
		private void OnClickSendText()
		{
			string text = common.CheckOverReturnNum(common.CheckInputMessage(InputText("Chat/Input_Chat"), 20));
			if (text.Length == 0) return;
			// The input is cleared only when Request accepts the call, so a refused send keeps the
			// typed text.
			if (_top.Request(delegate { net.RequestSendChatMessage(text, LastMessageId()); }, delegate { if (!net.IsError) ShowChat(); }))
			{
				Find("Chat/Input_Chat").GetComponent<UIInput>().value = string.Empty;
			}
		}

		private void ShowLog()
		{
			ShowPanel("Log", PANELS);
			Transform grid = Find("Log/Grid");
			ClearList(grid);
			// The history is copied, so appending the PvP log leaves net.HistoryLogList unchanged;
			// rows are named by position, Log_0 upward.
			List<REM_STRUCT_guild_log> logs = new List<REM_STRUCT_guild_log>(net.HistoryLogList);
			logs.AddRange(net.PvpLogList);   // then the members' PvP battles
			for (int i = 0; i < logs.Count; i++)
			{
				REM_STRUCT_guild_log log = logs[i];
				GameObject row = CreateUI("GuildChat_Set01", grid);
				row.name = "Log_" + i;
				UIToolCommon.SetLabelText(row.transform.Find("Label_PlayerName"), log.user_name);
				UIToolCommon.SetLabelText(row.transform.Find("Label_Text"), log.log_parameter);
				// Log rows reuse the chat row layout with its stamp hidden.
				row.transform.Find("Stamp").gameObject.SetActive(false);
				UIToolCommon.SetLabelText(row.transform.Find("Label_LastPlayTime"), AttractInput.AttractUserInput.Singleton.LastDateText(log.created));
			}
		}

		// Confirmed first; then back to the seek screen.
		private void OnClickLeave()
		{
			if (!_top.IsUpdate) return;
			// The position is read when the button is pressed and kept for the dialog's callback.
			bool master = IsMaster;
			MessageDialog(master ? 389 : 388, delegate
			{
				// The master's request disbands the guild and anyone else's leaves it; both go to
				// the seek screen on success.
				System.Action send = master ? (System.Action)net.RequestDissolutionGuild : net.RequestLeaveGuild;
				Send(send, delegate { _top.NextScene(GuildSceneManager.GUILD_SCENE.LAYOUT_SEEK); });
			});
		}

		private GameObject MemberRow(Transform grid, REM_STRUCT_guild_member member)
		{
			GameObject row = CreateUI("GuildMember_Set01", grid);
			row.name = "Member_" + member.character_id;
			common.SetMemberBtn(row, member);
			return row;
		}

		private void RowButton(GameObject row, string path, int msgId, bool show, EventDelegate.Callback callback)
		{
			Transform btn = row.transform.Find(path);
			// A hidden button is still labelled and wired.
			btn.gameObject.SetActive(show);
			// "Btn_L" takes the left-button text, and any other path takes the right-button text.
			UIToolCommon.SetLabelText(btn.Find("Label_BtnTxt"), path == "Btn_L" ? g_db.UIMessageTable.get_btnL_Text(msgId) : g_db.UIMessageTable.get_btnR_Text(msgId));
			SetButton(btn, callback);
		}
	}
}
