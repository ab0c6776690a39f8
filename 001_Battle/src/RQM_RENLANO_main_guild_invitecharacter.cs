/*
 * Holds a RQM_DATA_guild_invitecharacter from the field initializer and passes the client to it
 * after the empty base step, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_invitecharacter : RQM_RENLANO_Base
{
	// パラメーター
	public RQM_DATA_guild_invitecharacter invite_character = new RQM_DATA_guild_invitecharacter() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_invitecharacter()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			invite_character.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
