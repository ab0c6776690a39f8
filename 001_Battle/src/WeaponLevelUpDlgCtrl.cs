/*
 * Runs the weapon level-up confirmation dialog for the unit currently touched in the compose
 * manager. Start builds the message, works out the money and elixir costs as a per-level base cost
 * times the unit's per-level ratio, and draws each cost as digit sprites. When the user cannot pay
 * either cost, it disables the OK button and shows red warnings. OK, Cancel or Escape start the
 * close tween once, guarded by _deleteFlg, and notify UnitDetailMain; only OK asks it for the
 * weapon build-up. When the tween ends, CallbackEndAnimation re-enables buttons, informs the
 * creator and destroys the dialog.
 */
using UnityEngine;

//------------------------------------------
//　ダイアログ制御クラス
//------------------------------------------
public class WeaponLevelUpDlgCtrl : DlgCtrlBase
{
				//通信中フラグ
				protected bool _deleteFlg;
				//お金が足りない
				protected bool _invalidLevelUp;
				//必要なコスト
				protected int	_needMoney;
				protected int _needElixir;


				// Use this for initialization
				public override void Start()
				{
						//フラグ関連
						_deleteFlg = false;
						_invalidLevelUp = false;

						//フォント変更
						AttractInput.AttractUserInput.Singleton.SettingRodinFont(gameObject);
					
						int unitUniqueID = 0;
						int unitEnumID = 0;
						int nDeckPos = 0;
						bool bIsEquip = false;
						UnitDataInfo.UnitClassData unitData = null;

						// The unit shown is whichever one the compose manager reports as currently
						// touched. Only the first weapon slot, index 0, is used.
						TBsingletonMonoBehaviour<ComposeMgr.UnitComposeManager>.Instance.GetCurrentTouch(ref unitUniqueID, ref unitEnumID,
							ref nDeckPos, ref bIsEquip, ref unitData);

						int weaponID = g_db.UnitParam.get_weapons(unitEnumID, 0);
						string weaponName = g_db.WeaponParam.get_weaponName(weaponID);

						// 武器名＋レベルアップ
						int currLevel = UnitDataInfo.GetWeaponLevel(unitUniqueID);
						int nextLevel = currLevel + 1;

						Transform objTrans;
						objTrans = transform.Find("LabelSet/Label_LvUpMes");
						string levelupMsg = g_db.UIMessageTable.get_message(289);
						string[] levelupReplaces = { weaponName };//武器名＋Lv
						int[] levelupRNums = { nextLevel };//強化後のレベル
						levelupMsg = AttractInput.AttractUserInput.Singleton.ExchangeMessageMulti(levelupMsg, levelupRNums, levelupReplaces);
						UIToolCommon.SetLabelText(objTrans, levelupMsg);

						objTrans = transform.Find("Win_Dialog_000/Label_DialogHeader");
						UIToolCommon.SetLabelText(objTrans, g_db.UIMessageTable.get_header(289));

						// 強化に必要なコスト
						int baseReqMoney = g_db.WeaponParam.get_needMoney(weaponID, currLevel-1);        // レベル１から考えるので、-1
						float levelPercentageMoney = g_db.UnitParam.get_weponlevelRatioMoney(unitEnumID, currLevel-1);    // 同上
						_needMoney = (int)(baseReqMoney * levelPercentageMoney);
						// 桁数
						int[] number_aary = AttractInput.AttractUserInput.Singleton.NumberNumData(_needMoney);
						// 数字部分
						for (int i = 1; i <= 7; i++)
						{
								string targetText = string.Format("Num_ArcCost_{0:000}", i);
								objTrans = transform.Find("NumSet/" + targetText);
								if (i <= number_aary.Length)
								{
										string message = string.Format("Num_General01_{0:000}", number_aary[i - 1]);
										objTrans.GetComponent<UISprite>().spriteName = message;
								}
								else
								{
										objTrans.gameObject.SetActive(false);
								}
						}
						//「コスト」用
						objTrans = transform.Find("LabelSet/Label_ArkCost");
						UIToolCommon.SetLabelText(objTrans, g_db.UIMessageTable.get_message(403));


						int baseReqElixir = g_db.WeaponParam.get_needElixir(weaponID, currLevel - 1);        // レベル１から考えるので、-1
						float levelPercentageMoneyElixir = g_db.UnitParam.get_weponlevelRatioelixir(unitEnumID, currLevel - 1);    // 同上
						_needElixir = (int)(baseReqElixir * levelPercentageMoneyElixir);
						// 桁数
						number_aary = AttractInput.AttractUserInput.Singleton.NumberNumData(_needElixir);
						// 数字部分
						for (int i = 1; i <= 7 ; i++)
						{
								string targetText = string.Format("Num_ElixirCost_{0:000}", i);
								objTrans = transform.Find("NumSet/" + targetText);
								if (i <= number_aary.Length)
								{
										string message = string.Format("Num_General01_{0:000}", number_aary[i - 1]);
										objTrans.GetComponent<UISprite>().spriteName = message;
								}
								else
								{
										objTrans.gameObject.SetActive(false);
								}
						}
						//「コスト」用
						objTrans = transform.Find("LabelSet/Label_ElixirCost");
						UIToolCommon.SetLabelText(objTrans, g_db.UIMessageTable.get_message(404));


						// はい、キャンセルボタン
						Transform okButtonTrans = transform.Find("Btn_Dialog_LvUp");
						UIButton OkButton = okButtonTrans.GetComponent<UIButton>();
						objTrans = okButtonTrans.Find("Label_BtnTxt");

						// 払えないよ
						if (TBsingletonMonoBehaviour<UserInfo>.Instance.GetMoney() < _needMoney)
						{
								_invalidLevelUp = true;
								objTrans.GetComponent<UILabel>().text = "[FF0000]" + g_db.UIMessageTable.get_message(408) + "[-]";
						}
						// 払えないよ
						if (TBsingletonMonoBehaviour<UserInfo>.Instance.GetElixir() < _needElixir)
						{
							string retText = string.Empty;
							// When money was already short, the elixir warning is put on a new
							// line below it, so both shortages show.
							if(_invalidLevelUp)//コイン不足警告済
							{
								retText = objTrans.GetComponent<UILabel>().text + "\n";
							}

							objTrans.GetComponent<UILabel>().text = retText + "[FF0000]" + g_db.UIMessageTable.get_message(409) + "[-]";
								_invalidLevelUp = true;
						}

						// The normal OK and Cancel texts are set only when both costs can be paid;
						// otherwise the warning stays on the disabled button.
						if (!_invalidLevelUp)
						{
								// 「はい」と「いいえ」
								objTrans = transform.Find("Btn_Dialog_LvUp/Label_BtnTxt");
								UIToolCommon.SetLabelText(objTrans, g_db.UIMessageTable.get_btnR_Text(289));
								objTrans = transform.Find("Btn_Dialog_Cancel/Label_BtnTxt");
								UIToolCommon.SetLabelText(objTrans, g_db.UIMessageTable.get_btnL_Text(289));
								OkButton.isEnabled = true;
						}
						else
						{
								OkButton.isEnabled = false;
						}
						// The fade screen named FADE_SCREEN sits behind the dialog and is removed
						// by name in OnClickOK and OnClickCancel.
						AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 1, 0.7f, "FADE_SCREEN");
						// Clears the input guard set by the creator once the dialog is built.
						AttractInput.AttractUserInput.Singleton.IsInput = false;

				}


				void Update()
				{
						// Escape is handled as a Cancel press, including the _deleteFlg guard.
						if (brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape))
						{
								OnClickCancel();
						}
				}


				// ウィンドウ閉じるときのコールバック
				public void CallbackEndAnimation()
				{
						// Runs only when the close tween ends. Buttons disabled by the creator
						// come back here, and the creator is notified before this object is
						// destroyed.
						AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);
						if (_createBaseObj != null)
						{
								_createBaseObj.SendMessage("CallbackDestroyDlg");
						}

						Destroy(gameObject);
				}

				//「はい」を押したときの動作
				public void OnClickOK()
				{
						if (_deleteFlg)
						{
								return;
						}

						// 強化可能なら強化してから戻る
						if (!_invalidLevelUp)
						{
								// When _invalidLevelUp is true, this whole branch is skipped and
								// the dialog stays open, so only Cancel or Escape can close it.
								AttractInput.AttractUserInput.Singleton.InOUtTween(gameObject, new EventDelegate(CallbackEndAnimation), false);
								_deleteFlg = true;

								GameObject uiDetailMain = GameObject.Find("UnitDetailMain");
								if (uiDetailMain != null)
								{
										// The build-up itself is requested by UnitDetailMain2;
										// nothing happens if no object named UnitDetailMain
										// exists.
										uiDetailMain.GetComponent<UnitDetail.UnitDetailMain2>().RequestUnitWeaponBuildUp();
								}
								AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
						}

				}

				//「いいえ」を押したときの動作
				public void OnClickCancel()
				{
						if (_deleteFlg)
						{
								return;
						}

						AttractInput.AttractUserInput.Singleton.InOUtTween(gameObject, new EventDelegate(CallbackEndAnimation), false);
						_deleteFlg = true;

						GameObject uiDetailMain = GameObject.Find("UnitDetailMain");
						if (uiDetailMain != null)
						{
								// Cancel sends 0 to UnitDetailMain2's EndWeaponLvUpAnim in place
								// of a build-up request.
								uiDetailMain.GetComponent<UnitDetail.UnitDetailMain2>().EndWeaponLvUpAnim(0);
						}
						AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
				}

}
