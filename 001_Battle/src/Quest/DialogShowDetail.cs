/*
 * Runs a quest detail dialog with three buttons. Setup caches the icon sprite, frame sprite and
 * message label by child name, and fills all three button labels from the message table. Oepn
 * fills the message and icon for one quest, tints or hides the frame, picks which buttons show
 * from the quest data, then calls the base Open. Close removes the "FADE_SCREEN" fade before the
 * base close runs.
 */
using System;
using System.Collections;
using UnityEngine;
using Common;
using Common.Dialog;
using AttractInput;
using static g_db;

namespace Quest
{

    /// <summary>
    /// クエスト詳細ダイアログ管理
    /// </summary>
    class DialogShowDetail : DialogBase
    {
        /// <summary>
        /// Button layouts chosen in Oepn. The value 1 there equals CONFIRM.
        /// </summary>
        public static class DialogStatus
        {
            public const int NONE = 0;
            public const int CONFIRM = 1;
            public const int POSTING = 2;
            public const int SHOW_WEB_VIEW = 3;
            public const int SHOW_BROWSER = 4;
        }

        /// <summary>
        /// ダイアログのオブジェクト名
        /// </summary>
        public const string OBJECT_NAME = "Win_MissionDialog_002";

        /// <summary>
        /// 中央ボタン
        /// </summary>
        public const int BUTTON_CENTER = 0;
        /// <summary>
        /// 左ボタン
        /// </summary>
        public const int BUTTON_LEFT = 1;
        /// <summary>
        /// 右ボタン
        /// </summary>
        public const int BUTTON_RIGHT = 2;



        /// <summary>
        /// ダイアログのコンポーネントを生成します
        /// </summary>
        public static DialogShowDetail CreateObject(GameObject obj)
        {
            // The object is activated before the component is added.
            obj.SetActive(true);
            
            return obj.AddComponent<DialogShowDetail>();
        }

        /// <summary>
        /// ボタンの設定を返します
        /// </summary>
        protected override BUTTON_DATA[] buttons
        {
            get
            {
                // A new array is built on each read. Its order matches the index constants: center
                // 0, left 1, right 2.
                return new BUTTON_DATA[]
                {
                    new BUTTON_DATA("Btn_Dialog_Center", "Label_BtnTxt"),
                    new BUTTON_DATA("Btn_Dialog_L", "Label_BtnTxt"),
                    new BUTTON_DATA("Btn_Dialog_R", "Label_BtnTxt"),
                };
            }
        }


        UISprite _sprIcon = null;
        UISprite  _frame_sprite = null;
        UILabel _messageLabel = null;

        const int BUTTON_MAX = 3;


        /// <summary>
        /// 各コンポーネントが初期化された時に発火されます
        /// </summary>
        protected override IEnumerator Setup()
        {
            GameObject obj;

            // The icon set object is activated before its "Unit_Chr_001" sprite is cached.
            obj = SearchObject(gameObject, "Unit_Icon_Set_minimum");
            obj.SetActive(true);
            obj = SearchObject(gameObject, "Unit_Chr_001");
            _sprIcon = obj.GetComponent<UISprite>();

            obj = SearchObject(gameObject, "Frame01");
            _frame_sprite = obj.GetComponent<UISprite>();

            // コンポーネント生成
            obj = SearchObject(gameObject, "Label_Explanation");
            _messageLabel = obj.GetComponent<UILabel>();

            // Indexed to match BUTTON_CENTER, BUTTON_LEFT and BUTTON_RIGHT, so button i gets the
            // text from getter i for message id 539.
            var GET_LABEL_TEXT_METHODS = new GetTextMethod[]
            {
                g_db.UIMessageTable.get_btnC_Text,
                g_db.UIMessageTable.get_btnL_Text,
                g_db.UIMessageTable.get_btnR_Text,
            };

            for (int i = 0; i < BUTTON_MAX; i++)
            {
                GetTextMethod method = GET_LABEL_TEXT_METHODS[i];

                SetButtonText(i, method(539));
            }

            yield break;
        }


