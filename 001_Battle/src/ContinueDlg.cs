using UnityEngine;

/// <summary>
/// The continue dialog (a continue with diamonds, or the give-up confirmation): its buttons answer
/// the battle's continue question (Battle.ConfirmContinuePhase.Answer). Its texts are UIMessageTable 576; the
/// default message shows the price (ShopParam 9) and the user's diamonds.
/// </summary>
public class ContinueDlg : MonoBehaviour
{
	const int MSG_CONTINUE = 576;
	const int SHOP_CONTINUE_PRICE = 9;

	public bool _continueFlg;
	public bool _giveupFlg;
	public int continueCount;
	public int maxContinue;
	public bool useDefaultMessage;

	public void ContinueInitialize(int count, int max, bool defaultMsg)
	{
		continueCount = count;
		maxContinue = max;
		useDefaultMessage = defaultMsg;

		transform.Find("Win_DialogSet/Label_Dialog_Header").GetComponent<UILabel>().text = g_db.UIMessageTable.get_header(MSG_CONTINUE);
		transform.Find("Btn_Continue_No/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnL_Text(MSG_CONTINUE);
		transform.Find("Btn_Continue_Yes/Label_BtnTxt").GetComponent<UILabel>().text = g_db.UIMessageTable.get_btnR_Text(MSG_CONTINUE);
		if (useDefaultMessage)
		{
			transform.Find("Label_Message").GetComponent<UILabel>().text = UIMgr.BattleUIManager.Instance.ExchangeMessageString(g_db.UIMessageTable.get_message(MSG_CONTINUE),
				new int[] { g_db.ShopParam.get_limitNumber(SHOP_CONTINUE_PRICE), UserInfo.Instance.GetDiamond() });
		}
	}

	public void OnPress_BTN_CONTINUE_YES() { Battle.ConfirmContinuePhase.Answer(true); CloseDialog(); }

	public void OnPress_BTN_CONTINUE_NO() { Battle.ConfirmContinuePhase.Answer(false); CloseDialog(); }

	public void CloseDialog() { Destroy(gameObject); }
}
