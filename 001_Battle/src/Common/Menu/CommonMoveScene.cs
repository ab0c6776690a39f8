/*
 * Switches to a named scene. It fires and clears the one-shot leave event, carries persistent UI
 * objects over, forces a garbage collection and then loads the scene.
 */
using Common;
using System;
using UnityEngine;

namespace Common.Menu
{
	public static class CommonMoveScene 
	{
        public static void MoveScene(string sceneName)
        {
            if (_moveSceneEvent != null)
            {
                _moveSceneEvent();
                // Handlers run once and the event is then emptied, so each call only sees
                // subscriptions made since the previous call.
                _moveSceneEvent = null;
            }

			/// 移動するとき必要なスクリプトのトランスファー
			UIToolCommon.ConnectingDontDestroyTransfer();
			UIToolCommon.LoadingDontDestroyTransfer();
			UIToolCommon.MainFloorWindowTransfer();
			UIToolCommon.MainMenuWindowTransfer();
			UIToolCommon.MainStatusWindowTransfer();
			UIToolCommon.MainBackBtnTransfer();
			UIToolCommon.MainBackBtnHeaderTransfer();
			UIToolCommon.CommonDialogTransfer();

			/// もし今のシーンが戦闘シーン、マップ作成シーンだったらインスタンスを明示的に開放したいので。
			/// Unityでは非同期でFinalizerが走る為致命的。
            if (sCurrentSceneName == "GameMain" || sCurrentSceneName == "MapEdit")
            {
                WaitPendingFinalize = true;
            }

			// When leaving GameMain or MapEdit, or when other code has set WaitPendingFinalize,
			// finalizers are awaited and a second collection frees what they released. The flag is
			// then reset.
			System.GC.Collect();

			if (WaitPendingFinalize)
			{
				System.GC.WaitForPendingFinalizers();
				System.GC.Collect();
			}

			WaitPendingFinalize = false;

			sCurrentSceneName = sceneName;

			/// unityを使う部分。Application.LoadLevelAddtiveとかもあるけど、今回はApplicationLoadLevel
            Application.LoadLevel(sceneName);

            
        }	

        #region イベント


   		public delegate void MoveSceneEvent();
        public static event MoveSceneEvent _moveSceneEvent;

        #endregion


		/// <summary>
		/// Starts empty, so the first move only waits for finalizers if the flag is set.
		/// </summary>
		private static string sCurrentSceneName = string.Empty;

        public static bool WaitPendingFinalize = false;

	}
}
