/// <summary>
/// UIMessageTable rows named by the matching top screen (MatchingTop); each value is the row id in
/// data/tables/UIMessageTable.json.
/// </summary>
public enum EUIMessageTableIndex
{
	MESSAGE_01 = 330,								// header of the matching screens
	MESSAGE_PURCHASE = 331,							// recover AP for diamonds?
	MESSAGE_DIALOG_LACK_MONEY_LAUNCH_SHOP = 332,	// too few diamonds: to the shop?
	MESSAGE_DIALOG_AP_CONSUMED = 333,				// AP recovered
}
