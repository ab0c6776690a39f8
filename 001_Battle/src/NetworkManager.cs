using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.Menu;

/// <summary>
/// Web API queue. Registered handlers are sent one after another through WWWClient; the reply
/// text goes to the handler's method, a server error is shown through ErrorDlgManager (a full unit
/// box through UnitOverError) unless the handler's confirmErrorMethod answers for it, and a transport failure or
/// time-out calls failed.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	public delegate REM_RENLANO_Base Method( string text );
	public delegate void FailedMethod();
	// Set by a handler that shows its own error dialog; true: the queue goes on, false: the rest of the queue is dropped.
	public delegate bool ConfirmNetworkErrorMethod( string code, int status );

	// Server control codes that callers test for.
	public enum NETWORK_ERROR
	{
		NONE		= 0,
		INVALID		= 1,
		DATABASE	= 2,
	}

	public abstract class Handler
	{
		public WWWClient client;
		public Method method;
		public FailedMethod failed;
		public ConfirmNetworkErrorMethod confirmErrorMethod;
		public ErrorDlgManager.ErrorQue.CallBack_End dlgEndCallback;
	}

	/// <summary>
	/// The outcome of one call: success flag, error code and message, and the control code.
	/// An empty one (transport failure) has an empty ErrorCode.
	/// </summary>
	public class ResultData
	{
		public bool result;
		public int Code;
		public string ErrorCode = string.Empty;
		public string Header = string.Empty;
		public string ErrorMessage = string.Empty;

		public ResultData()
		{
		}

		public ResultData( REM_RENLANO_Base res )
		{
			result = res.isProcessSuccess();
			Code = res.control_code;
			ErrorCode = res.error_code ?? string.Empty;
			Header = res.header ?? string.Empty;
			ErrorMessage = res.message ?? string.Empty;
		}
	}

	public static NetworkManager instance;

	private List<Handler> m_Queue = new List<Handler>();
	private bool m_Running;

	public static void CreateInstance()
	{
		if( instance != null )
		{
			return;
		}
		GameObject go = new GameObject( "NetworkManager" );
		DontDestroyOnLoad( go );
		instance = go.AddComponent<NetworkManager>();
	}

	public void RegisterClient( Handler handler )
	{
		m_Queue.Add( handler );
	}

	public void StartRequest()
	{
		if( !m_Running && m_Queue.Count > 0 )
		{
			m_Running = true;
			StartCoroutine( SendQueue() );
		}
	}

	// True from StartRequest until every registered handler is done.
	public bool IsRunning()
	{
		return m_Running;
	}

	private IEnumerator SendQueue()
	{
		while( m_Queue.Count > 0 )
		{
			Handler h = m_Queue[0];
			m_Queue.RemoveAt( 0 );
			yield return StartCoroutine( Send( h ) );
		}
		m_Running = false;
	}

	private IEnumerator Send( Handler h )
	{
		WWWClient c = h.client;
		bool done = false;
		c.OnSuccessDelegate = ( www ) => { done = true; };
		c.OnFailedDlegate = ( www ) => { done = true; };
		c.OnDisposedDlegate = () => { done = true; };
		c.Request();

		// The request runs on the handler's owner; if the owner goes away nothing is reported.
		while( !done && c.IsCheckMonoInstanse() )
		{
			yield return null;
		}
		if( !done )
		{
			yield break;
		}

		string text = c.State == WWWClient.STATE_SUCCESS ? c.getWWWText() : null;
		c.Dispose();
		if( text == null )
		{
			Debug.Log( "NetworkManager: " + c.GetCommandUrl() + " failed" );
			if( h.failed != null )
			{
				h.failed();
			}
			yield break;
		}

		// The user data that a reply carries is kept before the handler reads the reply: the handlers'
		// callbacks read it from UserInfo.
		REM_RENLANO_Base common = new REM_RENLANO_Base();
		common.Init( LitJson.JsonMapper.ToObject( text ) );
		if( common.isProcessSuccess() && common.user_info != null && UserInfo.Instance != null )
		{
			UserInfo.Instance.SetUserData( common.user_info.getUserInfo() );
		}
		REM_RENLANO_Base res = h.method != null ? h.method( text ) : null;
		if( res == null )
		{
			yield break;
		}
		if( res.isProcessSuccess() )
		{
			if( res.dialog_data != null )
			{
				PoPUpManager.SetPoPUpDlgData( res.dialog_data.dialog_data_list );
			}
			yield break;
		}

		// Server error. A handler that sets confirmErrorMethod shows its own dialog (the name entry, PvP): it only
		// decides whether the queue goes on. Any other handler's error is shown here.
		if( h.confirmErrorMethod != null )
		{
			if( !h.confirmErrorMethod( res.error_code, res.control_code ) )
			{
				m_Queue.Clear();
			}
			yield break;
		}
		if( res.app_result == REM_RENLANO_Base.REM_APPRESULT_ERROR_UNITOVER )
		{
			new GameObject( "UnitOverError" ).AddComponent<UnitOverError>();
		}
		else
		{
			ErrorDlgManager.instance.SetError( new ResultData( res ), h.dlgEndCallback );
		}
	}
}
