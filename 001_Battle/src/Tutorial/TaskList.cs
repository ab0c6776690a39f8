/*
 * Tutorial steps built on BaseTask, each run as the coroutine TaskRoutine with a parameter label
 * that selects a row of g_db.OutgameTutorialParam (position, rotation, message, selection value or
 * command). The steps find or instantiate UI objects by name: a commentary window, a touch icon
 * and an arrow. They wait for a touch or a compose-menu state, then call Finished to report
 * completion. Erase steps destroy an object by name and wait until it is really gone. Attach steps
 * pick a target child from a grid and add AttachObjectTrace to the touch icon, which moves the
 * icon onto that target every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Tutorial
{
	// 説明文の表示
	class ShowMessage : BaseTask
	{
		/// <summary>
		/// An existing commentary window is reused, so font, position and rotation are set only
		/// when the window is first created, while the text is replaced on every call; the step
		/// ends only on a touch whose phase is Began.
		/// </summary>
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			GameObject msg = GameObject.Find("win_Tutorial_Commentary");
			if (msg == null)
			{
				msg = OutGameTutorialSystem.instance.InstantiateObject("win_Tutorial_Commentary");
				// タップ入力待ち時点ですでにフォントは作成されているはずなので この呼び出し1回でOK
				AttractInput.AttractUserInput.Singleton.SettingRodinFont(msg);

				// 位置指定
				float positionX =  g_db.OutgameTutorialParam.get_loaclPosX(paramlabel);
				float positionY =  g_db.OutgameTutorialParam.get_loaclPosY(paramlabel);
				// A stored position of (0,0) keeps the prefab's own placement; any non-zero
				// coordinate moves it, e.g. (0,120) gives local position (0,120,0).
				if(positionX != 0 || positionY != 0)
				{	// X，Y指定
					TBtransform.SetLocalPositionXYZ(msg.transform, positionX, positionY, 0);
				}
				// Rotation, unlike position, is applied even when the stored value is zero.
				float rotationZ = g_db.OutgameTutorialParam.get_IconRotateZ(paramlabel);
				TBtransform.SetRotationZ(msg.transform, rotationZ);
			}
			// Yielding here means input is first polled on the frame after the window was created
			// or found.
			yield return null;

			// テキスト設定
			string text = g_db.OutgameTutorialParam.get_message(paramlabel);
			Transform label = msg.transform.Find("Label_text_Commentary");
			UIToolCommon.SetLabelText(label,text);

			// Polled once per frame with no timeout, so the task stays active until a touch
			// begins.
			while (true)
			{
				if (brivovio.TBinput.GetTouchPhase(0) == brivovio.TBinput.TouchPhase.Began)
				{
					break;
				}
				yield return null;
			}
			Finished();
		}
	};
	// 説明文の消去
	class EraseMessage : BaseTask
	{
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			GameObject msg = GameObject.Find("win_Tutorial_Commentary");
			if (msg != null)
			{
				Object.Destroy(msg);
			}
			// Object.Destroy takes effect later in the frame, and a destroyed UnityEngine.Object
			// compares false, so this loop holds the task until removal has happened; when nothing
			// was found, msg is null and the loop is skipped.
			yield return null;

			while (msg)
			{
				yield return null;
			}

			Finished();
		}
	};
	// タッチ・アイコンの表示
	class ShowTouch : BaseTask
 	{
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			GameObject touch = GameObject.Find("Icon_Touch_Set01");
			if (touch == null)
			{
				touch = OutGameTutorialSystem.instance.InstantiateObject("TouchIcon_Tutorial");
				
				// 位置指定
				float positionX =  g_db.OutgameTutorialParam.get_loaclPosX(paramlabel);
				float positionY =  g_db.OutgameTutorialParam.get_loaclPosY(paramlabel);
				if(positionX != 0 || positionY != 0)
				{	// X，Y指定
					TBtransform.SetLocalPositionXYZ(touch.transform, positionX, positionY, 0);
				}
				// The angle goes to the Icon_Rotate child rather than the root, so the pointing
				// direction does not disturb the root position set above.
				float rotationZ = g_db.OutgameTutorialParam.get_IconRotateZ(paramlabel);
                // タッチアイコンは回転を角度で指示
                Transform tempObj = touch.transform.Find("Icon_Rotate");
                TBtransform.SetRotationZ(tempObj, rotationZ);
			}
			yield return null;
			Finished();
		}
	}
	// タッチ・アイコンの消去
	class EraseTouch : BaseTask
	{
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			GameObject touch = GameObject.Find("Icon_Touch_Set01");
			if (touch != null)
			{
				Object.Destroy(touch);
			}
			yield return null;
			while (touch)
			{
				yield return null;
			}
			Finished();
		}
	};
	// 矢印アイコンの表示
	class ShowArrow : BaseTask
	{
		/// <summary>
		/// A new arrow is instantiated on every call with no lookup of an existing one; EraseArrow
		/// removes only the single object that GameObject.Find returns.
		/// </summary>
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			// 迷ったがインスタンスの有無はチェックしない(※変更した場合は他にも影響があるので確認が必要)
				GameObject arrow = OutGameTutorialSystem.instance.InstantiateObject("icon_Tutorial_Arrow_main");

				// 位置指定
				float positionX =  g_db.OutgameTutorialParam.get_loaclPosX(paramlabel);
				float positionY =  g_db.OutgameTutorialParam.get_loaclPosY(paramlabel);
				if(positionX != 0 || positionY != 0)
				{	// X，Y指定
					TBtransform.SetLocalPositionXYZ(arrow.transform, positionX, positionY, 0);
				}
				float rotationZ = g_db.OutgameTutorialParam.get_IconRotateZ(paramlabel);
                // 矢印は回転を角度で指示
                TBtransform.SetRotationZ(arrow.transform, rotationZ);
			yield return null;
			Finished();
		}
	} 
	// 矢印アイコンの消去
	class EraseArrow : BaseTask
	{
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			GameObject arrow = GameObject.Find("icon_Tutorial_Arrow_main");
			if (arrow != null)
			{
				Object.Destroy(arrow);
			}
			yield return null;
			while (arrow)
			{
				yield return null;
			}
			Finished();
		}
	};
	// 着せ替え用説明文・アイコン表示
	class ComposeChangeDemo : BaseTask
	{
		/// <summary>
		/// Combines the commentary text with a touch icon. Here the window's rotation is not set,
		/// and the icon is destroyed after the first touch that begins.
		/// </summary>
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			// メッセージ表示
			GameObject msg = GameObject.Find("win_Tutorial_Commentary");
			if (msg == null)
			{
				msg = OutGameTutorialSystem.instance.InstantiateObject("win_Tutorial_Commentary");
				AttractInput.AttractUserInput.Singleton.SettingRodinFont(msg);
				
				// 位置指定
				float positionX = g_db.OutgameTutorialParam.get_loaclPosX(paramlabel);
				float positionY = g_db.OutgameTutorialParam.get_loaclPosY(paramlabel);
				if (positionX != 0 || positionY != 0)
				{	// X，Y指定
					TBtransform.SetLocalPositionXYZ(msg.transform, positionX, positionY, 0);
				}
			}
			string text = g_db.OutgameTutorialParam.get_message(paramlabel);
			Transform tr = msg.transform.Find("Label_text_Commentary");
            UIToolCommon.SetLabelText(tr, text);

			// タッチアイコン
			GameObject touch = OutGameTutorialSystem.instance.InstantiateObject("TouchIcon_Tutorial");
			// 開始時座標から
            TBtransform.SetLocalPositionXYZ(touch.transform, -329.87f, 214.47f, 0);
			yield return null;

			// タップのきっかけはUnitMenuCompose.cs OnPressTutorialにて
			while (true)
			{
				if (brivovio.TBinput.GetTouchPhase(0) == brivovio.TBinput.TouchPhase.Began)
				{
					break;
				}
				yield return null;
			}
			// タッチアイコン消去
			Object.Destroy(touch);

			// 少なくとも1frame分だけは待つ
			while (touch)
			{
				// Waits at least one frame so the destroyed icon is gone before the next task
				// runs.
				yield return null;
			}

			Finished();
		}
	}

	// 一体選択まで待つ
	class ComposeWaitTouchItem : BaseTask
	{
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			// Requires a ComposeManager object in the scene; if it is absent, tmpobj is null and
			// the next line throws.
			GameObject tmpobj = GameObject.Find("ComposeManager");
            composeScene.UnitMenuCompose composeMenu = tmpobj.GetComponent<composeScene.UnitMenuCompose>();
			// Called before polling, so the compose menu is put into its tutorial input state
			// before IsSelectedTutorialUnit is checked each frame.
			composeMenu.StartTutorialUserInput();
			while(true)
			{
				if(composeMenu.IsSelectedTutorialUnit())
				{
					break;
				}
				yield return null;
			}
			Finished();
		}
	}
	// リーダー選択まで待つ
	class ComposeWaitTouchLeader : BaseTask
	{
		public override IEnumerator TaskRoutine(int paramlabel)
		{
			GameObject tmpobj = GameObject.Find("ComposeManager");
            composeScene.UnitMenuCompose composeMenu = tmpobj.GetComponent<composeScene.UnitMenuCompose>();

			// タッチアイコン
			GameObject touch = OutGameTutorialSystem.instance.InstantiateObject("TouchIcon_Tutorial");
			// 開始時座標から(着せ替えでは固定)
			TBtransform.SetLocalPositionXYZ(touch.transform, -329.87f, 214.47f, 0);
			while(true)
			{
				if(composeMenu.IsSelectedTutorialLeader())
				{
					break;
				}
				yield return null;
			}
			// タッチアイコン消去
			Object.Destroy(touch);

			Finished();
		}
	}
    // ここからキー入力案件
    // 入力待ち
    class InputWait : BaseTask
    {
        public override IEnumerator TaskRoutine(int paramlabel)
        {
            while (true)
            {
                // Tests GetTouch(0) rather than the Began phase that ShowMessage checks, so it
                // relies on a different input query.
                if (brivovio.TBinput.GetTouch(0) == true)
                {
                    break;
                }
                yield return null;
            }
            Finished();
        }
    }
    // ステージ選択をタッチするアイコンを追従する
    class AttachTouchStage : BaseTask
    {
        public override IEnumerator TaskRoutine(int paramlabel)
        {
            GameObject tmpobj = GameObject.Find("SelectStageMain");
            // Without SelectStageMain the task places no icon and finishes after one frame.
            if (tmpobj != null)
            {
                SelectStage.SelectStageMain stageMain = tmpobj.GetComponent<SelectStage.SelectStageMain>();
                int stageParamId = g_db.OutgameTutorialParam.get_SelectParam(paramlabel);
                Transform scrollGrid = stageMain.mScrollGrid;
                GameObject targetObj = null;
                // Linear search for the first grid child whose stage param id matches; if none
                // matches, targetObj stays null and the icon is never moved by the trace.
                for (int i = 0; i < scrollGrid.childCount; i++)
                {
                    Transform tmpStage = scrollGrid.GetChild(i);
                    SelectStage.SelectStageParam stageParam = tmpStage.GetComponent<SelectStage.SelectStageParam>();
                    if (stageParam != null && stageParam.GetStageParamId() == stageParamId)
                    {
                        targetObj = tmpStage.gameObject;
                        break;
                    }
                }

                GameObject touch = GameObject.Find("Icon_Touch_Set01");
                if (touch == null)
                {
                    touch = OutGameTutorialSystem.instance.InstantiateObject("TouchIcon_Tutorial");
                    // These table values are an offset added on top of the target's position, not
                    // an absolute position.
                    Vector3 localPos = new Vector3(g_db.OutgameTutorialParam.get_loaclPosX(paramlabel), g_db.OutgameTutorialParam.get_loaclPosY(paramlabel), 0);
                    float rotationZ = g_db.OutgameTutorialParam.get_IconRotateZ(paramlabel);
                    Transform target = touch.transform.Find("Icon_Rotate");
                    TBtransform.SetRotationZ(target, rotationZ);
                    // Tracking is attached only to a newly created icon; an icon that already
                    // existed keeps whatever it was doing.
                    AttachObjectTrace trace = touch.AddComponent<AttachObjectTrace>();
                    trace.Initialize(targetObj, localPos);
                }
            }
            yield return null;
            Finished();
        }
    }
    // クエストをタッチするアイコンを追従する
    class AttachTouchMission : BaseTask
    {
        public override IEnumerator TaskRoutine(int paramlabel)
        {
            GameObject tmpobj = GameObject.Find("SelectStageMain");
            if (tmpobj != null)
            {
                SelectStage.SelectStageMain stageMain = tmpobj.GetComponent<SelectStage.SelectStageMain>();
                // The same SelectParam column is read here but matched against each child's
                // mMissionID.
                int questNum = g_db.OutgameTutorialParam.get_SelectParam(paramlabel);
                Transform scrollGrid = stageMain.mScrollGrid;
                GameObject targetObj = null;
                for (int i = 0; i < scrollGrid.childCount; i++)
                {
                    Transform tmpStage = scrollGrid.GetChild(i);
                    SelectStage.SelectMissionParam questParam = tmpStage.GetComponent<SelectStage.SelectMissionParam>();
                    if (questParam != null && questParam.mMissionID == questNum)
                    {
                        targetObj = tmpStage.gameObject;
                        break;
                    }
                }

                GameObject touch = GameObject.Find("Icon_Touch_Set01");
                if (touch == null)
                {
                    touch = OutGameTutorialSystem.instance.InstantiateObject("TouchIcon_Tutorial");
                    Vector3 localPos = new Vector3(g_db.OutgameTutorialParam.get_loaclPosX(paramlabel), g_db.OutgameTutorialParam.get_loaclPosY(paramlabel), 0);
                    float rotationZ = g_db.OutgameTutorialParam.get_IconRotateZ(paramlabel);
                    Transform target = touch.transform.Find("Icon_Rotate");
                    TBtransform.SetRotationZ(target, rotationZ);
                    AttachObjectTrace trace = touch.AddComponent<AttachObjectTrace>();
                    trace.Initialize(targetObj, localPos);
                }
            }
            yield return null;
            Finished();
        }
    }
    // サポーター強化画面でサポーター選択タッチアイコンをfukidashiに追従
    class AttachTouchSupport : BaseTask
    {
        public override IEnumerator TaskRoutine(int paramlabel)
        {
            GameObject tempobj = GameObject.Find("SupportSelectMain");
            if(tempobj != null)
            {
                selectSupportScene.SupportSelectMain supportMain = tempobj.GetComponent<selectSupportScene.SupportSelectMain>();
                // The table value is 1-based: 1 gives index 0, the topmost entry after sorting. A
                // value of 0 or one past the count leaves targetObj null.
                int targetIndex = g_db.OutgameTutorialParam.get_intVal(paramlabel) - 1;
                List<Transform> childList = new List<Transform>();
                Transform gridObj = supportMain.mBottomGridObject;
                GameObject targetObj = null;

                for (int i = 0; i < gridObj.childCount; ++i)
                {
                    childList.Add(gridObj.GetChild(i));
                }
                // Sorts top to bottom by local y so that the index counts rows from the top rather
                // than in sibling order.
                childList.Sort(SortPosY);
                if (0 <= targetIndex && targetIndex < childList.Count)
                {
                    targetObj = childList[targetIndex].gameObject;
                }

                GameObject touch = GameObject.Find("Icon_Touch_Set01");
                if (touch == null)
                {
                    touch = OutGameTutorialSystem.instance.InstantiateObject("TouchIcon_Tutorial");
                    Vector3 localPos = new Vector3(g_db.OutgameTutorialParam.get_loaclPosX(paramlabel), g_db.OutgameTutorialParam.get_loaclPosY(paramlabel), 0);
                    float rotationZ = g_db.OutgameTutorialParam.get_IconRotateZ(paramlabel);
                    Transform target = touch.transform.Find("Icon_Rotate");
                    TBtransform.SetRotationZ(target, rotationZ);
                    AttachObjectTrace trace = touch.AddComponent<AttachObjectTrace>();
                    trace.Initialize(targetObj, localPos);
                }
            }
            yield return null;
            Finished();
        }

        /// <summary>
        /// Compares truncated y values in reverse: y=120.7 and y=-40 become 120 and -40, and
        /// (-40).CompareTo(120) is -1, so the higher child sorts first. Children whose truncated y
        /// values are equal compare as equal, and List.Sort does not keep their original order.
        /// </summary>
        private int SortPosY(Transform x, Transform y)
        {
            int xPosY = (int)x.localPosition.y;
            int yPosY = (int)y.localPosition.y;
            return yPosY.CompareTo(xPosY);
        }
    }

    // PvP専用タスク
    class PvPTask : BaseTask
    {
        public override void Initialize(EndCallback callback, TASK_DATA taskData)
        {
            base.Initialize(callback, taskData);
        }

        public override IEnumerator TaskRoutine(int paramlabel)
        {
            // The delegate is read once when the task starts; if it is null, the task finishes at
            // once without yielding.
            OutGameTutorialSystem.PvPCallbackMethod callback = OutGameTutorialSystem.instance.delegatePvP;
            int pvpcommand = g_db.OutgameTutorialParam.get_command(paramlabel);

            if (callback != null)
            {
                // Finished waits until the callback's coroutine has run to completion.
                yield return StartCoroutine(callback(pvpcommand));
            }
            Finished();
        }
    }

    /// <summary>
    /// チュートリアル中のオブジェクト追従
    /// </summary>
    public class AttachObjectTrace : MonoBehaviour
    {
        /// <summary>
        /// Offset added to the local position after the icon is snapped onto the target.
        /// </summary>
        private Vector3 moveValue;
        [SerializeField]
        GameObject target;

        /// <summary>
        /// Must be called right after AddComponent; until then target is null and Update leaves the
        /// icon alone.
        /// </summary>
        public void Initialize(GameObject _target, Vector3 _moveValue)
        {
            target = _target;
            moveValue = _moveValue;
        }

        /// <summary>
        /// Runs every frame, so the icon keeps following a scrolling target. If the target is null
        /// or destroyed, the icon stays at its last position.
        /// </summary>
        private void Update()
        {
            if (target != null)
            {
                // The world position is copied first and the offset is added in local space. With
                // the target at local-equivalent (100,50) and an offset of (20,-30), the icon ends
                // at (120,20).
                this.gameObject.transform.position = target.transform.position;
                Vector3 localPos = this.gameObject.transform.localPosition;
                TBtransform.SetLocalPositionXYZ(this.gameObject.transform, localPos.x + moveValue.x, localPos.y + moveValue.y, localPos.z);
            }
        }
    }
}
