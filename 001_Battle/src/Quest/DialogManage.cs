/*
 * Creates dialogs by type. The three common kinds come from Common.Dialog.Manage as numbers 0, 1
 * and 2. The detail kind is built by finding its object under rootObj and attaching
 * DialogShowDetail to it. A private recursive name search and a helper that instantiates a
 * Resources prefab under the dialog panel support this.
 */
using System;
using UnityEngine;
using Common;
using Common.Dialog;
using Quest;

namespace Quest
{
    static class DialogManage
    {
        public static DialogBase CreateDialog(GameObject rootObj, Dialog.Type type)
        {
            DialogBase dialog = null;

            switch (type)
            {
                case Dialog.Type.COMMON_NONE:
                    dialog = Common.Dialog.Manage.CreateDialog(0);
                    break;

                case Dialog.Type.COMMON_SINGLE:
                    dialog = Common.Dialog.Manage.CreateDialog(1);
                    break;

                case Dialog.Type.COMMON_DOUBLE:
                    dialog = Common.Dialog.Manage.CreateDialog(2);
                    break;

                case Dialog.Type.SHOW_DETAIL:
                    // The search looks for DialogShowDetail.OBJECT_NAME anywhere under rootObj.
                    // When nothing matches, null reaches CreateObject.
                    dialog = DialogShowDetail.CreateObject(SearchObject(rootObj, DialogShowDetail.OBJECT_NAME));
                    break;
            }

            // Any type without a case above returns null.
            return dialog;
        }



        /// <summary>
        /// ダイアログパネルのオブジェクトを登録します
        /// </summary>
        static GameObject LoadObjectFromResources(string path)
        {
            GameObject root = GameObject.Find("2DUI/dlgPanel");

            // Instantiates the prefab under the "2DUI/dlgPanel" object. Local position and scale
            // are reset after reparenting so the copy sits at the panel's origin at unit scale.
            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>(path)) as GameObject;

            obj.transform.parent = root.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            obj.SetActive(true);

            return obj;
        }

        /// <summary>
        /// 指定したオブジェクトから、子の中から該当するオブジェクトを検索する
        /// </summary>
        private static GameObject SearchObject(GameObject rootObj, string name)
        {
            // Same depth-first, first-match search as BaseComponent.SearchObject, repeated here
            // because this static class has no base class.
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
    }
}
