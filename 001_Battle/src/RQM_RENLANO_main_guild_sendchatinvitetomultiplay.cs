/*
 * Holds a RQM_DATA_guild_sendchatinvitetomultiplay created by the field initializer;
 * setRequestData runs the empty base step, then passes the same client to that object, and returns
 * true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_sendchatinvitetomultiplay : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_sendchatinvitetomultiplay send_chat_invite_to_multiplay = new RQM_DATA_guild_sendchatinvitetomultiplay() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_sendchatinvitetomultiplay()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			send_chat_invite_to_multiplay.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
