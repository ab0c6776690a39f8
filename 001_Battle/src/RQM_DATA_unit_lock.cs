/*
 * Holds a unit id and writes it into a request as "uniq_unit_id", refusing while the id is unset.
 */
using UnityEngine;

public class RQM_DATA_unit_lock
{
	int request_base_unique_unit_id = -1 ;

	// constructor
	public	RQM_DATA_unit_lock()
	{
	}

	// 设置
	public void setBaseUniqueUnitId(int input_base_unique_unit_id)
	{
		request_base_unique_unit_id = input_base_unique_unit_id ;
	}

	// 请求数据
	public bool setRequestData(ref WWWClient target_client)
	{
		{
			// check base_unique_unit_id
			if( request_base_unique_unit_id == -1 )
			{
				// The field starts at -1, so this branch logs and returns false until
				// setBaseUniqueUnitId stores another value.
				Debug.Log( "RQM_DATA_unit_lock:base_unit_id no set" ) ;
				return false ;
			}
			
			target_client.AddData( "uniq_unit_id" , request_base_unique_unit_id.ToString() ) ;
		}

		return true ;
	}
}