        /// <summary>
        /// ダイアログを閉じます
        /// </summary>
        public override void Close()
        {
            // The fade is deleted first, then the base close.
            AttractUserInput.Singleton.DeleteFadeOut("FADE_SCREEN");

            base.Close();
        }


        /// <summary>
        /// ヘッダーのテキストを変更します
        /// </summary>
        public override void SetHeaderText(string text)
        {
            base.SetHeaderText(text);
        }

        /// <summary>
        /// ダイアログのテキストを変更します
        /// </summary>
        public override void SetMessageText(string text) { _messageLabel.text = text; }





        /// <summary>
        /// ダイアログを表示します
        /// </summary>
        public void Oepn(DATA data)
        {
            // メッセージセット
            SetMessageText(QuestParam.get_descriptionMessage(data.questId));

            // アイコンを変更
            int iconType = 0;
            UIAtlas atlas = null;
            string spriteName = string.Empty;

            // The icon changes only when the converter returns both an atlas and a non-empty
            // sprite name; otherwise the previous icon stays.
            Common.Item.Converter.GetSpriteSettingDataFromQuest(data.questId, ref iconType, ref atlas, ref spriteName);

            if (atlas != null && spriteName != string.Empty)
            {
                _sprIcon.atlas = atlas;
                _sprIcon.spriteName = spriteName;
            }

            // ユニット配布枠の場合はフレームの色を変更
            if (iconType == 3)
            {
                // When iconType is 3, the frame is tinted with the color for the quest's icon unit
                // type and shown. Any other icon type hides the frame.
                int unitId = QuestParam.get_showIconUnitId(data.questId);
                int typeId = UnitParam.get_type(unitId);

                _frame_sprite.color = UnitIconSetter.GetUnitTypeColor(typeId);

                _frame_sprite.gameObject.SetActive(true);
            }
            else
            {
                // 枠は消す
                _frame_sprite.gameObject.SetActive(false);
            }


            // ボタン種類判定
            int buttonKind = 1;

            // A null postText also takes this branch, because null is not equal to string.Empty.
            // For example, an empty postText with dispatchCondition 2 and state 0 gives POSTING.
            // An empty postText with state 1 stays at 1, which shows only the center button.
            if (data.postText != string.Empty)
            {
                buttonKind = (data.browseCondition == 1) ? DialogStatus.SHOW_WEB_VIEW : DialogStatus.SHOW_BROWSER;
            }
            else if (data.dispatchCondition != 0 && data.state != 1)
            {
                buttonKind = DialogStatus.POSTING;
            }

            // The right button's text is set to the quest's action text whatever the button kind.
            SetButtonText(BUTTON_RIGHT, g_db.QuestParam.get_actionButtonText(data.questId));


            // ボタン表示設定
            switch (buttonKind)
            {
                case DialogStatus.CONFIRM:
                    SetButtonVisibility(BUTTON_CENTER, true);
                    SetButtonVisibility(BUTTON_LEFT, false);
                    SetButtonVisibility(BUTTON_RIGHT, false);
                    break;

                case DialogStatus.POSTING:
                    SetButtonVisibility(BUTTON_CENTER, false);
                    SetButtonVisibility(BUTTON_LEFT, true);
                    SetButtonVisibility(BUTTON_RIGHT, true);
                    break;

                // POSTING, SHOW_WEB_VIEW and SHOW_BROWSER all show the left and right buttons and
                // hide the center one.
                case DialogStatus.SHOW_WEB_VIEW:   // no break;
                case DialogStatus.SHOW_BROWSER:
                {
                    SetButtonVisibility(BUTTON_CENTER, false);
                    SetButtonVisibility(BUTTON_LEFT, true);
                    SetButtonVisibility(BUTTON_RIGHT, true);
                    break;
                }
            }
            Open();
        }

        private delegate string GetTextMethod(int id);
    }

}
