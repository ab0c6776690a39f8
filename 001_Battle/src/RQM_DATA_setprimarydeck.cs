/*
 * Sends the deck to make primary; an id below 1, including the default -1, makes setRequestData
 * log and return false.
 */
using UnityEngine;

public class RQM_DATA_setprimarydeck {
	int deck_id = -1;


	public RQM_DATA_setprimarydeck() {}

	public void setDeckId(int argDeckId)
	{
		this.deck_id = argDeckId;
	}
	
	public bool setRequestData( ref WWWClient client)
	{
		//エラーチェック
		if( deck_id < 1 )	{
			Debug.Log("RQM_DATA_setprimarydeck:deck_id no set");
			return false;
		}

		//データに追加
		client.AddData("deck_id", deck_id.ToString());

		return true;
	}
}
