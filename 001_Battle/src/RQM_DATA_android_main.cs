/*
 * Collects an Android purchase's bridge transaction id, purchase data and data signature through
 * separate setters, then adds them to a WWWClient form. setRequestData checks them in that order
 * and stops at the first unset one, so the form gets either all three fields or none of them.
 */
using UnityEngine;
/****************************************************************/
/// android課金処理RQMデータクラス.
/****************************************************************/
public class RQM_DATA_android_main
{
	private string	m_purchaseData;
	/// <summary>
	/// -1 marks the id as unset, so a real id of -1 would be rejected.
	/// </summary>
	private int		m_bridgeTransId = -1;
	private string	m_dataSignature;

	public RQM_DATA_android_main ()
	{
	}

	public void setBridgeTransId(int value){
		m_bridgeTransId = value;
	}

	public void setPurchaseData(string value){
		m_purchaseData = value;
	}

	public void setDataSignature(string value){
		m_dataSignature = value;
	}

	public bool setRequestData(ref WWWClient setWWWClient){
		if(-1 == m_bridgeTransId){
			Debug.Log("RQM_DATA_android_main:bridgeTransId no set");
			return false;
		}

		if(null == m_purchaseData){
			Debug.Log("RQM_DATA_android_main:purchaseData no set");
			return false;
		}

		if(null == m_dataSignature){
			Debug.Log("RQM_DATA_android_main:dataSignature no set");
			return false;
		}

		setWWWClient.AddData("bridgeTransId", m_bridgeTransId.ToString());
		setWWWClient.AddData("purchaseData", m_purchaseData);
		setWWWClient.AddData("dataSignature", m_dataSignature);
		
		return true;
	}
}
