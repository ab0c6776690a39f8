/*
 * Plainest map-edit dialog: no tween steps, no buttons, and a Setup that only waits one frame.
 */
using System.Collections;
using Battle;
using UnityEngine;

namespace PvP.MapEdit
{
    /// <summary>
    /// ダイアログ - 何もない
    /// </summary>
    public class DialogCommon : DialogBase
    {
        protected override int GetTweenMax
        {
            get
            {
                // Zero is passed to RegisterTweenAnimations in DialogBase.Start.
                return 0;
            }
        }

        protected override IEnumerator Setup()
        {
            yield return null;
            yield break;
        }

        public override void SetupDialog(int textId)
        {
            SetHeaderText(textId);
            SetMessageText(textId);
        }

    }
}
