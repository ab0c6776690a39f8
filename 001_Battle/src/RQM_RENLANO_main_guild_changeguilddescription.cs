/*
 * Holds a RQM_DATA_guild_changeguilddescription created by the field initializer; setRequestData
 * runs the base step, then passes the same client to that object's setRequestData, returning true.
 */
using UnityEngine;

public class RQM_RENLANO_main_guild_changeguilddescription : RQM_RENLANO_Base
{
	// パラメーター 

	// ギルド 説明 
	public RQM_DATA_guild_changeguilddescription change_guild_description = new RQM_DATA_guild_changeguilddescription() ;

	// コンストラクタ
	public	RQM_RENLANO_main_guild_changeguilddescription()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			change_guild_description.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
