/*
 * Acts as the client end of two RPC interfaces carried over one RPCBasePU: the entry (matching)
 * interface and the battle-main interface. Incoming bodies arrive through RPC_RecvBase, which
 * picks Receive_Entry or Receive_BattleMain by interface id. Those decoders read big-endian fields
 * in a fixed order per message type, count the bytes they consume, and call one Recv_ handler.
 * Most handlers drop the message unless BattleClient.Client.Instance reports the matching or
 * battle socket alive, and otherwise pass the values to CoopBattleRpcCmd.Reciever, MatchingManager
 * or BattleClient callbacks. Outgoing Send_ methods read a destination that ResolveSendID must
 * have stored first, usually through GetInterface_Entry or GetInterface_BattleMain, then write a
 * PACKET_HEADER and payload, send it, and clear the destination.
 */
using UnityEngine;
using System;
using System.Text;

using Logger = zalvano.Logger;
using zalvano;
using DebugLogger = Battle.DebugSystem.Multi.DebugLogger;
using CoopBattle;
using RPCMAIN;

namespace RPCMAIN
{
	/// <summary>
	/// One object serves both client interfaces. GetInterface_Entry and GetInterface_BattleMain
	/// both return this same instance after resolving the destination, so picking an interface only
	/// narrows which Send_ methods the caller sees. State shared between calls is the pending send
	/// destination, handled through ResolveSendID, GetSendID and ClearSendID, plus the two server
	/// ids that ProcProcessUnitMessage compares.
	/// </summary>
	public class PU_UnityClient : zalvano.RPCBasePU, IBattleMainClient , IEntryClient {

		public int recv_Port = 0;
		public ulong recv_BattleRoomID = 0;
		public ulong recv_TargetID = 0;
		public ulong recv_token = 0;
		public string recv_HostName = string.Empty;
		public ulong recv_hostResultId = 0;
		public ulong recv_GeneratorID;
		public GAME_PHASE recv_GameStart;
		/// <summary>
		/// Within this class only ProcProcessUnitMessage changes this field, moving it from
		/// PHASE_WAITPROCESS to PHASE_PRESTART when MSG_RPC_FINISH_SYNC_PROCESS_INFO arrives.
		/// </summary>
		public BATTLE_PHASE m_BattlePhase;

		/// <summary>
		/// ProcProcessUnitMessage compares this id with the sender of a disconnect notice to tell
		/// whether the matching-server link dropped.
		/// </summary>
		public ulong MatchingPUUID
		{
			get{
				return m_MatchingPUUID;
			}
			set{
				m_MatchingPUUID = value;
			}
		}
		/// <summary>
		/// Has a setter only. The stored value is read when a disconnect notice's sender fails to
		/// match the matching id and is then tested against this one.
		/// </summary>
		public ulong BattlePUUID
		{
			set{
				m_BattlePUUID = value;
			}
		}

		protected ulong m_MatchingPUUID;
		protected ulong m_BattlePUUID;

		/// <summary>
		/// Both server ids start at 0 and stay that way until the properties are assigned.
		/// </summary>
		public PU_UnityClient()
			: base()
		{
			m_MatchingPUUID = 0;
			m_BattlePUUID = 0;
		}

		/// <summary>
		/// Passes the base result through. A nonzero value such as 3 is returned at once, and 0
		/// reaches the final return 0, so the outcome always equals what base.ProcUpdate returned.
		/// </summary>
		protected override int ProcUpdate()
		{

			int ret = base.ProcUpdate();
			if (ret != 0) {
				return ret;
			}
			return 0;
		}

		/// <summary>
		/// Handles two process-unit message ids here and forwards every other id to the base class.
		/// result starts at MSGPROC_RET_ERROR and only the default branch overwrites it, so both
		/// ids handled here return MSGPROC_RET_ERROR to the caller.
		/// </summary>
		public override ProcessUnit.MSGPROC_RET_CODE ProcProcessUnitMessage(MessageMeta packet)
		{
			ProcessUnit.MSGPROC_RET_CODE result = ProcessUnit.MSGPROC_RET_CODE.MSGPROC_RET_ERROR;
			switch(packet.id)
			{
			
				// The phase moves forward only from PHASE_WAITPROCESS. In PHASE_NONE or
				// PHASE_PRESTART this message leaves the phase unchanged.
				case (uint)PROCUNIT_MESSAGE.MSG_RPC_FINISH_SYNC_PROCESS_INFO:

					if(m_BattlePhase == BATTLE_PHASE.PHASE_WAITPROCESS)
					{
						m_BattlePhase = BATTLE_PHASE.PHASE_PRESTART;
					}
					break;
			 

			// Copies packet.size() bytes from packet.data() into a big-endian stream and parses
			// them as a PACKET_CLC_CONDISCONNECTED. Only log lines follow, and no state or
			// connection is changed in this branch.
			case (uint)PROCUNIT_MESSAGE.MSG_PKTTYPE_RPC_NET_RECV:
				EndianStream stream = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);

				stream.write(packet.data(), packet.size());

				PACKET_CLC_CONDISCONNECTED dis;

				dis = new PACKET_CLC_CONDISCONNECTED();

				dis.get(stream);

				// The sender id, not the parsed body, picks the log line. It is tested against the
				// matching id first and then the battle id. A sender that matches neither produces
				// only the first warning.
				ulong puid = packet.sadr;
				Debug.LogWarning("recv packet(PKTTYPE_CLC_CONDISCONNECTED), puUid=" + puid );

				if( m_MatchingPUUID == puid )
				{
					Debug.LogWarning("Disconnect Matching Server, m_MatchingPUUID=" + m_MatchingPUUID );
				}
				else if( m_BattlePUUID == puid )
				{
					Debug.LogWarning( "Disconnect Battle Server, m_BattlePUUID=" + m_BattlePUUID );
				}

				break;

			 default:
				result = base.ProcProcessUnitMessage(packet);
				break;
			}

			return result;
		}

		/// <summary>
		/// Returns the same fixed text on every call and reads no fields.
		/// </summary>
		public string GetInsideString()
		{
			string strResult = "GetInsideString()";

			return strResult;
		}

