/*
 * Holds a RQM_DATA_guild_searchguild from the field initializer and forwards the client to it
 * after the base step, which adds nothing.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_searchguild : RQM_RENLANO_Base
{
	// パラーメーター 

	// ギルドを検索する
	public RQM_DATA_guild_searchguild search_guild = new RQM_DATA_guild_searchguild() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_searchguild()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			search_guild.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
