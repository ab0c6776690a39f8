/*
 * Holds a RQM_DATA_guild_getchatmessage from the field initializer; setRequestData runs the base
 * step, then that object's setRequestData on the same client.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_getchatmessage : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_getchatmessage get_chat_message = new RQM_DATA_guild_getchatmessage() ;

	// コンストラクタ
	public RQM_RENLANO_main_guild_getchatmessage()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			get_chat_message.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
