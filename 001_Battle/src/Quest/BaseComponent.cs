/*
 * Provides shared helpers for UI MonoBehaviours, plus an initialization flag. The static helpers
 * do a depth-first name search through a hierarchy, attach a label font setter recursively,
 * renumber sprite names, and hit-test a collider from a screen position. The ConfirmHit overloads
 * all funnel into the layer-number version, which finds the camera for that layer and raycasts
 * against one collider. Start marks the component initialized at once; subclasses override it and
 * set the flag after their own setup.
 */
using UnityEngine;
using System;
using System.Collections;
using Common;

namespace Quest
{
    /// <summary>
    /// ゲームで使用する共通のコンポーネントを提供します
    /// </summary>
    public class BaseComponent : MonoBehaviour
    {
        /// <summary>
        /// 初期化中であることを指定します
        /// </summary>
        [SerializeField] protected bool _initialized = false;


        /// <summary>
        /// ネストしたオブジェクトから指定した名前である物を検索する
        /// </summary>
        public static GameObject SearchObject(GameObject rootObj, string name)
        {
            // Depth-first, pre-order search. rootObj itself is checked first, then each child
            // subtree in index order. The first match wins, so among duplicate names the earliest
            // in that order is returned. It returns null when nothing matches, and rootObj must
            // not be null.
            Transform child = rootObj.transform;

            if (child.name.Equals(name) == true)
            {
                return child.gameObject;
            }

            for (int i = 0; i < child.childCount; ++i)
            {
                Transform subChild = child.GetChild(i);

                if (subChild != null)
                {
                    GameObject subObj = SearchObject(subChild.gameObject, name);

                    if (subObj != null)
                    {
                        return subObj;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 引数で渡したオブジェクト以下の子にFontを適応する
        /// </summary>
        protected static void AttachFont(GameObject gameObject)
        {
            // Adds a ComposeLabelSetter to every object in the subtree that has at least one
            // UILabel, then recurses into each child. Each call adds another component, so calling
            // it twice on the same hierarchy gives duplicates.
            if (gameObject != null)
            {
                UILabel[] component = gameObject.GetComponents<UILabel>();

                if (component != null && component.Length > 0)
                {
                    //ラベルがあれば、Fontの値を渡す
                    gameObject.AddComponent<composeScene.ComposeLabelSetter>();
                }

                Transform child = gameObject.transform;

                for (int i = 0; i < child.childCount; ++i)
                {
                    AttachFont(child.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// 配置する数値(Num_Normal)などスプライト名の末尾３文字を変える必要がある存在に対して呼び出して下さい
        /// </summary>
        protected static void SetupSpriteNum(UISprite target, int index, int spriteNumLength = 3)
        {
            string default_name = target.spriteName;

            // Replaces the last spriteNumLength characters with the zero-padded index. For
            // example, "Num_Normal_000" with index 7 becomes "Num_Normal_007". The name must be at
            // least spriteNumLength long, or Remove throws. An index with more digits than that
            // makes the name longer.
            default_name = default_name.Remove(default_name.Length - spriteNumLength, spriteNumLength);

            string format = string.Format("D0{0}", spriteNumLength);

            target.spriteName = default_name + index.ToString(format);
        }

        /// <summary>
        /// あたり判定を行います
        /// </summary>
        protected static bool ConfirmHit(UIWidget widget, Vector2 screenPos)
        {
            return ConfirmHit(widget.gameObject.layer, widget.gameObject.collider, screenPos);
        }

        /// <summary>
        /// 第二引数の画面座標が第一引数のゲームオブジェクトに当たっている場合はtrueを返します
        /// </summary>
        protected static bool ConfirmHit(GameObject check_object, Vector2 screenPos)
        {
            return ConfirmHit(check_object.layer, check_object.collider, screenPos);
        }

        /// <summary>
        /// 実装部
        /// </summary>
        protected static bool ConfirmHit(string layerName, Collider collider, Vector2 screenPos)
        {
            return ConfirmHit(LayerMask.NameToLayer(layerName), collider, screenPos);
        }
        /// <summary>
        /// 実装部
        /// </summary>
        protected static bool ConfirmHit(int layerNum, Collider collider, Vector2 screenPos)
        {
            // Layer 0 or a missing collider counts as no hit.
            if (layerNum == 0 || collider == null)
            {
                return false;
            }

            // Uses the camera that renders the object's layer, so the screen position is converted
            // in that camera's space.
            var camera = NGUITools.FindCameraForLayer(layerNum);

            var _ray = camera.ScreenPointToRay(screenPos);

            RaycastHit hit;

            // Only this collider is tested, and the ray is limited to a distance of 1000.
            if (collider.Raycast(_ray, out hit, 1000))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 初期化済みであることを返します
        /// </summary>
        public bool IsInitialized { get { return _initialized; } protected set { _initialized = value; } }

        /// <summary>
        /// 各コンポーネントのスタート時に呼びます
        /// </summary>
        protected virtual IEnumerator Start()
        {
            // The base version marks the component initialized immediately. Overrides set
            // IsInitialized only once their own setup is done.
            IsInitialized = true;

            yield break;
        }
    }
}
