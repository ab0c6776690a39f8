/*
 * Request builder with no fields of its own; only the empty base step runs before it returns true.
 */
using UnityEngine;

public class RQM_RENLANO_main_appli_check_auth : RQM_RENLANO_Base
{
	public	RQM_RENLANO_main_appli_check_auth()
	{
	}

	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;

		{
		}

		return true ;
	}
}
