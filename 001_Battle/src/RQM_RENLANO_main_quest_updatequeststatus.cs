/*
 * Holds a RQM_DATA_quest_updatequeststatus from the field initializer; setRequestData runs the
 * empty base step, then passes the same client to that object, and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_quest_updatequeststatus : RQM_RENLANO_Base
{
	// パラメーター

	// クエスト状態を更新する 
	public RQM_DATA_quest_updatequeststatus update_quest_status = new RQM_DATA_quest_updatequeststatus() ;

	// コンストラクタ
	public	RQM_RENLANO_main_quest_updatequeststatus()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			update_quest_status.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
