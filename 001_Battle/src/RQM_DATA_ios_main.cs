/*
 * Sends purchase receipt data to the server. bridgeTransId and receiptData are required: a
 * bridgeTransId still at -1 or a null receipt logs and returns false before any data is added.
 */
using UnityEngine;

public class RQM_DATA_ios_main {
	int bridgeTransId = -1;
	string receiptData;
	string receiptTransactionId;

	public RQM_DATA_ios_main() {}

	public void setBridgeTransId(int arg_bridgeTransId)
	{
		bridgeTransId = arg_bridgeTransId;
	}

	public void setReceiptData(string arg_receiptData)
	{
		receiptData = arg_receiptData;
	}

	public void setReceiptTransactionId(string arg_receiptTransactionId)
	{
		receiptTransactionId = arg_receiptTransactionId;
	}

	public bool setRequestData( ref WWWClient client)
	{
		if( bridgeTransId == -1 )
		{
		  	Debug.Log("RQM_DATA_ios_main:bridgeTransId no set");
			return false;
		}

		if( receiptData == null )
		{
		  	Debug.Log("RQM_DATA_ios_main:receiptData no set");
			return false;
		}

		client.AddData("bridgeTransId", bridgeTransId.ToString());
		client.AddData("receiptData", receiptData);

		// receiptTransactionId is optional; a null value leaves it out, while an empty string is
		// still sent.
		if( receiptTransactionId != null )
		{
			client.AddData("receiptTransactionId", receiptTransactionId);
		}

		return true;
	}
}
