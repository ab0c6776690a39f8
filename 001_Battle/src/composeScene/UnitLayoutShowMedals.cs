/*
 * Drives the combo-medal exchange screen. Initialize instantiates the table-104 layout under the
 * "2DUI" root and fills the list of post-exchange table IDs, and the button and count methods rely
 * on both. Twelve medal buttons are grouped into sets of 3, 4, 4 and 1, and each method maps a
 * flat medal index onto "Btn_SetNN/Btn_Medal_NNN" child paths from that grouping. initMedals and
 * ReSetButtonEffect compare owned counts with each medal's conversion cost and switch buttons
 * between enabled and disabled looks, skipping indices 2 and 11. UpdateMedalNum redraws the
 * owned-count digits.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using AttractInput;

/// <summary>
/// ID
///104	コンボボード
///105	コンボメダル
///112	確認ダイアログ
///135	コンボメダル_STEP0です
///136	コンボメダル_メダル変換ゲート有
///137	コンボメダル_メダル変換ゲート無
///139	コンボメダルリスト画面
/// </summary>
namespace composeScene
{
	public class UnitLayoutShowMedals : UnitLayoutBase
	{
		/// <summary>
		/// Root of the instantiated layout. It stays null until Initialize runs, which
		/// SetVisibility checks but the button and count methods do not.
		/// </summary>
		private GameObject m_objComboMedals = null;
		/// <summary>
		/// Holds IDs 10 through 20 indexed by flat medal index, so index 10 is the last that can be
		/// looked up; index 11 is always skipped before any lookup.
		/// </summary>
		private List<int> m_medalAfterId;//交換後のメダルをtableから検索するのに必要
		/// <summary>
		/// Holds only the button most recently visited by initMedals.
		/// </summary>
		private GameObject buttonObj;//Active状態を変更するのに必要

		protected override GameObject InstanceObject
		{
			get
			{
				return this.m_objComboMedals;
			}
		}

		public override int[] LODNumbers
		{
			get
			{
				// 「コンボメダル画面」と「コンボメダル画面（TBU）」に依存しています
				return new int[] { 104, 105 };
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override System.Collections.IEnumerator
			Initialize()
		{
			GameObject object2DUI = GameObject.Find("2DUI");
			GameObject objInstanced = AttractUserInput.Singleton.CreateObjectFromTable(104);
			this.m_medalAfterId=new List<int>();
			// Eleven entries: index 0 maps to 10 and index 10 maps to 20.
			for(int i=0;i<11;i++) this.m_medalAfterId.Add( (10+i) );//変換後のメダルのテーブル中IDの配列

			// 表示オブジェクトを取得します
			objInstanced.transform.parent = object2DUI.transform;

			// このシーンで管理するGameObjectを取得しておきます
			this.m_objComboMedals = objInstanced;
			AttachFont(this.m_objComboMedals);

			// Waits one frame before registering tweens on the new layout.
			yield return null;

			RegisterTweenAnimation<TweenPosition>(this.m_objComboMedals, null);
			RegisterTweenAnimation<TweenAlpha>(this.m_objComboMedals, null);
		}


		public override void SetActive(bool isActive)
		{
			base.SetActive(isActive);
		}

		/// <summary>
		/// 表示 / 非表示を設定します
		/// </summary>
		/// <param name='visibility'>
		/// true なら表示 / false なら非表示
		/// </param>
		public override void SetVisibility(bool visibility)
		{
			base.SetVisibility(visibility);

			// Skips the toggle when called before Initialize has created the layout.
			if (this.m_objComboMedals != null)
			{
				this.m_objComboMedals.SetActive(visibility);
			}
		}

		//ボタンを押せなくする
		public void ReSetButtonEffect(List<int> numOfHaving)
		{
			// Medals per set; the four counts sum to 12, matching the loop bound.
			int[] medalInSet = {3,4,4,1};
			int idx_Set=0;
			int indexInSet=0;

			for(int ix=0;ix<12;ix++)
			{
				// Indices 2 and 11 get no button state change, but they still advance the set
				// counters so later indices land in the right set.
				if(ix!=2 && ix != 11)
				{
					// numOfHaving needs at least 12 entries, one per flat index.
					if(numOfHaving[ix]<g_db.ItemParam.get_Convert_BeforeNum(this.m_medalAfterId[ix]))//交換対象メダルの個数不足 
						DisableButtonEffect(idx_Set,ix);
					else
					{
						EnableButtonEffect(idx_Set,ix);
					}
				}

				indexInSet++;
				// Gives ix 0-2 in set 0, ix 3-6 in set 1, ix 7-10 in set 2 and ix 11 in set 3.
				if(indexInSet>=medalInSet[idx_Set])
				{
					idx_Set++;
					indexInSet=0;
				}
			}//for(int ix=0;ix<12;ix++)
		}



		public void DisableButtonEffect(int indexSet,int index)
		{
			// Paths use 1-based numbers: indexSet 1 and index 5 give "Btn_Set02/Btn_Medal_006". A
			// missing child makes .gameObject throw.
			GameObject btnObj = this.m_objComboMedals.transform.FindChild("Btn_Set" + (indexSet+1).ToString("d2")
																	   + "/Btn_Medal_"+(index+1).ToString("d3")).gameObject;
			GameObject setObj = this.m_objComboMedals.transform.FindChild("Btn_Set" + (indexSet+1).ToString("d2")).gameObject;
			GameObject countObj = setObj.transform.FindChild("Btn_Medal_"+(index+1).ToString("d3")+"/Num_Medal_Set").gameObject;
			GameObject numObj = setObj.transform.FindChild("Btn_Medal_"+(index+1).ToString("d3")+"/Btn_Mark").gameObject ;

			GameObject[] numMedal = new GameObject[4];


			// Zero press offset and a clear press tint stop the button from reacting visually.
			btnObj.GetComponent<UIButtonOffset>().pressed.Set(0, 0, 0);
			btnObj.GetComponent<UIButton>().pressed = Color.clear;
			for(int i=0;i<4;i++)
			{
				numMedal[i] = countObj.transform.FindChild("Num_Medal_"+ (i+1).ToString("D03") ).gameObject;
				// Each component works out to 1, so from and to are both opaque white and the
				// digit tween produces no color change.
				numMedal[i].GetComponent<TweenColor>().from = new Color(1.0f/255.0f*255.0f,1.0f/255.0f*255.0f,1.0f/255.0f*255.0f,255.0f/255.0f);
				numMedal[i].GetComponent<TweenColor>().to =   new Color(1.0f/255.0f*255.0f,1.0f/255.0f*255.0f,1.0f/255.0f*255.0f,255.0f/255.0f);
			}
			numObj.GetComponent<UISprite>().enabled = false;

			// Disabling the message component stops the click from reaching its handler.
			btnObj.GetComponent<UIButtonMessage>().enabled = false;
		}
		public void EnableButtonEffect(int indexSet,int index)
		{
			GameObject btnObj =this.m_objComboMedals.transform.FindChild("Btn_Set" + (indexSet+1).ToString("d2")
																	   + "/Btn_Medal_"+(index+1).ToString("d3")).gameObject;
			GameObject setObj =this.m_objComboMedals.transform.FindChild("Btn_Set" + (indexSet+1).ToString("d2")).gameObject;
			GameObject countObj = setObj.transform.FindChild("Btn_Medal_"+(index+1).ToString("d3")+"/Num_Medal_Set").gameObject;
			GameObject numObj = setObj.transform.FindChild("Btn_Medal_"+(index+1).ToString("d3")+"/Btn_Mark").gameObject ;

			GameObject[] numMedal = new GameObject[4];

			// Restores a (2, -2, 0) press offset and a white press tint, undoing
			// DisableButtonEffect.
			btnObj.GetComponent<UIButtonOffset>().pressed.Set(2, -2, 0);
			btnObj.GetComponent<UIButton>().pressed = Color.white;
			for(int i=0;i<4;i++)
			{
				numMedal[i] = countObj.transform.FindChild("Num_Medal_"+ (i+1).ToString("D03") ).gameObject;
				// Digits tween between a red and an orange-yellow color, unlike the fixed white of
				// the disabled state.
				numMedal[i].GetComponent<TweenColor>().from =new Color(240.0f/255.0f,20.0f/255.0f,60.0f/255.0f,255.0f/255.0f);
				numMedal[i].GetComponent<TweenColor>().to =  new Color(240.0f/255.0f,180.0f/255.0f,0.158f,255.0f/255.0f);
			}
			numObj.GetComponent<UISprite>().enabled = true;

			btnObj.GetComponent<UIButtonMessage>().enabled = true;
		}

		public void UpdateMedalNum(int index,int numOfHaving)
		{
			GameObject[] numMedal = new GameObject[4];
			int indexSet=0;
			int rest = index+1;
			int[] medalInSet = {3,4,4,1};

			// Subtracts set sizes until the 1-based position is used up, which leaves the 1-based
			// set number. For index 5, rest starts at 6, drops to 3 after set 1 and to -1 after
			// set 2, so indexSet is 2.
			while(rest>0)
			{
				rest-=medalInSet[indexSet];
				indexSet++;
			}
			for(int i=0;i<4;i++)
				numMedal[i] = this.m_objComboMedals.transform.FindChild("Btn_Set" + indexSet.ToString("d2")
																	   + "/Btn_Medal_"+(index+1).ToString("d3")
																	   +"/Num_Medal_Set/Num_Medal_"+(i+1).ToString("D03")).gameObject;

			int[] numData = AttractUserInput.Singleton.NumberNumData( numOfHaving );

			UpdateNumberSprite(numMedal, numData, "Num_CostStock_001_", "D2");
		}

		public void CreateErrorDialog( CommonDlgCtrl002.CommonDlg_EndCallback endCB)
		{
			CommonDlgCtrl002 cond;
			cond = UIToolCommon.CreateCommonDialog();
			// The caller's endCB is passed through, so the caller decides what happens when the
			// dialog closes.
			cond.CommonDlg02_Initialize(false,34,endCB,true,false,"FADE_SCREEN",1);
		}

		public void initMedals(List<int> ownedMedalNumList)
		{
			int[] medalInSet = {3,4,4,1};
			int indexSet=0;
			int indexInSet=0;
			bool medalState = false;

			for(int ix=0;ix<12;ix++)
			{
				if(ix!=2 && ix != 11)//3,12番目のメダルはIDを使う必要がないので引き抜く
				{
					this.buttonObj = this.m_objComboMedals.transform.FindChild("Btn_Set" + (indexSet+1).ToString("d2")
																	   +"/Btn_Medal_"+(ix+1).ToString("d3")).gameObject;

					UIButtonMessage um=  this.buttonObj.GetComponent<UIButtonMessage>();
					// A missing UIButtonMessage is added and set to send "convertMedal" to this
					// component's GameObject. An existing one keeps its target and function.
					if(um==null)
					{
						um= this.buttonObj.AddComponent<UIButtonMessage>();
						um.target=this.gameObject;//addcomponenetを使ってuibuttonmessageを初期化
						um.functionName="convertMedal";//functionNameを設定
					}

					// A medal can be exchanged when the owned count reaches the conversion cost
					// for its post-exchange ID; an equal count passes.
					medalState = (ownedMedalNumList[ix]   >=   g_db.ItemParam.get_Convert_BeforeNum( this.m_medalAfterId[ix])) ;

					// Only a shortage changes the look here, so buttons with enough medals keep
					// whatever look they already have.
					if(medalState == false)//交換対象メダルの個数不足 
					{
						DisableButtonEffect(indexSet,ix);
					}
					um.enabled = medalState;
				}//if(ix!=2 && ix != 11)
				// Runs for all 12 indices, including 2 and 11, so ownedMedalNumList needs at least
				// 12 entries.
				UpdateMedalNum(ix, ownedMedalNumList[ix]);//メダル消耗に応じて数も更新する


				indexInSet++;
				if(indexInSet>=medalInSet[indexSet])
				{
					indexSet++;
					indexInSet=0;
				}
			}//for(int ix=0;ix<12;ix++)

		}
	}
}
