/*
 * A modal NGUI dialog whose contents come from SetUpDlgData, which must be called before Start
 * runs. Start reads DlgType to pick a one-button or two-button layout and which text label gets
 * the message. For DlgType 3 or 4 it also downloads a banner, and it only then accepts input by
 * setting m_bDlgActive and the UPDATE state. The first click or Escape reverses the open tweens
 * and moves to DISAPPEAR, or opens a web view whose close callback does so. Update waits for the
 * tweens to finish, then removes the fade, the banner texture and the object. OnDestroy then may
 * change scene.
 */
using UnityEngine;
using System.Collections;

namespace Common.Menu
{
class PopUpDlg : MonoBehaviour {
	/// <summary>
	/// DlgType 1 and 3 use the single centre button and 2 or 4 use two buttons. 1 and 2 show
	/// MainText in the second text label, and 3 and 4 also load a banner from BannerHttp.
	/// </summary>
	public struct PopDlgData
	{
		public int DlgType;
		public string BannerHttp;
		public string Header;
		public string MainText;
		public string BtnText1;
		public string BtnText2;
		/// <summary>
		/// TransitionID is only acted on when the confirming button is pressed (centre, or right in
		/// the two-button layout); the left button never triggers a transition.
		/// </summary>
		public int TransitionID;			// 0 : none 1 : gacha 2 : quest 3 : webView
		public string OptString;			// webURL string
	}

	/// <summary>
	/// Start reads this copy, so it must be filled by SetUpDlgData before the first frame of this
	/// component.
	/// </summary>
	PopDlgData _DlgData;

	public void SetUpDlgData( PopDlgData data )
	{
		_DlgData = data;
	}

	TweenAlpha m_TweenAlpha;
	TweenScale m_TweenScale;
	
	Texture m_BannerTexture;
	UITexture m_UITexure;
	
	/// <summary>
	/// Stays false while Start is still running (including the banner download) and goes false
	/// again on the first click, so input is ignored until the dialog is ready and only one choice
	/// is ever taken.
	/// </summary>
	bool	m_bDlgActive;
	/// <summary>
	/// Set by the confirming button when TransitionID is non-zero and read in OnDestroy to decide
	/// on a scene change.
	/// </summary>
	bool	m_bNextScene;
	/// <summary>
	/// True for the one-button layout; Update uses it to send Escape to the centre button,
	/// otherwise to the left (cancel) button.
	/// </summary>
	bool	m_bRight;

	GameObject m_openedPop;
	//ポップUpManager側から、戻す際にキーとして使えそうだったので
	//アタッチしておく
	int _nPopKey = 0;

	public int Key {
		get {
			return _nPopKey;
		}
		set {
			_nPopKey = value;
		}
	}

	enum POPUPSTATE
	{
		INIT,
		UPDATE,
		DISAPPEAR,
		END,
	}
	
	POPUPSTATE	m_State;

