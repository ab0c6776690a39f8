using LitJson;

/// <summary>
/// Reply to wallet/android_before (authorize a purchase): the bridge transaction id on success; on a
/// refusal for the age limit, the birthday and this month's charge.
/// </summary>
public class REM_RENLANO_main_wallet_androidbefore : REM_RENLANO_Base
{
	public int bridge_trans_id = -1;
	public string birthday;
	public int charge_month;

	public bool Init( string jsonString )
	{
		JsonData j = JsonMapper.ToObject(jsonString);
		Init(j);
		JsonData d = j[REM_TYPESTRING_DATA];
		if(isProcessSuccess() && JsonDataContainsKey(d, "bridge_trans_id"))
		{
			bridge_trans_id = (int)d["bridge_trans_id"];
		}
		if(JsonDataContainsKey(d, "charge_month"))
		{
			birthday = d["birthday"] == null ? null : (string)d["birthday"];
			charge_month = (int)d["charge_month"];
		}
		return true;
	}
}
