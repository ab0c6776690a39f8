/*
 * Holds one dropped or granted item; other reward and enemy types build their drop lists from it.
 */
using System;
using LitJson;

[System.Serializable]
public class REM_STRUCT_drop_item
{
	public int type;	//! 種別（REM_DATA_DROP_TYPE_XXX
	public int id;		//! ID（アイテム時のみ使用
	public int amount;	//! 個数
	public int flag;

	public REM_STRUCT_drop_item( JsonData j )
	{
		Init( j );
	}

	public void Init( JsonData jsonData )
	{
		this.type = (int)jsonData["type"];
		this.id = (int)jsonData["id"];
		this.amount = (int)jsonData["amount"];
		// flag is optional. It is read only for type 3 entries that carry the key, and otherwise
		// stays 0, or its prior value on a repeat Init.
		if ( type == 3 && REM_RENLANO_Base.JsonDataContainsKey( jsonData, "flag" ) != false ) {
			this.flag = (int)jsonData["flag"];
		}
	}
}