		/// <summary>
		/// Joins at most count items of values with commas and no spaces, and stops early if the
		/// array is shorter. For values {7,0,1,5,9} and count 4 the result is "7,0,1,5". An empty
		/// array or a count of 0 gives an empty string. A null array throws at values.Length. It
		/// keeps logged byte lists short.
		/// </summary>
		private static string FormatLeading<T>(T[] values, int count)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < count && i < values.Length; i++) {
				if (i > 0) {
					sb.Append(",");
				}
				sb.Append(values[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Records the battle-main connect query in the battle log. No reply is sent from here.
		/// </summary>
		public void Recv_QueryConnectBattleMain(ulong sID, ulong now)
		{
			Debug.Log("Recv_QueryConnectBattleMain");
			DebugLogger.BattleLog.Register(String.Format("Recv_QueryConnectBattleMain ()"));
		}

		/// <summary>
		/// Starts the login through BattleClient as soon as the connect result arrives, whatever
		/// the result byte holds, so every connect reply is followed by a login attempt.
		/// </summary>
		public void Recv_QueryConnectBattleMainResult(ulong sID, byte result)
		{
			Debug.Log("Recv_QueryConnectBattleMainResult");
			BattleClient.Client.Instance.SendLogin ();
			DebugLogger.BattleLog.Register(String.Format("Recv_QueryConnectBattleMainResult ()"));
		}

		/// <summary>
		/// Forwards the login result only while the battle socket is alive; otherwise the result is
		/// logged and dropped. The same guard opens most battle handlers below, so a packet
		/// arriving after the socket is reported dead never reaches CoopBattleRpcCmd.
		/// </summary>
		public void Recv_LoginResult(ulong sID, int result)
		{
			Logger.MLNLOG_INFO("Recv_LoginResult(" + result + ")");
				
		    if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_LoginResult()");
			    return;
			}
			// ログイン完了したのでゲーム開始
            CoopBattleRpcCmd.Reciever.LoginResult(result);
		}
		
		/// <summary>
		/// The GAME_INIT_INFO filled by Receive_BattleMain is passed unchanged to
		/// BattleDataInfo.InitBattleDataInfo, and only while the battle socket is alive.
		/// </summary>
		public void Recv_BattleStart(ulong sID , GAME_INIT_INFO initinfo)
		{
            Logger.MLNLOG_INFO("Recv_BattleStart");

            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_BattleStart()");
			    return;
			}

            BattleDataInfo.InitBattleDataInfo.LoadInitCoOpDataRPCData(initinfo);
        }
		
		/// <summary>
		/// Acknowledges a command this client echoed. It only writes to the battle log, and only
		/// while the battle socket is alive.
		/// </summary>
		public void Recv_EchoCmdC2SResult(ulong sID, int result)
		{
            Logger.MLNLOG_INFO("Recv_EchoCmdC2SResult");

            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_EchoCmdC2SResult()");
			    return;
			}

			DebugLogger.BattleLog.Register(String.Format("Recv_EchoCmdC2SResult ()"));

		}

		/// <summary>
		/// Carries one player's command as JSON together with log indexes and per-player comeback
		/// flags, all decoded by Receive_BattleMain. The log line is written before the socket
		/// check, so dropped packets still appear in it. FormatLeading limits the logged flags to
		/// the first four.
		/// </summary>
		public void Recv_EchoCmdS2C(ulong sID, int playerId, string jsonStr, int logIndex, int latestLogIndex, byte[] comebackFlagList, uint num)
		{
			Logger.MLNLOG_INFO(   "Recv_EchoCmdS2C( playerId=" + playerId + ", jsonStr=" + jsonStr 
				+ ", comebackFlagList=(" + FormatLeading(comebackFlagList, 4) 
				+ ") )");
			
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_EchoCmdS2C()");
			    return;
			}

            // num is passed alongside the array. As built by Receive_BattleMain, it equals
            // comebackFlagList.Length.
            CoopBattleRpcCmd.Reciever.EchoCmdS2C( playerId, jsonStr, logIndex, latestLogIndex, comebackFlagList, num);
		}

		/// <summary>
		/// The result byte stays in the signature and the log path only; Reciever.BattleEnd takes
		/// no arguments.
		/// </summary>
		public void Recv_BattleEnd(ulong sID, byte result)
		{
			Debug.Log("Recv_BattleEnd");

            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_BattleEnd()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.BattleEnd();
        }
		
		/// <summary>
		/// Unlike most handlers here, this one forwards first and logs afterwards. The connection
		/// phase is passed on as a raw byte.
		/// </summary>
		public void Recv_GetOthersConnectionPhaseResult(ulong sID, int result, int playerId, byte phase)
		{
            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_GetOthersConnectionPhaseResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.GetOthersConnectionStateResult(result, playerId, phase);
			
			Debug.Log("Recv_GetOthersConnectionPhaseResult( " 
				+ "result=" + result + ", " + "playerId=" + playerId + ", " + "phase=" + phase + " )");
		}
		
		/// <summary>
		/// Tells the coop layer that the given player dropped out, subject to the battle-socket
		/// check.
		/// </summary>
		public void Recv_PlayerDisconnected(ulong sID, int playerId)
		{
			Logger.MLNLOG_INFO("Recv_PlayerDisconnected()");

            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_PlayerDisconnected()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.PlayerDisconnected(playerId);
		}
		
		/// <summary>
		/// Reciever.SetTimerResult takes the timer name first and the result second, the reverse of
		/// this signature. fromPlayerId only reaches the log line.
		/// </summary>
		public void Recv_SetTimerResult(ulong sID, int result, string timerName, int fromPlayerId)
		{
         Debug.Log("Recv_SetTimerResult(), TimerName=" + timerName + ",fromPlayerId=" + fromPlayerId);
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_SetTimerResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.SetTimerResult( timerName, result);
        }
		
		/// <summary>
		/// The parameters follow the wire order of CANCEL_TIMER_RESULT, where the name comes before
		/// the result. Both values are forwarded in that order.
		/// </summary>
		public void Recv_CancelTimerResult(ulong sID, string timerName, int result)
		{
            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_CancelTimerResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.CancelTimerResult( timerName, result);
        }
		
		/// <summary>
		/// Only timerName and the running byte reach Reciever.ConfirmSetTimerResult. The result
		/// code stops here.
		/// </summary>
		public void Recv_CheckTimerRunResult(ulong sID, int result, string timerName, byte running)
		{
            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_CheckTimerRunResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.ConfirmSetTimerResult( timerName, running);
        }
		/// <summary>
		/// Reports that a named timer expired. The name is the whole payload.
		/// </summary>
		public void Recv_TimerTimeOut(ulong sID, string timerName)
		{
            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_TimerTimeOut()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.TimerTimeOut( timerName);
		}

		/// <summary>
		/// Same shape as Recv_SetTimerResult, but for room timers: when forwarded, the name goes
		/// first and the result second, and fromPlayerId only reaches the log.
		/// </summary>
		public void Recv_SetRoomTimerResult(ulong sID, int result, string timerName, int fromPlayerId)
		{
         Debug.Log("Recv_SetRoomTimerResult(), TimerName=" + timerName + ",fromPlayerId=" + fromPlayerId);
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_SetRoomTimerResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.SetRoomTimerResult(timerName, result);
        }
		
		/// <summary>
		/// CANCEL_ROOM_TIMER_RESULT carries no result code, so the second value forwarded is the
		/// sender's player id.
		/// </summary>
		public void Recv_CancelRoomTimerResult(ulong sID, string timerName, int fromPlayerId)
		{
            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_CancelRoomTimerResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.CancelRoomTimerResult( timerName, fromPlayerId);
        }
		
		/// <summary>
		/// Forwards result, timerName and fromPlayerId in signature order to
		/// Reciever.RestartRoomTimer.
		/// </summary>
		public void Recv_RestartRoomTimerResult(ulong sID, int result, string timerName, int fromPlayerId)
		{
         Debug.Log("Recv_RestartRoomTimerResult(), TimerName=" + timerName + ",fromPlayerId=" + fromPlayerId);
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_RestartRoomTimerResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.RestartRoomTimer(result, timerName, fromPlayerId);
        }
		/// <summary>
		/// Reports that a named room timer expired. Only the name is forwarded.
		/// </summary>
		public void Recv_RoomTimerTimeOut(ulong sID, string timerName)
		{
         if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_RoomTimerTimeOut()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.RoomTimerTimeOut(timerName);
		}
		
		
		/// <summary>
		/// The server's answer to Send_KickSelf, forwarded as a kick result.
		/// </summary>
		public void Recv_KickSelfResult(ulong sID, int result)
		{
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_KickSelfResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.KickPlayerResult(result);
        }
		
		/// <summary>
		/// The server's answer to Send_ExitBattle, forwarded as is.
		/// </summary>
		public void Recv_ExitBattleResult(ulong sID, int result)
		{
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_ExitBattleResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.ExitBattleResult(result);
		}
		
		/// <summary>
		/// Logs another player's exit announcement. After the socket check nothing else happens, so
		/// no reply is sent from here.
		/// </summary>
		public void Recv_AnnounceExitBattle(ulong sID, int playerId)
		{
            Logger.MLNLOG_INFO("Recv_AnnounceExitBattle( playerId=" + playerId + " )");
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_AnnounceExitBattle()");
			    return;
			}

        }
		
		/// <summary>
		/// Refreshes BattleClient's last RPC-check receive time whatever isSuccess holds. The value
		/// itself only goes to the battle log.
		/// </summary>
		public void Recv_RPCCheckResult (ulong sID, int isSuccess)
		{
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_RPCCheckResult()");
				return;
			}
			
			BattleClient.Client.Instance.UpdateLastRPCCheckRecvTime();
			DebugLogger.BattleLog.Register(String.Format("Recv_RPCCheckResult () : {0}",isSuccess));
		}

		/// <summary>
		/// Forwards the reply to Send_ChangeStateBattleEnd.
		/// </summary>
		public void Recv_ChangeStateBattleEndResult(ulong sID, int result)
		{
            if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_ChangeStateBattleEndResult()");
			    return;
			}

            CoopBattleRpcCmd.Reciever.ChangeStateBattleEndResult(result);
        }

		/// <summary>
		/// This is an entry-side reply, so it checks the matching socket instead of the battle
		/// socket. The uint result is cast to int. The reply is dropped when
		/// MatchingManager.Instance is null.
		/// </summary>
		public void Recv_ExitRoomResult( ulong sID, uint result )
		{
			Logger.MLNLOG_INFO("Recv_ExitRoomResult");
			
			if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_ExitRoomResult()");
				return;
			}

			if( MatchingManager.Instance != null )
			{
				MatchingManager.Instance.RecieveRPC_ExitRoom((int)result);
			}
		}



		/// <summary>
		/// Logged as a warning before the socket check. The four values are forwarded in decode
		/// order: userKey, characterId, continueKey, continueDia.
		/// </summary>
		public void Recv_ContinueBattleS2C(ulong sID, uint userKey, uint characterId, int continueKey, int continueDia)
		{
			Debug.LogWarning("Recv_ContinueBattleS2C, characterId=" + characterId + ",continueKey=" + continueKey + ",continueDia=" + continueDia);
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_ContinueBattleS2C()");
				return;
			}

		    CoopBattleRpcCmd.Reciever.ContinueBattleS2C(userKey, characterId, continueKey, continueDia);
		}

		///<param name="sID">コネクション番号</param>
		///<param name="result">結果</param>
		public void Recv_CheckHostDisconnectResult(ulong sID, int result)
		{
			// Unlike the handlers around it, this one and Recv_AnnounceNewHost have no
			// battle-socket check. They forward even while the battle socket is reported dead.
			Debug.Log("Recv_CheckHostDisconnectResult() result="+result);
			CoopBattleRpcCmd.Reciever.CheckHostDisconnectResult(result);
		}

		/// ホスト交代を知らせた
		///<param name="sID">コネクション番号</param>
		///<param name="playerId">プレイヤーID</param>
		public void Recv_AnnounceNewHost(ulong sID, int playerId)
		{
			Logger.MLNLOG_INFO("Recv_AnnounceNewHost() playerId="+playerId);

			// The new host's player id goes straight to the coop layer, with no socket check.
			CoopBattleRpcCmd.Reciever.AnnounceNewHost(playerId);
		}
		
		/// 復帰しますと知らせたので、する準備開始
		///<param name="sID">コネクション番号</param>
		///<param name="result">結果</param>
	    public void Recv_MakeComeBackBattleResult(ulong sID, int result)
		{
			// The reconnect group starts here. These handlers hand their values to
			// CoopBattleRpcCmd.Reciever.Reconnect rather than to Reciever itself, behind the usual
			// battle-socket check.
			Logger.MLNLOG_INFO("Recv_MakeComeBackBattleResult() result="+result);
			
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_MakeComeBackBattleResult()");
			    return;
			}
			
			CoopBattleRpcCmd.Reciever.Reconnect.MakeComeBackBattle(result);
		}

		// 復帰を知らせてきたプレイヤーがいたので要求を飲めるかチェックする
		///<param name="sID">コネクション番号</param>
		///<param name="playerId">プレイヤーID</param>
		public void Recv_WaitGuestComeBackBattle(ulong sID, int playerId)
		{
			// Passes on the id of the player who announced a comeback.
			// Reconnect.WaitGuestComeBackBattle receives only that id.
			Logger.MLNLOG_INFO("Recv_WaitGuestComeBackBattle() playerId="+playerId);

			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_WaitGuestComeBackBattle()");
			    return;
			}

			CoopBattleRpcCmd.Reciever.Reconnect.WaitGuestComeBackBattle(playerId);
		}
		
		// 要求を飲めるかチェックしたので結果返してみる
		///<param name="sID">コネクション番号</param>
		///<param name="result">結果</param>
		public void Recv_IsWaitingGuestComeBackBattleResult(ulong sID, int result)
		{
			// Passes the result code to Reconnect.IsWaitingGuestComeBackBattleResult unchanged.
			Logger.MLNLOG_INFO("Recv_IsWaitingGuestComeBackBattleResult() result="+result);

			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_IsWaitingGuestComeBackBattleResult()");
			    return;
			}

			CoopBattleRpcCmd.Reciever.Reconnect.IsWaitingGuestComeBackBattleResult(result);
		}

		//バトル遮断＆待機状態に突入
		///<param name="sID">コネクション番号</param>
		///<param name="latestLogIndex">最新ログ番号</param>
		public void Recv_IntermitBattleWaitingComeBack(ulong sID, int latestLogIndex)
		{
			// The newest log index at the pause is the only value passed to Reconnect.
			Logger.MLNLOG_INFO("Recv_IntermitBattleWaitingComeBack() latestLogIndex="+latestLogIndex);

			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_IntermitBattleWaitingComeBack()");
			    return;
			}

			CoopBattleRpcCmd.Reciever.Reconnect.IntermitBattleWaitingComeBack(latestLogIndex);
		}

		///<param name="sID">コネクション番号</param>
		///<param name="result">結果</param>
		public void Recv_WantCmdLogResult(ulong sID, int result, string jsonStr, int logIndex, int latestLogIndex)
		{
			// Delivers one chunk of the command log. jsonStr, its own index and the newest index
			// arrive in the order Receive_BattleMain decoded them and are forwarded with the
			// result code.
			Logger.MLNLOG_INFO("Recv_WantCmdLogResult() jsonStr="+jsonStr+", logIndex="+logIndex+", latestLogIndex="+latestLogIndex);

			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_WantCmdLogResult()");
			    return;
			}

			CoopBattleRpcCmd.Reciever.Reconnect.WantCmdLogResult(result, jsonStr, logIndex, latestLogIndex);
		}

		///<param name="sID">コネクション番号</param>
		///<param name="result">結果</param>
		public void Recv_FinishPlayCmdLogsResult(ulong sID, int result, int latestLogIndex)
		{
			// Passes the result code and the newest log index to
			// Reconnect.FinishPlayCmdLogsResult.
			Logger.MLNLOG_INFO("Recv_FinishPlayCmdLogsResult() result="+result+", latestLogIndex="+latestLogIndex);

			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_FinishPlayCmdLogsResult()");
			    return;
			}

			CoopBattleRpcCmd.Reciever.Reconnect.FinishPlayCmdLogsResult(result, latestLogIndex);
		}

		// 復帰させる指示が来たので復帰する
		///<param name="sID">コネクション番号</param>
		///<param name="userDbId">ユーザDBID</param>
		public void Recv_ComeBackBattle(ulong sID, sbyte[] userDbId, uint num )
		{
			// Only the first four id bytes are logged. num is not forwarded because the array
			// carries its own length.
			Debug.LogWarning("Recv_ComeBackBattle(" + FormatLeading(userDbId, 4) + ")");
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_ComeBackBattle()");
			    return;
			}
			DebugLogger.BattleLog.Register(String.Format("Recv_ComeBackBattle ()"));
			CoopBattleRpcCmd.Reciever.Reconnect.ComeBackBattle(userDbId);
		}

		//==========================================================
		//Entry
		//==========================================================
		
		public void Recv_QueryConnectEntry(ulong sID, ulong now)
		{
			// The entry handshake handlers match their battle-main counterparts in name but only
			// write to the battle log.
			DebugLogger.BattleLog.Register(String.Format("Recv_QueryConnectEntry ()"));

		}
		
		public void Recv_QueryConnectEntryResult(ulong sID, byte result)
		{
			DebugLogger.BattleLog.Register(String.Format("Recv_QueryConnectEntryResult ()"));
		}
		
		/// <summary>
		/// Room-creation reply. A result above 0 counts as success, and 0 or below counts as
		/// failure: 1 calls onCreateRoomSucceed and -1 calls onCreateRoomFail. Each callback runs
		/// only if one is assigned. The reply is dropped without any state change when the matching
		/// socket is not alive.
		/// </summary>
		public void Recv_NewCreateRoomResult(ulong sID, int result, DETAIL_ROOM_INFO detailRoomInfo)
		{
			Debug.Log ("Recv_NewCreateRoomResult");
			
			if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_NewCreateRoomResult()");
			    return;
			}
			
			// 部屋作成した
			BattleClient.Client.Instance.m_eCreateRoomState = BattleClient.Client.CreateRoom.NONE;
			
			// The create-room state has already been set back to NONE, so either callback sees the
			// request as finished.
			if(result > 0)
			{
				if (BattleClient.Client.Instance.onCreateRoomSucceed != null) {
					BattleClient.Client.Instance.onCreateRoomSucceed();
				}
			}
			else
			{
				if (BattleClient.Client.Instance.onCreateRoomFail != null) {
					BattleClient.Client.Instance.onCreateRoomFail();
				}
			}

		}
		
		/// <summary>
		/// Same flow as Recv_NewCreateRoomResult, for joining a room. The enter-room state is reset
		/// to NONE, then a result above 0 picks onEnterRoomSucceed and anything else picks
		/// onEnterRoomFail.
		/// </summary>
		public void Recv_NewEnterRoomResult(ulong sID, int result, DETAIL_ROOM_INFO detailRoomInfo)
		{
			Debug.Log ("Recv_NewEnterRoomResult");
			
			if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_NewEnterRoomResult()");
			    return;
			}
			
			// 部屋参加した
			BattleClient.Client.Instance.m_eEnterRoomState = BattleClient.Client.EnterRoom.NONE;
			if(result > 0)
			{
				if (BattleClient.Client.Instance.onEnterRoomSucceed != null) {
					BattleClient.Client.Instance.onEnterRoomSucceed();
				}
			}
			else
			{
				if (BattleClient.Client.Instance.onEnterRoomFail != null) {
					BattleClient.Client.Instance.onEnterRoomFail();
				}
			}	

		}
		
		/// <summary>
		/// Passes the member-collecting result to onReceivedMemberCollectingNotify when one is
		/// assigned and the matching socket is alive.
		/// </summary>
		public void Recv_NotifyMemberCollectStatus(ulong sID, int result)
		{
			Debug.Log ("Recv_NotifyMemberCollectStatus");
		    if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_NotifyMemberCollectStatus()");
			    return;
			}
			
			if(BattleClient.Client.Instance.onReceivedMemberCollectingNotify != null)
			{
				BattleClient.Client.Instance.onReceivedMemberCollectingNotify(result);
			}
		}

		/// <summary>
		/// Accepts the ready-status reply without acting on it.
		/// </summary>
		public void Recv_SetReadyStatusResult(ulong sID, int result)
		{
		}
		 
		public void Recv_StartSettingActionOrderResult(ulong sID, int resultCode)
		{
			 Debug.Log ("Recv_StartSettingActionOrderResult() resultCode="+resultCode);
			
		    if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_StartSettingActionOrderResult()");
			    return;
			}
			
			if(BattleClient.Client.Instance.onRecivedStartSettingActionOrderResult != null)
			{
				// Only resultCode 1 maps to true; 0, 2 or any other code reports false. Nothing is
				// reported when no callback is assigned.
				if(resultCode == 1)
				{
					BattleClient.Client.Instance.onRecivedStartSettingActionOrderResult(true);
				}
				else
				{
					BattleClient.Client.Instance.onRecivedStartSettingActionOrderResult(false);
				}
			}
		}
		
		/// <summary>
		/// Takes the decoded order list and does nothing with it.
		/// </summary>
		public void Recv_SetActionOrderResult(ulong sID, int result, int[] indexList, uint num)
		{
		}
		 
		/// <summary>
		/// Stores the room details on BattleClient, then redraws four member slots of the matching
		/// screen from uiRoomInfo. The details are stored before the scene lookups. They are
		/// therefore kept even when the slot object, its MatchingUnitSlotCtrl or the
		/// MatchingManager object is missing and the method returns early.
		/// </summary>
		public void Recv_RoomInfoChanged(ulong sID, DETAIL_ROOM_INFO detailRoomInfo, UI_ROOM_INFO uiRoomInfo)
		{
			Debug.Log ("Recv_RoomInfoChanged("+sID+", "+detailRoomInfo.ToString()+")");
			
		    if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_RoomInfoChanged()");
			    return;
			}
			
			BattleClient.Client.Instance.detailRoomInfo = detailRoomInfo;
			
			GameObject go = GameObject.Find ("MatchingMemberSlot_Set01");
			if (go == null) {
			 	return;
			}
			MatchingUnitSlotCtrl script = go.GetComponent<MatchingUnitSlotCtrl> ();
			if (script == null) {
				return;
			}
 
			// Only the presence of this scene object is checked. The code below reaches the
			// manager through MatchingManager.Instance instead.
			GameObject goMatchManager = GameObject.Find ("MatchingManager");
			if (goMatchManager == null) {
				return;
			}
			 
			// Always walks slots 0 to 3 and indexes uiUnitInfos directly, so the incoming list
			// needs at least four entries or the loop throws.
			for (int idx = 0; idx < 4; idx++) {
				MatchingUnitSlotCtrl.MatchUnitSlotSet unitSet = script.GetUnitSlot (idx);
				// An ownerPlayerId of -1 marks an empty slot; any other value means the slot is
				// shown.
				bool isScreen = (uiRoomInfo.uiUnitInfos[idx].ownerPlayerId != -1);
				//スクリーンの場合
				if (isScreen == true) {

					if (uiRoomInfo.myPlayerId == uiRoomInfo.uiUnitInfos [idx].ownerPlayerId) {
						// When the local player's unit in a slot changes, the mate list is flagged
						// for refresh; this needs MatchingManager.Instance to be set.
						if (unitSet.myneUnitUniqueId != uiRoomInfo.uiUnitInfos [idx].unitDbId) {
							MatchingManager.Instance.isRefreshMateList = true;
						}
					}
				 
					// This is written only after the comparison above, so that comparison sees the
					// unit id left by the previous update.
					unitSet.myneUnitUniqueId = uiRoomInfo.uiUnitInfos [idx].unitDbId;

					// A shown slot is redrawn in full on every update: ownership, unit, level,
					// player number, name, rank and ready flag.
					unitSet.SetIsMyneChara (uiRoomInfo.myPlayerId == uiRoomInfo.uiUnitInfos [idx].ownerPlayerId);
					unitSet.SetMemberChara (uiRoomInfo.uiUnitInfos [idx].unitId);
					// A slot with unitId 0 never counts as max level. Otherwise the level is
					// compared with the cap that g_db.UnitParam gives for unitSet.unitId, read
					// after the SetMemberChara call above. Level 50 against a cap of 50 is max; 49
					// is not.
					bool isLvMax = uiRoomInfo.uiUnitInfos [idx].unitId == 0 ? false : uiRoomInfo.uiUnitInfos [idx].unitLv >= g_db.UnitParam.get_levelMax (unitSet.unitId);
					unitSet.SetMemberLevel (true, uiRoomInfo.uiUnitInfos [idx].unitLv, isLvMax);
					unitSet.SetMemberPlayerNo (uiRoomInfo.uiUnitInfos [idx].ownerPlayerId);
					unitSet.SetMemberName (uiRoomInfo.uiUnitInfos [idx].ownerName);
					unitSet.SetMemberRank (uiRoomInfo.uiUnitInfos [idx].ownerRank);
					// Only the byte 1 means ready. A 0 or any other value shows the member as not
					// ready.
					unitSet.SetMemberReady (uiRoomInfo.uiUnitInfos [idx].isReady == (byte)1 ? true : false);
				} else {
					// An empty slot only has its unitId cleared. Its other displayed fields keep
					// their old values while it is hidden.
					unitSet.unitId = 0;
				}

				// Every update shows or hides each slot, so a slot that empties disappears at the
				// next room change.
				unitSet.Active (isScreen);
			}

		}
		
		//Coop バトル
		
		public void Recv_StartBattleResult(ulong sID, uint result)
		{
			// Only logs the start-battle reply and checks the matching socket. The battle server
			// details arrive separately in Recv_BattleServerData.
			Debug.Log("Recv_StartBattleResult() result="+result);
			
		    if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_StartBattleResult()");
			    return;
			}
		}


		/// <summary>
		/// Passes the battle server address and session values to BattleClient.SetBattleServerData
		/// once the matching socket is confirmed alive. generatorId appears only in the log line,
		/// and sID is not passed on.
		/// </summary>
		public void Recv_BattleServerData(ulong sID, int myPlayerId, string ServerIP, ulong portNo, ulong logUuid, ulong token, int generatorId, int gameStart, ulong waittime)
		{
			Debug.Log("Recv_BattleServerData(" + sID + ", " + myPlayerId + ", " + ServerIP + ", " + portNo + ", " + logUuid+ ", " + token + ", " + generatorId + ", " + gameStart + ", " + waittime);

		    if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_BattleServerData()");
			    return;
			}

			BattleClient.Client.Instance.SetBattleServerData(myPlayerId, ServerIP, portNo, logUuid, token, gameStart, waittime);
		}
		
		/// <summary>
		/// Accepts the battle-results reply without acting on it.
		/// </summary>
		public void Recv_GetBattleResultsResult(ulong sID, ulong result)
		{
		}

		/// <summary>
		/// Answers the server's health probe through BattleClient.SendClientHealthResult whatever
		/// isPing holds, provided the battle socket is alive.
		/// </summary>
		public void Recv_CheckClientHealth(ulong sID, byte isPing)
		{
			if( !BattleClient.Client.Instance.IsAliveBattleSocket() )
			{
				Debug.Log ("!IsAliveBattleSocket():Recv_CheckClientHealth()");
			    return;
			}

			BattleClient.Client.Instance.SendClientHealthResult();
		}

		/// <summary>
		/// The matching timeout is reset only when isSuccess is 1 and MatchingManager.Instance
		/// exists. Any other value leaves the timeout running.
		/// </summary>
		public void Recv_MatchinRPCCheckResult(ulong sID, int isSuccess)
		{
			if(!BattleClient.Client.Instance.IsAliveMatchingSocket())
			{
				Debug.Log ("!IsAliveMatchingSocket():Recv_MatchinRPCCheckResult()");
			    return;
			}

			if( isSuccess == 1 && MatchingManager.Instance != null )
			{
				MatchingManager.Instance.ResetRPC_timeOut();
			}
		}

		/// <summary>
		/// Every Send_ method here builds one packet the same way. It reads the destination from
		/// GetSendID and gives up with 0 if none is set. It adds up the payload size in bytes and
		/// writes a header holding the type, interface id, sendTime and that size. It then writes
		/// the payload fields in order, sends, and clears the destination. The return value is the
		/// payload size, not counting the header.
		/// </summary>
		public uint Send_QueryConnectBattleMain(ulong now)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			// The destination comes from an earlier ResolveSendID. Calling a Send_ method with
			// none stored lands in the failure branch below.
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			// On failure nothing is sent and ClearSendID is not reached, so the returned 0 is the
			// only sign of it.
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 8 bytes for the ulong now.
			ret += 8;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.SERVER_QUERY_CONN_REQ;
			// dadr holds the battle-main interface id, and sadr holds the sendTime value returned
			// by GetSendID rather than an address.
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			// The header size field is a ushort, so a payload of 65536 bytes or more wraps: 65540
			// would be written as 4.
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			// The payload follows the header in the same big-endian stream.
			bs.put(now);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			// Clearing after the send makes the next Send_ call resolve its own destination.
			ClearSendID();
			
			return ret;
		}
			
		/// <summary>
		/// One byte for the result. RPC_ConnectRequestBase passes 0 here when answering a connect
		/// query.
		/// </summary>
		public uint Send_QueryConnectBattleMainResult(byte result)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.SERVER_QUERY_CONN_RETURN;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(result);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// A health probe has no payload, so both the header size and the returned size are 0.
		/// </summary>
		public uint Send_QueryHealthCheckBattleMain()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_BATTLEMAIN;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// The payload-free reply to a health probe. Recv_QueryHealthCheckBattleMain sends it after
		/// resolving the asker.
		/// </summary>
		public uint Send_QueryHealthCheckBattleMainResult()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_BATTLEMAIN_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// Two ulongs, now then key, make a 16-byte payload.
		/// </summary>
		public uint Send_Login(ulong now, ulong key)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 8;
			ret += 8;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.SERVER_LOGIN_REQ;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(now);
			bs.put(key);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// The payload is the JSON string followed by one byte. The size counts 4 bytes plus the
		/// string's UTF-8 byte count, plus 1 for is_r. For "ab" that gives 4 + 2 + 1 = 7, and a
		/// non-ASCII character counts as more than one byte. A null jsonStr makes
		/// Encoding.UTF8.GetBytes throw before anything is sent.
		/// </summary>
		public uint Send_EchoCmdC2S(string jsonStr, byte is_r)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;

			// The same byte count feeds both the header size and cRPC_ID.SetStringToStream.
			uint strSize = (uint)Encoding.UTF8.GetBytes(jsonStr).Length;

			ret += 4;
			ret += strSize;
			ret ++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.ECHO_CMD_C2S;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			cRPC_ID.SetStringToStream(jsonStr, bs, strSize);
			bs.put(is_r);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// 4-byte int result, answering a server-to-client echo.
		/// </summary>
		public uint Send_EchoCmdS2CResult(int result)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.ECHO_CMD_S2C_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(result);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// The player id is sent as a 4-byte int.
		/// </summary>
		public uint Send_GetOthersConnectionPhase(int playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.GET_OTHERS_CONNECTION_PHASE;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// 4-byte player id, acknowledging a player-disconnected notice.
		/// </summary>
		public uint Send_PlayerDisconnectedResult(int playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.PLAYER_DISCONNECTED_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// Writes name, time, fromPlayerId and isRunning in that order. The size is 4 + name bytes
		/// + 4 + 4 + 1, so a timer named "T1" gives 15.
		/// </summary>
		public uint Send_SetTimer(string timerName, int time, int fromPlayerId, byte isRunning)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);

			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}

			uint ret = 0;

			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;

			ret += 4;
			ret += strSize;
			ret += 4;
			ret += 4;
			ret++;

			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.SET_TIMER;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			bs.put(time);
			bs.put(fromPlayerId);
			bs.put(isRunning);

			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();

			return ret;
		}
		
		/// <summary>
		/// Name only: 4 + name bytes, so "T1" gives 6.
		/// </summary>
		public uint Send_CancelTimer(string timerName)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;
			
			ret += 4;
			ret += strSize;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.CANCEL_TIMER;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// Name then fromPlayerId: 4 + name bytes + 4, so "T1" gives 10.
		/// </summary>
		public uint Send_TimerTimeOutResult(string timerName, int fromPlayerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;
			
			ret += 4;
			ret += strSize;
			ret += 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.TIMER_TIMEOUT_RECEPTION_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			bs.put(fromPlayerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}


		/// <summary>
		/// The player id goes out as a single byte here, while several other messages send player
		/// ids as 4-byte ints.
		/// </summary>
		public uint Send_KickSelf(byte playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.KICK_SELF;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();

			return ret;
		}

		/// <summary>
		/// One byte for charaIndex.
		/// </summary>
		public uint Send_ExitBattle(byte charaIndex)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.EXIT_BATTLE;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(charaIndex);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// 4-byte player id acknowledging an exit announcement.
		/// </summary>
		public uint Send_AnnounceExitBattleResult(int playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.ANNOUNCE_EXIT_BATTLE_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// One byte isPing. Incoming RPCCHECK_RESULT messages are the ones Receive_BattleMain
		/// routes to Recv_RPCCheckResult.
		/// </summary>
		public uint Send_RPCCheck(byte isPing)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.RPCCHECK;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(isPing);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// One byte a_result.
		/// </summary>
		public uint Send_ChangeStateBattleEnd(byte a_result)
		{
			
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.CHANGE_STATE_BATTLE_END;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(a_result);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;


		}


		/// <summary>
		/// 4-byte continueKey.
		/// </summary>
		public uint Send_ContinueBattleS2CResult(int continueKey)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.CONTINUE_BATTLE_S2C_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(continueKey);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}


		/// <summary>
		/// Unlike Send_SetTimer there is no time field; the order is name, fromPlayerId, isRunning.
		/// "T1" gives 4 + 2 + 4 + 1 = 11.
		/// </summary>
		public uint Send_SetRoomTimer(string timerName, int fromPlayerId, byte isRunning)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);

			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}

			uint ret = 0;

			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;

			ret += 4;
			ret += strSize;
			ret += 4;
			ret++;

			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.SET_ROOM_TIMER;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			bs.put(fromPlayerId);
			bs.put(isRunning);

			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();

			return ret;
		}

		/// <summary>
		/// Name only, laid out as in Send_CancelTimer but with the room-timer type.
		/// </summary>
		public uint Send_CancelRoomTimer(string timerName)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;
			
			ret += 4;
			ret += strSize;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.CANCEL_ROOM_TIMER;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// Same layout and size as Send_SetRoomTimer. Only the message type,
		/// SET_RESTART_ROOM_TIMER, differs.
		/// </summary>
		public uint Send_RestartRoomTimer(string timerName, int fromPlayerId, byte isRunning)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);

			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}

			uint ret = 0;

			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;

			ret += 4;
			ret += strSize;
			ret += 4;
			ret++;

			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.SET_RESTART_ROOM_TIMER;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			bs.put(fromPlayerId);
			bs.put(isRunning);

			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();

			return ret;
		}

		/// <summary>
		/// Name then fromPlayerId, as in Send_TimerTimeOutResult but typed for room timers.
		/// </summary>
		public uint Send_RoomTimerTimeOutResult(string timerName, int fromPlayerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);

			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}

			uint ret = 0;

			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;

			ret += 4;
			ret += strSize;
			ret += 4;

			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.ROOM_TIMER_TIMEOUT_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			bs.put(fromPlayerId);

			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();

			return ret;
		}

		///復活しますと知らせる
		///<param name="playerId">プレイヤーID</param>
		public uint Send_MakeComeBackBattle(byte playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// One byte, matching the byte parameter.
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.MAKE_COMEBACK_BATTLE;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		// 他者の復帰準備を知らすので要求を飲めるかチェックする
		///<param name="playerId">プレイヤーID</param>
		public uint Send_WaitGuestComeBackBattleResult(int playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 4-byte int, whereas Send_MakeComeBackBattle sends its player id as one byte.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.WAIT_GUEST_COMEBACK_BATTLE_RESULT;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		// 先要求を飲めるかチェックしたので結果返してみる
		///<param name="playerId">プレイヤーID</param>
		public uint Send_IsWaitingGuestComeBackBattle(byte playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// One byte for the player id.
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.IS_WAITING_GUEST_COMEBACK_BATTLE;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		//バトル遮断＆待機状態に突入
		///<param name="latestLogIndex">最新ログ番号</param>
		public uint Send_IntermitBattleWaitingComeBackResult(int latestLogIndex)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 4-byte newest log index.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.INTEMIT_BATTLE_WAIT_COMEBACK_RESULT;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(latestLogIndex);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		///<param name="playerId">プレイヤーID</param>
		public uint Send_WantCmdLog(int playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 4-byte player id whose command log is requested.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.WANT_CMD_LOG;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		///<param name="playerId">プレイヤーID</param>
		public uint Send_FinishPlayCmdLogs(int playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 4-byte player id reporting that log replay ended.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.FINISH_PLAY_CMD_LOGS;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		// 復帰させる指示を受け取って、復帰する準備
		public uint Send_ComeBackBattleResult(int result)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 4-byte result.
			ret += 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.COMEBACK_BATTLE_RESULT;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(result);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		///<param name="playerId">プレイヤーID</param>
		public uint Send_CheckClientHealthResult(int playerId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 4-byte player id.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.CHECK_CLIENT_HEALTH_RESULT;
			hdr.dadr = (ulong)RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			bs.put(playerId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// Name only: 4 + name bytes.
		/// </summary>
		public uint Send_CheckTimerRun(string timerName)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			uint strSize = (uint)Encoding.UTF8.GetBytes(timerName).Length;
			
			ret += 4;
			ret += strSize;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.CHECK_TIMER_RUN;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			cRPC_ID.SetStringToStream(timerName, bs, strSize);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		/// <summary>
		/// Payload-free. It uses the BATTLE_DISCONNECTED_RESULT type, and that same type in
		/// Receive_BattleMain leads to Recv_QueryDisconnectBattleMain.
		/// </summary>
		public uint Send_QueryDisconnectBattleMain()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.BATTLE_DISCONNECTED_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_BATTLE;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
//-------------------------------------------------------------- Recv_XXX
	 
		
		public void Recv_QueryHealthCheckBattleMain (ulong sID)
		{	
			// Ends the pending health check for sID and points the send destination at sID before
			// replying. Without ResolveSendID first, the reply would go to whatever destination
			// was left set, or fail with 0 if none was.
			EndHealthCheck(sID);
			ResolveSendID (sID);
			
			Send_QueryHealthCheckBattleMainResult ();
		}
		
		public void Recv_QueryHealthCheckBattleMainResult (ulong sID)
		{		
			// A health reply only closes the check; nothing is sent back.
			EndHealthCheck(sID);
		}
		public void Recv_QueryDisconnectBattleMain (ulong sID)
		{	
			// Resolves sID and reads it back. OnDisconnectedRPC is called with CONNECT_COMPLETE
			// only if the resolved id is valid.
			ulong value;
			ulong destPUUID = zalvano.ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = zalvano.ProcessUnitManager.INVALID_PUUID;

			this.ResolveSendID (sID); // 送信先解決
			

			this.GetSendID (out destPUUID, out destConnID, out value);
			if(destPUUID != zalvano.ProcessUnitManager.INVALID_PUUID)
			{
				this.OnDisconnectedRPC (destPUUID, RPCBasePU.DISCONNECT_STATE.CONNECT_COMPLETE);
			}


		}
		
		/// <summary>
		/// Decodes one battle-main message body and returns how many bytes it read. Fields are read
		/// in wire order, and each read adds its size to offset; string and struct readers return
		/// their own byte counts. Unknown types read nothing and return 0. For
		/// GET_OTHERS_CONNECTION_PHASE_RESULT the count is 4 + 4 + 1 = 9.
		/// </summary>
		public uint Receive_BattleMain (ulong destPUUID, uint type, ushort size, EndianStream stream )
		{
			uint offset = 0;
			switch (type) {
				case (uint)TCPMAIN_MESSAGE.SERVER_QUERY_CONN_REQ: {
						ulong now;
						stream.get(out now);
						offset += 8;
						this.Recv_QueryConnectBattleMain (destPUUID, now);
						
					}
					break;
				case (uint)TCPMAIN_MESSAGE.SERVER_QUERY_CONN_RETURN: {
						byte result;
						stream.get(out result);
						offset += 1;
						this.Recv_QueryConnectBattleMainResult (destPUUID, result);
						
					}
					break;
				// Health messages have no body, so nothing is read from the stream.
				case (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_BATTLEMAIN:
					{
						//オフセット増やさない
						this.Recv_QueryHealthCheckBattleMain (destPUUID);

						
					}
					break;
				case (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_BATTLEMAIN_RESULT:
					{
						//オフセット増やさない
						this.Recv_QueryHealthCheckBattleMainResult (destPUUID);
						
					}
					break;

				case (uint)TCPMAIN_MESSAGE.SERVER_LOGIN_RETURN: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_LoginResult (destPUUID, result);
						
					}
					break;

				case (uint)TCPMAIN_MESSAGE.SERVER_GAME_START: {
						GAME_INIT_INFO initinfo = new GAME_INIT_INFO();

						// GAME_INIT_INFO.get fills initinfo from the stream and returns the byte
						// count it read.
						offset += GAME_INIT_INFO.get (stream, initinfo);
						this.Recv_BattleStart (destPUUID, initinfo);
						
					}
					break;
					
				case (uint)TCPMAIN_MESSAGE.SERVER_BATTLE_END: {
						byte result;
						stream.get(out result);
						offset += 1;
						this.Recv_BattleEnd (destPUUID, result);
						
					}
					break;
					
				case (uint)TCPMAIN_MESSAGE.ECHO_CMD_C2S_RESULT: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_EchoCmdC2SResult (destPUUID, result);
						
					}
					break;
					
				// Wire order: playerId, JSON string, logIndex, latestLogIndex, a 4-byte flag
				// count, then one byte per flag.
				case (uint)TCPMAIN_MESSAGE.ECHO_CMD_S2C: {
						int playerId;
						int logIndex;
						int latestLogIndex;
						string jsonStr;
						uint strSize;
						byte[] comebackFlagList;

						stream.get(out playerId);
						offset += 4;
						offset += cRPC_ID.GetStringFromStream (out jsonStr, stream, out strSize);
						stream.get(out logIndex);
						offset += 4;
						stream.get(out latestLogIndex);
						offset += 4;


						uint num;
						stream.get (out num);
						offset += 4;
						// Rejects a flag count larger than the bytes left in the message. offset
						// is tested against size first because size - offset is unsigned and would
						// wrap to a huge value if offset were larger. With size 40 and offset 30,
						// up to 10 flags pass and 11 stop here. A rejected message never reaches
						// Recv_EchoCmdS2C, and the bytes read so far are returned.
						if (offset > size || num > size - offset) {
							break;
						}
						comebackFlagList = new byte[num];
						for (uint idx = 0; idx < num; idx++) {
							stream.get (out comebackFlagList[idx]);
						}
						// One byte per flag, so 4 flags add 4.
						offset += 1 * num;						

						this.Recv_EchoCmdS2C (destPUUID, playerId, jsonStr, logIndex, latestLogIndex, comebackFlagList, num);
						
					}
					break;
					
				case (uint)TCPMAIN_MESSAGE.GET_OTHERS_CONNECTION_PHASE_RESULT: {
						int result;
						int playerId;
						byte phase;
						stream.get(out result);
						offset += 4;
						stream.get(out playerId);
						offset += 4;
						stream.get(out phase);
						offset += 1;

						this.Recv_GetOthersConnectionPhaseResult (destPUUID, result, playerId, phase);
						
					}
					break;
					
				case (uint)TCPMAIN_MESSAGE.PLAYER_DISCONNECTED: {
						int playerId;
						stream.get(out playerId);
						offset += 4;
						this.Recv_PlayerDisconnected (destPUUID, playerId);
						
					}
					break;					

				case (uint)TCPMAIN_MESSAGE.SET_TIMER_RESULT: {
						int result;
						int fromPlayerId;
						string timerName;

						uint strSize;
						stream.get(out result);
						offset += 4;
						// Result first, then the name, then fromPlayerId.
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						stream.get(out fromPlayerId);
						offset += 4;
						
						this.Recv_SetTimerResult (destPUUID, result, timerName, fromPlayerId);
						
					}
					break;
					
				case (uint)TCPMAIN_MESSAGE.CANCEL_TIMER_RESULT: {
						int result;
						string timerName;
						uint strSize;
						// CANCEL_TIMER_RESULT puts the name before the result, the reverse of
						// SET_TIMER_RESULT.
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						stream.get(out result);
						offset += 4;
						
						this.Recv_CancelTimerResult (destPUUID, timerName, result);
					}
					break;

				case (uint)TCPMAIN_MESSAGE.TIMER_TIMEOUT: {
						string timerName;
						uint strSize;
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						this.Recv_TimerTimeOut (destPUUID, timerName);
						
					}
					break;
					
					
				// One 4-byte result code.
				case (uint)TCPMAIN_MESSAGE.KICK_SELF_RESULT: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_KickSelfResult (destPUUID, result);
						
					}
					break;


				case (uint)TCPMAIN_MESSAGE.EXIT_BATTLE_RESULT: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_ExitBattleResult (destPUUID, result);
						
					}
					break;
					
				// The exiting player's id as a 4-byte int.
				case (uint)TCPMAIN_MESSAGE.ANNOUNCE_EXIT_BATTLE: {
						int playerId;
						stream.get(out playerId);
						offset += 4;
						this.Recv_AnnounceExitBattle (destPUUID, playerId);
						
					}
					break;

				// isSuccess arrives as a 4-byte int, although Send_RPCCheck sends its isPing as
				// one byte.
				case (uint)TCPMAIN_MESSAGE.RPCCHECK_RESULT: {
						int isSuccess;
						stream.get(out isSuccess);
						offset += 4;
						this.Recv_RPCCheckResult (destPUUID, isSuccess);
						
					}
					break;


				case (uint)TCPMAIN_MESSAGE.CHANGE_STATE_BATTLE_END_RESULT: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_ChangeStateBattleEndResult (destPUUID, result);												

					}
					break;					

				// Four 4-byte fields in the order userKey, characterId, continueKey, continueDia,
				// so 16 bytes.
				case (uint)TCPMAIN_MESSAGE.CONTINUE_BATTLE_S2C: {
						int continueKey;
						int continueDia;
                        uint characterId;
						uint userKey;

						stream.get(out userKey);
						offset += 4;
						stream.get(out characterId);
						offset += 4;
						stream.get(out continueKey);
						offset += 4;
						stream.get(out continueDia);
						offset += 4;
						this.Recv_ContinueBattleS2C (destPUUID, userKey, characterId, continueKey, continueDia);
						
					}
					break;


				// CHECK_HOST_DISCONNECT_BACK is decoded as a single 4-byte result.
				case (uint)TCPMAIN_MESSAGE.CHECK_HOST_DISCONNECT_BACK: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_CheckHostDisconnectResult (destPUUID, result);												

					}
					break;

				// The new host's player id as a 4-byte int.
				case (uint)TCPMAIN_MESSAGE.ANNOUNCE_NEW_HOST: {
						int playerId;
						stream.get(out playerId);
						offset += 4;
						this.Recv_AnnounceNewHost (destPUUID, playerId);												

					}
					break;					

				case (uint)TCPMAIN_MESSAGE.MAKE_COMEBACK_BATTLE_RESULT: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_MakeComeBackBattleResult (destPUUID, result);
					}
					break;
					
				// The returning player's id as a 4-byte int.
				case (uint)TCPMAIN_MESSAGE.WAIT_GUEST_COMEBACK_BATTLE: {
						int playerId;
						stream.get(out playerId);
						offset += 4;
						this.Recv_WaitGuestComeBackBattle (destPUUID, playerId);

						
					}
					break;
					
				case (uint)TCPMAIN_MESSAGE.IS_WAITING_GUEST_COMEBACK_BATTLE_RESULT: {
						int result;
						stream.get(out result);
						offset += 4;
						this.Recv_IsWaitingGuestComeBackBattleResult (destPUUID, result);									
						
					}
					break;
					
				case (uint)TCPMAIN_MESSAGE.INTERMIT_BATTLE_WAITING_COMEBACK: {
						int latestLogIndex;
						stream.get(out latestLogIndex);
						offset += 4;
						this.Recv_IntermitBattleWaitingComeBack (destPUUID, latestLogIndex);

						
					}
					break;
					
				// Result, JSON string, logIndex, latestLogIndex in that order: 12 bytes plus the
				// string's count.
				case (uint)TCPMAIN_MESSAGE.WANT_CMD_LOG_RESULT: {
						int result;
						string jsonStr;
						int logIndex;
						int latestLogIndex;
						uint strSize;
					
						stream.get(out result);
						offset += 4;
						offset += cRPC_ID.GetStringFromStream (out jsonStr, stream, out strSize);
						stream.get(out logIndex);
						offset += 4;
						stream.get(out latestLogIndex);
						offset += 4;
						this.Recv_WantCmdLogResult (destPUUID, result, jsonStr, logIndex, latestLogIndex);
										
					}
					break;
					
				// Two 4-byte ints, so 8 bytes.
				case (uint)TCPMAIN_MESSAGE.FINISH_PLAY_CMD_LOGS_RESULT: {
						int result;
						int latestLogIndex;
						stream.get(out result);
						offset += 4;
						stream.get(out latestLogIndex);
						offset += 4;
						this.Recv_FinishPlayCmdLogsResult (destPUUID, result, latestLogIndex);

						
					}
					break;					
					
				// A 4-byte count followed by that many signed bytes of user id.
				case (uint)TCPMAIN_MESSAGE.COMEBACK_BATTLE: {
						uint userDbIdMax;
						
						stream.get(out userDbIdMax);
						offset += 4;
						// Same guard as for the echo flags. The count may not exceed the bytes
						// left, and offset is checked against size first so the unsigned
						// subtraction cannot wrap. A rejected message skips Recv_ComeBackBattle.
						if (offset > size || userDbIdMax > size - offset) {
							break;
						}


						sbyte[] userDbId = new sbyte[userDbIdMax];
						for(uint i=0;i<userDbIdMax;i++)
						{
							stream.get(ref userDbId[i]);
						}
						// sizeof(sbyte) is 1, so this adds the count itself.
						offset += (uint)(sizeof(sbyte) * userDbIdMax);
						this.Recv_ComeBackBattle (destPUUID, userDbId, userDbIdMax);
						
					}
					break;					
					

				// One byte isPing.
				case (uint)TCPMAIN_MESSAGE.CHECK_CLIENT_HEALTH: {
						byte isPing;
						stream.get(out isPing);
						offset += 1;
						this.Recv_CheckClientHealth (destPUUID, isPing);
						
					}
					break;
					
				// Result, name, then a one-byte running flag: 4 + name count + 1.
				case (uint)TCPMAIN_MESSAGE.CHECK_TIMER_RUN_RESULT: {
						int result;
						string timerName;
						byte running;
						uint strSize;
						stream.get(out result);
						offset += 4;
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						stream.get(out running);
						offset += 1;
						this.Recv_CheckTimerRunResult (destPUUID, result, timerName, running);
					}
					break;

				// Same layout as SET_TIMER_RESULT: result, name, fromPlayerId.
				case (uint)TCPMAIN_MESSAGE.SET_ROOM_TIMER_RESULT: {
						int result;
						int fromPlayerId;
						string timerName;

						uint strSize;
						stream.get(out result);
						offset += 4;
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						stream.get(out fromPlayerId);
						offset += 4;
						this.Recv_SetRoomTimerResult (destPUUID, result, timerName, fromPlayerId);
						
					}
					break;
					
				// Name then fromPlayerId. This message has no result code.
				case (uint)TCPMAIN_MESSAGE.CANCEL_ROOM_TIMER_RESULT: {
						int fromPlayerId;
						string timerName;
						uint strSize;
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						stream.get(out fromPlayerId);
						offset += 4;
						
						this.Recv_CancelRoomTimerResult (destPUUID, timerName, fromPlayerId);
					}
					break;
								
				// Result, name, fromPlayerId, as in SET_ROOM_TIMER_RESULT.
				case (uint)TCPMAIN_MESSAGE.RESTART_ROOM_TIMER_RESULT: {
						int result;
						int fromPlayerId;
						string timerName;

						uint strSize;
						stream.get(out result);
						offset += 4;
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						stream.get(out fromPlayerId);
						offset += 4;
						this.Recv_RestartRoomTimerResult (destPUUID, result, timerName, fromPlayerId);
						
					}
					break;

				case (uint)TCPMAIN_MESSAGE.ROOM_TIMER_TIMEOUT: {
						string timerName;
						uint strSize;
						offset += cRPC_ID.GetStringFromStream (out timerName, stream, out strSize);
						this.Recv_RoomTimerTimeOut (destPUUID, timerName);
						
					}
					break;					

				// No body. The break inside the block leaves the switch like the other cases do.
				case (uint)TCPMAIN_MESSAGE.BATTLE_DISCONNECTED_RESULT: {
						this.Recv_QueryDisconnectBattleMain (destPUUID);
						break;
					}
				// Unknown types read nothing, so the method returns 0.
				default :
					break;
				
			}
			return offset;
		}

		/// <summary>
		/// The entry-side connect query takes its type from RPCMAIN_MESSAGE and puts the entry
		/// interface id in dadr. Its payload is the 8-byte now.
		/// </summary>
		public uint Send_QueryConnectEntry(ulong now)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 8;		
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.SERVER_QUERY_CONN_REQ;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			
			hdr.put (bs);
			
			bs.put(now);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;

		}
		
		/// <summary>
		/// One byte for the result. RPC_ConnectRequestBase passes 0.
		/// </summary>
		public uint Send_QueryConnectEntryResult(byte result)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret ++;
			
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.SERVER_QUERY_CONN_RETURN;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			
			hdr.put (bs);
			
			bs.put(result);
			
			RPCSendPUBase (bs, destPUUID, destConnID);
			
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// Payload-free entry health probe. Its type comes from TCPMAIN_MESSAGE, like the
		/// battle-main probes.
		/// </summary>
		public uint Send_QueryHealthCheckEntry()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_ENTRY;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// Payload-free reply sent by Recv_QueryHealthCheckEntry after it resolves the asker.
		/// </summary>
		public uint Send_QueryHealthCheckEntryResult()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);

			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}

			uint ret = 0;

			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_ENTRY_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();

			return ret;
		}
		
		/// <summary>
		/// 4-byte challenge_id.
		/// </summary>
		public uint Send_EntryLogin(uint challenge_id)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.CS_PU_ENTRY_LOGIN;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(challenge_id);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// uint roomId then long roomKey: 4 + 8 = 12 bytes.
		/// </summary>
		public uint Send_NewCreateRoom(uint roomId, long roomKey)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			ret += 4;
			ret += 8;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.NEW_CREATE_ROOM;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(roomId);
			bs.put(roomKey);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		//新入部屋入りました
		///<param name="roomId">部屋ID</param>
		///<param name="roomKey">入室キー</param>
		public uint Send_NewEnterRoom(uint roomId, long roomKey)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// Same 12-byte layout as Send_NewCreateRoom under the NEW_ENTER_ROOM type.
			ret += 4;
			ret += 8;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.NEW_ENTER_ROOM;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(roomId);
			bs.put(roomKey);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		 
		//自分の状態変更
		///<param name="status">状態：0は未準備、1は準備OK</param>
		public uint Send_SetReadyStatus(int status)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// status as a 4-byte int.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.SET_READYSTATUS;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(status);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}
		
		//行動順の決定開始を知らす
		public uint Send_StartSettingActionOrder()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			// Payload-free.
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.START_SETTING_ACTIONORDER;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);

			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}		

		//行動順の決定を知らす
		///<param name="playerId">プレイヤーID</param>
		///<param name="num">数</param>
		public uint Send_SetActionOrder(int playerId, int num)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// playerId then num, 4 bytes each, so 8 bytes.
			ret+= 4;
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.SET_ACTIONORDER;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(playerId);
			bs.put(num);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		//部屋から退出する
		public uint Send_ExitRoom()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			// Payload-free; the entry-side reply arrives as EXIT_ROOM_RESULT in Receive_Entry.
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.EXIT_ROOM;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;			
		}

		//バトル開始
		public uint Send_StartBattle()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			// Payload-free.
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.START_BATTLE;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		//バトルサーバとの通信ができるよ
		///<param name="result">バトルサーバと－－。0で互換あり、それ以外互換なり</param>
		public uint Send_BattleServerDataResult(int result)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// 4-byte result.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.BATTLESERVER_DATA_RESULT;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(result);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		//バトルの結果を送ってほしい
		///<param name="resultId">バトル結果ID</param>
		public uint Send_GetBattleResults(uint resultId)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// resultId as a 4-byte uint.
			ret+= 4;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.GET_BATTLERESULTS;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(resultId);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();	
			
			return ret;
		}

		public uint Send_MatchinRPCCheck(byte isPing)
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// One byte isPing. MATCHING_RPCCHECK_RESULT messages are routed to
			// Recv_MatchinRPCCheckResult.
			ret++;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)RPCMAIN_MESSAGE.MATCHING_RPCCHECK;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			bs.put(isPing);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}

		/// <summary>
		/// Payload-free disconnect notice of type MATCHING_DISCONNECTED, sent to the entry
		/// interface. Incoming entry disconnects are decoded under QUERY_DISCONNECT_ENTRY_UNITY
		/// instead.
		/// </summary>
		public uint Send_QueryDisconnectEntry()
		{
			ulong destPUUID = ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = ProcessUnitManager.INVALID_PUUID;
			ulong sendTime = 0;
			this.GetSendID(out destPUUID, out destConnID, out sendTime);
			
			if(destPUUID == ProcessUnitManager.INVALID_PUUID)
			{
				Utility.ZALVANO_TRACE_LOG("Fail : GetSendID");
				return 0;
			}
			
			uint ret = 0;
			
			// packet header
			EndianStream bs = new EndianStream(EndianStream.STREAM_ENDIAN.ENDIAN_BIG);
			PACKET_HEADER hdr = new PACKET_HEADER();
			hdr.type = (uint)TCPMAIN_MESSAGE.MATCHING_DISCONNECTED;
			hdr.dadr = (ulong) RPCRouter.RPC_PROCESSIF_ID_ENTRY;
			hdr.sadr = sendTime;
			hdr.size = (ushort)ret;
			hdr.put(bs);
			
			RPCSendPUBase(bs, destPUUID, destConnID);
			ClearSendID();
			
			return ret;
		}


