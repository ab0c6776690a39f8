/*
 * Posts a JSON body holding the stored uuid, the native token and the device type to a fixed
 * session URL as a coroutine, and reports the outcome through callbacks. Init must run before
 * AddHeader or Request, since it creates the header table and sets m_Base. CheckTimeout then polls
 * each frame until the WWW finishes, times out or is disposed, and RequestCoroutine picks the
 * callback from that result. Unlike WWWClient, the body is not encrypted and a timed-out WWW is
 * disposed at once.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class WWWClientBRIDGE
{
	public const	string	HOST_NAME		= "https://test.session-gateway.example/native/session";

	public const	float	DEFULT_TIMEOUT	= 0f;

	public const	int		STATE_NONE			= 0;
	public const	int		STATE_INIT			= 1;
	public const	int		STATE_CONNECTING	= 2;
	public const	int		STATE_SUCCESS		= 3;
	public const	int		STATE_FAILED		= 4;

	public delegate void FinishedDelegate( WWW www );
	public delegate void DisposedDelegate();

	private int m_State;
	private MonoBehaviour m_Base;
	private string m_Url;
	private WWW m_WWW;
	Hashtable m_HashHeader;
	private float m_Timeout;
	private int m_DeviceType;
	private string m_NativeToken;
	private FinishedDelegate  m_OnFinishedCallback;
	private FinishedDelegate  m_OnFailCallback;
	private DisposedDelegate  m_OnDisposedCallback;
	private bool m_Disposed;

	public float TimeOut
	{
		get { return m_Timeout; }
		set { m_Timeout = value; }
	}

	public FinishedDelegate OnSuccessDelegate
	{
		set { m_OnFinishedCallback = value;	}
	}
	
	public FinishedDelegate OnFailedDlegate
	{
		set { m_OnFailCallback = value;	}
	}
	
	public DisposedDelegate OnDisposedDlegate
	{
		set { m_OnDisposedCallback = value;	}
	}
	
	/// <summary>
	/// Leaves every field unset until Init is called.
	/// </summary>
	public WWWClientBRIDGE()
	{
	}

	public WWWClientBRIDGE( MonoBehaviour mono, int device_type, string access_token )
	{
		Init( mono, device_type, access_token );
	}

	public void Init( MonoBehaviour mono, int device_type, string access_token )
	{
		m_Base = mono;

		m_Url = HOST_NAME;
		
		m_HashHeader = new Hashtable();
		
		m_DeviceType = device_type;
		m_NativeToken = access_token;

		// -1 keeps the timeout off until TimeOut is given a positive value.
		m_Timeout = -1.0f;
		m_Disposed = false;

		m_State = STATE_INIT;
	}
	
	public void AddHeader( string key, string value )
	{
		// Hashtable.Add throws on a duplicate key.
		m_HashHeader.Add( key, value );
	}

	public void Request()
	{
		m_Base.StartCoroutine( RequestCoroutine() );
	}

	public void Dispose()
	{
		if( m_WWW != null && !m_Disposed )
		{
			// The WWW is disposed on the calling frame instead of being queued to WWWDispose.
			m_WWW.Dispose();
			m_Disposed = true;
		}
	}

	public string getWWWText()
	{
		if( m_State == STATE_SUCCESS && m_WWW != null )
		{
			// The reply is returned as received, with no decryption.
			return m_WWW.text;
		}

		Debug.Log( "no www.text!!!" );
		// In any other case, the WWW and each of its response headers are logged.
		Debug.LogError( m_WWW.ToString() );
		foreach( string header in m_WWW.responseHeaders.Keys )
		{
		    Debug.Log( string.Format("Key : {0} / Value : {1}", header ,m_WWW.responseHeaders[header] ) );
		}
		return null;
	}

	public int State
	{
		get { return m_State; }
	}

	private IEnumerator RequestCoroutine()
	{
		JsonData jdata = new JsonData();
		
		jdata["UUID"] = PlayerPrefs.GetString( "uuid" );
		jdata["nativeToken"] = m_NativeToken;
		jdata["deviceType"] = m_DeviceType;

		string strJson = jdata.ToJson();
		Debug.Log( m_Url );
		Debug.Log( strJson );

		// Encoding.Default depends on the platform, so non-ASCII values may be encoded differently
		// on different devices.
		byte[] objPostBytes = System.Text.Encoding.Default.GetBytes(strJson);

		m_WWW = new WWW( m_Url, objPostBytes, m_HashHeader );

		m_State = STATE_CONNECTING;

		yield return m_Base.StartCoroutine( CheckTimeout() );

		// Disposal is checked before the error, so a timed-out request is reported only through
		// the dispose callback.
		if( m_Disposed == true )
		{
			m_State = STATE_FAILED;
			if( m_OnDisposedCallback != null )
			{
				m_OnDisposedCallback();
			}
		}
		else if( string.IsNullOrEmpty( m_WWW.error ) == true )
		{
			m_State = STATE_SUCCESS;
			if( m_OnFinishedCallback != null )
			{
				m_OnFinishedCallback( m_WWW );
			}
		}
		else
		{
			m_State = STATE_FAILED;
			if( m_OnFailCallback != null )
			{
				m_OnFailCallback( m_WWW );
			}
		}
	}

	private IEnumerator CheckTimeout()
	{
		float startTime = Time.time;
		while( !m_Disposed && !m_WWW.isDone )
		{
			// The timeout applies only while m_Timeout is positive.
			if( 0 < m_Timeout && m_Timeout <= ( Time.time - startTime ) )
			{
				Dispose();
				break;
			}
			yield return null;
		}
		yield return null;
	}
}
