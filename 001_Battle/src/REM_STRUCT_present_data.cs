/*
 * Holds one present entry read from JSON, where field names differ from keys: uid comes from "id",
 * id from "item_id" and amount from "item_num". There is no parameterless constructor, so each
 * instance is built from JSON through Init.
 */
using LitJson;

/// <summary>
/// プレゼント情報
/// </summary>
[System.Serializable]
public class REM_STRUCT_present_data
{
	public int uid;

	public int type;

	public int id;

	public int amount;

	public string main_message;

	public int created;

	public int received;

	public int period;

	/// <summary>
	/// コンストラクタ
	/// </summary>
    public REM_STRUCT_present_data(JsonData data)
	{
		Init(data);
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
    public void Init(JsonData stData)
    {
		uid = (int)stData["id"];

		type = (int)stData["type"];

        id = (int)stData["item_id"];

        amount = (int)stData["item_num"];

        main_message = (string)stData["main_message"];

        created = (int)stData["created"];

		received = (int)stData["received"];

        period = (int)stData["period"];
    }
}