//-------------------------------------------------------------- Recv_XXX
		public void Recv_QueryHealthCheckEntry (ulong sID)
		{	
			// Same sequence as the battle-main probe: end the check, resolve sID, then reply.
			EndHealthCheck(sID);
			ResolveSendID (sID);
			
			Send_QueryHealthCheckEntryResult ();
		}
		
		public void Recv_QueryHealthCheckEntryResult (ulong sID)
		{		
			// A reply only closes the check.
			EndHealthCheck(sID);
		}
		public void Recv_QueryDisconnectEntry (ulong sID)
		{	
			// Mirrors Recv_QueryDisconnectBattleMain for the entry interface: resolve, read back,
			// and notify only for a valid id.
			ulong value;
			ulong destPUUID = zalvano.ProcessUnitManager.INVALID_PUUID;
			ulong destConnID = zalvano.ProcessUnitManager.INVALID_PUUID;
			
			this.ResolveSendID (sID); // 送信先解決
			
			
			this.GetSendID (out destPUUID, out destConnID, out value);
			if(destPUUID != zalvano.ProcessUnitManager.INVALID_PUUID)
			{
				this.OnDisconnectedRPC (destPUUID, RPCBasePU.DISCONNECT_STATE.CONNECT_COMPLETE);
			}
		}
		
		/// <summary>
		/// Decodes one entry message body and returns its byte count, by the same rules as
		/// Receive_BattleMain. There is no default case, so unknown types fall through and return
		/// 0.
		/// </summary>
		public uint Receive_Entry (ulong destPUUID, uint type, ushort size, EndianStream stream )
		{
			uint offset = 0;
			switch (type) {
			case (uint)TCPMAIN_MESSAGE.SERVER_QUERY_CONN_REQ: {
				ulong now;
				stream.get (out now);
				offset += 8;
				this.Recv_QueryConnectEntry(destPUUID, now);
			}
				break;
			case (uint)TCPMAIN_MESSAGE.SERVER_QUERY_CONN_RETURN: {
				byte result;
				stream.get (out result);
				offset += 1;
				this.Recv_QueryConnectEntryResult(destPUUID, result);
			}
				break;
			case (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_ENTRY:
				{
					//オフセット増やさない
					this.Recv_QueryHealthCheckEntry(destPUUID);
				}
				break;
			case (uint)TCPMAIN_MESSAGE.QUERY_HEALTH_CHECK_ENTRY_RESULT:
				{
					//オフセット増やさない
					this.Recv_QueryHealthCheckEntryResult(destPUUID);
				}
				break;
			
			case (uint)TCPMAIN_MESSAGE.NEW_CREATE_ROOM_RESULT: {
				int result;
				stream.get (out result);
				offset += 4;
				
				DETAIL_ROOM_INFO new_create_room_info = new DETAIL_ROOM_INFO();
				// DETAIL_ROOM_INFO.get returns the bytes it consumed, which are added after the
				// 4-byte result.
				offset += DETAIL_ROOM_INFO.get (stream, new_create_room_info );
				
				this.Recv_NewCreateRoomResult(destPUUID, result, new_create_room_info);
			}
				break;
			
			case (uint)TCPMAIN_MESSAGE.NEW_ENTER_ROOM_RESULT: {
				int result;
				stream.get (out result);
				offset += 4;
				
				DETAIL_ROOM_INFO new_enter_room_info = new DETAIL_ROOM_INFO();
				offset += DETAIL_ROOM_INFO.get(stream, new_enter_room_info);
				
				this.Recv_NewEnterRoomResult(destPUUID, result, new_enter_room_info);
			}
				break;
			
			// One 4-byte result.
			case (uint)TCPMAIN_MESSAGE.NEW_NOTIFY_MEMBER_COLLECT_STATUS: {
				int result;
				stream.get (out result);
				offset += 4;
				this.Recv_NotifyMemberCollectStatus(destPUUID, result);
			}
				break;
			
			case (uint)TCPMAIN_MESSAGE.SET_READYSTATUS_RESULT: {
				int result;
				stream.get (out result);
				offset += 4;
				this.Recv_SetReadyStatusResult(destPUUID, result);
			}
				break;
			
			// One 4-byte code; Recv_StartSettingActionOrderResult turns only 1 into true.
			case (uint)TCPMAIN_MESSAGE.START_SETTING_ACTIONORDER_RESULT: {
				int resultCode;
				stream.get (out resultCode);
				offset += 4;
				this.Recv_StartSettingActionOrderResult(destPUUID, resultCode);
			}
				break;
			
			case (uint)TCPMAIN_MESSAGE.SET_ACTIONORDERESULT: {
				int result;
				uint num;
				int[] indexList;
				stream.get (out result);
				offset += 4;
				stream.get (out num);
				offset += 4;
				// The count may not exceed the remaining bytes divided by 4, since each entry is a
				// 4-byte int. With size 20 and offset 8, (20 - 8) / 4 = 3, so 3 entries pass and 4
				// stop here. The offset > size test runs first so the unsigned subtraction cannot
				// wrap.
				if (offset > size || num > (size - offset) / 4) {
					break;
				}
				
				//アレイ初期化
				indexList = new int[num];

				for(uint i = 0; i < num; i++)
				{
				    stream.get ( out indexList[i] );
				}
				// 4 bytes per entry.
				offset += 4 * num;
				
				this.Recv_SetActionOrderResult(destPUUID, result, indexList, num);
			}
				break;
			
			case (uint)TCPMAIN_MESSAGE.ROOMINFO_CHANGED: {
				DETAIL_ROOM_INFO detailRoomInfo = new DETAIL_ROOM_INFO();

				// Room details come first, then the UI room info, and both readers return their
				// byte counts.
				offset += DETAIL_ROOM_INFO.get ( stream, detailRoomInfo );
				UI_ROOM_INFO uiRoomInfo = new UI_ROOM_INFO();
				offset += UI_ROOM_INFO.get (stream, uiRoomInfo);
				this.Recv_RoomInfoChanged(destPUUID, detailRoomInfo, uiRoomInfo);
 
			}
				break;

			case (uint)TCPMAIN_MESSAGE.EXIT_ROOM_RESULT: {
				uint result;
				// The result is decoded as a uint and cast to int later, in Recv_ExitRoomResult.
				stream.get (out result);
				offset += 4;
				this.Recv_ExitRoomResult(destPUUID, result);
			}
				break;
			
			case (uint)TCPMAIN_MESSAGE.START_BATTLE_RESULT: {
				uint result;
				stream.get (out result);
				offset += 4;
				this.Recv_StartBattleResult(destPUUID, result);				
			}
				break;
			
			case (uint)TCPMAIN_MESSAGE.BATTLESERVER_DATA: {
				int myPlayerId;
				string ServerIP;
				ulong portNo;
				ulong logUuid;
				ulong token;
				int generatorId;
				int gameStart;
				uint strSize;
				ulong waittime;
				
				stream.get (out myPlayerId);
				offset += 4;
				// Besides the server string, the fixed fields take 4 + 8 + 8 + 8 + 4 + 4 + 8 = 44
				// bytes, read in the order the handler's parameters list them.
				offset += cRPC_ID.GetStringFromStream (out ServerIP, stream, out strSize);
				stream.get (out portNo);
				offset += 8;
				stream.get (out logUuid);
				offset += 8;
				stream.get (out token);
				offset += 8;
				stream.get (out generatorId);
				offset += 4;
				stream.get (out gameStart);
				offset += 4;
				stream.get (out waittime);
				offset += 8;
				
				this.Recv_BattleServerData(destPUUID, myPlayerId, ServerIP, portNo, logUuid, token, generatorId, gameStart, waittime);
			}
				break;
			
			case (uint)TCPMAIN_MESSAGE.GET_BATTLERESULTS_RESULT: {
				ulong result;
				stream.get (out result);
				// 8-byte ulong result.
				offset += 8;

				this.Recv_GetBattleResultsResult(destPUUID, result);
			}
				break;

			case (uint)TCPMAIN_MESSAGE.MATCHING_RPCCHECK_RESULT: {
					int isSuccess;
					// A 4-byte flag; Recv_MatchinRPCCheckResult acts only on the value 1.
					stream.get (out isSuccess);
					offset += 4;
					this.Recv_MatchinRPCCheckResult (destPUUID, isSuccess);
					
				}
				break;

			case (uint)TCPMAIN_MESSAGE.QUERY_DISCONNECT_ENTRY_UNITY: {
				// No body is read, so offset stays 0.
				this.Recv_QueryDisconnectEntry(destPUUID);
				break;
			}

			}
			return offset;
		}

		/// <summary>
		/// Resolving here lets a caller write GetInterface_Entry(id).Send_X() to address and send
		/// in one expression.
		/// </summary>
		public IEntryClient GetInterface_Entry (ulong destPUUID)
		{
			this.ResolveSendID (destPUUID);

			return this;
		}
		/// <summary>
		/// Same as GetInterface_Entry; the returned object is this instance under the battle-main
		/// interface.
		/// </summary>
		public IBattleMainClient GetInterface_BattleMain (ulong destPUUID)
		{
			this.ResolveSendID (destPUUID);
			
			return this;
		}

		/// <summary>
		/// isReturn chooses between answering a connect query with result 0 and sending a new query
		/// carrying now. An interface id other than entry or battle logs an error and returns 0
		/// without sending.
		/// </summary>
		public override uint RPC_ConnectRequestBase (ulong destPUUID, uint IfType, ulong now, bool isReturn)
		{
			uint result = 0;
			switch(IfType)
			{
			case (uint)RPCRouter.RPC_PROCESSIF_ID_ENTRY:
				if(isReturn){
					result = this.GetInterface_Entry(destPUUID).Send_QueryConnectEntryResult(0);
				}else{
					result = this.GetInterface_Entry(destPUUID).Send_QueryConnectEntry(now);
				}
				break;
				
			case (uint)RPCRouter.RPC_PROCESSIF_ID_BATTLE:
				if(isReturn){
					result = this.GetInterface_BattleMain(destPUUID).Send_QueryConnectBattleMainResult(0);
				}else{
					result = this.GetInterface_BattleMain(destPUUID).Send_QueryConnectBattleMain(now);
				}
				break;
				
			default:
				Utility.ZALVANO_TRACE_LOG("Error:");
				break;
			}
			
			return result;
		}

		/// <summary>
		/// Routes a received body to the decoder for its interface and returns that decoder's byte
		/// count. Any other interface id logs an error and returns 0.
		/// </summary>
		public override uint RPC_RecvBase (EndianStream stream, uint type, uint IfType , ushort size, ulong destPUUID)
		{
			uint result = 0;
			
			switch(IfType)
			{
			case (uint)RPCRouter.RPC_PROCESSIF_ID_ENTRY:
				
				result = this.Receive_Entry (destPUUID, type, size, stream);
				break;
				
			case (uint)RPCRouter.RPC_PROCESSIF_ID_BATTLE:
				result = this.Receive_BattleMain (destPUUID, type, size, stream);
				 
				break;
				
			default:
				Utility.ZALVANO_TRACE_LOG("Error:");
				break;
			}
			
			return result;
		}

		/// <summary>
		/// The interface is looked up from destPUUID itself. Ids that are neither entry nor battle
		/// send nothing.
		/// </summary>
		public override void RPC_QueryHealthCheck(ulong destPUUID)
		{
			switch(this.GetInterfaceID(destPUUID))
			{
			case (uint)RPCRouter.RPC_PROCESSIF_ID_ENTRY:
				
				this.GetInterface_Entry(destPUUID).Send_QueryHealthCheckEntry();
				break;
				
			case (uint)RPCRouter.RPC_PROCESSIF_ID_BATTLE:
				
				this.GetInterface_BattleMain(destPUUID).Send_QueryHealthCheckBattleMain();
				break;
				
			default:
				break;
			}
		}

		/// <summary>
		/// Same routing for disconnect notices: each interface gets its own payload-free message.
		/// </summary>
		public override void RPC_QueryDisconnect (ulong destPUUID)
		{
			switch(this.GetInterfaceID(destPUUID))
			{
			case (uint)RPCRouter.RPC_PROCESSIF_ID_ENTRY:
				
				this.GetInterface_Entry(destPUUID).Send_QueryDisconnectEntry();
				break;
				
			case (uint)RPCRouter.RPC_PROCESSIF_ID_BATTLE:
				
				this.GetInterface_BattleMain(destPUUID).Send_QueryDisconnectBattleMain();
				break;
				
			default:
				break;
			}
		}

		/// <summary>
		/// Only the step from PHASE_WAITPROCESS to PHASE_PRESTART is driven from this class.
		/// </summary>
		public enum BATTLE_PHASE
		{
			PHASE_NONE = 0,
			PHASE_WAITPROCESS = 1,
			PHASE_PRESTART = 2,
		}

		/// <summary>
		/// The type of the public recv_GameStart field.
		/// </summary>
		public enum GAME_PHASE
		{
			GAME_PRESTART = 0,
			GAME_EXEC = 1,
			GAME_END = 2,
		}

		[Serializable]
		public enum SERVER_PLAYER_CONNECT_PHASE
		{
			PLAYER_PHASE_BEFORE_LOGIN = 0,
			PLAYER_PHASE_LOGIN = 1,
			PLAYER_PHASE_WAIT_BATTLE_INTERMIT = 2,
			PLAYER_PHASE_PLAYING_CMDLOG = 3,
			PLAYER_PHASE_FINISH_PLAY_CMDLOG = 4,
			PLAYER_PHASE_MAIN = 5,
			PLAYER_PHASE_DISCONNECTED = 6,
			PLAYER_PHASE_FAIL_COMEBACK = 7,
		}
	}

}
