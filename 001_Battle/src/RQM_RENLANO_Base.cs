/*
 * Base for the request builders; its setRequestData adds nothing to the client and returns true.
 */
using UnityEngine;

public class RQM_RENLANO_Base
{
	public	RQM_RENLANO_Base()
	{
	}

	virtual public bool setRequestData(ref WWWClient reference_client)
	{
		{
		}

		return true ;
	}
}
