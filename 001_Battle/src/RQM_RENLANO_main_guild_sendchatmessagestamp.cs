/*
 * Holds a RQM_DATA_guild_sendchatmessagestamp from the field initializer; setRequestData runs the
 * base step and then that object's setRequestData on the same client.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_sendchatmessagestamp : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_sendchatmessagestamp send_chat_message_stamp = new RQM_DATA_guild_sendchatmessagestamp() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_sendchatmessagestamp()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			send_chat_message_stamp.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
