/*
 * Wraps a RQM_DATA_tutorial_progress made in the constructor; call setTutorialId on it before
 * building, or its setRequestData logs and adds no tutorialId field.
 */
using UnityEngine;

public class RQM_RENLANO_main_character_tutorial_progress : RQM_RENLANO_Base
{
	public RQM_DATA_tutorial_progress tutorial_progress ;

	// constructor
	public	RQM_RENLANO_main_character_tutorial_progress()
	{
		tutorial_progress = new RQM_DATA_tutorial_progress() ;
	}

	// initialize
	override public bool setRequestData(ref WWWClient reference_client)
	{
		base.setRequestData( ref reference_client ) ;
		
		{
			tutorial_progress.setRequestData( ref reference_client ) ;
		}

		return true ;
	}
}
