/*
 * Stacks stage button transforms into one vertical column inside the stage scroll view. Each
 * active button lands cellHeight below the previous one, starting at the Anchor's local y, and
 * every button gets the same x so that its Btn_Base sprite sits centred on the panel's corner-2 x.
 * The scroll view panel and the Anchor are looked up by fixed scene paths on every call, so both
 * must exist before any method runs. SortStageBtn animates buttons into place during play and
 * snaps them in the editor. Reposition always snaps them. ReActive places buttons from a chosen
 * index downward and the earlier ones upward.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SelectStage
{
	public class SelectStageGrid : MonoBehaviour 
    {
        #region UNITY_EDITOR
        //需要手动在editor里面编辑的值
        public float cellWidth;
        /// <summary>
        /// Vertical gap between consecutive active buttons; each active button adds one row.
        /// </summary>
        public float cellHeight;
        #endregion

        /// <summary>
        /// Takes the transforms from the stage button data in list order, so list order decides the
        /// top-to-bottom order.
        /// </summary>
        public void SortStageBtn(List<SelectStageMain.SelectStageBtnData> stageBtnDatas){

            //auto center
            UIPanel currentPanel = GameObject.Find("2DUI/StageSelectViewContainer/StageScroll View").GetComponent<UIPanel>();//总页面
            GameObject anchor = GameObject.Find("2DUI/StageSelectViewContainer/StageScroll View/Anchor");
            // Row 0 sits at this y; with nowY 50 and cellHeight 100, rows 0, 1 and 2 get y values
            // of 50, -50 and -150.
            float nowY = anchor.transform.localPosition.y;

            int column = 0;
            int row = 0;
            //因为会被提前添加子物体 所以Transform的foreach会报错
            //处理UIWrapContent--UIGrid cell尺寸的适配问题
            for (int i = 0, imax = stageBtnDatas.Count; i < imax; ++i) {
                
                Transform t = stageBtnDatas[i]._transform; 
                // Inactive buttons are skipped without using up a row, so visible buttons stay
                // packed with no gaps.
                if (NGUITools.GetActive(t.gameObject) == false)
                {
                    continue;
                }
                // Keeps the button's current z so its depth ordering is not changed by the layout.
                float depth = t.localPosition.z;
                Vector3 myPosVector = new Vector3(cellWidth*column,-cellHeight*row,depth);

                //axisCenterOffSet
                Transform topLevelDragParent = t.GetChild(0);
                Transform button_base = topLevelDragParent.transform.Find("Btn_Base");
                UISprite button_base_sp = button_base.GetComponent<UISprite>();
                // With a corner-2 x of 300 and a sprite width of 200, the offset is 200, so the
                // sprite's centre lines up with x 300.
                float axisOffset = currentPanel.localCorners[2].x - button_base_sp.width/2f;
                myPosVector = new Vector3(myPosVector.x+axisOffset,nowY+myPosVector.y,myPosVector.z);
                if(Application.isPlaying){
                    // A higher strength makes the spring move faster, so the row 0 button, at
                    // strength 20, settles before the others, which use 10.
                    float myPosSpringRatio = 10;
                    if(row==0)
                        myPosSpringRatio = 20;
                    SpringPosition.Begin(t.gameObject, myPosVector, myPosSpringRatio);
                }else{
                    // Outside play mode, springs are not started and the position is set directly.
                    t.transform.localPosition = myPosVector;
                }
                
                //更新行列数
                column = 0;
                ++row;
            }
        }


        /// <summary>
        /// Uses the same layout as SortStageBtn on plain transforms, always setting positions
        /// immediately.
        /// </summary>
        public void Reposition(List<Transform> stageBtnDatas){
            //auto center
            int column = 0;
            int row = 0;
            UIPanel currentPanel = GameObject.Find("2DUI/StageSelectViewContainer/StageScroll View").GetComponent<UIPanel>();//总页面
            GameObject anchor = GameObject.Find("2DUI/StageSelectViewContainer/StageScroll View/Anchor");
            float nowY = anchor.transform.localPosition.y;
            //因为会被提前添加子物体 所以Transform的foreach会报错
            //处理UIWrapContent--UIGrid cell尺寸的适配问题
            for (int i = 0; i < stageBtnDatas.Count; ++i) {
                Transform t = stageBtnDatas[i];
                if (NGUITools.GetActive(t.gameObject) == false)
                {
                    continue;
                }
                float depth = t.localPosition.z;
                Vector3 myPosVector = new Vector3(cellWidth*column,-cellHeight*row,depth);

                Transform topLevelDragParent = t.GetChild(0);
                Transform button_base = topLevelDragParent.transform.Find("Btn_Base");
                UISprite button_base_sp = button_base.GetComponent<UISprite>();
                float axisOffset = currentPanel.localCorners[2].x - button_base_sp.width/2f;
                myPosVector = new Vector3(myPosVector.x+axisOffset,nowY+myPosVector.y,myPosVector.z);
                    
                t.transform.localPosition = myPosVector;
                
                //更新行列数
                column = 0;
                ++row;
            }
        }


        /// <summary>
        /// startActiveIndex must not exceed Count. A larger value makes the upward loop start past
        /// the end of the list.
        /// </summary>
        public void ReActive(List<Transform> stageBtnDatas,int startActiveIndex){
            int column = 0;
            int row = 0;
            UIPanel currentPanel = GameObject.Find("2DUI/StageSelectViewContainer/StageScroll View").GetComponent<UIPanel>();//总页面
            GameObject anchor = GameObject.Find("2DUI/StageSelectViewContainer/StageScroll View/Anchor");
            float nowY = anchor.transform.localPosition.y;


            //正向激活
            for(int i = startActiveIndex;i<stageBtnDatas.Count; i++){

                Transform t = stageBtnDatas[i];
                if (NGUITools.GetActive(t.gameObject) == false)
                {
                    continue;
                }
                float depth = t.localPosition.z;
                Vector3 myPosVector = new Vector3(cellWidth*column,-cellHeight*row,depth);

                Transform topLevelDragParent = t.GetChild(0);
                Transform button_base = topLevelDragParent.transform.Find("Btn_Base");
                UISprite button_base_sp = button_base.GetComponent<UISprite>();
                float axisOffset = currentPanel.localCorners[2].x - button_base_sp.width/2f;
                myPosVector = new Vector3(myPosVector.x+axisOffset,nowY+myPosVector.y,myPosVector.z);
                    
                t.transform.localPosition = myPosVector;
                
                //更新行列数
                column = 0;
                ++row;
            }

            //反向激活
            row = 1;
            for(int i = startActiveIndex-1;i>=0; i--){

                Transform t = stageBtnDatas[i];
                if (NGUITools.GetActive(t.gameObject) == false)
                {
                    continue;
                }
                float depth = t.localPosition.z;
                // The y term is positive here, so this pass builds upward from the anchor instead
                // of downward.
                Vector3 myPosVector = new Vector3(cellWidth*column,cellHeight*row,depth);

                Transform topLevelDragParent = t.GetChild(0);
                Transform button_base = topLevelDragParent.transform.Find("Btn_Base");
                UISprite button_base_sp = button_base.GetComponent<UISprite>();
                float axisOffset = currentPanel.localCorners[2].x - button_base_sp.width/2f;
                myPosVector = new Vector3(myPosVector.x+axisOffset,nowY+myPosVector.y,myPosVector.z);
                    
                t.transform.localPosition = myPosVector;
                
                //更新行列数
                column = 0;
                ++row;
            }
        }

	}
}
