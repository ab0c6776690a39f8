using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Error queue and its dialog. Errors are shown one at a time in the "2D/Prefabs/Win_Dialog_002"
/// dialog (header, message, centre button); closing one calls its CallBack_End and shows the next.
/// </summary>
public class ErrorDlgManager : MonoBehaviour
{
	public enum ERROR_TYPE
	{
		SERVER		= 0,
		RECOVERAP	= 5,
	}

	// Message shown when the caller gives no text and no message id (the communication error).
	private const int DEFAULT_MESSAGE_ID = 547;

	public class ErrorQue
	{
		public delegate void CallBack_End( int button );

		public int type;
		public int button;
		public int controlCode;
		public string header;
		public string message;
		public CallBack_End callback;
	}

	public static ErrorDlgManager instance;

	private List<ErrorQue> m_Queue = new List<ErrorQue>();
	private ErrorQue m_Current;
	private GameObject m_Dialog;

	public static void CreateInstance()
	{
		if( instance != null )
		{
			return;
		}
		GameObject go = new GameObject( "ErrorDlgManager" );
		DontDestroyOnLoad( go );
		instance = go.AddComponent<ErrorDlgManager>();
	}

	/// <summary>
	/// A local error. The text is message, else the table message messageId, else the
	/// communication error.
	/// </summary>
	public void SetError( string message, int type, int button = 0, ErrorQue.CallBack_End callback = null, int messageId = 0 )
	{
		ErrorQue que = new ErrorQue();
		que.type = type;
		que.button = button;
		que.callback = callback;
		int id = messageId != 0 ? messageId : DEFAULT_MESSAGE_ID;
		que.header = g_db.UIMessageTable.get_header( id );
		que.message = string.IsNullOrEmpty( message ) ? g_db.UIMessageTable.get_message( id ) : message;
		Add( que );
	}

	public void SetError( string message, ErrorInfo.PARAM_TYPE type, int button, ErrorQue.CallBack_End callback )
	{
		SetError( message, (int)type, button, callback, 0 );
	}

	// A server error, with the header and message the server sent.
	public void SetError( NetworkManager.ResultData result, ErrorQue.CallBack_End callback )
	{
		ErrorQue que = new ErrorQue();
		que.type = (int)ERROR_TYPE.SERVER;
		que.controlCode = result.Code;
		que.callback = callback;
		que.header = result.Header;
		que.message = result.ErrorMessage;
		Add( que );
	}

	public bool IsRegisteredError()
	{
		return m_Current != null || m_Queue.Count > 0;
	}

	// Control code of the server error on screen, 0 when none.
	public int CurrentServerErrorControlCode()
	{
		return m_Current != null && m_Current.type == (int)ERROR_TYPE.SERVER ? m_Current.controlCode : 0;
	}

	// Replaces the end callback of the error on screen (or of the next one).
	public void SetOverWrideCallBack( ErrorQue.CallBack_End callback )
	{
		ErrorQue que = m_Current != null ? m_Current : ( m_Queue.Count > 0 ? m_Queue[0] : null );
		if( que != null )
		{
			que.callback = callback;
		}
	}

	private void Add( ErrorQue que )
	{
		Debug.Log( "ErrorDlgManager: " + que.header + " / " + que.message );
		m_Queue.Add( que );
		if( m_Current == null )
		{
			ShowNext();
		}
	}

	private void ShowNext()
	{
		m_Current = m_Queue[0];
		m_Queue.RemoveAt( 0 );

		m_Dialog = (GameObject)Instantiate( Resources.Load<GameObject>( "2D/Prefabs/Win_Dialog_002" ) );
		m_Dialog.name = "ErrorDialog";
		m_Dialog.transform.parent = transform;
		m_Dialog.transform.Find( "Label_DialogHeader" ).GetComponent<UILabel>().text = m_Current.header;
		m_Dialog.transform.Find( "Label_Text_001" ).GetComponent<UILabel>().text = m_Current.message;
		m_Dialog.transform.Find( "Btn_Dialog_L" ).gameObject.SetActive( false );
		m_Dialog.transform.Find( "Btn_Dialog_R" ).gameObject.SetActive( false );
		GameObject button = m_Dialog.transform.Find( "Btn_Dialog_C" ).gameObject;
		button.transform.Find( "Label_BtnTxt" ).GetComponent<UILabel>().text = "OK";
		UIButtonMessage msg = button.AddComponent<UIButtonMessage>();
		msg.target = gameObject;
		msg.functionName = "OnClickClose";
	}

	// The centre button: close, report button 0, then the next error.
	private void OnClickClose()
	{
		ErrorQue que = m_Current;
		Destroy( m_Dialog );
		m_Dialog = null;
		m_Current = null;
		if( que.callback != null )
		{
			que.callback( 0 );
		}
		if( m_Current == null && m_Queue.Count > 0 )
		{
			ShowNext();
		}
	}
}
