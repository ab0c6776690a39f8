/*
 * Builds an event character display from a position prefab. Initialize instantiates the prefab,
 * creates table object 0xa8 as a character set under its Chr_001 slot, and points that set's
 * Chr_Evt_Base sprite at atlas 0x192 with a name from the character profile, mirrored
 * horizontally. SetupNayu and SetupDolocy later swap that base sprite for fixed names through the
 * Chr_001/Chr_Evt_Set01 path, so they depend on the root that Initialize stores. SetVisibility
 * toggles the prefab root before forwarding to the base.
 */
using AttractInput;
using System.Collections;
using TBextensionMethod;
using UnityEngine;

namespace composeScene.Layout
{
    public class EventUnitView : UnitLayoutBase
    {
        private GameObject root;

        public EventUnitView()
        {
        }

        public override IEnumerator Initialize()
        {
            var chr = Instantiate(Resources.Load("2D/Prefabs/BB_ShopChr_Position_Set01")) as GameObject;

            chr.name = "Layout_EventUnitView";
            // Kept for the setup methods, SetVisibility and InstanceObject; it stays null until
            // Initialize runs.
            this.root = chr;
            var charaSet = AttractUserInput.Singleton.CreateObjectFromTableNoParent(0xa8);

            charaSet.transform.parent = chr.transform.FindChild("Chr_001");
            // Assigning parent keeps the world position, so the local position is zeroed to place
            // the set on the slot's origin.
            TBtransform.SetLocalPositionXYZ(charaSet.transform, 0f, 0f, 0f);
            UIAtlas iconAtlas = AttractUserInput.Singleton.GetAtlas(0x192);
            var chrSprite = charaSet.transform.FindChild("Chr_Top/Chr_Evt_Base").GetComponent<UISprite>().gameObject;

            chrSprite.GetComponent<UISprite>().atlas = iconAtlas;
            chrSprite.GetComponent<UISprite>().spriteName = g_db.CharacterProfile.get_evtBaseSprite(0x5a);
            // A local x scale of -1 mirrors the sprite horizontally; both setup methods repeat
            // this.
            TBtransform.SetLocalScaleX(chrSprite.transform, -1f);
            this.RegisterTweenAnimations(UnitLayoutBase.SearchObject(this.InstanceObject, "Chr_Evt_Set01").GetComponents<UITweener>(), 1);
            this._initialized = true;
            yield break;
        }

        public void SetupNayu()
        {
            // Needs Initialize to have run first: while root is still null this line throws.
            var set = this.root.transform.FindChild("Chr_001/Chr_Evt_Set01").gameObject;
            TBtransform.SetLocalPositionXYZ(set.transform, 0f, 0f, 0f);
            UIAtlas atlas = AttractUserInput.Singleton.GetAtlas(0x192);
            var sprite = set.transform.FindChild("Chr_Top/Chr_Evt_Base").GetComponent<UISprite>().gameObject;

            sprite.GetComponent<UISprite>().atlas = atlas;
            sprite.GetComponent<UISprite>().spriteName = "Chr_Evt_004_000";
            TBtransform.SetLocalScaleX(sprite.transform, -1f);
        }

        public void SetupDolocy()
        {
            var set = this.root.transform.FindChild("Chr_001/Chr_Evt_Set01").gameObject;
            TBtransform.SetLocalPositionXYZ(set.transform, 0f, 0f, 0f);
            UIAtlas atlas = AttractUserInput.Singleton.GetAtlas(0x192);
            var sprite = set.transform.FindChild("Chr_Top/Chr_Evt_Base").GetComponent<UISprite>().gameObject;

            sprite.GetComponent<UISprite>().atlas = atlas;
            sprite.GetComponent<UISprite>().spriteName = "Chr_Evt_005_000";
            TBtransform.SetLocalScaleX(sprite.transform, -1f);
        }

        public override void SetVisibility(bool visible)
        {
            // Before Initialize root is null, so only the base visibility changes.
            if (this.root != null)
            {
                this.root.SetActive(visible);
            }

            base.SetVisibility(visible);
        }

        public override int[] LODNumbers
        {
            get
            {
                int[] ids = new int[] { 0x190, 0x191, 0x192, 0xa8 };

                return ids;
            }
        }

        protected override GameObject InstanceObject
        {
            get { return this.root; }
        }
    }
}
