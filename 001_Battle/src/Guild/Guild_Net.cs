/*
 * Wraps the guild server calls of the game client and caches what they return. Each public Request
 * method clears the shared status fields, raises the busy flag, registers one nested
 * NetworkManager.Handler built for a single endpoint, and then calls StartRequest. The handler
 * builds the request body up front and parses the response string. When the server reports
 * success, it writes the parsed data into this component's properties, then passes the error and
 * control codes back through CalledNetEnd, which clears the busy flag. Callers poll IsRequesting
 * and then read IsError, ErrorCode and the cached lists. There is only one set of status fields,
 * so overlapping requests share it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Guild
{
	/// <summary>
	/// As a MonoBehaviour, this component is also the owner handed to every WWWClient the handlers
	/// create. Each Request method passes itself both as that owner and as the Guild_Net whose
	/// properties get filled.
	/// </summary>
	public class Guild_Net : MonoBehaviour
	{
		/// <summary>
		/// Last error code a handler reported. It is the server's error_code for a parsed response,
		/// or the literal "FailedMethod" when the transport failed. It is empty from the moment a
		/// request starts until that request completes.
		/// </summary>
		public string ErrorCode
		{
			get
			{
				return this._ErrorCode;
			}
		}

		/// <summary>
		/// Last control code from a parsed server response, or -1 when a handler's FailedMethod
		/// ran. Every Request method resets it to 0.
		/// </summary>
		public int ControlCode
		{
			get
			{
				return this._ControlCode;
			}
		}

		/// <summary>
		/// True from the start of a Request call until CalledNetEnd or CalledNetEndResult runs. All
		/// requests share this one flag, so if two are in flight, the first completion clears it
		/// while the other is still running.
		/// </summary>
		public bool IsRequesting
		{
			get
			{
				return this._request;
			}
		}

		public bool IsError
		{
			get
			{
				// While a request is in flight, no error is reported, because ErrorCode has just
				// been cleared to empty and would otherwise compare as an error.
				if (this._request)
				{
					return false;
				}
				// Any code other than "E0000000" counts as an error, which covers both the
				// "FailedMethod" marker and any server code. On a component that has not completed
				// a request yet, the initial empty code also makes this true.
				return this._ErrorCode == "FailedMethod" || this._ErrorCode != "E0000000";
			}
		}

		/// <summary>
		/// Wrapped response stored by CalledNetEndResult. Only the chat fetch supplies one, and no
		/// Request method clears it, so it keeps the last chat fetch's value.
		/// </summary>
		public NetworkManager.ResultData Result
		{
			get
			{
				return this._result;
			}
		}

		public bool IsResultError
		{
			get
			{
				// A null result means no error; otherwise the wrapped error code is compared with
				// "E0000000". Unlike IsError, this ignores the busy flag, so it keeps reflecting
				// the last chat fetch while other requests run.
				return this._result != null && this._result.ErrorCode != "E0000000";
			}
		}

		/// <summary>
		/// Completion callback given to every handler as an Action&lt;string,int&gt;. It stores
		/// both codes and clears the busy flag. Handlers call it after a parsed response, once any
		/// cached data has been written, and from a transport failure with ("FailedMethod", -1).
		/// </summary>
		public void CalledNetEnd(string errorCode, int controlCode)
		{
			this._ErrorCode = errorCode;
			this._ControlCode = controlCode;
			this._request = false;
		}

		/// <summary>
		/// Second completion callback, used only by the chat fetch handler, which calls it right
		/// after CalledNetEnd. Clearing the flag again here has no further effect, since
		/// CalledNetEnd already cleared it.
		/// </summary>
		public void CalledNetEndResult(NetworkManager.ResultData result)
		{
			this._result = result;
			this._request = false;
		}

		/// <summary>
		/// Numeric state copied from responses that carry the caller's own guild data:
		/// get_my_guild, rename, description, apply, policy, permission and master change. Creating
		/// a guild does not update it, and the public setter lets other code overwrite it.
		/// </summary>
		public int State
		{
			get
			{
				return this._state;
			}
			set
			{
				this._state = value;
			}
		}

		/// <summary>
		/// Position value written alongside State by the same responses. Create guild and the
		/// member-list-only calls leave it unchanged.
		/// </summary>
		public int Position
		{
			get
			{
				return this._position;
			}
			set
			{
				this._position = value;
			}
		}

		/// <summary>
		/// The caller's own guild record, replaced whenever a successful response carries
		/// my_guild_info, including create guild. It is null until the first such response.
		/// </summary>
		public REM_STRUCT_guild_my_info MyGuildInfo
		{
			get
			{
				return this._myGuildInfo;
			}
			set
			{
				this._myGuildInfo = value;
			}
		}

		/// <summary>
		/// Member list replaced by every own-guild response and by the sub-master appoint,
		/// sub-master dismiss and member discharge responses. The setter stores the list object
		/// taken from the parsed response; it does not merge entries.
		/// </summary>
		public List<REM_STRUCT_guild_member> MemberList
		{
			get
			{
				return this._memberList;
			}
			set
			{
				this._memberList = value;
			}
		}

		/// <summary>
		/// Fetches the caller's own guild data. The optional confirmErrorMethod is forwarded only
		/// here and in the multi-invite request; when it is null, the handler leaves the base
		/// Handler's confirm method untouched.
		/// </summary>
		public void RequestAffiliationGuild(NetworkManager.ConfirmNetworkErrorMethod confirmErrorMethod = null)
		{
			// The status is reset before the handler exists, so a completion can only overwrite
			// it, never be overwritten by this reset.
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			// The flag is raised before registration and start. If a completion ran during
			// StartRequest, it would clear the flag rather than have a later assignment set it
			// back.
			this._request = true;
			// The handler is fully configured in its constructor, with client, parser and failure
			// callback, before it is handed to NetworkManager.
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleAffiliationGuild(this, this, new Action<string, int>(this.CalledNetEnd), confirmErrorMethod));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Creates a guild from the four values in NewGuildParam. On success only MyGuildInfo and
		/// MemberList are refreshed; State and Position keep their earlier values until another
		/// own-guild response arrives.
		/// </summary>
		public void RequestCreateGuild(Guild_Net.NewGuildParam param)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleCreateGuild(this, this, new Action<string, int>(this.CalledNetEnd), param));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Search results, replaced by each successful search. A failed search leaves the previous
		/// results in place.
		/// </summary>
		public List<REM_STRUCT_guild_info> GuildInfoList
		{
			get
			{
				return this._guildInfoList;
			}
			set
			{
				this._guildInfoList = value;
			}
		}

		/// <summary>
		/// Searches guilds by the name, policy, permission and master name in SearchGuildParam. All
		/// four are sent exactly as given, with no defaults or checks applied on this side.
		/// </summary>
		public void RequestSearchGuild(Guild_Net.SearchGuildParam param)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleSearchGuild(this, this, new Action<string, int>(this.CalledNetEnd), param));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Leaves the current guild. The handler discards the Guild_Net it receives, so
		/// MyGuildInfo, MemberList, State and Position all keep their pre-leave values; only the
		/// codes come back.
		/// </summary>
		public void RequestLeaveGuild()
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleLeaveGuild(this, this, new Action<string, int>(this.CalledNetEnd)));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Disbands the guild through the disband endpoint. As with leaving, no cached guild data
		/// is changed by this call.
		/// </summary>
		public void RequestDissolutionGuild()
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleDissolutionGuild(this, this, new Action<string, int>(this.CalledNetEnd)));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Renames the guild. The response carries the full own-guild data, so on success State,
		/// Position, MyGuildInfo and MemberList are all replaced.
		/// </summary>
		public void RequestGuildNameChange(string guildName)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildNameChange(this, this, new Action<string, int>(this.CalledNetEnd), guildName));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Changes the guild description. Success replaces the same four own-guild properties as a
		/// rename.
		/// </summary>
		public void RequestGuildDescriptionChange(string description)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildDescriptionChange(this, this, new Action<string, int>(this.CalledNetEnd), description));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Applies to the guild with the given id. On success, the response's own-guild data
		/// replaces State, Position, MyGuildInfo and MemberList.
		/// </summary>
		public void RequestGuildApplicationHope(int guildId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildApplicationHope(this, this, new Action<string, int>(this.CalledNetEnd), guildId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Sends a new policy value as an int. Success replaces the four own-guild properties.
		/// </summary>
		public void RequestGuildChangePolicy(int policy)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildChangePolicy(this, this, new Action<string, int>(this.CalledNetEnd), policy));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Sends a new permission system value as an int. Success replaces the four own-guild
		/// properties.
		/// </summary>
		public void RequestGuildChangePermission(int permissionSystem)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildChangePermission(this, this, new Action<string, int>(this.CalledNetEnd), permissionSystem));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Pending join applicants. It is filled by the applicant-list fetch and replaced again by
		/// the applicant list returned after a permit.
		/// </summary>
		public List<REM_STRUCT_guild_member> AppliedMemberList
		{
			get
			{
				return this._appliedMemberList;
			}
			// The private setter still lets the nested handler classes assign it, since nested
			// types can reach private members of the enclosing class. Outside code can only read
			// it.
			private set
			{
				this._appliedMemberList = value;
			}
		}

		/// <summary>
		/// Fetches the pending applicants into AppliedMemberList; no other cache is touched.
		/// </summary>
		public void RequestGuildJoinApplicantList()
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildJoinApplicantList(this, this, new Action<string, int>(this.CalledNetEnd)));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Accepts the applicant with this character id. The response's applicant list replaces
		/// AppliedMemberList, but MemberList is not updated by this call.
		/// </summary>
		public void RequestGuildJoinPermit(int targetCharacterId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildJoinPermit(this, this, new Action<string, int>(this.CalledNetEnd), targetCharacterId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Rejects the applicant. The handler keeps no Guild_Net, so AppliedMemberList keeps
		/// whatever it held before, including this applicant if it was listed, until the list is
		/// fetched again.
		/// </summary>
		public void RequestJoinReject(int targetCharacterId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleJoinReject(this, this, new Action<string, int>(this.CalledNetEnd), targetCharacterId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Appoints the target as sub master. On success only MemberList is replaced.
		/// </summary>
		public void RequestAppointmentSubChief(int targetCharacterId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleAppointmentSubChief(this, this, new Action<string, int>(this.CalledNetEnd), targetCharacterId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Removes the target's sub-master appointment. On success only MemberList is replaced.
		/// </summary>
		public void RequestCancelAppointmentSubChief(int targetCharacterId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleCancelAppointmentSubChief(this, this, new Action<string, int>(this.CalledNetEnd), targetCharacterId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Hands the master role to the target. The response carries the own-guild data, so all
		/// four own-guild properties are replaced on success.
		/// </summary>
		public void RequestChangeMasterChief(int targetCharacterId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleChangeMasterChief(this, this, new Action<string, int>(this.CalledNetEnd), targetCharacterId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Discharges the target member. On success only MemberList is replaced; MyGuildInfo keeps
		/// its previous value.
		/// </summary>
		public void RequestDeleteMember(int targetCharacterId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleDeleteMember(this, this, new Action<string, int>(this.CalledNetEnd), targetCharacterId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Chat messages. This list is replaced by the fetch and by both send requests, each of
		/// which returns a chat list in its response.
		/// </summary>
		public List<REM_STRUCT_guild_chat_message> ChatMessageList
		{
			get
			{
				return this._chatMessageList;
			}
			set
			{
				this._chatMessageList = value;
			}
		}

		/// <summary>
		/// Fetches chat messages. This is the only request that also supplies CalledNetEndResult,
		/// so Result and IsResultError describe this call and nothing else.
		/// </summary>
		public void RequestChatMessage()
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			// CallbackResult is declared inside the private handler class; CalledNetEndResult
			// matches its single ResultData parameter.
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGetChatMessage(this, this, new Action<string, int>(this.CalledNetEnd), new Guild_Net.NHandleGetChatMessage.CallbackResult(this.CalledNetEndResult)));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Posts text together with readMessageId, which is sent as is. On success the reply's chat
		/// list replaces ChatMessageList.
		/// </summary>
		public void RequestSendChatMessage(string text, int readMessageId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleSendChatMessage(this, this, new Action<string, int>(this.CalledNetEnd), text, readMessageId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Posts a stamp number instead of text. Otherwise it behaves exactly like sending text,
		/// including the ChatMessageList refresh.
		/// </summary>
		public void RequestSendStamp(int stamp, int readMessageId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleSendStamp(this, this, new Action<string, int>(this.CalledNetEnd), stamp, readMessageId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// History log entries, replaced by each successful history fetch and null before the first
		/// one.
		/// </summary>
		public List<REM_STRUCT_guild_log> HistoryLogList
		{
			get
			{
				return this._historyLogList;
			}
			set
			{
				this._historyLogList = value;
			}
		}

		/// <summary>
		/// Fetches the guild history log into HistoryLogList.
		/// </summary>
		public void RequestGuildUserLog()
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGetGuildUserLog(this, this, new Action<string, int>(this.CalledNetEnd)));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// PvP log entries. They share the history log's element type but are cached separately.
		/// </summary>
		public List<REM_STRUCT_guild_log> PvpLogList
		{
			get
			{
				return this._pvpLogList;
			}
			set
			{
				this._pvpLogList = value;
			}
		}

		/// <summary>
		/// Fetches the PvP log into PvpLogList.
		/// </summary>
		public void RequestGuildPVPLog()
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGetGuildPVPLog(this, this, new Action<string, int>(this.CalledNetEnd)));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Sends a multiplayer invite to guild chat with a mission id and a numeric password.
		/// Nothing is cached; the outcome is visible only through ErrorCode, ControlCode and
		/// IsError.
		/// </summary>
		public void RequestMultiInvite(int missionId, int password, NetworkManager.ConfirmNetworkErrorMethod confirmErrorMethod = null)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleMultiInvite(this, this, new Action<string, int>(this.CalledNetEnd), missionId, password, confirmErrorMethod));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Invites a character into the guild. As with the multi-invite, only the codes are
		/// reported.
		/// </summary>
		public void RequestGuildInvite(int targetCharacterId)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleGuildInvite(this, this, new Action<string, int>(this.CalledNetEnd), targetCharacterId));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// Checks a matching room by missionId and password. The handler discards the parsed body,
		/// so the answer is read only from the codes.
		/// </summary>
		public void RequestCheckMultiMission(int missionId, int password)
		{
			this._ErrorCode = string.Empty;
			this._ControlCode = 0;
			this._request = true;
			NetworkManager.instance.RegisterClient(new Guild_Net.NHandleCheckMulktiMission(this, this, new Action<string, int>(this.CalledNetEnd), missionId, password));
			NetworkManager.instance.StartRequest();
		}

		/// <summary>
		/// The status fields are protected, so subclasses can touch them. The handlers change them
		/// only through the CalledNetEnd and CalledNetEndResult delegates.
		/// </summary>
		protected string _ErrorCode = string.Empty;

		protected int _ControlCode;

		protected bool _request;

		protected NetworkManager.ResultData _result;

		private int _state;

		private int _position;

		private REM_STRUCT_guild_my_info _myGuildInfo;

		/// <summary>
		/// All cached lists start null and stay null until their first successful fetch. A failed
		/// first request therefore leaves readers facing null.
		/// </summary>
		private List<REM_STRUCT_guild_member> _memberList;

		private List<REM_STRUCT_guild_info> _guildInfoList;

		private List<REM_STRUCT_guild_member> _appliedMemberList;

		private List<REM_STRUCT_guild_chat_message> _chatMessageList;

		private List<REM_STRUCT_guild_log> _historyLogList;

		private List<REM_STRUCT_guild_log> _pvpLogList;

		/// <summary>
		/// Handler for get_my_guild. Like every handler below, it fills three base Handler members:
		/// the prepared client, the response parser as method, and the transport-failure callback
		/// as failed.
		/// </summary>
		private class NHandleAffiliationGuild : NetworkManager.Handler
		{
			public NHandleAffiliationGuild(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, NetworkManager.ConfirmNetworkErrorMethod confirmError)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				// The request body is built in the constructor, so the request content is fixed
				// when the Request method runs.
				this.client = this.CreateWWWClient(owner);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
				// A method is assigned only when one is supplied, so passing null keeps the base
				// class's own confirm method.
				if (confirmError != null)
				{
					this.confirmErrorMethod = confirmError;
				}
			}

			/// <summary>
			/// This endpoint takes no parameters. The request object is handed to setRequestData by
			/// ref together with the client and returned ready for registration.
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour owner)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/get_my_guild");
				RQM_RENLANO_main_guild_getmyguild rqm_RENLANO_main_guild_getmyguild = new RQM_RENLANO_main_guild_getmyguild();
				rqm_RENLANO_main_guild_getmyguild.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Parses the raw response and returns the parsed object to the base Handler. The busy
			/// flag is cleared only through the callback, after the cache has been written.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_getmyguild rem_RENLANO_main_guild_getmyguild = new REM_RENLANO_main_guild_getmyguild();
				rem_RENLANO_main_guild_getmyguild.Init(response);
				// Data is copied into Guild_Net only when the server reports success. Otherwise
				// the previous cache stays as it was and only a log line is written.
				if (rem_RENLANO_main_guild_getmyguild.isProcessSuccess())
				{
					this._guildNet.State = rem_RENLANO_main_guild_getmyguild.state;
					this._guildNet.Position = rem_RENLANO_main_guild_getmyguild.position;
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_getmyguild.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_getmyguild.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				// The callback runs on both branches, so callers always receive the server's
				// codes. If the callback were null, IsRequesting would stay true.
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_getmyguild.error_code, rem_RENLANO_main_guild_getmyguild.control_code);
				}
				return rem_RENLANO_main_guild_getmyguild;
			}

			/// <summary>
			/// Transport-failure path: there is no response to parse, so the fixed pair
			/// ("FailedMethod", -1) is reported, which makes IsError true and ControlCode -1. Only
			/// this handler also logs its own name here.
			/// </summary>
			private void FailedMethod()
			{
				Debug.Log("NHandleAffiliationGuild FailedMethod");
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			/// <summary>
			/// Completion callback; it holds CalledNetEnd for every handler created in this class.
			/// </summary>
			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Bundles the four create-guild inputs. Its public fields are copied one by one into the
		/// request builder.
		/// </summary>
		public class NewGuildParam
		{
			public NewGuildParam(string name, int policy, int permission, string description)
			{
				this.guildName = name;
				this.guildPolicy = policy;
				this.guildPermission = permission;
				this.guildDescription = description;
			}

			public string guildName;

			public int guildPolicy;

			public int guildPermission;

			public string guildDescription;
		}

		/// <summary>
		/// Handler for create_guild. It keeps the Guild_Net so it can store the new guild data.
		/// </summary>
		private class NHandleCreateGuild : NetworkManager.Handler
		{
			public NHandleCreateGuild(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, Guild_Net.NewGuildParam param)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, param);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			/// <summary>
			/// Each parameter field goes to its own setter on the create_guild sub-object before
			/// setRequestData puts the request into the client.
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour owner, Guild_Net.NewGuildParam param)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/create_guild");
				RQM_RENLANO_main_guild_createguild rqm_RENLANO_main_guild_createguild = new RQM_RENLANO_main_guild_createguild();
				rqm_RENLANO_main_guild_createguild.create_guild.setGuildName(param.guildName);
				rqm_RENLANO_main_guild_createguild.create_guild.setPolicy(param.guildPolicy);
				rqm_RENLANO_main_guild_createguild.create_guild.setPermissionSystem(param.guildPermission);
				rqm_RENLANO_main_guild_createguild.create_guild.setDescription(param.guildDescription);
				rqm_RENLANO_main_guild_createguild.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Parses the create response. Unlike get_my_guild, it carries no State or Position
			/// copy, so those keep their old values.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_createguild rem_RENLANO_main_guild_createguild = new REM_RENLANO_main_guild_createguild();
				rem_RENLANO_main_guild_createguild.Init(response);
				if (rem_RENLANO_main_guild_createguild.isProcessSuccess())
				{
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_createguild.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_createguild.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_createguild.error_code, rem_RENLANO_main_guild_createguild.control_code);
				}
				return rem_RENLANO_main_guild_createguild;
			}

			/// <summary>
			/// No log line here; the failure shows up only through the reported codes.
			/// </summary>
			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Search inputs. They mirror NewGuildParam but have a master name in place of a
		/// description.
		/// </summary>
		public class SearchGuildParam
		{
			public SearchGuildParam(string name, int policy, int permission, string masterName)
			{
				this.guildName = name;
				this.guildPolicy = policy;
				this.guildPermission = permission;
				this.guildMasterName = masterName;
			}

			public string guildName;

			public int guildPolicy;

			public int guildPermission;

			public string guildMasterName;
		}

		/// <summary>
		/// Handler for search_guild. Its only cache target is GuildInfoList.
		/// </summary>
		private class NHandleSearchGuild : NetworkManager.Handler
		{
			public NHandleSearchGuild(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, Guild_Net.SearchGuildParam param)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, param);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			/// <summary>
			/// The four search fields are set through separate setters on the search_guild
			/// sub-object.
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour owner, Guild_Net.SearchGuildParam param)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/search_guild");
				RQM_RENLANO_main_guild_searchguild rqm_RENLANO_main_guild_searchguild = new RQM_RENLANO_main_guild_searchguild();
				rqm_RENLANO_main_guild_searchguild.search_guild.setGuildName(param.guildName);
				rqm_RENLANO_main_guild_searchguild.search_guild.setPolicy(param.guildPolicy);
				rqm_RENLANO_main_guild_searchguild.search_guild.setPermissionSystem(param.guildPermission);
				rqm_RENLANO_main_guild_searchguild.search_guild.setMasterName(param.guildMasterName);
				rqm_RENLANO_main_guild_searchguild.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// On success the whole result list replaces GuildInfoList; on failure the previous
			/// results remain.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_searchguild rem_RENLANO_main_guild_searchguild = new REM_RENLANO_main_guild_searchguild();
				rem_RENLANO_main_guild_searchguild.Init(response);
				if (rem_RENLANO_main_guild_searchguild.isProcessSuccess())
				{
					this._guildNet.GuildInfoList = rem_RENLANO_main_guild_searchguild.guild_info_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_searchguild.error_code, rem_RENLANO_main_guild_searchguild.control_code);
				}
				return rem_RENLANO_main_guild_searchguild;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for leave_guild. It accepts a Guild_Net for a uniform signature but does not
		/// store it.
		/// </summary>
		private class NHandleLeaveGuild : NetworkManager.Handler
		{
			public NHandleLeaveGuild(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd)
			{
				this._callBackEnd = callBackEnd;
				this.client = this.CreateWWWClient(owner);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/leave_guild");
				RQM_RENLANO_main_guild_leaveguild rqm_RENLANO_main_guild_leaveguild = new RQM_RENLANO_main_guild_leaveguild();
				rqm_RENLANO_main_guild_leaveguild.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Success only writes a log line. The server codes still reach CalledNetEnd
			/// afterwards.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_leaveguild rem_RENLANO_main_guild_leaveguild = new REM_RENLANO_main_guild_leaveguild();
				rem_RENLANO_main_guild_leaveguild.Init(response);
				if (rem_RENLANO_main_guild_leaveguild.isProcessSuccess())
				{
					Debug.Log("GUILDLEAVE SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_leaveguild.error_code, rem_RENLANO_main_guild_leaveguild.control_code);
				}
				return rem_RENLANO_main_guild_leaveguild;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;
		}

		/// <summary>
		/// Handler for disband_guild. It stores no Guild_Net, so nothing is cached.
		/// </summary>
		private class NHandleDissolutionGuild : NetworkManager.Handler
		{
			public NHandleDissolutionGuild(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd)
			{
				this._callBackEnd = callBackEnd;
				this.client = this.CreateWWWClient(owner);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/disband_guild");
				RQM_RENLANO_main_guild_disbandguild rqm_RENLANO_main_guild_disbandguild = new RQM_RENLANO_main_guild_disbandguild();
				rqm_RENLANO_main_guild_disbandguild.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Both branches only log before the codes are reported.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_disbandguild rem_RENLANO_main_guild_disbandguild = new REM_RENLANO_main_guild_disbandguild();
				rem_RENLANO_main_guild_disbandguild.Init(response);
				if (rem_RENLANO_main_guild_disbandguild.isProcessSuccess())
				{
					Debug.Log("RequestDissolutionGuild SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_disbandguild.error_code, rem_RENLANO_main_guild_disbandguild.control_code);
				}
				return rem_RENLANO_main_guild_disbandguild;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;
		}

		/// <summary>
		/// Handler for change_guild_name. It sends the single new name.
		/// </summary>
		private class NHandleGuildNameChange : NetworkManager.Handler
		{
			public NHandleGuildNameChange(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, string guildName)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, guildName);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, string guildName)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/change_guild_name");
				RQM_RENLANO_main_guild_changeguildname rqm_RENLANO_main_guild_changeguildname = new RQM_RENLANO_main_guild_changeguildname();
				rqm_RENLANO_main_guild_changeguildname.change_guild_name.setGuildName(guildName);
				rqm_RENLANO_main_guild_changeguildname.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// On success the rename response refreshes all four own-guild properties.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_changeguildname rem_RENLANO_main_guild_changeguildname = new REM_RENLANO_main_guild_changeguildname();
				rem_RENLANO_main_guild_changeguildname.Init(response);
				if (rem_RENLANO_main_guild_changeguildname.isProcessSuccess())
				{
					Debug.Log("NHandleGuildNameChange SUCCESS");
					this._guildNet.State = rem_RENLANO_main_guild_changeguildname.state;
					this._guildNet.Position = rem_RENLANO_main_guild_changeguildname.position;
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_changeguildname.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_changeguildname.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_changeguildname.error_code, rem_RENLANO_main_guild_changeguildname.control_code);
				}
				return rem_RENLANO_main_guild_changeguildname;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for change_guild_description. It sends the single new description.
		/// </summary>
		private class NHandleGuildDescriptionChange : NetworkManager.Handler
		{
			public NHandleGuildDescriptionChange(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, string description)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, description);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, string description)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/change_guild_description");
				RQM_RENLANO_main_guild_changeguilddescription rqm_RENLANO_main_guild_changeguilddescription = new RQM_RENLANO_main_guild_changeguilddescription();
				rqm_RENLANO_main_guild_changeguilddescription.change_guild_description.setDescription(description);
				rqm_RENLANO_main_guild_changeguilddescription.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Same four-property refresh as the rename response.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_changeguilddescription rem_RENLANO_main_guild_changeguilddescription = new REM_RENLANO_main_guild_changeguilddescription();
				rem_RENLANO_main_guild_changeguilddescription.Init(response);
				if (rem_RENLANO_main_guild_changeguilddescription.isProcessSuccess())
				{
					Debug.Log("NHandleGuildDescriptionChange SUCCESS");
					this._guildNet.State = rem_RENLANO_main_guild_changeguilddescription.state;
					this._guildNet.Position = rem_RENLANO_main_guild_changeguilddescription.position;
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_changeguilddescription.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_changeguilddescription.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_changeguilddescription.error_code, rem_RENLANO_main_guild_changeguilddescription.control_code);
				}
				return rem_RENLANO_main_guild_changeguilddescription;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for apply_guild. The guild id is the only request field.
		/// </summary>
		private class NHandleGuildApplicationHope : NetworkManager.Handler
		{
			public NHandleGuildApplicationHope(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int guildId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, guildId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int guildId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/apply_guild");
				RQM_RENLANO_main_guild_applyguild rqm_RENLANO_main_guild_applyguild = new RQM_RENLANO_main_guild_applyguild();
				rqm_RENLANO_main_guild_applyguild.apply_guild.setGuildId(guildId);
				rqm_RENLANO_main_guild_applyguild.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// On success the four own-guild properties are refreshed, then a log line is written.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_applyguild rem_RENLANO_main_guild_applyguild = new REM_RENLANO_main_guild_applyguild();
				rem_RENLANO_main_guild_applyguild.Init(response);
				if (rem_RENLANO_main_guild_applyguild.isProcessSuccess())
				{
					this._guildNet.State = rem_RENLANO_main_guild_applyguild.state;
					this._guildNet.Position = rem_RENLANO_main_guild_applyguild.position;
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_applyguild.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_applyguild.member_list;
					Debug.Log("NHandleGuildApplicationHope SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_applyguild.error_code, rem_RENLANO_main_guild_applyguild.control_code);
				}
				return rem_RENLANO_main_guild_applyguild;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for change_guild_policy. It sends one int.
		/// </summary>
		private class NHandleGuildChangePolicy : NetworkManager.Handler
		{
			public NHandleGuildChangePolicy(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int policy)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, policy);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int policy)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/change_guild_policy");
				RQM_RENLANO_main_guild_changeguildpolicy rqm_RENLANO_main_guild_changeguildpolicy = new RQM_RENLANO_main_guild_changeguildpolicy();
				rqm_RENLANO_main_guild_changeguildpolicy.change_guild_policy.setPolicy(policy);
				rqm_RENLANO_main_guild_changeguildpolicy.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Same four-property refresh on success.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_changeguildpolicy rem_RENLANO_main_guild_changeguildpolicy = new REM_RENLANO_main_guild_changeguildpolicy();
				rem_RENLANO_main_guild_changeguildpolicy.Init(response);
				if (rem_RENLANO_main_guild_changeguildpolicy.isProcessSuccess())
				{
					this._guildNet.State = rem_RENLANO_main_guild_changeguildpolicy.state;
					this._guildNet.Position = rem_RENLANO_main_guild_changeguildpolicy.position;
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_changeguildpolicy.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_changeguildpolicy.member_list;
					Debug.Log("NHandleGuildChangePolicy SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_changeguildpolicy.error_code, rem_RENLANO_main_guild_changeguildpolicy.control_code);
				}
				return rem_RENLANO_main_guild_changeguildpolicy;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for change_guild_permission_system. It sends one int.
		/// </summary>
		private class NHandleGuildChangePermission : NetworkManager.Handler
		{
			public NHandleGuildChangePermission(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int permissionSystem)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, permissionSystem);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int permissionSystem)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/change_guild_permission_system");
				RQM_RENLANO_main_guild_changeguildpermissionsystem rqm_RENLANO_main_guild_changeguildpermissionsystem = new RQM_RENLANO_main_guild_changeguildpermissionsystem();
				rqm_RENLANO_main_guild_changeguildpermissionsystem.change_guild_permission_system.setPermissionSystem(permissionSystem);
				rqm_RENLANO_main_guild_changeguildpermissionsystem.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Same four-property refresh on success.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_changeguildpermissionsystem rem_RENLANO_main_guild_changeguildpermissionsystem = new REM_RENLANO_main_guild_changeguildpermissionsystem();
				rem_RENLANO_main_guild_changeguildpermissionsystem.Init(response);
				if (rem_RENLANO_main_guild_changeguildpermissionsystem.isProcessSuccess())
				{
					this._guildNet.State = rem_RENLANO_main_guild_changeguildpermissionsystem.state;
					this._guildNet.Position = rem_RENLANO_main_guild_changeguildpermissionsystem.position;
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_changeguildpermissionsystem.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_changeguildpermissionsystem.member_list;
					Debug.Log("NHandleGuildChangePermission SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_changeguildpermissionsystem.error_code, rem_RENLANO_main_guild_changeguildpermissionsystem.control_code);
				}
				return rem_RENLANO_main_guild_changeguildpermissionsystem;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for get_applied_member_list. It takes no request fields.
		/// </summary>
		private class NHandleGuildJoinApplicantList : NetworkManager.Handler
		{
			public NHandleGuildJoinApplicantList(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/get_applied_member_list");
				RQM_RENLANO_main_guild_getappliedmemberlist rqm_RENLANO_main_guild_getappliedmemberlist = new RQM_RENLANO_main_guild_getappliedmemberlist();
				rqm_RENLANO_main_guild_getappliedmemberlist.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// The applicant list replaces AppliedMemberList through its private setter.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_getappliedmemberlist rem_RENLANO_main_guild_getappliedmemberlist = new REM_RENLANO_main_guild_getappliedmemberlist();
				rem_RENLANO_main_guild_getappliedmemberlist.Init(response);
				if (rem_RENLANO_main_guild_getappliedmemberlist.isProcessSuccess())
				{
					this._guildNet.AppliedMemberList = rem_RENLANO_main_guild_getappliedmemberlist.applied_member_list;
					Debug.Log("NHandleGuildJoinApplicantList SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_getappliedmemberlist.error_code, rem_RENLANO_main_guild_getappliedmemberlist.control_code);
				}
				return rem_RENLANO_main_guild_getappliedmemberlist;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for permit_application. It is keyed by target character id.
		/// </summary>
		private class NHandleGuildJoinPermit : NetworkManager.Handler
		{
			public NHandleGuildJoinPermit(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int targetCharacterId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, targetCharacterId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int targetCharacterId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/permit_application");
				RQM_RENLANO_main_guild_permitapplication rqm_RENLANO_main_guild_permitapplication = new RQM_RENLANO_main_guild_permitapplication();
				rqm_RENLANO_main_guild_permitapplication.permit_application.setTargetCharacterId(targetCharacterId);
				rqm_RENLANO_main_guild_permitapplication.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// The permit reply carries an applicant list, which replaces AppliedMemberList;
			/// MemberList is untouched.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_permitapplication rem_RENLANO_main_guild_permitapplication = new REM_RENLANO_main_guild_permitapplication();
				rem_RENLANO_main_guild_permitapplication.Init(response);
				if (rem_RENLANO_main_guild_permitapplication.isProcessSuccess())
				{
					this._guildNet.AppliedMemberList = rem_RENLANO_main_guild_permitapplication.applied_member_list;
					Debug.Log("RequestGuildJoinPermit SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_permitapplication.error_code, rem_RENLANO_main_guild_permitapplication.control_code);
				}
				return rem_RENLANO_main_guild_permitapplication;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for reject_application. It stores no Guild_Net, so applicant data is never
		/// updated here.
		/// </summary>
		private class NHandleJoinReject : NetworkManager.Handler
		{
			public NHandleJoinReject(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int targetCharacterId)
			{
				this._callBackEnd = callBackEnd;
				this.client = this.CreateWWWClient(owner, targetCharacterId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int targetCharacterId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/reject_application");
				RQM_RENLANO_main_guild_rejectapplication rqm_RENLANO_main_guild_rejectapplication = new RQM_RENLANO_main_guild_rejectapplication();
				rqm_RENLANO_main_guild_rejectapplication.reject_application.setTargetCharacterId(targetCharacterId);
				rqm_RENLANO_main_guild_rejectapplication.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Success only logs, and the codes are then reported.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_rejectapplication rem_RENLANO_main_guild_rejectapplication = new REM_RENLANO_main_guild_rejectapplication();
				rem_RENLANO_main_guild_rejectapplication.Init(response);
				if (rem_RENLANO_main_guild_rejectapplication.isProcessSuccess())
				{
					Debug.Log("GUILD JoinReject SUCCESS");
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_rejectapplication.error_code, rem_RENLANO_main_guild_rejectapplication.control_code);
				}
				return rem_RENLANO_main_guild_rejectapplication;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;
		}

		/// <summary>
		/// Handler for appoint_submaster. It is keyed by target character id.
		/// </summary>
		private class NHandleAppointmentSubChief : NetworkManager.Handler
		{
			public NHandleAppointmentSubChief(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int targetCharacterId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, targetCharacterId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int targetCharacterId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/appoint_submaster");
				RQM_RENLANO_main_guild_appointsubmaster rqm_RENLANO_main_guild_appointsubmaster = new RQM_RENLANO_main_guild_appointsubmaster();
				rqm_RENLANO_main_guild_appointsubmaster.appoint_submaster.setTargetCharacterId(targetCharacterId);
				rqm_RENLANO_main_guild_appointsubmaster.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Only member_list is read from this response.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_appointsubmaster rem_RENLANO_main_guild_appointsubmaster = new REM_RENLANO_main_guild_appointsubmaster();
				rem_RENLANO_main_guild_appointsubmaster.Init(response);
				if (rem_RENLANO_main_guild_appointsubmaster.isProcessSuccess())
				{
					this._guildNet.MemberList = rem_RENLANO_main_guild_appointsubmaster.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_appointsubmaster.error_code, rem_RENLANO_main_guild_appointsubmaster.control_code);
				}
				return rem_RENLANO_main_guild_appointsubmaster;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for dismiss_submaster. It mirrors the appoint handler.
		/// </summary>
		private class NHandleCancelAppointmentSubChief : NetworkManager.Handler
		{
			public NHandleCancelAppointmentSubChief(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int targetCharacterId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, targetCharacterId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int targetCharacterId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/dismiss_submaster");
				RQM_RENLANO_main_guild_dismisssubmaster rqm_RENLANO_main_guild_dismisssubmaster = new RQM_RENLANO_main_guild_dismisssubmaster();
				rqm_RENLANO_main_guild_dismisssubmaster.dismiss_submaster.setTargetCharacterId(targetCharacterId);
				rqm_RENLANO_main_guild_dismisssubmaster.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Only member_list is read from this response.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_dismisssubmaster rem_RENLANO_main_guild_dismisssubmaster = new REM_RENLANO_main_guild_dismisssubmaster();
				rem_RENLANO_main_guild_dismisssubmaster.Init(response);
				if (rem_RENLANO_main_guild_dismisssubmaster.isProcessSuccess())
				{
					this._guildNet.MemberList = rem_RENLANO_main_guild_dismisssubmaster.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_dismisssubmaster.error_code, rem_RENLANO_main_guild_dismisssubmaster.control_code);
				}
				return rem_RENLANO_main_guild_dismisssubmaster;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for change_master. Its reply carries the full own-guild data.
		/// </summary>
		private class NHandleChangeMasterChief : NetworkManager.Handler
		{
			public NHandleChangeMasterChief(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int targetCharacterId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, targetCharacterId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int targetCharacterId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/change_master");
				RQM_RENLANO_main_guild_changemaster rqm_RENLANO_main_guild_changemaster = new RQM_RENLANO_main_guild_changemaster();
				rqm_RENLANO_main_guild_changemaster.change_master.setTargetCharacterId(targetCharacterId);
				rqm_RENLANO_main_guild_changemaster.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// On success State, Position, MyGuildInfo and MemberList are all replaced from the
			/// response.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_changemaster rem_RENLANO_main_guild_changemaster = new REM_RENLANO_main_guild_changemaster();
				rem_RENLANO_main_guild_changemaster.Init(response);
				if (rem_RENLANO_main_guild_changemaster.isProcessSuccess())
				{
					this._guildNet.State = rem_RENLANO_main_guild_changemaster.state;
					this._guildNet.Position = rem_RENLANO_main_guild_changemaster.position;
					this._guildNet.MyGuildInfo = rem_RENLANO_main_guild_changemaster.my_guild_info;
					this._guildNet.MemberList = rem_RENLANO_main_guild_changemaster.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_changemaster.error_code, rem_RENLANO_main_guild_changemaster.control_code);
				}
				return rem_RENLANO_main_guild_changemaster;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for discharge_member. It is keyed by target character id.
		/// </summary>
		private class NHandleDeleteMember : NetworkManager.Handler
		{
			public NHandleDeleteMember(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int targetCharacterId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, targetCharacterId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int targetCharacterId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/discharge_member");
				RQM_RENLANO_main_guild_dischargemember rqm_RENLANO_main_guild_dischargemember = new RQM_RENLANO_main_guild_dischargemember();
				rqm_RENLANO_main_guild_dischargemember.discharge_member.setTargetCharacterId(targetCharacterId);
				rqm_RENLANO_main_guild_dischargemember.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Only member_list is read from this response.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_dischargemember rem_RENLANO_main_guild_dischargemember = new REM_RENLANO_main_guild_dischargemember();
				rem_RENLANO_main_guild_dischargemember.Init(response);
				if (rem_RENLANO_main_guild_dischargemember.isProcessSuccess())
				{
					this._guildNet.MemberList = rem_RENLANO_main_guild_dischargemember.member_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_dischargemember.error_code, rem_RENLANO_main_guild_dischargemember.control_code);
				}
				return rem_RENLANO_main_guild_dischargemember;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for get_chat_message. It is the only handler holding two callbacks: the code
		/// callback and a ResultData callback.
		/// </summary>
		private class NHandleGetChatMessage : NetworkManager.Handler
		{
			public NHandleGetChatMessage(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, Guild_Net.NHandleGetChatMessage.CallbackResult callResult)
			{
				this._callBackEnd = callBackEnd;
				this._callresult = callResult;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/get_chat_message");
				RQM_RENLANO_main_guild_getchatmessage rqm_RENLANO_main_guild_getchatmessage = new RQM_RENLANO_main_guild_getchatmessage();
				rqm_RENLANO_main_guild_getchatmessage.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// Parses the chat response, caches the list on success, then fires both callbacks in a
			/// fixed order.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_getchatmessage rem_RENLANO_main_guild_getchatmessage = new REM_RENLANO_main_guild_getchatmessage();
				rem_RENLANO_main_guild_getchatmessage.Init(response);
				if (rem_RENLANO_main_guild_getchatmessage.isProcessSuccess())
				{
					this._guildNet.ChatMessageList = rem_RENLANO_main_guild_getchatmessage.chat_message_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_getchatmessage.error_code, rem_RENLANO_main_guild_getchatmessage.control_code);
				}
				// The ResultData callback runs after the code callback. It wraps the parsed
				// response whether or not the server reported success, so IsResultError can see a
				// failing server code.
				if (this._callresult != null)
				{
					this._callresult.Invoke(new NetworkManager.ResultData(rem_RENLANO_main_guild_getchatmessage));
				}
				return rem_RENLANO_main_guild_getchatmessage;
			}

			/// <summary>
			/// A transport failure fires only the code callback. Result therefore keeps the value
			/// from the previous chat fetch.
			/// </summary>
			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			protected Guild_Net.NHandleGetChatMessage.CallbackResult _callresult;

			private Guild_Net _guildNet;

			/// <summary>
			/// Signature of the ResultData callback; Guild_Net.CalledNetEndResult is the method
			/// passed in for it.
			/// </summary>
			public delegate void CallbackResult(NetworkManager.ResultData result);
		}

		/// <summary>
		/// Handler for send_chat_message_text. It carries the text and readMessageId.
		/// </summary>
		private class NHandleSendChatMessage : NetworkManager.Handler
		{
			public NHandleSendChatMessage(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, string text, int readMessageId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, text, readMessageId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, string text, int readMessageId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/send_chat_message_text");
				RQM_RENLANO_main_guild_sendchatmessagetext rqm_RENLANO_main_guild_sendchatmessagetext = new RQM_RENLANO_main_guild_sendchatmessagetext();
				rqm_RENLANO_main_guild_sendchatmessagetext.send_chat_message_text.setText(text);
				rqm_RENLANO_main_guild_sendchatmessagetext.send_chat_message_text.setReadMessageId(readMessageId);
				rqm_RENLANO_main_guild_sendchatmessagetext.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// The send reply returns a chat list, which replaces ChatMessageList on success.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_sendchatmessagetext rem_RENLANO_main_guild_sendchatmessagetext = new REM_RENLANO_main_guild_sendchatmessagetext();
				rem_RENLANO_main_guild_sendchatmessagetext.Init(response);
				if (rem_RENLANO_main_guild_sendchatmessagetext.isProcessSuccess())
				{
					this._guildNet.ChatMessageList = rem_RENLANO_main_guild_sendchatmessagetext.chat_message_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_sendchatmessagetext.error_code, rem_RENLANO_main_guild_sendchatmessagetext.control_code);
				}
				return rem_RENLANO_main_guild_sendchatmessagetext;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for send_chat_message_stamp. It carries the stamp number and readMessageId.
		/// </summary>
		private class NHandleSendStamp : NetworkManager.Handler
		{
			public NHandleSendStamp(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int stamp, int readMessageId)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner, stamp, readMessageId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int stamp, int readMessageId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/send_chat_message_stamp");
				RQM_RENLANO_main_guild_sendchatmessagestamp rqm_RENLANO_main_guild_sendchatmessagestamp = new RQM_RENLANO_main_guild_sendchatmessagestamp();
				rqm_RENLANO_main_guild_sendchatmessagestamp.send_chat_message_stamp.setStamp(stamp);
				rqm_RENLANO_main_guild_sendchatmessagestamp.send_chat_message_stamp.setReadMessageId(readMessageId);
				rqm_RENLANO_main_guild_sendchatmessagestamp.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// As with text, the reply's chat list replaces ChatMessageList on success.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_sendchatmessagestamp rem_RENLANO_main_guild_sendchatmessagestamp = new REM_RENLANO_main_guild_sendchatmessagestamp();
				rem_RENLANO_main_guild_sendchatmessagestamp.Init(response);
				if (rem_RENLANO_main_guild_sendchatmessagestamp.isProcessSuccess())
				{
					this._guildNet.ChatMessageList = rem_RENLANO_main_guild_sendchatmessagestamp.chat_message_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_sendchatmessagestamp.error_code, rem_RENLANO_main_guild_sendchatmessagestamp.control_code);
				}
				return rem_RENLANO_main_guild_sendchatmessagestamp;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for get_history_log. It takes no request fields.
		/// </summary>
		private class NHandleGetGuildUserLog : NetworkManager.Handler
		{
			public NHandleGetGuildUserLog(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/get_history_log");
				RQM_RENLANO_main_guild_gethistorylog rqm_RENLANO_main_guild_gethistorylog = new RQM_RENLANO_main_guild_gethistorylog();
				rqm_RENLANO_main_guild_gethistorylog.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// On success history_log_list replaces HistoryLogList.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_gethistorylog rem_RENLANO_main_guild_gethistorylog = new REM_RENLANO_main_guild_gethistorylog();
				rem_RENLANO_main_guild_gethistorylog.Init(response);
				if (rem_RENLANO_main_guild_gethistorylog.isProcessSuccess())
				{
					this._guildNet.HistoryLogList = rem_RENLANO_main_guild_gethistorylog.history_log_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_gethistorylog.error_code, rem_RENLANO_main_guild_gethistorylog.control_code);
				}
				return rem_RENLANO_main_guild_gethistorylog;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for get_pvp_log. It takes no request fields.
		/// </summary>
		private class NHandleGetGuildPVPLog : NetworkManager.Handler
		{
			public NHandleGetGuildPVPLog(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd)
			{
				this._callBackEnd = callBackEnd;
				this._guildNet = guildNet;
				this.client = this.CreateWWWClient(owner);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/get_pvp_log");
				RQM_RENLANO_main_guild_getpvplog rqm_RENLANO_main_guild_getpvplog = new RQM_RENLANO_main_guild_getpvplog();
				rqm_RENLANO_main_guild_getpvplog.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// On success pvp_log_list replaces PvpLogList.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_getpvplog rem_RENLANO_main_guild_getpvplog = new REM_RENLANO_main_guild_getpvplog();
				rem_RENLANO_main_guild_getpvplog.Init(response);
				if (rem_RENLANO_main_guild_getpvplog.isProcessSuccess())
				{
					this._guildNet.PvpLogList = rem_RENLANO_main_guild_getpvplog.pvp_log_list;
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_getpvplog.error_code, rem_RENLANO_main_guild_getpvplog.control_code);
				}
				return rem_RENLANO_main_guild_getpvplog;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;

			private Guild_Net _guildNet;
		}

		/// <summary>
		/// Handler for send_chat_invite_to_multiplay. Like the get_my_guild handler, it also
		/// accepts an optional confirm method.
		/// </summary>
		private class NHandleMultiInvite : NetworkManager.Handler
		{
			public NHandleMultiInvite(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int missionId, int password, NetworkManager.ConfirmNetworkErrorMethod confirmError)
			{
				this._callBackEnd = callBackEnd;
				this.client = this.CreateWWWClient(owner, missionId, password);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
				if (confirmError != null)
				{
					this.confirmErrorMethod = confirmError;
				}
			}

			/// <summary>
			/// Mission id and password go through setters on the send_chat_invite_to_multiplay
			/// sub-object.
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour owner, int missionId, int password)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/send_chat_invite_to_multiplay");
				RQM_RENLANO_main_guild_sendchatinvitetomultiplay rqm_RENLANO_main_guild_sendchatinvitetomultiplay = new RQM_RENLANO_main_guild_sendchatinvitetomultiplay();
				rqm_RENLANO_main_guild_sendchatinvitetomultiplay.send_chat_invite_to_multiplay.setMissionId(missionId);
				rqm_RENLANO_main_guild_sendchatinvitetomultiplay.send_chat_invite_to_multiplay.setPassword(password);
				rqm_RENLANO_main_guild_sendchatinvitetomultiplay.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// The success branch is empty, so nothing is cached; only the codes reach the caller.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_sendchatinvitetomultiplay rem_RENLANO_main_guild_sendchatinvitetomultiplay = new REM_RENLANO_main_guild_sendchatinvitetomultiplay();
				rem_RENLANO_main_guild_sendchatinvitetomultiplay.Init(response);
				if (rem_RENLANO_main_guild_sendchatinvitetomultiplay.isProcessSuccess())
				{
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_sendchatinvitetomultiplay.error_code, rem_RENLANO_main_guild_sendchatinvitetomultiplay.control_code);
				}
				return rem_RENLANO_main_guild_sendchatinvitetomultiplay;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;
		}

		/// <summary>
		/// Handler for invite_character. It stores no Guild_Net.
		/// </summary>
		private class NHandleGuildInvite : NetworkManager.Handler
		{
			public NHandleGuildInvite(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int targetCharacterId)
			{
				this._callBackEnd = callBackEnd;
				this.client = this.CreateWWWClient(owner, targetCharacterId);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			private WWWClient CreateWWWClient(MonoBehaviour owner, int targetCharacterId)
			{
				WWWClient wwwclient = new WWWClient(owner, "main/guild/invite_character");
				RQM_RENLANO_main_guild_invitecharacter rqm_RENLANO_main_guild_invitecharacter = new RQM_RENLANO_main_guild_invitecharacter();
				rqm_RENLANO_main_guild_invitecharacter.invite_character.setTargetCharacterId(targetCharacterId);
				rqm_RENLANO_main_guild_invitecharacter.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// The success branch is empty; the outcome is carried only by the reported codes.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_guild_invitecharacter rem_RENLANO_main_guild_invitecharacter = new REM_RENLANO_main_guild_invitecharacter();
				rem_RENLANO_main_guild_invitecharacter.Init(response);
				if (rem_RENLANO_main_guild_invitecharacter.isProcessSuccess())
				{
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_guild_invitecharacter.error_code, rem_RENLANO_main_guild_invitecharacter.control_code);
				}
				return rem_RENLANO_main_guild_invitecharacter;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;
		}

		/// <summary>
		/// Handler for check_matching_room_valid. Its endpoint sits outside the main/guild path
		/// used by the other handlers.
		/// </summary>
		private class NHandleCheckMulktiMission : NetworkManager.Handler
		{
			public NHandleCheckMulktiMission(MonoBehaviour owner, Guild_Net guildNet, Action<string, int> callBackEnd, int missionId, int password)
			{
				this._callBackEnd = callBackEnd;
				this.client = this.CreateWWWClient(owner, missionId, password);
				this.method = new NetworkManager.Method(this.ResponceMethod);
				this.failed = new NetworkManager.FailedMethod(this.FailedMethod);
			}

			/// <summary>
			/// Unlike the other builders, this request object receives missionId and password
			/// through its constructor rather than through setters.
			/// </summary>
			private WWWClient CreateWWWClient(MonoBehaviour owner, int missionId, int password)
			{
				WWWClient wwwclient = new WWWClient(owner, "messi/test/check_matching_room_valid");
				RQM_RENLANO_main_matching_checkmatchingroomvalid rqm_RENLANO_main_matching_checkmatchingroomvalid = new RQM_RENLANO_main_matching_checkmatchingroomvalid(missionId, password);
				rqm_RENLANO_main_matching_checkmatchingroomvalid.setRequestData(ref wwwclient);
				return wwwclient;
			}

			/// <summary>
			/// The parsed body is returned to the base Handler but nothing from it is stored; the
			/// caller learns the result only from the codes.
			/// </summary>
			private REM_RENLANO_Base ResponceMethod(string response)
			{
				REM_RENLANO_main_matching_checkmatchingroomvalid rem_RENLANO_main_matching_checkmatchingroomvalid = new REM_RENLANO_main_matching_checkmatchingroomvalid();
				rem_RENLANO_main_matching_checkmatchingroomvalid.Init(response);
				if (rem_RENLANO_main_matching_checkmatchingroomvalid.isProcessSuccess())
				{
				}
				else
				{
					Debug.Log("HTTP CONNECT ERROR");
				}
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke(rem_RENLANO_main_matching_checkmatchingroomvalid.error_code, rem_RENLANO_main_matching_checkmatchingroomvalid.control_code);
				}
				return rem_RENLANO_main_matching_checkmatchingroomvalid;
			}

			private void FailedMethod()
			{
				if (this._callBackEnd != null)
				{
					this._callBackEnd.Invoke("FailedMethod", -1);
				}
			}

			public Action<string, int> _callBackEnd;
		}
	}
}
