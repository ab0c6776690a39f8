/*
 * Builds a request with no parameters of its own; only the empty base step runs.
 */
using UnityEngine;

public class RQM_RENLANO_main_extension_getmaypageinfo : RQM_RENLANO_Base
{
	public	RQM_RENLANO_main_extension_getmaypageinfo()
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