	// Use this for initialization
	IEnumerator Start()
	{
		m_State = POPUPSTATE.INIT;

		// The fade overlay is created through whichever manager exists, with AttractUserInput
		// checked first; the same manager is used in Update to delete it.
		if( AttractInput.AttractUserInput.Singleton !=null)
		{
			AttractInput.AttractUserInput.Singleton.SettingRodinFont(this.gameObject);
			AttractInput.AttractUserInput.Singleton.CreateFadeOut("2DUI/dlgPanel", 1, 0.6f, "FADE_SCREEN");

		}
		else if (UIMgr.BattleUIManager.Instance != null)
		{
			UIMgr.BattleUIManager.Instance.SettingRodinFont(this.gameObject);
			UIMgr.BattleUIManager.Instance.CreateFadeOut("2DUI/dlgPanel", 1, 0.6f);
		}

		m_TweenAlpha = GetComponent<TweenAlpha>();
		if (m_TweenAlpha)
			m_TweenAlpha.PlayForward();
		
		m_TweenScale = GetComponent<TweenScale>();
		if (m_TweenScale)
			m_TweenScale.PlayForward();
		
		m_bDlgActive = false;
		m_bNextScene = false;
		
		Transform left_t = this.transform.Find("Btn_Dialog_L");
		Transform right_t = this.transform.Find("Btn_Dialog_R");
		Transform center_t = this.transform.Find("Btn_Dialog_C");

		// In the single-button layout only the centre button stays active, labelled with BtnText1.
		if((_DlgData.DlgType == 1) || (_DlgData.DlgType == 3)) // 1btn pop
		{
			left_t.gameObject.SetActive( false );
			right_t.gameObject.SetActive( false );

			UIToolCommon.SetUIButtonClickEvent( center_t, new EventDelegate(OnClickCenterBtn));
			Transform label = center_t.Find("Label_BtnTxt");
			UIToolCommon.SetLabelText( label, _DlgData.BtnText1 );
			
			m_bRight = true;
		}
		else // 2btn pop
		{
			center_t.gameObject.SetActive( false );

			UIToolCommon.SetUIButtonClickEvent( left_t, new EventDelegate(OnClickLeftBtn));
			Transform label = left_t.Find("Label_BtnTxt");
			UIToolCommon.SetLabelText( label, _DlgData.BtnText1 );
			
			UIToolCommon.SetUIButtonClickEvent( right_t, new EventDelegate(OnClickRightBtn));
			label = right_t.Find("Label_BtnTxt");
			UIToolCommon.SetLabelText( label, _DlgData.BtnText2 );
			
			m_bRight = false;
		}
		
		//UILabel
		Transform header = this.transform.Find("Label_DialogHeader");
		UIToolCommon.SetLabelText( header, _DlgData.Header );
		Transform maintext = this.transform.Find("Label_Text_001");
		Transform maintext2 = this.transform.Find("Label_Text_002");
		
		// Exactly one of the two text labels receives MainText and the other is cleared. For
		// example, DlgType 2 fills Label_Text_002, while DlgType 4 fills Label_Text_001.
		if((_DlgData.DlgType == 1) || (_DlgData.DlgType == 2))
		{
			UIToolCommon.SetLabelText( maintext, string.Empty );
			UIToolCommon.SetLabelText( maintext2, _DlgData.MainText );
		}
		else
		{			
			UIToolCommon.SetLabelText( maintext, _DlgData.MainText );
			UIToolCommon.SetLabelText( maintext2, string.Empty );
		}
		
		if((_DlgData.DlgType == 3) || (_DlgData.DlgType == 4)) // banner pop
		{
			UIToolCommon.CreateConnecting();

			//ResourcesLoadが増えて共有フォルダのテクスチャの読み込みが出来ない。Webから取る
			Transform texT = this.transform.Find("BannerTexture");

			// The budget shrinks by each frame's deltaTime while the request is pending. At 60 fps
			// that is about 1200 frames before the loop gives up and the banner is left empty.
			float	timeout = 20.0f;
			using (WWW www = new WWW(_DlgData.BannerHttp))
			{
				while (www.isDone == false)
				{
					timeout -= Time.deltaTime;
					if (timeout < 0)
						break;
					yield return null;
				}
				m_UITexure = texT.GetComponent<UITexture>();
				// The texture is only kept if the download finished in time; otherwise
				// m_BannerTexture stays null and Update has nothing to destroy.
				if (timeout > 0)
				{
					m_UITexure.mainTexture = www.texture;
					m_BannerTexture = www.texture;
				}

			}
			UIToolCommon.StopConnecting();
		}
		
		m_bDlgActive = true;
		m_State = POPUPSTATE.UPDATE;
	}
	// Update is called once per frame
	void Update ()
	{
		switch ( m_State )
		{
		case POPUPSTATE.INIT:
			break;
		case POPUPSTATE.UPDATE:
			// Escape acts only in UPDATE and goes through the same click handlers, so it obeys the
			// same one-shot guard.
			if ( brivovio.TBinput.GetKeyDown(brivovio.TBinput.KEYPAGE.DEFAULT, KeyCode.Escape, false, false, false, false ))
			{
				if(m_bRight)
				{
					OnClickCenterBtn();
				}
				else
				{
					OnClickLeftBtn();
				}
			}
			break;
		case POPUPSTATE.DISAPPEAR:
			// The reversed tweens disable themselves when finished, so teardown waits until both
			// the fade-out and the shrink have played.
			if((!m_TweenAlpha.enabled)&&(!m_TweenScale.enabled))
			{

				if( AttractInput.AttractUserInput.Singleton !=null)
				{
					AttractInput.AttractUserInput.Singleton.DeleteFadeOut( "FADE_SCREEN" );
				}
				else if (UIMgr.BattleUIManager.Instance != null)
				{
					UIMgr.BattleUIManager.Instance.DeleteFadeOut();
				}
				m_State = POPUPSTATE.END;
				
				// The downloaded texture is detached from the UITexture and destroyed explicitly
				// along with the dialog.
				if( m_BannerTexture != null)
				{
					m_UITexure.mainTexture = null;
					if( m_BannerTexture != null )
					{
						Destroy( m_BannerTexture );
					}
				}
				// Destroy takes effect at the end of the frame, so EndPopUp runs before OnDestroy
				// can start a scene move.
				Destroy (gameObject);
				// ポップ削除前に履歴を戻す
				PoPUpManager.EndPopUp();
			}
			break;
		case POPUPSTATE.END:
			break;
		}
	}
	
