using UnityEngine;

/// <summary>
/// The continue dialog (a continue with diamonds, or the give-up confirmation): its buttons answer
/// the battle's continue question (Battle.ConfirmContinuePhase.Answer).
/// </summary>
public class ContinueDlg : MonoBehaviour
{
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
	}

	public void OnPress_BTN_CONTINUE_YES() { Battle.ConfirmContinuePhase.Answer(true); CloseDialog(); }

	public void OnPress_BTN_CONTINUE_NO() { Battle.ConfirmContinuePhase.Answer(false); CloseDialog(); }

	public void CloseDialog() { Destroy(gameObject); }
}
