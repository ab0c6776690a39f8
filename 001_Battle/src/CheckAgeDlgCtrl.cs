/*
 * Shows a modal age-selection dialog over a fade screen and reports the chosen age band through a
 * callback. CheckAgeDlgInitialize stores the callback and wires the buttons. The first tap does
 * three things: it locks input, it records the choice in _inputType and decides okErrorOut, and it
 * calls DisAppear to play the show tweens in reverse. When the alpha tween finishes,
 * EndClearAnimation removes the fade screen. It then closes the dialog at once, or hides it behind
 * a limit message and resets _inputType to CANCEL. The callback runs just before the object is
 * destroyed, so _inputType is final by then.
 */
using UnityEngine;

using AttractInput;
/////チェックの年齢のダイアログ



public class CheckAgeDlgCtrl : MonoBehaviour 
{

	//----------------------------------------------------------------------------
	//外からとると年齢選択を知ることができる
	//
	//
	//使い方
	//ダイアログ生成したら
	//CheckAgeDlgInitialize( delegate() { } ) ;をする
	//ダイアログが消えたときに呼ばれる（ダイアログが消えた後なので消えたときの処理入れる）
	//delegate() 
	//ダイアログの選択した内容を_inputType代入する
	//_inputType
	//
	public enum INPUT_AGETYPE
	 {
	    /// <summary>
	    /// The numeric values are also keys into g_db.ShopParam.get_limitNumber, so renumbering
	    /// CHILD or HIGH_STUDENT changes which limit is read.
	    /// </summary>
	    CANCEL = 0,
	    CHILD = 1,
		HIGH_STUDENT = 2,
	    ADULT=3,
	 }

	public delegate void Call_OnClickDlg();
	private Call_OnClickDlg _inputClickEvent;

    /// <summary>
    /// The caller reads this inside the close callback; it holds the tapped band, or CANCEL after a
    /// cancel or a failed limit check.
    /// </summary>
    public INPUT_AGETYPE _inputType;
	/// <summary>
	/// The first accepted tap sets this and nothing clears it, so the dialog acts on one choice for
	/// its whole life.
	/// </summary>
	private bool _tapLock;

	private GameObject view;

	/// <summary>
	/// True makes EndClearAnimation close the dialog directly; false sends it through the limit
	/// message dialog first.
	/// </summary>
	private bool okErrorOut;
	private int chargeLimitUpDate;

	public void CheckAgeDlgInitialize( Call_OnClickDlg errorOutputDelegate )
	{
		_inputClickEvent = errorOutputDelegate;
		AttractUserInput.Singleton.SettingRodinFont(this.gameObject);
	
		AttractUserInput.Singleton.CreateFadeOut( "2DUI/dlgPanel", 1 , 0.7f , "FADE_SCREEN");

		SettingBtnEvent();


	}

	void Update () {

	}

	#region ＥＶＥＮＴ処理



	void DisAppear()
	{
		TweenAlpha ta = gameObject.GetComponent < TweenAlpha>();


		if( ta != null )
		{
			ta.onFinished.Clear();
			
			// EndClearAnimation is reached only through this hook, so closing depends on a
			// TweenAlpha being present; Clear stops earlier hooks from firing as well.
			ta.onFinished.Add( new EventDelegate( new EventDelegate.Callback( EndClearAnimation ) ));
	
			ta.PlayReverse();
		}
		
		TweenScale taScale = gameObject.GetComponent < TweenScale>();

	
		
	
		if( taScale != null )
		{
		
			taScale.PlayReverse();
		}

	}
	

	
	
	
	
	public void EndClearAnimation()
	{

		AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");		


        if (okErrorOut)
        {
            DestroyDlg();
        }
		else
		{

			CommonDlgCtrl002 uiComonDialog = UIToolCommon.CreateCommonDialog();

			// DestroyDlg is passed as the end callback, so the caller's callback and the
			// destruction wait until the message dialog closes.
			uiComonDialog.CommonDlg02_Initialize(false,26,new CommonDlgCtrl002.CommonDlg_EndCallback(DestroyDlg),true,false,"FADE_SCREEN",1);

			int price = 20001;

            int[] overWriteValue = new int[] { chargeLimitUpDate, price };

            string overWriteString =  AttractUserInput.Singleton.ExchangeMessageString( g_db.UIMessageTable.get_message(26) , overWriteValue );
			uiComonDialog.SetOverWriteMainText( overWriteString );

            _inputType = INPUT_AGETYPE.CANCEL;
            //ほんとは、この関数DestroyDlgだけど
            //OKの１回しきゃねぇという制限が少しややこしいので、非表示にします。
            gameObject.SetActive(false );
		}
	}
	
