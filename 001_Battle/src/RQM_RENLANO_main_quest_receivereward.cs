/*
 * Holds a RQM_DATA_quest_receivereward from the field initializer; setRequestData runs the base
 * step, then passes the same client to that object.
 */
using UnityEngine;

public class RQM_RENLANO_main_quest_receivereward : RQM_RENLANO_Base
{
	// パラメーター

	// クエスト報酬を受け取る 
	public RQM_DATA_quest_receivereward receive_reward = new RQM_DATA_quest_receivereward() ;

	// コンストラクタ
	public RQM_RENLANO_main_quest_receivereward()
	{
	}

	// 初期化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			receive_reward.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
