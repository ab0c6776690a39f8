/*
 * Holds a tutorial id and writes it into a request as the "tutorialId" field, refusing while the
 * id is unset.
 */
using UnityEngine;

public class RQM_DATA_tutorial_progress
{
	// tutorial_id
	int request_tutorial_id = -1 ;

	// constructor
	public RQM_DATA_tutorial_progress() {
		request_tutorial_id = -1 ;
	}

	// set tutorial_id
	public void setTutorialId(int input_tutorial_id) {
		request_tutorial_id = input_tutorial_id ;
	}

	// request data
	public bool setRequestData(ref WWWClient target_client) {
		{
			// check tutorial_id
			if ( request_tutorial_id == -1 ) {
				// -1 means unset, including when setTutorialId was given -1; nothing is added to
				// the client and false is returned.
				Debug.Log( "RQM_DATA_tutorial_progress:tutorial_id no set" ) ;
				return false ;
			}

			target_client.AddData( "tutorialId" , request_tutorial_id.ToString() ) ;
		}

		return true ;
	}
}
