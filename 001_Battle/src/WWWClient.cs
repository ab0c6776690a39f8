/*
 * Sends one form request to a server API endpoint as a coroutine on a caller-supplied
 * MonoBehaviour and reports the outcome through callbacks. Init builds the URL from the name,
 * AddData encrypts each field into the form, and Request starts the send. CheckTimeout then polls
 * each frame until the request completes or times out. A timed-out request is handed to the one
 * shared WWWDispose component, and getWWWText decrypts and decompresses a successful reply.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Runtime.CompilerServices;
using LZ4s;

public class WWWClient
{
	public const	string	BRIDGE_GAME_ID	= "72";
	public const	string	API_STR			= "/app/api/";

	public const	float	DEFULT_TIMEOUT	= 0f;

	/// <summary>
	/// m_State becomes INIT after Init and CONNECTING once the request is sent, then SUCCESS or
	/// FAILED when the coroutine ends; a disposed request also ends as FAILED.
	/// </summary>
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
	private string m_Name;
	private WWW m_WWW;
	WWWForm m_WWWForm;
	Hashtable m_HashHeader;
	private float m_Timeout;
	private FinishedDelegate  m_OnFinishedCallback;
	private FinishedDelegate  m_OnFailCallback;
	private DisposedDelegate  m_OnDisposedCallback;
	/// <summary>
	/// Set once the WWW has been queued for disposal; it ends CheckTimeout's loop and makes
	/// RequestCoroutine call the dispose callback instead of the success or failure callback.
	/// </summary>
	private bool m_bDisposed;
	/// <summary>
	/// Shared by all clients and created by the first constructor that runs, so every client queues
	/// into one list.
	/// </summary>
	private static WWWDispose WWWDisposeInstance = null;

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
	
	public WWWClient()
	{
		m_HashHeader = new Hashtable();
		m_WWWForm = new WWWForm();
		// 40 seconds of game time; a value of zero or less turns the timeout off.
		m_Timeout = 40.0f;
		m_bDisposed = false;
		
		m_OnFinishedCallback = null;
		m_OnFailCallback = null;
		m_OnDisposedCallback = null;

		if( WWWClient.WWWDisposeInstance == null )
		{
			GameObject go = new GameObject( "WWWDispose" );
			WWWClient.WWWDisposeInstance = go.AddComponent<WWWDispose>();
		}
	}

	public WWWClient( MonoBehaviour mono, string name )
	{
		m_HashHeader = new Hashtable();
		m_WWWForm = new WWWForm();
		m_Timeout = 40.0f;
		m_bDisposed = false;
		
		if( WWWClient.WWWDisposeInstance == null )
		{
			GameObject go = new GameObject( "WWWDispose" );
			WWWClient.WWWDisposeInstance = go.AddComponent<WWWDispose>();
		}

		// Init must run before Request, because it sets m_Base and the URL.
		Init( mono, name );
	}

	public void Init( MonoBehaviour mono, string name )
	{
		m_Base = mono;
		
		if( AppInfo.access_url != null )
		{
			m_Url = AppInfo.access_url + WWWClient.API_STR + name;
		}
		else
		{
			m_Url = WWWClientConfig.HOST_NAME + WWWClient.API_STR + name;
		}
		
		m_Name = name;
		m_State = STATE_INIT;
	}
	
	public void AddHeader( string key, string value )
	{
		// Hashtable.Add throws on a duplicate key, so each header name can be added only once per
		// client.
		m_HashHeader.Add( key, value );
	}
	
	private static string EncryptValue( string value )
	{
		// An empty string skips encryption and is sent as an empty field.
		if( 0 < value.Length )
		{
			// 文字列のByte変換
			byte[] originalBytes = Encoding.UTF8.GetBytes( value );
			
			// バイト配列の暗号化（Base64で文字列化）
			byte[] encryptBytes = TBassetBundleHandle.EncryptData(originalBytes);
			// The value is encrypted, Base64-encoded and then URL-escaped; DecryptResponseData
			// undoes these steps in reverse order.
			string base64 = Convert.ToBase64String( encryptBytes );

			// URL向けのエスケープ
			string escapedString = WWW.EscapeURL( base64 );

			return escapedString;
		}
		return value;
	}
	
	/// <summary>
	/// Unescapes, Base64-decodes and decrypts the reply; the first four decrypted bytes hold the
	/// uncompressed size in little-endian order, so bytes 0x20, 0x01, 0, 0 give 288.
	/// </summary>
	private static string DecryptResponseData( string value, bool lossless = false )
	{
		// 文字列を還元
		string unescapedString = WWW.UnEscapeURL( value );

		// Base64を暗号化byte配列に変換
		byte[] encryptBytes = Convert.FromBase64String( unescapedString );
		
		// byte配列を復号化
		byte[] decryptBytes = TBassetBundleHandle.DecryptData( encryptBytes );

		// ロスレス解凍
		int orgSize = decryptBytes[3] << 24 |
			decryptBytes[2] << 16 |
			decryptBytes[1] << 8 |
			decryptBytes[0];


		string decryptedValue = null;

		if( lossless )
		{
			// LZ4 decodes the bytes after the four-byte size prefix into exactly orgSize bytes.
			byte[] decodedBytes = LZ4Codec.Decode32( decryptBytes, 4, decryptBytes.Length -4, orgSize );

			// バイト配列から文字列に戻して返す
			decryptedValue = Encoding.UTF8.GetString( decodedBytes );
		}
		else
		{
			// バイト配列から文字列に戻して返す
			decryptedValue = Encoding.UTF8.GetString( decryptBytes );
		}

		return decryptedValue;
	}

	public void AddData( string name, string value )
	{
		string encryptedVal;

		// This field alone is sent as plain text; every other field passes through EncryptValue.
		if( name == "application_version" )
			encryptedVal = value;
		else
			encryptedVal = EncryptValue( value );

		m_WWWForm.AddField( name, encryptedVal );
	}

	public void AddBinaryData( string name, byte[] contents )
	{
		// Binary fields are added without encryption.
		m_WWWForm.AddBinaryData( name, contents );
	}


	public void AddBinaryData( string name, byte[] contents, string fileName )
	{
		m_WWWForm.AddBinaryData( name, contents, fileName );
	}

	public void AddBinaryData( string fieldName, byte[] contents, string fileName, string mimeType )
	{
		m_WWWForm.AddBinaryData( fieldName, contents, fileName, mimeType );
	}


	public void Request()
	{
		// The coroutine runs on m_Base, so it stops if that object is deactivated or destroyed;
		// IsCheckMonoInstanse lets callers check that m_Base still exists.
		m_Base.StartCoroutine( RequestCoroutine() );
	}

	public bool IsCheckMonoInstanse()
	{
		return ( m_Base != null ) ? true : false;
	}

	public void Dispose()
	{
		// Only the first call made while a WWW exists queues it. WWWDispose disposes it later,
		// once isDone is true, so this call does not block.
		if( m_WWW != null && !m_bDisposed )
		{
			WWWDisposeInstance.AddWWWToDispose( m_WWW );
			m_bDisposed = true;
		}
	}
	
	public string getWWWText()
	{
		if( m_State == STATE_SUCCESS && m_WWW != null )
		{
			// The reply is always decoded as LZ4 data with the size prefix.
			return DecryptResponseData( m_WWW.text, true );
		}
		
		Debug.Log( "no www.text!!!" );
		return null;
	}
	
	public string GetCommandUrl()
	{
		return m_Name;
	}
	
	public int State
	{
		get { return m_State; }
	}
	
	private IEnumerator RequestCoroutine()
	{
		// An empty form sends no body; otherwise the raw form bytes are posted and logged together
		// with the URL.
		if( m_WWWForm.data.Length > 0 )
		{
			m_WWW = new WWW( m_Url, m_WWWForm.data, m_HashHeader );
			string postedText = Encoding.UTF8.GetString(m_WWWForm.data);
			Debug.Log("[request]" + m_Url + "?" + postedText);
		}
		else
		{
			m_WWW = new WWW( m_Url, null, m_HashHeader );
			Debug.Log("[request]" + m_Url);
		}
		
		m_State = STATE_CONNECTING;

		yield return m_Base.StartCoroutine( CheckTimeout() );

		// Dispose is checked first, so a timed-out request never reaches the success branch.
		if( m_bDisposed == true )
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
		while( !m_bDisposed && !m_WWW.isDone )
		{
			// Elapsed time is measured with Time.time, so a TimeOut of 40 fires after 40 seconds
			// of scaled game time.
			if( 0 < m_Timeout && m_Timeout <= ( Time.time - startTime ) )
			{
				Dispose();
				Debug.Log( "WWWClient TimeOut" );
				break;
			}
			yield return null;
		}
		// One extra frame passes before RequestCoroutine reads the result.
		yield return null;
	}
}
