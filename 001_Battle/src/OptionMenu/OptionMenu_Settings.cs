/*
 * Builds and runs the settings screen, where the player sets the BGM, SE and voice volumes and
 * switches Auto ESP on or off. Initialize clones controls from the existing option panel into a
 * fresh "BattleOption" group. It then binds the On/Off toggles and sliders to the ui_mgr flags and
 * LocalSaveData, and plays the panel's forward tween. Main stays idle until Initialize sets
 * _loadEnd, then polls Escape. Escape and the back button both go through
 * OnClick_OptionMenuReturn, which uses the shared IsInput flag as a lock, reverses the tween,
 * saves, and asks ui_mgr for the TOP layout. Initialize subscribes CallMoveScene to the scene-move
 * event and Finish removes it, so the two must stay paired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Menu;
using brivovio;
using UnityEngine;


namespace OptionMenu
{
	public class OptionMenu_Settings : OptionMenu_Base
	{
		/// <summary>
		/// Main handles only INIT (no work) and TOP (Escape polling); SLIDEOUT and END have no case
		/// there, so Main does nothing in them.
		/// </summary>
		public enum OPTIONMENU_STATE
		{
			INIT = 0,
			TOP,
			SLIDEOUT,
			END
		}

		/// <summary>
		/// A new one-element array is built on every read, so callers may change it without
		/// affecting later reads.
		/// </summary>
		public override int[] guiDepths { get { return new int[] { 203 }; } }

		private OptionMenu_Settings.OPTIONMENU_STATE _state;
		private MenuCommon.FadeInController _fadeInControl;
		private GameObject gObjMainScrollView;
		private GameObject gObjSubPanel;
		private GameObject gObjTweenSoundDecidePanel;
		private UIScrollBar uiScrollBar;
		private List<GameObject> gObjToggles;
		private List<UISlider> sliders;

		/// <summary>
		/// Depth-first, pre-order search that also checks go itself and returns the first match by
		/// exact, case-sensitive name, or null if none matches. go must not be null, because its
		/// transform is read first.
		/// </summary>
		static protected GameObject SearchObject(GameObject go, string name)
		{
			Transform trans = go.transform;
			if (trans.name.Equals(name))
			{
				return trans.gameObject;
			}
			for (int i = 0; i < trans.childCount; i++)
			{
				Transform child = trans.GetChild(i);
				if (child != null)
				{
					GameObject descendant = SearchObject(child.gameObject, name);
					if (descendant != null)
					{
						return descendant;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Runs as a coroutine; the yields split the setup across frames, and Main ignores the
		/// screen until _loadEnd is set near the end.
		/// </summary>
		protected override IEnumerator Initialize()
		{
			this._tweenList = new List<GameObject>();
			this._tweenList.Clear();
			this.gObjToggles = new List<GameObject>();
			this.gObjTweenSoundDecidePanel = null;
			this.gObjMainScrollView = GameObject.Find("2DUI/MenuTop_Set01/Scroll View").gameObject;
			this.uiScrollBar = GameObject.Find("2DUI/MenuTop_Set01/Main_Scroll Bar").GetComponent<UIScrollBar>();
			this.sliders = new List<UISlider>();
			
			// Group 5 is released in Finish, and also in CallMoveScene if the scene changes first.
			TBaudio.LoadGroup(5);
			
			// The event is reached through the type name, so it is static; without the matching
			// unsubscribe in Finish, this handler would outlive the screen.
			Common.Menu.CommonMoveScene._moveSceneEvent += CallMoveScene;

			GameObject goal = SearchObject(this.ui_mgr.SettingsBtn, "MenuOption_001");
			Vector3 tmpPos = Vector3.zero;
			GameObject tmpContent;

			GameObject contentOrigin = SearchObject(goal, "Btn_Set01");
			GameObject contentRoot = SearchObject(goal, "BattleOption");
			// A group left from an earlier opening is removed so that reopening never stacks a
			// second copy. Unity destroys it at the end of the frame, and SetupOnOff runs after
			// the yield below, so its paths resolve to the new group only.
			if (contentRoot != null)
			{
				UnityEngine.Object.Destroy(contentRoot);
			}
			contentRoot = new GameObject("BattleOption");
			contentRoot.transform.parent = contentOrigin.transform.parent;
			// The two-argument Vector3 leaves z at 0; the group sits 440 units below its siblings'
			// parent origin, and every clone keeps its source's local position relative to that.
			contentRoot.transform.localPosition = new Vector3(0, -440);
			contentRoot.transform.localScale = Vector3.one;

			tmpContent = SearchObject(goal, "Label_Title");
			tmpPos = tmpContent.transform.localPosition;
			// The title and underline clones keep their original local positions, so each appears
			// 440 units below its source.
			tmpContent = (UnityEngine.Object.Instantiate(tmpContent) as GameObject);
			tmpContent.transform.parent = contentRoot.transform;
			tmpContent.transform.localPosition = tmpPos;
			tmpContent.transform.localScale = Vector3.one;
			tmpContent.GetComponent<UILabel>().text = "Battle settings";

			tmpContent = SearchObject(goal, "UnderLine");
			tmpPos = tmpContent.transform.localPosition;
			tmpContent = (UnityEngine.Object.Instantiate(tmpContent) as GameObject);
			tmpContent.transform.parent = contentRoot.transform;
			tmpContent.transform.localPosition = tmpPos;
			tmpContent.transform.localScale = Vector3.one;

			// The clone of Btn_Set01 brings along its On/Off and Label_BtnTitle children, which
			// SetupOnOff later finds under the Btn_Set04 path.
			GameObject btnInstance = (UnityEngine.Object.Instantiate(contentOrigin) as GameObject);
			btnInstance.name = "Btn_Set04";
			btnInstance.transform.parent = contentRoot.transform;
			btnInstance.transform.localPosition = contentOrigin.transform.localPosition;
			btnInstance.transform.localScale = Vector3.one;

			GameObject goalTitle = btnInstance.transform.FindChild("Label_BtnTitle").gameObject;
			goalTitle.GetComponent<UILabel>().text = "Auto ESP";



			// goal is reused here for another control; the collider is added one frame before
			// activation, and ResizeCollider then fits it to the widget.
			goal = SearchObject(this.ui_mgr.SettingsBtn, "Btn_MenuOption_Set01");
			goal.AddComponent<BoxCollider>();
			yield return null;
			goal.SetActive(true);
			goal.GetComponent<UIWidget>().ResizeCollider();
			// Drags that start on this control scroll the main scroll view instead of being
			// swallowed.
			UIDragScrollView uiDragScrollView = goal.AddComponent<UIDragScrollView>();
			uiDragScrollView.scrollView = this.gObjMainScrollView.GetComponent<UIScrollView>();

			// SettingsBtn is the only entry, so PlayForwardObj and PlayReverseObj tween just that
			// object.
			this._tweenList.Add(this.ui_mgr.SettingsBtn);



			// SetupOnOff depends on gObjToggles, sliders and gObjMainScrollView set above and on
			// the Btn_Set04 clone, so it must stay after them.
			this.SetupReturenButton();
			this.SetupOnOff();

			yield return null;
			
			this._state = OptionMenu_Settings.OPTIONMENU_STATE.TOP;

			Transform trans = this.ui_mgr._Navi[3].transform.FindChild("Main_Scroll Bar");
			this.gObjSubPanel = trans.gameObject;
			// The scroll bar under _Navi[3] is reset to 0 before it is shown.
			this.gObjSubPanel.GetComponent<UIScrollBar>().value = 0.0f;
			this.gObjSubPanel.SetActive(true);
			this._loadEnd = true;
			// Clearing IsInput unlocks OnClick_OptionMenuReturn, so the screen can be left only
			// from this point.
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			// forwardSettingButtons and PlayForwardObj both start forward tweens on SettingsBtn.
			this.forwardSettingButtons();
			this.PlayForwardObj();
			yield break;
		}

		protected override void PostRequest()
		{
		}

		protected override void PostFadeIn()
		{
		}

		protected override void StartFadeIn()
		{
			this._statePhase = OptionMenu_Base.STATE_PHASE.FADE_IN;
		}

		/// <summary>
		/// Called by the base class; returns at once until Initialize sets _loadEnd.
		/// </summary>
		protected override void Main()
		{
			if (!this._loadEnd)
			{
				return;
			}
			switch (this._state)
			{
				case OPTIONMENU_STATE.INIT:
					{
						break;
					}
				case OPTIONMENU_STATE.TOP:
					{
						this.OnClick_AndroidBackKey();
						break;
					}
			}
		}

		/// <summary>
		/// Hides the panel, releases group 5 and removes the handler added in Initialize.
		/// </summary>
		public override void Finish()
		{
			this.ui_mgr.SettingsBtn.SetActive(false);
			TBaudio.ReleaseGroup(5);
			Common.Menu.CommonMoveScene._moveSceneEvent -= CallMoveScene;
		}

		/// <summary>
		/// UIButtonMessage calls the method whose name is given as a string, so renaming
		/// OnClick_OptionMenuReturn breaks the back button without a compile error.
		/// </summary>
		protected override void SetupReturenButton()
		{
			UIButtonMessage component = GameObject.Find("FrontPanel/Main_BackBtn").GetComponent<UIButtonMessage>();
			component.target = base.gameObject;
			component.functionName = "OnClick_OptionMenuReturn";
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(((ushort)168)));
		}

		protected void SetBtnEvent(GameObject gObj, int btnType)
		{
		}

		private void PlayReverseObj()
		{
			for (int i = 0; i < this._tweenList.Count; i++)
			{
				PlayBack(this._tweenList[i]);
			}
		}

		private void PlayForwardObj()
		{
			for (int i = 0; i < this._tweenList.Count; i++)
			{
				PlayForward(this._tweenList[i]);
			}
		}

		/// <summary>
		/// Escape follows the same return path as the on-screen back button.
		/// </summary>
		protected override void OnClick_AndroidBackKey()
		{
			if (TBinput.GetKeyDown(TBinput.KEYPAGE.DEFAULT, KeyCode.Escape, false, false, false, false))
			{
				this.OnClick_OptionMenuReturn();
				return;
			}
		}
		/// <summary>
		/// The first call sets IsInput and starts saving, and later presses return early. Nothing
		/// in this method clears the flag, so one press is enough.
		/// </summary>
		protected void OnClick_OptionMenuReturn()
		{
			if (AttractInput.AttractUserInput.Singleton.IsInput)
			{
				return;
			}
			AttractInput.AttractUserInput.Singleton.IsInput = true;
			StartCoroutine(this.saveLocalData());
		}

		/// <summary>
		/// Puts the screen back into TOP so Main resumes polling Escape.
		/// </summary>
		protected void Call_ResultDlgEndAnim()
		{
			this._state = OPTIONMENU_STATE.TOP;
		}

		/// <summary>
		/// Reverses the tween on every _Navi entry.
		/// </summary>
		private void PlayReverseAll()
		{
			for (int i = 0; i < this.ui_mgr._Navi.Length; i++)
			{
				GameObject gameObject = this.ui_mgr._Navi[i];
				PlayBack(gameObject);
			}
		}

		/// <summary>
		/// SetStartToCurrentValue makes each tween start from the panel's present alpha and
		/// position, so the forward play does not jump.
		/// </summary>
		private void forwardSettingButtons()
		{
			this.ui_mgr.SettingsBtn.SetActive(true);
			this.ui_mgr.SettingsBtn.GetComponent<TweenAlpha>().SetStartToCurrentValue();
			this.ui_mgr.SettingsBtn.GetComponent<TweenPosition>().SetStartToCurrentValue();
			this.ui_mgr.SettingsBtn.GetComponent<TweenAlpha>().PlayForward();
			this.ui_mgr.SettingsBtn.GetComponent<TweenPosition>().PlayForward();
		}

		/// <summary>
		/// Paths come in On/Off pairs: indexes 0/1 BGM, 2/3 SE, 4/5 voice and 6/7 Auto ESP. The
		/// callbacks below index gObjToggles by this order. Every path must exist, or reading
		/// .gameObject from a null FindChild result throws.
		/// </summary>
		private void SetupOnOff()
		{
			string[] array = new string[]
			{
				"MenuOption_001/Btn_Set01/Btn_MenuOption_On",
				"MenuOption_001/Btn_Set01/Btn_MenuOption_Off",
				"MenuOption_001/Btn_Set02/Btn_MenuOption_On",
				"MenuOption_001/Btn_Set02/Btn_MenuOption_Off",
				"MenuOption_001/Btn_Set03/Btn_MenuOption_On",
				"MenuOption_001/Btn_Set03/Btn_MenuOption_Off",
				"MenuOption_001/BattleOption/Btn_Set04/Btn_MenuOption_On",
				"MenuOption_001/BattleOption/Btn_Set04/Btn_MenuOption_Off"
			};
			GameObject gameObject = null;
			UIDragScrollView uIDragScrollView = null;
			for (int i = 0; i < array.Length; i++)
			{
				gameObject = this.ui_mgr.SettingsBtn.transform.FindChild(array[i]).gameObject;
				uIDragScrollView = gameObject.AddComponent<UIDragScrollView>();
				uIDragScrollView.scrollView = this.gObjMainScrollView.GetComponent<UIScrollView>();
				this.gObjToggles.Add(gameObject);
			}
			// Each On toggle takes the flag and its Off partner the negation, so exactly one
			// toggle per pair starts checked.
			this.gObjToggles[0].GetComponent<UIToggle>().value = this.ui_mgr.SoundBGM;
			this.gObjToggles[0].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclikBGMOn)));
			this.gObjToggles[1].GetComponent<UIToggle>().value = !this.ui_mgr.SoundBGM;
			this.gObjToggles[1].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclikBGMOff)));
			this.gObjToggles[2].GetComponent<UIToggle>().value = this.ui_mgr.SoundSE;
			this.gObjToggles[2].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclikSEOn)));
			this.gObjToggles[3].GetComponent<UIToggle>().value = !this.ui_mgr.SoundSE;
			this.gObjToggles[3].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclikSEOff)));
			this.gObjToggles[4].GetComponent<UIToggle>().value = this.ui_mgr.SoundCV;
			this.gObjToggles[4].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclikCVOn)));
			this.gObjToggles[5].GetComponent<UIToggle>().value = !this.ui_mgr.SoundCV;
			this.gObjToggles[5].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclikCVOff)));
			this.gObjToggles[6].GetComponent<UIToggle>().value = this.ui_mgr.UseAutoSkillWithBattle;
			this.gObjToggles[6].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclickAEOn)));
			this.gObjToggles[7].GetComponent<UIToggle>().value = !this.ui_mgr.UseAutoSkillWithBattle;
			this.gObjToggles[7].GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onclickAEOff)));
			// Only the Auto ESP pair stays visible; the sound pairs and their titles are hidden,
			// and the sliders handle the sound settings.
			this.gObjToggles[0].SetActive(false);
			this.gObjToggles[1].SetActive(false);
			this.gObjToggles[2].SetActive(false);
			this.gObjToggles[3].SetActive(false);
			this.gObjToggles[4].SetActive(false);
			this.gObjToggles[5].SetActive(false);
			this.gObjToggles[6].SetActive(true);
			this.gObjToggles[7].SetActive(true);

			string[] array2 = new string[]
			{
				"MenuOption_001/Btn_Set01/Label_BtnTitle",
				"MenuOption_001/Btn_Set02/Label_BtnTitle",
				"MenuOption_001/Btn_Set03/Label_BtnTitle"
			};

			for (int i = 0; i < array2.Length; i++)
			{
				gameObject = this.ui_mgr.SettingsBtn.transform.FindChild(array2[i]).gameObject;
				gameObject.SetActive(false);
			}
			gameObject = this.ui_mgr.SettingsBtn.transform.FindChild("MenuOption_001/BattleOption/Btn_Set04/Label_BtnTitle").gameObject;
			gameObject.SetActive(true);

			string[] array3 = new string[]
			{
				"MenuOption_002/Slider_Set01",
				"MenuOption_002/Slider_Set02",
				"MenuOption_002/Slider_Set03"
			};
			// The slider order, 0 BGM, 1 SE, 2 voice, must match the handlers bound below.
			for (int i = 0; i < array3.Length; i++)
			{
				gameObject = this.ui_mgr.SettingsBtn.transform.FindChild(array3[i]).gameObject;
				sliders.Add(gameObject.GetComponent<UISlider>());
			}

			// Saved volumes are applied before the onChange handlers are added, so these
			// assignments do not trigger the handlers.
			sliders[0].value = LocalSaveData.GetBGMVolume();
			sliders[1].value = LocalSaveData.GetSEVolume();
			sliders[2].value = LocalSaveData.GetVoiceVolume();

			sliders[0].onChange.Add(new EventDelegate(this.onChangeSliderBGM));
			sliders[1].onChange.Add(new EventDelegate(this.onChangeSliderSE));
			sliders[2].onChange.Add(new EventDelegate(this.onChangeSliderVOICE));

			// onChange applies the volume live, and onDragFinished stores it in LocalSaveData only
			// when the drag ends. LocalSaveData.Save runs in saveLocalData.
			sliders[0].onDragFinished = new UIProgressBar.OnDragFinished(this.PlayTestBGM);
			sliders[1].onDragFinished = new UIProgressBar.OnDragFinished(this.PlayTestSE);
			sliders[2].onDragFinished = new UIProgressBar.OnDragFinished(this.PlayTestVOICE);
		}

		/// <summary>
		/// Changes only the live BGM category volume; nothing is stored here.
		/// </summary>
		void onChangeSliderBGM()
		{
			TBaudio.SetCategoryVolume(TBaudio.VOLUME_CATEGORY_ID.BGM, sliders[0].value);
		}

		/// <summary>
		/// Only stores the BGM volume; unlike the SE and voice handlers, it plays no sample.
		/// </summary>
		void PlayTestBGM()
		{
			LocalSaveData.SetVolumeBGM(sliders[0].value);
		}

		void onChangeSliderSE()
		{
			TBaudio.SetCategoryVolume(TBaudio.VOLUME_CATEGORY_ID.SE, sliders[1].value);
		}

		/// <summary>
		/// Plays sound 2 as a sample, then stores the SE volume.
		/// </summary>
		void PlayTestSE()
		{
			TBaudio.Play(2);
			LocalSaveData.SetVolumeSE(sliders[1].value);
		}

		void onChangeSliderVOICE()
		{
			TBaudio.SetCategoryVolume(TBaudio.VOLUME_CATEGORY_ID.VOICE, sliders[2].value);
		}

		/// <summary>
		/// Plays sound 3604, passing the slider value as the second argument, then stores the voice
		/// volume.
		/// </summary>
		void PlayTestVOICE()
		{
			TBaudio.Play(3604, sliders[2].value);
			LocalSaveData.SetVolumeVOICE(sliders[2].value);
		}

		/// <summary>
		/// Scene-move handler: releases group 5 when the scene changes before Finish runs.
		/// </summary>
		void CallMoveScene()
		{
			TBaudio.ReleaseGroup(5);
		}

		/// <summary>
		/// The checked toggle is disabled so a second tap cannot uncheck it, and its partner is
		/// enabled and cleared. The flag is written and stored only when it actually changes; for
		/// example, tapping On while SoundBGM is already true skips the save. The five callbacks
		/// below follow the same pattern for their pairs.
		/// </summary>
		void onclikBGMOn()
		{
			this.gObjToggles[0].GetComponent<UIToggle>().value = true;
			this.gObjToggles[0].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[1].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[1].GetComponent<UIToggle>().value = false;
			if (!this.ui_mgr.SoundBGM)
			{
				this.ui_mgr.SoundBGM = true;
				LocalSaveData.SetEnableBGM(this.ui_mgr.SoundBGM);
			}
		}

		void onclikBGMOff()
		{
			this.gObjToggles[1].GetComponent<UIToggle>().value = true;
			this.gObjToggles[1].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[0].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[0].GetComponent<UIToggle>().value = false;
			if (this.ui_mgr.SoundBGM)
			{
				this.ui_mgr.SoundBGM = false;
				LocalSaveData.SetEnableBGM(this.ui_mgr.SoundBGM);
			}
		}

		void onclikSEOn()
		{
			this.gObjToggles[2].GetComponent<UIToggle>().value = true;
			this.gObjToggles[2].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[3].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[3].GetComponent<UIToggle>().value = false;
			if (!this.ui_mgr.SoundSE)
			{
				this.ui_mgr.SoundSE = true;
				LocalSaveData.SetEnableSE(this.ui_mgr.SoundSE);
			}
		}

		void onclikSEOff()
		{
			this.gObjToggles[3].GetComponent<UIToggle>().value = true;
			this.gObjToggles[3].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[2].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[2].GetComponent<UIToggle>().value = false;
			if (this.ui_mgr.SoundSE)
			{
				this.ui_mgr.SoundSE = false;
				LocalSaveData.SetEnableSE(this.ui_mgr.SoundSE);
			}
		}

		void onclikCVOn()
		{
			this.gObjToggles[4].GetComponent<UIToggle>().value = true;
			this.gObjToggles[4].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[5].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[5].GetComponent<UIToggle>().value = false;
			if (!this.ui_mgr.SoundCV)
			{
				this.ui_mgr.SoundCV = true;
				LocalSaveData.SetEnableVOICE(this.ui_mgr.SoundCV);
			}
		}

		void onclikCVOff()
		{
			this.gObjToggles[5].GetComponent<UIToggle>().value = true;
			this.gObjToggles[5].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[4].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[4].GetComponent<UIToggle>().value = false;
			if (this.ui_mgr.SoundCV)
			{
				this.ui_mgr.SoundCV = false;
				LocalSaveData.SetEnableVOICE(this.ui_mgr.SoundCV);
			}
		}

		/// <summary>
		/// Auto ESP is stored through LocalSaveData.Battle, not the sound setters.
		/// </summary>
		void onclickAEOn()
		{
			this.gObjToggles[6].GetComponent<UIToggle>().value = true;
			this.gObjToggles[6].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[7].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[7].GetComponent<UIToggle>().value = false;
			if (!this.ui_mgr.UseAutoSkillWithBattle)
			{
				this.ui_mgr.UseAutoSkillWithBattle = true;
				LocalSaveData.Battle.SetAutoESP(this.ui_mgr.UseAutoSkillWithBattle);
			}
		}

		void onclickAEOff()
		{
			this.gObjToggles[7].GetComponent<UIToggle>().value = true;
			this.gObjToggles[7].GetComponent<UIToggle>().enabled = false;

			this.gObjToggles[6].GetComponent<UIToggle>().enabled = true;
			this.gObjToggles[6].GetComponent<UIToggle>().value = false;
			if (this.ui_mgr.UseAutoSkillWithBattle)
			{
				this.ui_mgr.UseAutoSkillWithBattle = false;
				LocalSaveData.Battle.SetAutoESP(this.ui_mgr.UseAutoSkillWithBattle);
			}
		}

		/// <summary>
		/// Reads which button closed the dialog held in gObjTweenSoundDecidePanel. RIGHT opens a
		/// second common dialog and stores it in the same field so callbackSecond reads its result.
		/// Any other choice unchecks the toggle and restores scrolling and input.
		/// </summary>
		void callbackFirst()
		{
			CommonDlgCtrl002 component = this.gObjTweenSoundDecidePanel.GetComponent<CommonDlgCtrl002>();
			if (component._inputBtnType == CommonDlgCtrl002.INPUTBTN_TYPE.RIGHT)
			{
				CommonDlgCtrl002 commonDialog = UIToolCommon.CreateCommonDialog();
				this.gObjTweenSoundDecidePanel = commonDialog.gameObject;
				commonDialog.CommonDlg02_Initialize(false, 99, new CommonDlgCtrl002.CommonDlg_EndCallback(this.callbackSecond), true, false, "FADE_SCREEN", 1);
			}
			else
			{
				this.gObjToggles[8].GetComponent<UIToggle>().value = false;
				this.gObjMainScrollView.GetComponent<UIScrollView>().enabled = true;
				this.uiScrollBar.enabled = true;
				AttractInput.AttractUserInput.Singleton.IsInput = false;
			}
		}

		/// <summary>
		/// Both branches leave toggle 9 enabled and unchecked; only RIGHT checks and locks toggle
		/// 8. Either way, input and scrolling are restored afterward.
		/// </summary>
		void callbackSecond()
		{
			CommonDlgCtrl002 component = this.gObjTweenSoundDecidePanel.GetComponent<CommonDlgCtrl002>();
			if (component._inputBtnType == CommonDlgCtrl002.INPUTBTN_TYPE.RIGHT)
			{
				this.gObjMainScrollView.GetComponent<UIScrollView>().enabled = true;
				this.gObjToggles[8].GetComponent<UIToggle>().value = true;
				this.gObjToggles[8].GetComponent<UIToggle>().enabled = false;
				this.gObjToggles[9].GetComponent<UIToggle>().enabled = true;
				this.gObjToggles[9].GetComponent<UIToggle>().value = false;
			}
			else
			{
				this.gObjToggles[8].GetComponent<UIToggle>().value = false;
                this.gObjToggles[9].GetComponent<UIToggle>().enabled = true;
				this.gObjToggles[9].GetComponent<UIToggle>().value = false;
            }
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			this.uiScrollBar.enabled = true;
			this.gObjMainScrollView.GetComponent<UIScrollView>().enabled = true;
		}

		/// <summary>
		/// Reverses the panel's alpha and scale tweens, with EndClearAnimation set to run when the
		/// alpha tween finishes, then re-enables buttons, input and scrolling.
		/// </summary>
		void dlgCancel()
		{
			
			TweenAlpha component = this.gObjTweenSoundDecidePanel.GetComponent<TweenAlpha>();

			component.AddOnFinished(new EventDelegate(new EventDelegate.Callback(this.EndClearAnimation)));
			component.PlayReverse();
			this.gObjTweenSoundDecidePanel.GetComponent<TweenScale>().PlayReverse();
			AttractInput.AttractUserInput.Singleton.ButtonInputActiveChange(true);
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			this.gObjMainScrollView.GetComponent<UIScrollView>().enabled = true;
		}

		public void EndClearAnimation()
		{
			
		}

		/// <summary>
		/// The reverse tween starts, one frame passes, Save writes the values set by the callbacks,
		/// and after one more frame the fade-out begins and the TOP layout is requested. IsInput
		/// stays set, so no return press is accepted during the exit.
		/// </summary>
		private IEnumerator saveLocalData()
		{
			this.PlayReverseObj();
			yield return null;
			LocalSaveData.Save();
			yield return null;
			this._statePhase = OptionMenu_Base.STATE_PHASE.FADE_OUT;
			this.ui_mgr.NextLayout(OptionMenuManager.OPTION_LAYOUT.TOP);
			yield break;
		}
	}
}
