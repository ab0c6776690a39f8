/*
 * Builds the top menu of the compose scene. Initialize instantiates the UI prefab under the "2DUI"
 * root and collects one squad button per COMPOSE_MODE value. It attaches a UIButtonMessage to each
 * button, so a click calls the matching Select_ method on this component by name. Each Select_
 * method passes its mode as an int to the callback stored by SetCallback. Initialize also shows a
 * badge counting units flagged new, and calls SetCampaign with an empty list, which hides the
 * campaign window until a caller passes event data. Awake fills the handler names that Initialize
 * reads, so it must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace composeScene
{
	public class UnitLayoutTop : UnitLayoutBase
	{
		public delegate void CallBackFunc(int mode);

		/// <summary>
		/// Null until SetCallback is called; every Select_ handler checks it, so clicks before then
		/// have no effect.
		/// </summary>
		private CallBackFunc		callback;
		/// <summary>
		/// Indexed by COMPOSE_MODE value and filled in Initialize from objects named
		/// "Btn_SquadMenu_00" plus the index.
		/// </summary>
		private GameObject[]		m_squad_button = new GameObject[(int)COMPOSE_MODE.COMPOSE_MODE_MAX];
		/// <summary>
		/// Per-mode names of the methods that UIButtonMessage invokes on this component. Renaming a
		/// Select_ method without changing its string here leaves that button without a handler.
		/// </summary>
		private string[]			m_squad_button_function = new string[(int)COMPOSE_MODE.COMPOSE_MODE_MAX];

		private GameObject			uiObject;

		private Dictionary<int, UISprite>	spriteTable = new Dictionary<int, UISprite>();
		
		//from layout47 のために追加notice_62
		private static readonly string			LABEL_CAMPAIGN			= "Label_Campaign";
		/// <summary>
		/// Both objects are looked up by name and hidden in Initialize.
		/// </summary>
		private static readonly string[]		FONT_CAMPAIGN		= { "Font_Campaign01", "Font_Campaign02" };
		private static readonly int[]			CAMPAIGN_COLORTYPE	= { 4, 5 };


		
		/// <summary>
		/// Gives the base class the instantiated prefab; null until Initialize runs.
		/// </summary>
		protected override GameObject InstanceObject
		{
			get
			{
				return uiObject;
			}
		}
	
		//RESOURCE
		public override int[] LODNumbers {
			get {
				return new int[] {
					101,
				};
			}
		}
		
		//RECRUITEXTRA
		private float							prevNewUnitCountPosX							= float.MinValue;
		/// <summary>
		/// Set only when a "Label_Campaign" object exists; CheckCampaignExits writes the active
		/// campaign's name into it.
		/// </summary>
		private UILabel eventNameLabel;
		/// <summary>
		/// Cached so SetActive can toggle every button; null before Initialize, which SetActive
		/// checks for.
		/// </summary>
		private UIButton[] allButtons;
		void Awake()
		{
			m_squad_button_function[(int)COMPOSE_MODE.NORMAL]		= "Select_COMPOSE_UNIT";
			m_squad_button_function[(int)COMPOSE_MODE.FUSION]		= "Select_BUILD_UP";
			m_squad_button_function[(int)COMPOSE_MODE.EVOLUTION]	= "Select_EVOL";
			m_squad_button_function[(int)COMPOSE_MODE.MEDAL]		= "Select_MEDALS";
			m_squad_button_function[(int)COMPOSE_MODE.TRANSFER]		= "Select_TRANSFER";
			m_squad_button_function[(int)COMPOSE_MODE.OVERVIEW]		= "Select_OVERVIEW";
			m_squad_button_function[(int)COMPOSE_MODE.DIRECTORY]	= "Select_DIRECTORY";
		}

		//override 他のsceneから初めてここに来たときの処理
		public override System.Collections.IEnumerator Initialize()
		{			   
			GameObject		rootObject = GameObject.Find( "2DUI" );
			uiObject = AttractInput.AttractUserInput.Singleton.CreateObjectFromTable(101);
			uiObject.transform.parent = rootObject.transform;
			
			RegisterTweenAnimation<UITweener>(uiObject,0, true, true);
			
			yield return null;

			for (int i = (int)COMPOSE_MODE.NORMAL; i < (int)COMPOSE_MODE.COMPOSE_MODE_MAX; ++i)
			{
				// Example: index 3 gives "Btn_SquadMenu_003"; the fixed "00" prefix matches names
				// only for indices 0 to 9.
				string name = "Btn_SquadMenu_00" + i;
				GameObject button = SearchObject(uiObject, name);
				m_squad_button[(int)i] = button;
			}

			SetNewUnitCount();

			// The parameterless GetComponentsInChildren skips inactive objects, so buttons under
			// inactive children at this point are never toggled by SetActive.
			allButtons = uiObject.gameObject.GetComponentsInChildren<UIButton>();
			
			// Must follow the loop above, because it reads m_squad_button; a button not found by
			// name fails in AddComponent.
			AddUIButtonMessage();
			
			//from layout47 のために追加notice_62 
			for (int i = 0; i < 2; ++i)
			{
				GameObject lbl_object = SearchObject(uiObject, FONT_CAMPAIGN[i]);
				if (lbl_object != null) { lbl_object.SetActive(false); }
			}
			
			GameObject obj = SearchObject(uiObject, LABEL_CAMPAIGN);
			if (obj != null)
			{
				eventNameLabel = obj.GetComponent<UILabel>();
				AttractInput.AttractUserInput.Singleton.SettingRodinFont(eventNameLabel.gameObject);
				eventNameLabel.text = string.Empty;
			}

			// An empty list makes CheckCampaignExits return false, so "Win_Campaign_Set01" starts
			// hidden.
			SetCampaign(new List<REM_STRUCT_event_data>());
		}
		
		/// <summary>
		/// Switches the enabled flag of each cached button before the base handling, so input stays
		/// off while the layout is inactive.
		/// </summary>
		public override void SetActive( bool f )
		{
			if (allButtons != null)
			{
				for(int i = 0; i < allButtons.Length; i++){
					allButtons[i].enabled = f;
				}
			}
			
			base.SetActive( f );
		}

		//ボタンメッセージ追加処理============================================================
		private void AddUIButtonMessage()
		{
			for (int i = (int)COMPOSE_MODE.NORMAL; i < (int)COMPOSE_MODE.COMPOSE_MODE_MAX; ++i )
				AddUIButtonMessage(m_squad_button[i], gameObject, m_squad_button_function[i]);
		}

		/// <summary>
		/// Each call adds a new UIButtonMessage; a null or empty name leaves the component's
		/// default functionName in place.
		/// </summary>
		private void AddUIButtonMessage( GameObject button, GameObject target, string function_name )
		{
			UIButtonMessage script 	= button.AddComponent<UIButtonMessage>();
			script.target 			= target;
			if ( function_name != null && function_name.Length > 0 )
				script.functionName	= function_name;
		}

		//オブジェクト削除処理===============================================================
		private void DestroyUIButtonMessage()
		{
			for (int i = (int)COMPOSE_MODE.NORMAL; i < (int)COMPOSE_MODE.COMPOSE_MODE_MAX; ++i )
				DestroyUIButtonMessage(m_squad_button[i]);
		}

		private void DestroyUIButtonMessage( GameObject button )
		{
			// Removes only the first UIButtonMessage found; Object.Destroy takes effect at the end
			// of the frame.
			UIButtonMessage script = button.GetComponent<UIButtonMessage>();
			if ( script != null ) {
				Object.Destroy( script );
			}
		}

		//RECRUITADD
		//	新しくゲットしたUnit数の表示
		public void SetNewUnitCount()
		{
			// Counts units flagged new, capped at 99. Example: 12 new units gives count 12 and
			// bOver false, so the digits are drawn, the plus sign is hidden and the digit set
			// moves 8 units right of its first seen x. With 0 new units the whole badge is hidden,
			// and nothing in this method makes it active again.
			int[]	unitKey	= UnitDataInfo.GetUnitDataListKeys();

			int		count	= 0;

			bool	bOver	= false;

			for( int i = 0; i < unitKey.Length; ++i ) 
			{
				if( UnitDataInfo.GetIsNew( unitKey[i] ) == true )
				{
					count++;
				}

				// Checked after the increment, so exactly 99 new units already sets bOver and
				// shows the plus sign.
				if( count >= 99 )
				{
					bOver	= true;
					count	= 99;
					break;
				}
			}

			GameObject[]	objNumNewCount	= new GameObject[2];
			int[]			num				= new int[2];

			// Fixed child paths; if a node is renamed, FindChild returns null and .gameObject
			// throws.
			GameObject		objWinNewCount	= uiObject.transform.FindChild("Btn_SquadMenu_Set06/Btn_SquadMenu_006/Win_NewCount_Set01").gameObject;
			objNumNewCount[0]				= objWinNewCount.transform.FindChild("Num_NewCount_Set/Num_NewCount_001").gameObject;
			objNumNewCount[1]				= objWinNewCount.transform.FindChild("Num_NewCount_Set/Num_NewCount_002").gameObject;
			GameObject objFont				= objWinNewCount.transform.FindChild("Font_NewCount_Plus").gameObject;

			if( count > 0 )
			{
				// The array from NumberNumData is drawn into the two digit objects using the
				// "Main_Num02_" sprites.
				num = AttractInput.AttractUserInput.Singleton.NumberNumData( count );
				UpdateNumberSprite( objNumNewCount, num, "Main_Num02_", "D1" );
		
				objFont.SetActive( bOver );

				//位置調整
				if( bOver == false )
				{
					Transform	trans		= objWinNewCount.transform.FindChild("Num_NewCount_Set");

					float		positionX	= trans.transform.localPosition.x;

					// The first x seen is kept as the base, so repeated calls always place the set
					// at base + 8 instead of moving it another 8 each time.
					if( prevNewUnitCountPosX == float.MinValue )
					{
						prevNewUnitCountPosX	= trans.transform.localPosition.x;
					}

					positionX	= prevNewUnitCountPosX + 8f;

					TBtransform.SetLocalPositionX( trans, positionX );
				}
			}
			else
			{
				objWinNewCount.SetActive( false );
			}
		}

		public override void SetVisibility( bool f )
		{
			base.SetVisibility(f);
			
			if (uiObject != null)
			{
				uiObject.SetActive(f);
			}
		}

		//コールバック処理
		//---------------------------------------
		public void SetCallback(CallBackFunc func)
		{
			// Replaces any earlier callback; passing null turns every squad button into a no-op.
			callback = func;
		}

		//ボタン入力時の処理========================================================
		private void Select_COMPOSE_UNIT()
		{
			// The Select_ methods are reached only by name through UIButtonMessage, never called
			// directly here.
			if( callback != null )
				callback((int)COMPOSE_MODE.NORMAL);
		}

		private void Select_BUILD_UP()
		{
			if( callback != null )
				callback((int)COMPOSE_MODE.FUSION);
		}

		private void Select_EVOL()
		{
			if( callback != null )
				callback((int)COMPOSE_MODE.EVOLUTION);
		}

		private void Select_MEDALS()
		{
			if (callback != null)
				callback((int)COMPOSE_MODE.MEDAL);
		}

		private void Select_TRANSFER()
		{
			if (callback != null)
				callback((int)COMPOSE_MODE.TRANSFER);
		}
		
		private void Select_OVERVIEW()
		{
			if (callback != null)
			{
				callback((int)COMPOSE_MODE.OVERVIEW);
			}
		}

		private void Select_DIRECTORY()
		{
			if (callback != null)
			{
				callback((int)COMPOSE_MODE.DIRECTORY);
			}
		}
		
		//from layout47 のために追加notice_62
		public void SetCampaign(List<REM_STRUCT_event_data> infoList)
		{
			// Looks the window up on each call and returns without change if it is absent.
			GameObject obj = AttractInput.AttractUserInput.Singleton.SearchObject(uiObject, "Win_Campaign_Set01");
			
			if (obj == null)
			{
				return;
			}
			
			bool isExists = CheckCampaignExits(infoList);
			
			obj.SetActive(isExists);
		}
		
		private bool CheckCampaignExits(List<REM_STRUCT_event_data> inList)
		{
			// Compares each event's end_date with the current UTC time as a Unix time value. It
			// stops at the first event that has not ended and writes that event's category name
			// into the label. Example: with now 1000 and end dates 900 and 1200, the first is
			// skipped and the second names the campaign. An empty or fully expired list returns
			// false and leaves the label as it was.
			int nowUnixTime = Common.UnixTime.FromDateTime(System.DateTime.UtcNow);
			
			bool isExits = false;
			
			if (inList.Count > 0)	//リストに1つでも有効なキャンペーンがあれば
			{
				foreach (REM_STRUCT_event_data data in inList)
				{
					if (data.end_date > nowUnixTime)	//有効なキャンペーンであるかの確認
					{
						isExits = true;
						if (eventNameLabel != null)
						{
							eventNameLabel.text = g_db.EventCategoryType.get_campaignName(data.type);
						}
						break;
					}
				}
			}
			
			return isExits;
		}
	}
}
