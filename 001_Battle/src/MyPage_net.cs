/*
 * Drives three server calls for the my page: login, my page info and a master data check. Each
 * public Request method builds a private handler. The handler's constructor prepares a WWWClient
 * for one API path, sets the inherited response and failure delegates, and is then registered with
 * NetworkManager. The handler parses the reply and calls back into this component, which stores
 * the results and sets a finish flag that callers can poll. Success and failure both set that
 * flag, so a finished request says nothing about its outcome.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyPage_net : MonoBehaviour {



	/// <summary>
	/// ログインAPIのハンドラクラス
	/// </summary>
	private class NHandleLogin : NetworkManager.Handler
	{
		public delegate void CallSuccess( REM_DATA_login login, REM_DATA_support_point support_point, REM_DATA_limited_login_bonus limited_login_bonus);
		public delegate void CallFailed( string msg, int error_code );
		
		/// <summary>
		/// 成功時のコールバック
		/// </summary>
		public CallSuccess _success;
		
		/// <summary>
		/// 失敗時のコールバック
		/// </summary>
		public CallFailed _failed;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NHandleLogin( MonoBehaviour mono, CallSuccess success, CallFailed failed )
		{
			_success	= success;
			_failed		= failed;
			
			// Fills the inherited client, method and failed fields. this.failed is qualified
			// because the constructor parameter named failed hides the field.
			client = CreateWWWClient(mono);
			method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}
		
		/// <summary>
		/// WWWClientの作成
		/// </summary>
		private WWWClient CreateWWWClient(MonoBehaviour mono)
		{
			WWWClient wwwClient = new WWWClient(mono, "main/character/login");
			
			RQM_RENLANO_main_character_login request = new RQM_RENLANO_main_character_login();
			// PUSH通知用の登録IDをパラメータに付加する
			request.login.setRegistrationId ( PushEvents.GetPushId() );
			request.setRequestData (ref wwwClient);
			
			return wwwClient;
		}
		
		/// <summary>
		/// 正常系のレスポンスメソッド
		/// </summary>
		private REM_RENLANO_Base ResponceMethod( string msg )
		{
			// Parses the raw response text into the login reply, and isProcessSuccess picks which
			// callback runs.
			REM_RENLANO_main_character_login ret = new REM_RENLANO_main_character_login();
			ret.Init( msg );
			if( ret.isProcessSuccess() )
			{
				Debug.Log( "user_data.name:" + ret.user_info.getUserInfo().name );
				Debug.Log( "user_data.total_login_day:" + ret.user_info.getUserInfo().total_login_day );
				Debug.Log( "FirstLoginFlag:" + ret.login.getFirstLoginFlag() );
				
				if( _success != null )
				{
					_success( ret.login, ret.support_data, ret.limited_login_bonus );
					// The offset is server time minus local Unix time, so a server at 1000100 and
					// a local clock at 1000000 give 100. It is set after the success callback
					// returns, and, together with the directory setup, only when a success
					// callback exists.
					int currentLocalTime = Common.UnixTime.FromDateTime(System.DateTime.Now);
					Common.UnixTime.ServerUnixTimeOffset = ret.server_time - currentLocalTime;
					TBsingletonMonoBehaviour<UserInfo>.Instance.SetupDirectory(ret.directory);
				}
				
			}
			else
			{
				Debug.Log( "HTTP CONNECT ERROR" );
				
				// The reply's error_code is passed as the message and control_code as the numeric
				// code.
				if( _failed != null )
					_failed( ret.error_code, ret.control_code );
			}
			
			// The parsed reply is returned whether or not processing succeeded.
			return ret;
		}
		
		/// <summary>
		/// 異常系のレスポンスメソッド
		/// </summary>
		private void FailedMethod()
		{
			// Takes no reply, so it reports the fixed message "Failed" with code 0.
			Debug.Log( "LOGIN FailedMethod" );
			
			if( _failed != null )
				_failed( "Failed", 0 );
		}
	}
	
	/// <summary>
	/// マイページ情報APIのハンドラクラス
	/// </summary>
	private class NHandleMyPageInfo : NetworkManager.Handler
	{

		public delegate void CallSuccess( int friend_count, int present_count, int receivable_quest_count, List<REM_STRUCT_rotating_banner> rotating_banner );
		public delegate void CallFailed( string msg, int error_code );
		
		/// <summary>
		/// 成功時のコールバック
		/// </summary>
		public CallSuccess _success;
		
		/// <summary>
		/// 失敗時のコールバック
		/// </summary>
		public CallFailed _failed;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NHandleMyPageInfo( MonoBehaviour mono, CallSuccess success, CallFailed failed )
		{
			_success	= success;
			_failed		= failed;
			
			client = CreateWWWClient(mono);
			method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}
		
		/// <summary>
		/// WWWClientの作成
		/// </summary>
		private WWWClient CreateWWWClient(MonoBehaviour mono)
		{
			WWWClient wwwClient = new WWWClient(mono, "main/extension/get_mypage_info");
			
			// This request body gets no extra parameters before being written into the client.
			RQM_RENLANO_main_extension_getmaypageinfo request = new RQM_RENLANO_main_extension_getmaypageinfo();
			request.setRequestData (ref wwwClient);
			
			return wwwClient;
		}
		
		/// <summary>
		/// 正常系のレスポンスメソッド
		/// </summary>
		private REM_RENLANO_Base ResponceMethod( string msg )
		{
			REM_RENLANO_main_extension_getmaypageinfo ret = new REM_RENLANO_main_extension_getmaypageinfo();
			ret.Init( msg );
			if( ret.isProcessSuccess() )
			{
				// The banner section is handed to the callback as the list returned by getList.
				if( _success != null )
					_success( ret.friend_count, ret.present_count, ret.receivable_quest_count, ret.rotating_banner.getList() );
			}
			else
			{
				Debug.Log( "HTTP CONNECT ERROR" );
				
				if( _failed != null )
					_failed( ret.error_code, ret.control_code );
			}
			
			return ret;
		}
		
		/// <summary>
		/// 異常系のレスポンスメソッド
		/// </summary>
		private void FailedMethod()
		{
			Debug.Log( "LOGIN FailedMethod" );
			
			if( _failed != null )
				_failed( "Failed", 0 );
		}
	}
	
	
	/// <summary>
	/// MasterDataのチェック
	/// </summary>
	private class NHandleCheckDB : NetworkManager.Handler
	{

		public delegate void CallSuccess();
		public delegate void CallFailed( string msg, int error_code );
		
		/// <summary>
		/// 成功時のコールバック
		/// </summary>
		public CallSuccess _success;
		
		/// <summary>
		/// 失敗時のコールバック
		/// </summary>
		public CallFailed _failed;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NHandleCheckDB( MonoBehaviour mono, CallSuccess success, CallFailed failed )
		{
			_success	= success;
			_failed		= failed;
			
			client = CreateWWWClient(mono);
			method = new NetworkManager.Method(ResponceMethod);
			this.failed = new NetworkManager.FailedMethod(FailedMethod);
		}
		
		/// <summary>
		/// WWWClientの作成
		/// </summary>
		private WWWClient CreateWWWClient(MonoBehaviour mono)
		{
			WWWClient wwwClient = new WWWClient(mono, "main/resource/check_crc_resources");
			
			RQM_RENLANO_main_resource_check_crc_resources request = new RQM_RENLANO_main_resource_check_crc_resources();
			request.crc_resources.setFileList(g_dbCheck.GetFileName());
			request.crc_resources.setCrcList(g_dbCheck.GetHash());
			request.crc_resources.setFileSizeList(g_dbCheck.GetFileSize());
			
			request.setRequestData (ref wwwClient);
			
			return wwwClient;
		}
		
		/// <summary>
		/// 正常系のレスポンスメソッド
		/// </summary>
		private REM_RENLANO_Base ResponceMethod( string msg )
		{
			REM_RENLANO_main_resource_check_crc_resources ret = new REM_RENLANO_main_resource_check_crc_resources();
			ret.Init( msg );
			if( ret.isProcessSuccess() )
			{
				// Only the fact of success is reported, so any reply content is reachable only
				// through the returned object.
				if( _success != null )
					_success();
			}
			else
			{
				Debug.Log( "HTTP CONNECT ERROR" );
				
				if( _failed != null )
					_failed( ret.error_code, ret.control_code );
			}
			
			return ret;
		}
		
		/// <summary>
		/// 異常系のレスポンスメソッド
		/// </summary>
		private void FailedMethod()
		{
			Debug.Log( "CheckDB FailedMethod" );
			
			if( _failed != null )
				_failed( "Failed", 0 );
		}
	}

	
	/// <summary>
	/// ログイン完了しているか
	/// </summary>
	public bool	IsLoginFinish
	{
		get { return _bLoginFinish; }
		protected set { _bLoginFinish = value; }
	}
	private bool	_bLoginFinish;

	/// <summary>
	/// ログイン失敗時のエラーメッセージ
	/// </summary>
	public string	LoginFailedMsg
	{
		get { return _loginFailedMsg; }
		protected set { _loginFailedMsg = value; }
	}
	private string	_loginFailedMsg;

	/// <summary>
	/// ログイン失敗時のエラーコード
	/// </summary>
	public int	LoginFailedErrCode
	{
		get { return _loginFailedErrCode; }
		protected set { _loginFailedErrCode = value; }
	}
	private int	_loginFailedErrCode;

	/// <summary>
	/// Holds the login section of the last successful login; a failed login leaves it unchanged.
	/// </summary>
	public REM_DATA_login	data
	{
		get { return _login; }
		private set { _login = value; }
	}
	private REM_DATA_login	_login;
	
	public REM_DATA_support_point	SupportPoint
	{
		get { return _support_point; }
		private set { _support_point = value; }
	}
	private REM_DATA_support_point	_support_point;
	
	public REM_DATA_limited_login_bonus	LimitedLoginBonus
	{
		get { return _limited_login_bonus; }
		private set { _limited_login_bonus = value; }
	}
	private REM_DATA_limited_login_bonus	_limited_login_bonus;
	
	public List<REM_STRUCT_rotating_banner>	RotatingBanner
	{
		get { return _rotating_banner; }
		private set { _rotating_banner = value; }
	}
	/// <summary>
	/// Set only by a successful info request. It stays null until then and is not cleared on
	/// failure.
	/// </summary>
	private List<REM_STRUCT_rotating_banner>	_rotating_banner;
	
	/// <summary>
	/// 情報取得が終わっているか
	/// </summary>
	public bool	IsInfoFinish
	{
		get { return _bInfoFinish; }
		protected set { _bInfoFinish = value; }
	}
	private bool	_bInfoFinish;
	
	/// <summary>
	/// 情報取得失敗時のエラーメッセージ
	/// </summary>
	public string	InfoFailedMsg
	{
		get { return _infoFailedMsg; }
		protected set { _infoFailedMsg = value; }
	}
	private string	_infoFailedMsg;

	/// <summary>
	/// 情報取得失敗時のエラーコード
	/// </summary>
	public int	InfoFailedErrCode
	{
		get { return _infoFailedErrCode; }
		protected set { _infoFailedErrCode = value; }
	}
	private int	_infoFailedErrCode;
		

	public void Initialize(MyPageMain mPageStart )
	{

	}
	
	
	/// <summary>
	/// ログインリクエスト
	/// </summary>
	public void RequestLogin()
	{
		// Set to false before the request is sent. It becomes true in the success or failure
		// callback.
		IsLoginFinish	= false;
		
		// The handler uses this component for its WWWClient and takes the two methods below as its
		// callbacks.
		NetworkManager.instance.RegisterClient( new NHandleLogin(this, CallBack_CallSuccess, CallBack_CallFailed) );
	}
	
	/// <summary>
	/// 成功時のコールバック
	/// </summary>
	public void CallBack_CallSuccess( REM_DATA_login login, REM_DATA_support_point support_point, REM_DATA_limited_login_bonus limited_login_bonus)
	{
		// Success sets this true, so IsLoginFinish reports a completed login.
		IsLoginFinish		= true;
		
		data = login;
		SupportPoint = support_point;
		LimitedLoginBonus = limited_login_bonus;
	}
	
	/// <summary>
	/// 失敗時のコールバック
	/// </summary>
	public void CallBack_CallFailed( string errMsg, int errCode )
	{
		// Failure also marks login as finished. Only the message and code are stored, so data,
		// SupportPoint and LimitedLoginBonus keep their earlier values.
		IsLoginFinish		= true;
		
		LoginFailedMsg		= errMsg;
		LoginFailedErrCode	= errCode;
	}
	
	
	/// <summary>
	/// マイページ情報リクエスト
	/// </summary>
	public void RequestInfo()
	{
		// Cleared before the request so that a poll cannot see the previous request's finish.
		IsInfoFinish	= false;
		
		NetworkManager.instance.RegisterClient( new NHandleMyPageInfo(this, CallBack_CallInfoSuccess, CallBack_CallInfoFailed) );
	}
	
	/// <summary>
	/// 成功時のコールバック
	/// </summary>
	public void CallBack_CallInfoSuccess( int friend_count, int present_count, int receivable_quest_count, List<REM_STRUCT_rotating_banner> rotating_banner )
	{
		// Like login, success and failure both set this true.
		IsInfoFinish	= true;
		
		// The counts go into static UserInfo fields rather than this component, so every reader of
		// UserInfo sees them.
		UserInfo._FriendRequestNum = friend_count;
		UserInfo._presentCount     = present_count;
		UserInfo._questCount = receivable_quest_count;
		RotatingBanner = rotating_banner;
	}
	
	/// <summary>
	/// 失敗時のコールバック
	/// </summary>
	public void CallBack_CallInfoFailed( string errMsg, int errCode )
	{
		IsInfoFinish	= true;
		// Failure zeroes the friend and present counts but leaves _questCount and RotatingBanner
		// as they were.
		UserInfo._FriendRequestNum = 0;
		UserInfo._presentCount     = 0;
		
		InfoFailedMsg		= errMsg;
		InfoFailedErrCode	= errCode;
	}
	
	
	/// <summary>
	/// ---------- MasterDataの同期確認 ---------
	/// </summary>
	public void RequestCheckDB()
	{
		// Passes null callbacks, which the handler skips. The result then shows only in its log,
		// and this component's state is unchanged.
		NetworkManager.instance.RegisterClient( new NHandleCheckDB(this, null, null) );
	}
	
}
