/*
 * Drives one shop button for buying diamonds. DiaBtnInitialize stores the item's ShopDiaParam and
 * the caller's callback, hooks the first child's UIButton to OnClick_DiaBtn, and fills the name,
 * description and price labels. A click hands the stored parameter back to the callback unless
 * AttractUserInput reports that input is in progress.
 */
using UnityEngine;
using AttractInput;
namespace Shop
{
	public class BuyDiaCtrl : MonoBehaviour {
		//========================================================================================================================
		// 共有クラス宣言
		public delegate void CallBtn_OnClickDia( ShopDiaParam shopparam );
		
		/////////////////////////////////////////////
		//       各種ボタン反応用変数              //
		//////////////////////////////////////////////	
		ShopDiaParam _paramDia;
		CallBtn_OnClickDia _btnInputDia;	

		//========================================================================================================================
		// ダイアモンドボタン
		//========================================================================================================================
		public void DiaBtnInitialize( ShopDiaParam dia, CallBtn_OnClickDia _input )
		{
			_paramDia = dia;
			_btnInputDia = _input;

			// The first child must carry a UIButton; each call adds another click handler instead
			// of replacing the existing one.
			Transform buyDiaBtnTrans = transform.GetChild(0);
			UIButton  buyDiaBtnUI    = buyDiaBtnTrans.GetComponent<UIButton>();
			buyDiaBtnUI.onClick.Add( new EventDelegate(OnClick_DiaBtn) );
			
			// フォント設定
			AttractUserInput.Singleton.SettingRodinFont(this.gameObject);

			SetDia();
			SetPrice();
		}

		void SetDia()
		{
			Debug.Log( "SetDia  ::::: " + _paramDia.clientId );

			//検索したやつ
			int label = 9;
			
			// The platform label for the item index is the key for both the goods name and the
			// goods detail.
			label = PurchaseInterface.Inst.GetPlattformParamLabel( _paramDia.itemIndex );
				
				
			//ダイヤの数
			Transform DiaText  = transform.Find("Btn_ShopItem_001/Label_001");
			UIToolCommon.SetLabelText( DiaText , g_db.ShopParam.get_GoodsName(label));


			//ダイヤの説明
			Transform DescText = transform.Find("Btn_ShopItem_001/Label_002");
			UIToolCommon.SetLabelText( DescText , g_db.ShopParam.get_GoodsDetail(label));
			
		}

		void SetPrice()
		{
			//値段
			Transform priceText = transform.Find("Btn_ShopItem_001/Label_Num_Price");
			if( TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst != null )
			{
				// The debug log is written only when a debug device log instance exists; the label
				// always shows _paramDia.price as given.
				TB_DEBUGDEVICE.DebugDeviceLogPrint.Inst.DebugPrintDeviceLog( "Price : " + _paramDia.price + " currencycode :" + _paramDia.priceCurrencyCode  + " symbol : " + _paramDia.priceSymbol + " micro" + _paramDia.priceMicros);
			}
			UIToolCommon.SetLabelText( priceText , _paramDia.price);
		}

		// Update is called once per frame
		void Update () {
		
		}



		protected void OnClick_DiaBtn()
		{
			// Clicks are ignored while input is flagged as in progress, and nothing happens when
			// no callback was given.
			if ( AttractUserInput.Singleton.IsInput )
			{
				return;
			}
			// クリック反応　溜石を購入する系
			if ( _btnInputDia != null )
			{
				_btnInputDia( _paramDia );
			}
		}
			
	}
}
