/*
 * Wraps a RQM_DATA_buildup created in the constructor; setRequestData runs the base step, then
 * passes the same client to that object.
 */
using UnityEngine;

public class RQM_RENLANO_main_unit_buildup : RQM_RENLANO_Base
{
	// パラメーター 

	// unit build up
	public RQM_DATA_buildup buildup ;

	// constructor
	public	RQM_RENLANO_main_unit_buildup()
	{
		buildup = new RQM_DATA_buildup() ;
	}

	// initialize
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
			buildup.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
