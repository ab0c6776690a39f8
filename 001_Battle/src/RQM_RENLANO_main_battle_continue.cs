/*
 * Request builder around the public field action_continue, a RQM_DATA_battlecontinue created in
 * the constructor; setRequestData forwards the client to it after the empty base step.
 */
using UnityEngine;

public class RQM_RENLANO_main_battle_continue : RQM_RENLANO_Base
{
	// attribute

	// battle_continue
	public RQM_DATA_battlecontinue action_continue ;

	// constructor
	public	RQM_RENLANO_main_battle_continue()
	{
		action_continue = new RQM_DATA_battlecontinue() ;
	}

	// main battle_continue初始化
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			action_continue.setRequestData( ref reference_client ) ;
		}
		
		return true ;
	}
}
