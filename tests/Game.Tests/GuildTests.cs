/*
 * Drives the guild scene through the game's boot against a local game server. A test can first
 * seed the server's "guild" state, then clicks through the seek, create, search, member, chat, log
 * and leave flows. It checks both the labels shown and the server's JSON afterwards. Click waits
 * until a Guild_Seek or Guild_Top screen is updating again with no request out, so tests chain
 * clicks without waits of their own. Member positions read from the server are 1 for master, 2 for
 * sub-master and 3 for a plain member, and 0 means not a member.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Guild;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The guild scene ("Guild") from the start's boot against the game server stand-in (state "guild": Iron Wolves, master Aoi
	// with Ren, joined with the master's approval; Sky Falcons, master Kai, open to anyone; the player 100001 in none).
	public class GuildTests
	{
		const int Port = 18193;
		const string Seek = "2DUI/GuildSeek_Set01/";
		const string Top = "2DUI/GuildTop_Set01/";
		const string Dialog = "2DUI/dlgPanel/Win_GuildDialog_001/";

		static GameServer.Server Boot(Action<JsonData> seed = null)
		{
			var server = TestDevice.Server(Port);
			// The seed edits the state before Start, so the server serves the changed state from
			// its first request.
			if (seed != null) seed(server.State.Data["guild"]);
			server.Start();
			TestDevice.New("http://127.0.0.1:" + Port);
			Start.StartScenes.Boot("Guild");
			Assert.True(Engine.RunUntil(Ready, 3000));
			return server;
		}

		// A guild screen runs and takes input (no request out).
		static bool Ready()
		{
			// The network manager may not exist yet early in boot, which counts as not ready.
			if (NetworkManager.instance == null || NetworkManager.instance.IsRunning()) return false;
			Guild_Seek seek = UnityEngine.Object.FindObjectOfType<Guild_Seek>();
			Guild_Top top = UnityEngine.Object.FindObjectOfType<Guild_Top>();
			// Either screen counts, since which one is up depends on whether the player has a
			// guild.
			return (seek != null && seek.IsUpdate) || (top != null && top.IsUpdate);
		}

		static void Click(string path)
		{
			GameObject g = Engine.FindPath(path);
			Assert.NotNull(g);
			Engine.Click(g);
			// Every click waits up to 600 for the screen to settle, so a click that starts a
			// request returns only after the reply or the limit.
			Engine.RunUntil(Ready, 600);
		}

		static string Label(string path) { return Engine.FindPath(path).GetComponent<UILabel>().text; }

		static void Input(string path, string text) { UIInput.Type(Engine.FindPath(path), text); }

		/// <summary>
		/// A path that is missing counts as inactive, and so does an object under an inactive
		/// parent.
		/// </summary>
		static bool Active(string path) { GameObject g = Engine.FindPath(path); return g != null && g.activeInHierarchy; }

		// A guild of the given members ({id, position}) and applicants, with the player in it.
		static Action<JsonData> OwnGuild(int[][] members, params int[] applied)
		{
			// Appends guild 3, "Night Owls", after the two seeded guilds; each members entry is
			// {character id, position}, and applied holds character ids.
			return g =>
			{
				JsonData guild = JsonMapper.ToObject("{\"guild_id\": 3, \"guild_name\": \"Night Owls\", \"policy\": 1, \"permission_system\": 2, \"description\": \"\", \"lastdate\": 1700000000, \"members\": [], \"applied\": [], \"chat\": [], \"history\": []}");
				foreach (int[] m in members) guild["members"].Add(JsonMapper.ToObject("{\"character_id\": " + m[0] + ", \"position\": " + m[1] + ", \"join_date\": 1700000000}"));
				foreach (int a in applied) guild["applied"].Add(a);
				g["guilds"].Add(guild);
			};
		}

		static JsonData ServerGuild(GameServer.Server server, int id)
		{
			// Returns null when no guild has that id, as after a disband.
			return server.State.Data["guild"]["guilds"].Cast<JsonData>().FirstOrDefault(g => (int)g["guild_id"] == id);
		}

		static int Position(JsonData guild, int id)
		{
			JsonData m = guild["members"].Cast<JsonData>().FirstOrDefault(e => (int)e["character_id"] == id);
			// Returns 0 when the id is not among the members.
			return m == null ? 0 : (int)m["position"];
		}

		// Fills the create form, checks the confirmation, creates, and waits for the guild's top.
		static void Create(string name, string policyLabel, string permissionLabel, string comment)
		{
			Click(Seek + "Top/Btn_Create");
			Input(Seek + "Create/Input_Name", name);
			Click(Seek + "Create/Policy/" + policyLabel);
			Click(Seek + "Create/Permission/" + permissionLabel);
			Input(Seek + "Create/Input_Comment", comment);
			Click(Seek + "Create/Btn_Decide");
			// The confirmation dialog shows the typed name before anything is sent to the server.
			Assert.Equal(name, Label(Dialog + "Label_RegimentName"));
			Click(Dialog + "Btn_Dialog_R");
			Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/GuildTop_Set01") != null && Ready(), 600));
		}

		static void ConfirmCommonDialog(int msgId)
		{
			CommonDlgCtrl002 dlg = null;
			Assert.True(Engine.RunUntil(() => (dlg = UnityEngine.Object.FindObjectOfType<CommonDlgCtrl002>()) != null, 100));
			Assert.Equal(g_db.UIMessageTable.get_message(msgId), dlg.transform.Find("Label_Text_001").GetComponent<UILabel>().text);
			// Clicks the right button when the dialog shows one and the centre one otherwise, so
			// the same helper works for confirmations and notices.
			Engine.Click(dlg.transform.Find(dlg.transform.Find("Btn_Dialog_R").gameObject.activeSelf ? "Btn_Dialog_R" : "Btn_Dialog_C").gameObject);
			Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<CommonDlgCtrl002>() == null && Ready(), 600);
		}

		[Fact]
		public void PlayerWithNoGuildCreatesOneAndSeesItsTop()
		{
			var server = Boot();
			try
			{
				Assert.True(Active(Seek + "Top"));
				Assert.Equal("Guild", Label("2DUI/FrontPanel/Main_Header/Label_HeaderTitle_001"));
				// Policy label 03 and permission label 02 end up as policy 3 and permission_system
				// 2 on the server, as checked below.
				Create("Night Owls", "Label_Policy_03", "Label_Policy_02", "Evenings, co-op.");

				Assert.Equal("Night Owls", Label(Top + "Info/Label_DialogHeader"));
				Assert.Equal("Player", Label(Top + "Info/Label_GuildMaster"));
				Assert.Equal(g_db.UIMessageTable.get_message(370), Label(Top + "Info/Label_Policy"));
				Assert.Equal(g_db.UIMessageTable.get_message(374), Label(Top + "Info/Label_authentication"));
				Assert.Equal("Evenings, co-op.", Label(Top + "Info/Label_Comment"));
				Assert.True(Active(Top + "Members/Grid/Member_100001/MasterIcon"));
				Assert.True(Active(Top + "Tabs/Btn_Settings"));

				// The created guild gets id 3, after the two seeded guilds, with its creator as
				// master (position 1).
				JsonData g = ServerGuild(server, 3);
				Assert.Equal("Night Owls", (string)g["guild_name"]);
				Assert.Equal(3, (int)g["policy"]);
				Assert.Equal(2, (int)g["permission_system"]);
				Assert.Equal(1, Position(g, 100001));
			}
			finally { server.Stop(); }
		}

		// Back from the create and the search form goes to the seek top; from the top, to My page.
		[Fact]
		public void BackFromTheFormsGoesToTheSeekTop()
		{
			var server = Boot();
			try
			{
				foreach (string form in new[] { "Create", "Search" })
				{
					Click(Seek + "Top/Btn_" + form);
					Assert.True(Active(Seek + form));
					Click("2DUI/FrontPanel/Main_BackBtn");
					Assert.True(Active(Seek + "Top"));
					// Back from either form stays in the Guild scene; only Back from the seek top
					// leaves for My page.
					Assert.Equal("Guild", Engine.SceneName);
				}
				Click("2DUI/FrontPanel/Main_BackBtn");
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 300));
			}
			finally { server.Stop(); }
		}

		// In the own guild, Back from the settings form goes to the members; from there, to My page.
		[Fact]
		public void BackFromTheSettingsGoesToTheMembers()
		{
			var server = Boot(OwnGuild(new[] { new[] { 100001, 1 } }));
			try
			{
				Click(Top + "Tabs/Btn_Settings");
				Click("2DUI/FrontPanel/Main_BackBtn");
				Assert.True(Active(Top + "Members"));
				Assert.Equal("Guild", Engine.SceneName);
				Click("2DUI/FrontPanel/Main_BackBtn");
				Assert.True(Engine.RunUntil(() => Start.StartScenes.Loaded.Contains("Mypage"), 300));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void EmptyGuildNameIsRefused()
		{
			var server = Boot();
			try
			{
				Click(Seek + "Top/Btn_Create");
				Input(Seek + "Create/Input_Name", "   ");
				Click(Seek + "Create/Btn_Decide");
				// A blank name never reaches the confirmation dialog; common dialog 384 appears
				// instead, and the server keeps its two guilds.
				Assert.Null(Engine.FindPath("2DUI/dlgPanel/Win_GuildDialog_001"));
				ConfirmCommonDialog(384);
				Assert.Equal(2, server.State.Data["guild"]["guilds"].Count);

				// The server refuses it too.
				JsonData reply = GameServer.Api.Call("main/guild/create_guild", new Dictionary<string, string> { ["guild_name"] = "" }, server.State);
				Assert.Equal(GameServer.Api.ErrorGuild, (string)reply["data"]["error_code"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void SearchByNameAndApply()
		{
			var server = Boot();
			try
			{
				Click(Seek + "Top/Btn_Search");
				Input(Seek + "Search/Input_Name", "wolves");
				Click(Seek + "Search/Btn_Search");
				Transform grid = Engine.FindPath(Seek + "Search/Grid").transform;
				// "wolves" finds only Iron Wolves, so the name search matches regardless of case.
				Assert.Equal(new[] { "Guild_1" }, grid.Cast<Transform>().Select(t => t.name).ToArray());
				Assert.Equal("Iron Wolves", Label(Seek + "Search/Grid/Guild_1/Label_RegimentName"));
				Assert.Equal("Aoi", Label(Seek + "Search/Grid/Guild_1/Label_PlayerName"));
				Assert.Equal(g_db.UIMessageTable.get_message(371), Label(Seek + "Search/Grid/Guild_1/Label_Method"));

				Click(Seek + "Search/Grid/Guild_1/Btn_Detail");
				Assert.Equal("Iron Wolves", Label(Dialog + "Label_DialogHeader"));
				// Two members: Aoi and Ren.
				Assert.Equal("2", Label(Dialog + "Label_Member"));
				Click(Dialog + "Btn_Dialog_R");
				// Iron Wolves needs the master's approval, so applying leaves the player pending
				// and in the guild's applied list.
				Assert.True(Engine.RunUntil(() => Active(Seek + "Pending") && Ready(), 600));
				Assert.Equal("Iron Wolves", Label(Seek + "Pending/Label_RegimentName"));
				Assert.Contains(100001, ServerGuild(server, 1)["applied"].Cast<JsonData>().Select(v => (int)v));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void ApplyingToAnOpenGuildJoinsAtOnce()
		{
			var server = Boot();
			try
			{
				Click(Seek + "Top/Btn_Search");
				// An empty name lists both guilds.
				Click(Seek + "Search/Btn_Search");
				Assert.Equal(2, Engine.FindPath(Seek + "Search/Grid").transform.childCount);
				Click(Seek + "Search/Grid/Guild_2/Btn_Detail");
				Click(Dialog + "Btn_Dialog_R");
				Assert.True(Engine.RunUntil(() => Engine.FindPath("2DUI/GuildTop_Set01") != null && Ready(), 600));
				Assert.Equal("Sky Falcons", Label(Top + "Info/Label_DialogHeader"));
				Assert.False(Active(Top + "Tabs/Btn_Settings"));
				// Joining an open guild makes the player a plain member (3), which has no settings
				// tab.
				Assert.Equal(3, Position(ServerGuild(server, 2), 100001));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void MasterAnswersApplicationsAppointsAndDismissesASubMasterAndRenames()
		{
			// The player is master of guild 3 with member 100004, and 100006 and 100003 have
			// applied.
			var server = Boot(OwnGuild(new[] { new[] { 100001, 1 }, new[] { 100004, 3 } }, 100006, 100003));
			try
			{
				Click(Top + "Tabs/Btn_Applicants");
				// Btn_R accepts 100006 as a member (3); Btn_L on 100003 rejects it and leaves no
				// applicant.
				Click(Top + "Applicants/Grid/Member_100006/Btn_R");
				Assert.Null(Engine.FindPath(Top + "Applicants/Grid/Member_100006"));
				Click(Top + "Applicants/Grid/Member_100003/Btn_L");
				Assert.True(Active(Top + "Applicants/Label_Empty"));
				JsonData g = ServerGuild(server, 3);
				Assert.Equal(0, g["applied"].Count);
				Assert.Equal(3, Position(g, 100006));
				Assert.Equal(0, Position(g, 100003));
				// Three members now: the player, 100004 and 100006.
				Assert.Equal("3", Label(Top + "Info/Label_Member"));

				Click(Top + "Tabs/Btn_Members");
				// A plain member shows no Btn_L; Btn_R appoints 100004 as sub-master (2), after
				// which Btn_L demotes it back to 3 and hides its icon.
				Assert.False(Active(Top + "Members/Grid/Member_100004/Btn_L"));
				Click(Top + "Members/Grid/Member_100004/Btn_R");
				Assert.Equal(2, Position(ServerGuild(server, 3), 100004));
				Assert.Equal("MasterIcon_Normal_002", Engine.FindPath(Top + "Members/Grid/Member_100004/MasterIcon").GetComponent<UISprite>().spriteName);
				Click(Top + "Members/Grid/Member_100004/Btn_L");
				Assert.Equal(3, Position(ServerGuild(server, 3), 100004));
				Assert.False(Active(Top + "Members/Grid/Member_100004/MasterIcon"));

				Click(Top + "Tabs/Btn_Settings");
				Input(Top + "Settings/Input_Name", "Dawn Owls");
				// Name and comment are sent separately, each through its own button.
				Click(Top + "Settings/Btn_ChangeName");
				Input(Top + "Settings/Input_Comment", "Mornings now.");
				Click(Top + "Settings/Btn_ChangeComment");
				Assert.Equal("Dawn Owls", Label(Top + "Info/Label_DialogHeader"));
				Assert.Equal("Mornings now.", Label(Top + "Info/Label_Comment"));
				Assert.Equal("Dawn Owls", (string)ServerGuild(server, 3)["guild_name"]);
				Assert.Equal("Mornings now.", (string)ServerGuild(server, 3)["description"]);
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void MembersChatWithTextAndStamps()
		{
			// Adds the player as a plain member (3) of the first seeded guild, Iron Wolves.
			var server = Boot(g => g["guilds"][0]["members"].Add(JsonMapper.ToObject("{\"character_id\": 100001, \"position\": 3, \"join_date\": 1700000000}")));
			try
			{
				// Plain members have no applicants tab.
				Assert.False(Active(Top + "Tabs/Btn_Applicants"));
				Click(Top + "Tabs/Btn_Chat");
				Assert.Equal("Welcome!", Label(Top + "Chat/Grid/Message_1/Label_Text"));

				Input(Top + "Chat/Input_Chat", "Hi all");
				Click(Top + "Chat/Btn_Send");
				Assert.Equal("Hi all", Label(Top + "Chat/Grid/Message_3/Label_Text"));
				Assert.Equal("Player", Label(Top + "Chat/Grid/Message_3/Label_PlayerName"));
				// Sending clears the input field.
				Assert.Equal("", Engine.FindPath(Top + "Chat/Input_Chat").GetComponent<UIInput>().value);

				Click(Top + "Chat/Stamps/Btn_Stamp_2");
				Assert.True(Active(Top + "Chat/Grid/Message_4/Stamp"));
				Assert.Equal("Stamp_2", Engine.FindPath(Top + "Chat/Grid/Message_4/Stamp").GetComponent<UISprite>().spriteName);
				JsonData chat = ServerGuild(server, 1)["chat"];
				// The server holds the seeded entry plus the two just sent, and the last one
				// carries stamp 2.
				Assert.Equal(3, chat.Count);
				Assert.Equal(2, (int)chat[2]["stamp"]);
			}
			finally { server.Stop(); }
		}

		// The log lists the guild's history, then its members' PvP battles (the player's, state "pvp" logs).
		[Fact]
		public void LogShowsHistoryAndTheMembersPvPBattles()
		{
			var server = Boot(g => g["guilds"][0]["members"].Add(JsonMapper.ToObject("{\"character_id\": 100001, \"position\": 3, \"join_date\": 1700000000}")));
			try
			{
				Click(Top + "Tabs/Btn_Log");
				Assert.Equal("Player", Label(Top + "Log/Grid/Log_0/Label_PlayerName"));
				Assert.Equal("Defended against Rival Mio: won (+12 trophies)", Label(Top + "Log/Grid/Log_0/Label_Text"));
			}
			finally { server.Stop(); }
		}

		[Fact]
		public void MemberLeavesAndMasterDisbands()
		{
			var server = Boot(g => g["guilds"][0]["members"].Add(JsonMapper.ToObject("{\"character_id\": 100001, \"position\": 3, \"join_date\": 1700000000}")));
			try
			{
				// The leave button shows message 388's right-button text for a member and 389's
				// for the master, and each is confirmed with the matching dialog.
				Assert.Equal(g_db.UIMessageTable.get_btnR_Text(388), Label(Top + "Tabs/Btn_Leave/Label_BtnTxt"));
				Click(Top + "Tabs/Btn_Leave");
				ConfirmCommonDialog(388);
				Assert.True(Engine.RunUntil(() => Active(Seek + "Top") && Ready(), 600));
				// Leaving takes the player out of Iron Wolves; the guild created next again gets
				// id 3.
				Assert.Equal(0, Position(ServerGuild(server, 1), 100001));

				Create("Night Owls", "Label_Policy_01", "Label_Policy_01", "Mornings.");   // the game sends no create without a description
				Assert.Equal(g_db.UIMessageTable.get_btnR_Text(389), Label(Top + "Tabs/Btn_Leave/Label_BtnTxt"));
				Click(Top + "Tabs/Btn_Leave");
				ConfirmCommonDialog(389);
				Assert.True(Engine.RunUntil(() => Active(Seek + "Top") && Ready(), 600));
				// Disbanding removes guild 3 from the server's list.
				Assert.Null(ServerGuild(server, 3));
			}
			finally { server.Stop(); }
		}
	}
}
