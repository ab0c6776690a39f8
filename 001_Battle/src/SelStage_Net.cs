/*
 * Runs the stage select's four server calls through NetworkManager. Each Request method clears its
 * flag and result, then registers a handler whose response callback parses the reply and whose
 * failure callback marks a transport error. The scene polls the Is...Error methods once the
 * network is idle. A success leaves the result null, while a refused reply or a failed transport
 * sets the flag and a ResultData.
 */
using UnityEngine;

/// <summary>
/// The stage select's requests: stage and support lists, the single battle start and the AP
/// recovery. Each is registered on NetworkManager (the caller starts it); the result of the last
/// one of each kind and whether it failed are kept for polling.
/// </summary>
public class SelStage_Net
{
	public NetworkManager.ResultData statge_list_result;
	public NetworkManager.ResultData support_list_result;
	public NetworkManager.ResultData startsingle_result;
	public NetworkManager.ResultData restoreap_result;

	bool m_stageListError;
	bool m_supportListError;
	bool m_startSingleError;
	bool m_recoverError;

	public bool IsStageListError()		{ return m_stageListError; }
	public bool IsSupportListError()	{ return m_supportListError; }
	public bool IsStartSingleError()	{ return m_startSingleError; }
	public bool IsRecoverError()		{ return m_recoverError; }

	// The list replies go to UserInfo; the mode banners to the scene manager.
	public void RequestStageList( SelectStageSceneManager owner )
	{
		// The flag is cleared first so that a poll after this call never sees the previous
		// request's error.
		m_stageListError = false;
		statge_list_result = null;
		NetworkManager.instance.RegisterClient( new NHandle( owner, "main/mission/get_stage_list", new RQM_RENLANO_main_mission_getstagelist(), text =>
		{
			REM_RENLANO_main_mission_getstagelist res = new REM_RENLANO_main_mission_getstagelist();
			res.Init( text );
			if( res.isProcessSuccess() )
			{
				UserInfo.Instance.SetRecvStageList( res.stage_list.getList() );
				owner.banner_data_solo	= res.banner_data_solo;
				owner.banner_data_multi	= res.banner_data_multi;
			}
			else
			{
				m_stageListError = true;
				// Only failures store a result, so after a success statge_list_result stays null.
				statge_list_result = new NetworkManager.ResultData( res );
			}
			return res;
		}, () => { m_stageListError = true; statge_list_result = new NetworkManager.ResultData(); } ) );
	}

	public void RequestSupportList( SelectStageSceneManager owner )
	{
		m_supportListError = false;
		support_list_result = null;
		NetworkManager.instance.RegisterClient( new NHandle( owner, "main/mission/get_support_list", new RQM_RENLANO_main_mission_getsupportlist(), text =>
		{
			REM_RENLANO_main_mission_getsupportlist res = new REM_RENLANO_main_mission_getsupportlist();
			res.Init( text );
			if( res.isProcessSuccess() )
			{
				UserInfo.Instance.SetRecvSupportList( res.support_list.getList() );
			}
			else
			{
				m_supportListError = true;
				support_list_result = new NetworkManager.ResultData( res );
			}
			return res;
		}, () => { m_supportListError = true; support_list_result = new NetworkManager.ResultData(); } ) );
	}

	// The chosen mission (MissionManager), the primary deck and the support player (compose slot Help).
	public void RequestStartSingle( SelectStageSceneManager owner, NHandleSingleStart.SuccessMess success, NHandleSingleStart.CallFailed failed )
	{
		m_startSingleError = false;
		startsingle_result = null;
		// The handler reaches back into this object to set the error flag and result, so it is
		// registered only after they are cleared here.
		NetworkManager.instance.RegisterClient( new NHandleSingleStart( this, owner, success, failed ) );
	}

