/*
 * Styles a gacha-screen tab button from the scene manager's tab data at the slot given by index,
 * and reports clicks. Start registers the click handler and applies colors and label sprites.
 * UpdateTab repeats the same styling when the data changes. A click passes index and the current
 * id to _callBackTop.
 */
using Gacha;
using UnityEngine;
using PlayerResource;
using TowerDefense;

namespace Gacha
{
    public class Tabparam : MonoBehaviour
    {
        /// <summary>
        /// Slot in GachaSceneManager.Instance.tab_data; it must be set and in range before Start
        /// runs.
        /// </summary>
        public int index;
        /// <summary>
        /// Copied from the tab data, so it holds its default until Start or UpdateTab runs.
        /// </summary>
        public int id;

        /// <summary>
        /// Receives (index, id) on click; it must be assigned before the first click, since
        /// invoking a null delegate throws.
        /// </summary>
        public System.Action<int, int> _callBackTop;

        public bool SelectCurrent;

        void Start()
        {
            UIToolCommon.SetUIButtonClickEvent(transform, new EventDelegate(OnClickCall));
            var tabdata = GachaSceneManager.Instance.tab_data[index];
            id = tabdata.id;
            // The active and inactive font sprites both get the type color and label sprite, while
            // the active base gets only the color.
            var tabActive = transform.Find("tabActive/font_gatyaTop_tab_001b");
            var texactive = tabActive.GetComponent<UISprite>();
            texactive.color = GachaSceneManager.Instance.GachaTypeColor(tabdata.id);
            texactive.spriteName = GachaTabTypeString(tabdata.id);
            tabActive = transform.Find("tabActive/base_gatyaTop_tab_001b");
            texactive = tabActive.GetComponent<UISprite>();
            texactive.color = GachaSceneManager.Instance.GachaTypeColor(tabdata.id);

            tabActive = transform.Find("tabNonActive/font_gatyaTop_tab_001b");
            texactive = tabActive.GetComponent<UISprite>();
            texactive.color = GachaSceneManager.Instance.GachaTypeColor(tabdata.id);
            texactive.spriteName = GachaTabTypeString(tabdata.id);
        }

        /// <summary>
        /// Repeats Start's styling without registering the click handler again, so it can be called
        /// each time this slot's data changes.
        /// </summary>
        public void UpdateTab()
        {
            var tabdata = GachaSceneManager.Instance.tab_data[index];
            id = tabdata.id;
            var tabActive = transform.Find("tabActive/font_gatyaTop_tab_001b");
            var texactive = tabActive.GetComponent<UISprite>();
            texactive.color = GachaSceneManager.Instance.GachaTypeColor(tabdata.id);
            texactive.spriteName = GachaTabTypeString(tabdata.id);
            tabActive = transform.Find("tabActive/base_gatyaTop_tab_001b");
            texactive = tabActive.GetComponent<UISprite>();
            texactive.color = GachaSceneManager.Instance.GachaTypeColor(tabdata.id);

            tabActive = transform.Find("tabNonActive/font_gatyaTop_tab_001b");
            texactive = tabActive.GetComponent<UISprite>();
            texactive.color = GachaSceneManager.Instance.GachaTypeColor(tabdata.id);
            texactive.spriteName = GachaTabTypeString(tabdata.id);
        }


        /// <summary>
        /// Maps ids 1 to 5 to label sprite names; for example, id 3 gives "font_gatyaTop_tab_003b",
        /// and any other id yields an empty name.
        /// </summary>
        private string GachaTabTypeString(int a)
        {
            if (a == 1)
            {
                return "font_gatyaTop_tab_001b";
            }
            else if (a == 2)
            {
                return "font_gatyaTop_tab_002b";
            }
            else if (a == 3)
            {
                return "font_gatyaTop_tab_003b";
            }
            else if (a == 4)
            {
                return "font_gatyaTop_tab_004b";
            }
            else if (a == 5)
            {
                return "font_gatyaTop_tab_005b";
            }
            return string.Empty;
        }

        protected void OnClickCall()
        {
            _callBackTop(index,id);
        }
    }
}
