/*
 * Creates the shared common object from table 0xa4 and finds the scene's FrontPanel, then shows or
 * hides both together with the base visibility.
 */
using AttractInput;
using System.Collections;
using UnityEngine;

namespace composeScene
{
    public class UnitLayoutCommon : UnitLayoutBase
    {
        private GameObject commonObject;

        private GameObject frontPanel;

        public UnitLayoutCommon()
        {
        }

        public override IEnumerator Initialize()
        {
            GameObject rootObject = null;
            this.commonObject = AttractUserInput.Singleton.CreateObjectFromTable(0xa4);
            // Needs a FrontPanel object in the scene; without one the field stays null and
            // SetVisibility throws once initialized.
            rootObject = GameObject.Find("FrontPanel");
            this.frontPanel = rootObject;
            yield return null;
            this._initialized = true;
        }

        public override void SetVisibility(bool visible)
        {
            // Before Initialize both fields are null, so calls then change nothing, not even the
            // base visibility.
            if (!this.IsInitialized)
            {
                return;
            }
            base.SetVisibility(visible);
            this.commonObject.SetActive(visible);
            this.frontPanel.SetActive(visible);
        }

        public override int[] LODNumbers
        {
            // 0xa4 is the common object that Initialize creates.
            get { return new int[] {0x165, 0x166, 0x167, 0x155, 0x156, 0x157, 0x1c9, 0x1ca, 0x1cb, 0x1cc, 0x1cd, 0x1ce, 0x160, 0x161, 0x162, 0x163, 0x164, 0xa4, 0x58, 0x3f, 0x42}; }
        }
    }
}