	// main/character/loading_ap: AP back to its maximum for diamonds.
	public void RequestRecoverAP( SelectStageSceneManager owner )
	{
		m_recoverError = false;
		restoreap_result = null;
		NetworkManager.instance.RegisterClient( new NHandle( owner, "main/character/loading_ap", new RQM_RENLANO_main_character_loading_ap(), text =>
		{
			REM_RENLANO_main_character_loading_ap res = new REM_RENLANO_main_character_loading_ap();
			res.Init( text );
			// Success stores nothing here; only a refusal sets the flag and result.
			if( !res.isProcessSuccess() )
			{
				m_recoverError = true;
				restoreap_result = new NetworkManager.ResultData( res );
			}
			return res;
		}, () => { m_recoverError = true; restoreap_result = new NetworkManager.ResultData(); } ) );
	}

	/// <summary>
	/// Copies the reply's user_info into UserInfo when the reply carries one. It is used only on
	/// the start single failure path.
	/// </summary>
	static void StoreUser( REM_RENLANO_Base res )
	{
		if( res.user_info != null )
		{
			UserInfo.Instance.SetUserData( res.user_info.getUserInfo() );
		}
	}

	private class NHandle : NetworkManager.Handler
	{
		public NHandle( MonoBehaviour mono, string path, RQM_RENLANO_Base request, NetworkManager.Method response, NetworkManager.FailedMethod fail )
		{
			client = new WWWClient( mono, path );
			// The request writes its parameters into the client before the callbacks are attached.
			// The client is passed by ref, so setRequestData may replace it.
			request.setRequestData( ref client );
			method = response;
			failed = fail;
		}
	}

	public class NHandleSingleStart : NetworkManager.Handler
	{
		public delegate void SuccessMess();
		public delegate void CallFailed();

		SelStage_Net _net;
		SuccessMess _success;
		CallFailed _failed;

		public NHandleSingleStart( SelStage_Net net, MonoBehaviour mono, SuccessMess success, CallFailed fail )
		{
			_net = net;
			_success = success;
			_failed = fail;
			client = new WWWClient( mono, "main/battle/start_single" );
			RQM_RENLANO_main_battle_startsingle request = new RQM_RENLANO_main_battle_startsingle();
			// The request reads the current selections when the handler is built. The mission,
			// primary deck and Help slot must therefore be set before RequestStartSingle.
			request.start_single.setMissionId( MissionMgr.MissionManager.Instance._missionID );
			// The deck id sent is one more than GetPrimaryDeck returns: a primary deck of 0 goes
			// out as 1.
			request.start_single.setDeckId( UserInfo.Instance.GetPrimaryDeck() + 1 );
			request.start_single.setSupportCharacterId( ComposeMgr.UnitComposeManager.Instance.GetRegist( (int)ComposeMgr.UnitComposeManager.RegistPostType.Help ) );
			request.setRequestData( ref client );
			method = ResponceMethod;
			failed = FailedMethod;
		}

		// Success keeps the result id and continue key for the battle and the AP the server took.
		REM_RENLANO_Base ResponceMethod( string text )
		{
			REM_RENLANO_main_battle_startsingle res = new REM_RENLANO_main_battle_startsingle();
			// The branch follows Init's return value. On the true branch the result id and
			// continue key go to InitBattleDataInfo before the success callback runs.
			if( res.Init( text ) )
			{
				BattleDataInfo.InitBattleDataInfo.SetResultId( res.result_id );
				BattleDataInfo.InitBattleDataInfo.SetContinueKey( res.continue_key );
				if( _success != null ) _success();
			}
			else
			{
				// On this branch the user info is stored, then the flag and result are set before
				// the failure callback, so the callback can already read them.
				StoreUser( res );
				_net.m_startSingleError = true;
				_net.startsingle_result = new NetworkManager.ResultData( res );
				if( _failed != null ) _failed();
			}
			return res;
		}

		void FailedMethod()
		{
			_net.m_startSingleError = true;
			_net.startsingle_result = new NetworkManager.ResultData();
			if( _failed != null ) _failed();
		}
	}
}
