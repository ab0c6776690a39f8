/*
 * Sends the product id for a purchase step; a null id, which is the default, logs and returns
 * false, while an empty string still goes out.
 */
using UnityEngine;

public class RQM_DATA_ios_before {
	string product_id;

	public RQM_DATA_ios_before() {}

	public void setProductId(string arg_product_id)
	{
		product_id = arg_product_id;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( product_id == null )	{
		  	Debug.Log("RQM_DATA_android_before:product_id no set");
			return false;
		}

		client.AddData("product_id", product_id.ToString());

		return true;
	}
}
