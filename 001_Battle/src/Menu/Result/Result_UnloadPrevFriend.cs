/*
 * Runs a result step that has nothing to show. Outside editor debug it releases character art,
 * then the textures and bundle objects for every id in ResultMain's UnloadResourceList, then
 * unused assets. StartFadeIn and Main move straight to the next phase, and IsFinishedFadeOut
 * reports done at once. Finish stops the loading display and selects the FRIEND_INVITE layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using AttractInput;


namespace Menu.Result
{
	public class Result_UnloadPrevFriend : Result_Base 
	{
		// 初期化ステートメント
		protected override IEnumerator Initialize()
		{
			if( !AttractUserInput.Singleton.IsEditorDebug() )
			{
				AttractUserInput.Singleton.Load();
				
				// キャラクター絵を削除
				AttractUserInput.Singleton.GetUIBundle().AllCharacterDataUnload();

                List<int> unloadlist = TBsingletonMonoBehaviour<ResultMain>.Instance.UnloadResourceList;

                for (int i = 0; i < unloadlist.Count; i++)
                {
                    AttractUserInput.Singleton.GetUIBundle().TextureListUnload(unloadlist[i]);
                    AttractUserInput.Singleton.GetUIBundle().BundleObjectUnload(unloadlist[i]);
                }

                // Runs after the per-id unloads so that the assets they released can be reclaimed.
                Resources.UnloadUnusedAssets(); 
			}

			// Waits one frame before reporting the load as done.
			yield return null;

			_loadEnd = true;
		}


		// 終端処理
		protected override void PostRequest()
		{
		}
		

		// フェードインを開始
		protected override void StartFadeIn()
		{
			// フェードイン状態に遷移
			_statePhase = STATE_PHASE.FADE_IN;
		}
		
		
		// ロード終了
		protected override void EndLoading()
		{
		}
		
		
		// メイン処理
		protected override void Main()
		{
			// フェードアウト開始
			_statePhase = STATE_PHASE.FADE_OUT;
		}
		
		
		// フェードアウト終了かチェック
		protected override bool IsFinishedFadeOut()
		{
			return true;
		}
		
		
		// 終了
		public override void Finish()
		{
			AttractUserInput.Singleton.StopLoading();

            TBsingletonMonoBehaviour<ResultMain>.Instance.SetNextLayout(ResultMain.RESULTLAYOUT_STATE.FRIEND_INVITE); 
		}
	}
}
