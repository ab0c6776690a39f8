/*
 * Shows the unit menu's top screen: it loads its layout, sets the header and campaign, issues the
 * base request and fades in. Choosing 1 to 7 stores the choice in _menu_id and starts a fade-out.
 * Finish then adds the matching submenu component to this object, while -1 leads back to the
 * Mypage scene. SelectedItem and OnClickReturn act only in the MAIN phase and only while input is
 * unlocked.
 */
using UnityEngine;
using System.Collections;

namespace composeScene
{
	public class UnitMenuTop : UnitMenuBase
	{
		UnitLayoutTop _layout;
		/// <summary>
		/// -1 means no submenu has been chosen.
		/// </summary>
		int _menu_id = -1;
		
		
		public override void SetupLayouts(){
			_layout = _objectManager.LayoutTop;
		}
		
		
		protected override IEnumerator Load(){
			UnitLayoutBase[] _layouts = new UnitLayoutBase[]{
				_layout,
			};
			foreach (var layout in _layouts){
				if (layout.IsLoaded) continue;
				
				AttractInput.AttractUserInput.Singleton.Load();
				// Marks the layout as loading before its resources are requested.
				layout.isLoading = true;
				layout.LoadResource();
				yield return null;
				while (! layout.IsLoaded){
					yield return null;
				}
				yield return StartCoroutine(layout.Initialize());
				layout.SetActive(false);
				layout.SetVisibility(false);
			}
			yield return null;
			yield return StartCoroutine(FinishedLoad());
		}
		
		
		protected override IEnumerator Initialize(){
			AttractInput.AttractUserInput.Singleton.SetHeaderText(g_db.UIMessageTable.get_header(152));
			
			_objectManager.AllCleanObject();
			_layout.SetCampaign(_sceneManager.getEvent);
			
			_layout.SetCallback(SelectedItem);
			_layout.SetVisibility(true);
			
			while(! _layout.gameObject.activeSelf){
				yield return null ;
			}
			// The menu stays inactive through the request and fade-in, until PostFadeIn turns it
			// on again.
			SetActive(false);
			StartRequest();
		}
		protected override void PostRequest(){
			// Backs up the previous deck data, then passes base.PostRequest to Wait with 0.5
			// seconds.
			ComposeMgr.UnitComposeManager.Instance.BackupPrevDeckData();
			
			StartCoroutine( Wait( 0.5f , delegate() { base.PostRequest();}));
		}
		
		protected override void StartFadeIn (){
			_layout.SetNewUnitCount();
			_layout.FrameIn();
			_systemPhase = SystemPhase.FADE_IN;
		}
		
		protected override void PostFadeIn (){
			_layout.SetActive(true);
			AttractInput.AttractUserInput.Singleton.IsInput = false;
			SetActive(true);
		}
		
		protected override void Main (){
		}
		
		protected override void StartFadeOut (){
			SetActive(false);
			_layout.FrameOut();
			_systemPhase = SystemPhase.FADE_OUT;
		}
		
		protected override void Finish (){
			base.Finish ();
			switch(_menu_id){
			// ユニット作成
			case 1:
				gameObject.AddComponent<UnitMenuCompose>();
				break;
			
			// ビルドアップ
			case 2:
				gameObject.AddComponent<UnitMenuBuildup>();
				break;
			
			// 進化
			case 3:
				gameObject.AddComponent<UnitMenuEvolution>();
				break;
			
			// Opens the medal exchange menu, which adds a fresh UnitMenuTop when it finishes.
			case 5:
				gameObject.AddComponent<UnitMenuShowMedals>();
				break;
			// 特訓
			case 4:
				gameObject.AddComponent<UnitMenuTransfer>();
				break;
			// 一覧
			case 6:
				gameObject.AddComponent<UnitMenuOverView>();
				break;
			case 7:
				gameObject.AddComponent<UnitMenuAliceDirectory>();
				break;
			case -1:
				// Unless _finishedByPushFutter is set, leaves for Mypage.
				if (! _finishedByPushFutter) Common.Menu.CommonMoveScene.MoveScene("Mypage");
				break;
			}
		}
		
		protected override bool IsFinishedFade (){
			return _layout.IsStopAnimation();
		}
		
		private void SelectedItem(int index){
			if(AttractInput.AttractUserInput.Singleton.IsInput == true)	return ;
			// Choices are ignored during load and fades.
			if(_systemPhase != SystemPhase.MAIN)												return ;
			
			switch(index){
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
				_menu_id = index;		// これがフェードアウト後に詳細に飛ぶ。
				_layout.SetActive(false);
				StartFadeOut();
				break;
			
			default:
				// Any other index clears the choice and starts nothing.
				_menu_id = -1;
				break;
			}
		}
		
		protected override void OnClickReturn (){
			if(AttractInput.AttractUserInput.Singleton.IsInput == true)	return ;
			if(_systemPhase != SystemPhase.MAIN)												return ;
			
			AttractInput.AttractUserInput.Singleton.IsInput = true ;
			// _menu_id is left as it is, so from its initial -1 Finish goes to Mypage.
			_layout.SetActive(false);
			
			// 1つ前のメニューに戻る
			StartFadeOut() ;
		}
	}
}