	void OnDestroy()
	{
		// Only TransitionID 1 (Gacha) and 2 (Quest) lead to a scene; 3 is handled by the web view
		// at click time and leaves SceneName empty here.
		if ((m_bNextScene) && (_DlgData.TransitionID != 0))
		{
			string SceneName = string.Empty;
			switch( _DlgData.TransitionID )
			{
			case 1: // gacha
				SceneName = "Gacha";
				break;
			case 2: // quest
				SceneName = "Quest";
				break;
			}
			if (string.IsNullOrEmpty(SceneName) == false)
			{
				CommonMoveScene.MoveScene(SceneName);
			}
		}
	}
	/// <summary>
	/// Starts the closing animation; Update finishes the teardown once both tweens have stopped.
	/// </summary>
	void DisAppear()
	{
		m_State = POPUPSTATE.DISAPPEAR;
		
		m_TweenAlpha.PlayReverse();
		m_TweenScale.PlayReverse();
	}
	
	/// <summary>
	/// Cancel path: closes without setting m_bNextScene, so OnDestroy never changes scene.
	/// </summary>
	protected void OnClickLeftBtn()
	{
		if( m_bDlgActive == false ) { return; }
		m_bDlgActive = false;
		DisAppear();
	}
	
	protected void OnClickRightBtn()
	{
		if( m_bDlgActive == false ) { return; }
		
		if( _DlgData.TransitionID != 0 ) m_bNextScene = true;

		m_bDlgActive = false;
		// For a web view the dialog fades out but stays in UPDATE until ClosePopUpWebView sets
		// DISAPPEAR; m_bDlgActive is already false, so further clicks are ignored meanwhile.
		if( _DlgData.TransitionID == 3 ) // webview
		{
			m_openedPop = UIToolCommon.CreateWebViewObject();
			if (_DlgData.OptString == null) _DlgData.OptString = "aaa";
			UIToolCommon.CreateWebViewInterFace(m_openedPop, _DlgData.OptString, new EventDelegate(ClosePopUpWebView), false);
			m_TweenAlpha.PlayReverse();
			m_TweenScale.PlayReverse();
		}
		else
		{
			DisAppear();
		}
	}
	
	protected void OnClickCenterBtn()
	{
		if( m_bDlgActive == false ) { return; }
		
		if( _DlgData.TransitionID != 0 ) m_bNextScene = true;

		m_bDlgActive = false;
		if( _DlgData.TransitionID == 3 ) // webview
		{
			m_openedPop = UIToolCommon.CreateWebViewObject();
			if (_DlgData.OptString == null)
			{
				Debug.LogError("PopUpDlg URL Null");
				_DlgData.OptString = "aaa";
			}
			UIToolCommon.CreateWebViewInterFace(m_openedPop, _DlgData.OptString, new EventDelegate(ClosePopUpWebView), false);
			m_TweenAlpha.PlayReverse();
			m_TweenScale.PlayReverse();
		}
		else
		{
			DisAppear();
		}
	}
	
	/// <summary>
	/// Callback from the web view interface. The tweens were already reversed when it opened, so
	/// setting DISAPPEAR lets Update destroy the dialog as soon as they are idle.
	/// </summary>
	protected void ClosePopUpWebView()
	{
		m_State = POPUPSTATE.DISAPPEAR;
		UIToolCommon.DeleteWebViewInterface();
		Destroy(m_openedPop);
	}
}
}
