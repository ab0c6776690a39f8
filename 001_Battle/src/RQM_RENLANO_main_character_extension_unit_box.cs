/*
 * Request builder with no data of its own: only the empty base step runs, so nothing is added
 * here.
 */
using UnityEngine;

public class RQM_RENLANO_main_character_extension_unit_box : RQM_RENLANO_Base
{
	// constructor
	public	RQM_RENLANO_main_character_extension_unit_box()
	{
	}

	// 设置请求数据
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			// nop
		}

		return true ;
	}
}
