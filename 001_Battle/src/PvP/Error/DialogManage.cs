/*
 * Shows modal error dialogs for network results as Unity coroutines and reports the outcome
 * through a callback. The first ShowErrorDialog polls each frame until the created dialog is
 * initialized, then sets it up and opens it. It keeps yielding until the dialog's close callback
 * sets a local flag, so the caller's coroutine ends only after the dialog closes. The second
 * overload either runs that dialog on the given MonoBehaviour or, without showing one, waits until
 * ErrorDlgManager has no registered error before calling the callback.
 */
using System.Collections;
using Common.Dialog;
using UnityEngine;
using Common.Menu;


namespace PvP.Error
{
    static class DialogManage
    {
        public delegate void ClosedCallback(int result);

        public static IEnumerator ShowErrorDialog(NetworkManager.ResultData result, ClosedCallback closedCallback) 
        {
            var dlg = default(DialogBase);
            var close = false;

            // A null result shows fixed dialog 547, reports 0 and moves to the Mypage scene;
            // otherwise the dialog shows the result's error code and message and reports
            // result.Code.
            if (result == null)
            {
                dlg = Manage.CreateDialog(1);

                while (true)
                {
                    if (dlg.initialized)
                    {
                        dlg.SetupDialog(547);
                        dlg.Open();
                        // Clicking only closes the dialog and removes the fade; the close callback
                        // set next does the reporting.
                        dlg.SetClickCallback((s) =>
                        {
                            dlg.Close();
                            AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
                        });
                        dlg.SetCloseCallback(() =>
                        {
                            if (closedCallback != null) closedCallback(0);
                            CommonMoveScene.MoveScene("Mypage");

                            close = true;
                        });
                        break;
                    }
                    yield return default(object);
                }
            }
            else
            {
                dlg = Manage.CreateDialog(1);

                while(true)
                { 
                    if (dlg.initialized)
                    {
                        dlg.SetupDialog(338);
                        dlg.SetHeaderText(result.ErrorCode);
                        dlg.SetMessageText(result.ErrorMessage);
                        dlg.Open();
                        dlg.SetClickCallback((s) =>
                        {
                            dlg.Close();
                            AttractInput.AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");
                        });
                        dlg.SetCloseCallback(() =>
                        {
                            if (closedCallback != null) closedCallback(result.Code);
                            close = true;
                        });
                        break;
                    }
                    yield return default(object);
                }
            }

            // close is set only inside the close callback, so this loop yields until the dialog
            // has actually closed.
            while (true)
            {
                if (close) break;
                yield return default(object);
            }
        }

        public static IEnumerator ShowErrorDialog(MonoBehaviour target, NetworkManager.ResultData result, bool isOpenDialog, ClosedCallback closedCallback = null)
        {
            if (isOpenDialog && result != null)
            {
                // Yielding the nested coroutine started on target makes this one resume only after
                // the dialog closes.
                yield return target.StartCoroutine(DialogManage.ShowErrorDialog(result, closedCallback));
            }
            else
            {
                while (true)
                {
                    if (!ErrorDlgManager.instance.IsRegisteredError())
                    {
                        break;
                    }
                    else
                    {
                        yield return default(object);
                    }
                }

                // When no dialog is shown, a null result reports 0, the same value as the
                // null-result dialog path.
                if (closedCallback != null) closedCallback(result != null ? result.Code : 0);
            }
        }
    }
}
