/*
 * Holds a RQM_DATA_guild_sendchatmessagetext from the field initializer and forwards the client to
 * it after the empty base step, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_sendchatmessagetext : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_sendchatmessagetext send_chat_message_text = new RQM_DATA_guild_sendchatmessagetext() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_sendchatmessagetext()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			send_chat_message_text.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
