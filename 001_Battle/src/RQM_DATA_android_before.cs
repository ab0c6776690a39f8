/*
 * Holds the product id for the Android purchase step and adds it to a WWWClient form as
 * "product_id". If the id is still null, setRequestData logs a message and returns false without
 * adding anything.
 */
using UnityEngine;
/****************************************************************/
/// android課金処理RQMデータクラス.
/****************************************************************/
public class RQM_DATA_android_before
{
	private string	m_productId;

	public RQM_DATA_android_before ()
	{
	}

	public void setProductId(string value){
		m_productId = value;
	}

	public bool setRequestData(ref WWWClient setWWWClient){
		if(null == m_productId){
			Debug.Log("RQM_DATA_android_before:product_id no set");
			return false;
		}

		setWWWClient.AddData("product_id", m_productId.ToString());
		
		return true;
	}

}