    public void DestroyDlg()
    {
        if (_inputClickEvent != null)
        {
            _inputClickEvent(); 
        }
		 
        Destroy(this.gameObject);
    }


	#endregion

	#region ボタン初期化

	private void SettingBtnEvent()
	{


		// Each button is optional, but an age button that is present must have a Label_BtnTxt
		// child; ShopParam texts 1, 2 and 3 fill the left, centre and right labels.
		Transform childBtn = transform.Find("Btn_AgeLimit_L");
		
		if( childBtn != null )
		{
			// ボタンにイベント設定
			UIButton uiButton = childBtn.GetComponent<UIButton>();
			if( uiButton != null )
			{
				uiButton.onClick.Add (  new EventDelegate (OnClick_BtnL ));
			}



			Transform label = childBtn.Find("Label_BtnTxt");
			label.GetComponent<UILabel>().text = g_db.ShopParam.get_text(1);
			
		}
		
		Transform HighStuBtn = transform.Find("Btn_AgeLimit_C");

		
		if( HighStuBtn != null )
		{
			// ボタンにイベント設定
			UIButton uiButton = HighStuBtn.GetComponent<UIButton>();
			if( uiButton != null )
			{
				uiButton.onClick.Add (  new EventDelegate (OnClick_BtnC ));
			}


			Transform label = HighStuBtn.Find("Label_BtnTxt");
			label.GetComponent<UILabel>().text = g_db.ShopParam.get_text(2);
		}
		
		
		Transform adultBtn = transform.Find("Btn_AgeLimit_R");
		
		if( adultBtn != null )
		{
			// ボタンにイベント設定
			UIButton uiButton = adultBtn.GetComponent<UIButton>();
			if( uiButton != null )
			{
				uiButton.onClick.Add (  new EventDelegate (OnClick_BtnR ));
			}

			Transform label = adultBtn.Find("Label_BtnTxt");
			label.GetComponent<UILabel>().text = g_db.ShopParam.get_text(3);


		}
		
		
		Transform cancelBtn = transform.Find("Btn_Dialog_Cancel");
		
		
		if( cancelBtn != null )
		{

			// ボタンにイベント設定
			UIButton uiButton = cancelBtn.GetComponent<UIButton>();
			if( uiButton != null )
			{
				uiButton.onClick.Add (  new EventDelegate (OnClick_BtnCancel ));
			}
		}
	}

	#endregion

	#region ＥＶＥＮＴ

	protected void OnClick_BtnL()
	{
		if (!_tapLock )
		{
			_tapLock = true;

			_inputType = INPUT_AGETYPE.CHILD;
			
			
			
			DisAppear();
			
			// okErrorOut is assigned after DisAppear starts the tween and is read when the tween
			// finishes. Example: a CHILD limit of 30000 exceeds 20001, so the dialog closes with
			// CHILD; a limit of 10000 does not, so the limit message appears.
			okErrorOut = CheckThisMonthCharge();


			
			
			
		
		}
		
		
	}
	
	
	protected void OnClick_BtnC()
	{
		if (!_tapLock )
		{
			_tapLock = true;


			
			
			_inputType = INPUT_AGETYPE.HIGH_STUDENT;
			
			DisAppear();

			okErrorOut = CheckThisMonthCharge();

			
		
		}
		
		
		
	}
	
	
	protected void OnClick_BtnR()
	{
		if (!_tapLock )
		{
			
			
			_tapLock = true;



			
			okErrorOut = true;
			_inputType = INPUT_AGETYPE.ADULT;
			
			DisAppear();
			
			
			
		
		}
		
		
	}

	protected void OnClick_BtnCancel()
	{
		
		if (!_tapLock )
		{


			
			_tapLock = true;
			
			okErrorOut = true;

			_inputType = INPUT_AGETYPE.CANCEL;
			
			DisAppear();
			
			
			
		
		}
		
		
	}




    private bool CheckThisMonthCharge()
    {
        int price = 20001;

        if (_inputType == INPUT_AGETYPE.ADULT)
        {
            return true;
        }
        else if (_inputType == INPUT_AGETYPE.HIGH_STUDENT)
        {
			chargeLimitUpDate = g_db.ShopParam.get_limitNumber((int)INPUT_AGETYPE.HIGH_STUDENT); 

			// The comparison is strict: a limit of exactly 20001 fails.
			return chargeLimitUpDate > price;
        }
        else if (_inputType == INPUT_AGETYPE.CHILD)
        {
			chargeLimitUpDate = g_db.ShopParam.get_limitNumber((int)INPUT_AGETYPE.CHILD);

			return chargeLimitUpDate > price;
        }
        return false;
    }

	


	#endregion
	


}
