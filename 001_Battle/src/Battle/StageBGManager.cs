/*
 * Singleton that builds and animates a battle stage's background. CreateStageBG reads the stage's
 * labels and grid colors from the database table, then spawns an invisible plane, the ground model
 * and the grid, leaving the grid hidden in its off color. Scrolling loops the ground by cloning it
 * once and, in each Update, moving both copies by speed times frame time while counting distance
 * in ground widths. MoveEnd fixes a whole-number stop point; on reaching it the ground snaps back
 * to x 0 and the grid reappears. Update also fades the ground shader's ratio for skill darkening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using BattleLoad;

namespace Battle {
    public class StageBGManager : TBsingletonMonoBehaviour<StageBGManager>
    {
        /// <summary>
        /// Becomes true one frame after the Start coroutine begins, and false again after Reset.
        /// </summary>
        public bool isInitialized
        {
            get{ return this._isInitialized; }
        }

        /// <summary>
        /// The values are signs multiplied into the speed, so LEFT moves the ground toward negative
        /// x.
        /// </summary>
        public enum MoveDir : int
        {
            LEFT    = -1,
            RIGHT   = 1,

        }

        GameObject stageRoot = null;
        GameObject currentGround = null;
        GameObject grid          = null;

        GameObject stagePlane    = null;

        //dbへ移行する時のテスト用致命値
        MoveDir    moveDir       = StageBGManager.MoveDir.LEFT;
        /// <summary>
        /// World units per second along x before the direction sign is applied; 0 keeps isMove true
        /// but holds the ground still.
        /// </summary>
        float      moveSpeedX    = 0.0f;

        bool       isMove        = false;
        /// <summary>
        /// Clone of currentGround kept one ground width beside it while scrolling; it is destroyed
        /// when a move ends, in MoveInit and in Reset.
        /// </summary>
        GameObject nextGround    = null;
        /// <summary>
        /// Signed distance travelled since the last MoveInit, measured in ground widths, so 1.0 is
        /// one full ground length.
        /// </summary>
        double     currentNormalizedMoveDistance = 0.0f;

        bool       isSkillEnd    = false;
        /// <summary>
        /// Whole-number target for the distance counter, set by MoveEnd and read only while
        /// isSkillEnd is true.
        /// </summary>
        double     skillMoveEndNormalizedDistance = 0.0f;

        bool       isBlackening       = false;
        /// <summary>
        /// Value written to the ground material's _Ratio. 1.0 is the starting value that Reset and
        /// ClearSkillBlackFade return to, and SkillBlackFade drives it down to 0.001.
        /// </summary>
        float      currentBlackenessRatio  = 1.0f;
        float      nextBlackenessRatio = 1.0f;
        float      changeBlacknessRatioSpeed = 0.0f;

        [SerializeField]
        int        StageNo       = 0; //SerializeFieldにしとく
        bool       _isInitialized = false;

        /*
         * Unity's method --
         */

        void Awake()
        {
            // Any instance other than the singleton's removes its own component, leaving its
            // GameObject in place.
            if( this != TBsingletonMonoBehaviour<StageBGManager>.Instance)
            {
                Destroy(this);
                return;
            }

            this._isInitialized = false;
        }

        /// <summary>
        /// Parents a new GameObject under root and adds the component; _isInitialized stays false
        /// until the Start coroutine has waited its frame.
        /// </summary>
        public static StageBGManager CreateInstance(GameObject root)
        {
            var bgM = new GameObject("BattleStage");
            bgM.transform.parent = root.transform;

            var stageBGM = bgM.AddComponent<StageBGManager>();

            return stageBGM;
        }//CreateInstance

        /// <summary>
        /// Unity also runs an IEnumerator Start as a coroutine by itself, so the flag is set one
        /// frame later even if Initialize is never called.
        /// </summary>
        IEnumerator Start()
        {
            yield return null;

            this._isInitialized = true;
        }//Start

        /*
         * public's method --
         */
        public void Initialize()
        {
            base.StartCoroutine(Start());
        }//Initialize

        /// <summary>
        /// Destroys every spawned object and returns all fields to their declared defaults, so
        /// CreateStageBG can build a new stage afterwards.
        /// </summary>
        public void Reset()
        {
            Destroy(this.stageRoot);
            this.stageRoot = null;

            Destroy(this.currentGround);
            this.currentGround = null;

            Destroy(this.grid);
            this.grid = null;

            Destroy(this.stagePlane);
            this.stagePlane = null;

            this.moveDir = StageBGManager.MoveDir.LEFT;
            this.moveSpeedX = 0.0f;

            this.isMove = false;
            Destroy(this.nextGround);
            this.nextGround = null;
            this.currentNormalizedMoveDistance = 0.0f;

            this.isSkillEnd = false;
            this.skillMoveEndNormalizedDistance = 0.0f;

            this.isBlackening = false;
            this.currentBlackenessRatio = 1.0f;
            this.nextBlackenessRatio = 1.0f;
            this.changeBlacknessRatioSpeed = 0.0f;

            this.StageNo = 0;
            this._isInitialized = false;
        }//Reset

        /* BG */
        public static StageBGData GetBattleStageBGData(int stageID)
        {
            var backID  = g_db.MissionStageBGType.get_frontABLabel(stageID);
            var floorID = g_db.MissionStageBGType.get_groundABLabel(stageID);
            var grid = new GRIDCOLOR_DATA(
                    g_db.MissionStageBGType.get_gridOffColorR(stageID)
                    , g_db.MissionStageBGType.get_gridOffColorG(stageID)
                    , g_db.MissionStageBGType.get_gridOffColorB(stageID)
                    , g_db.MissionStageBGType.get_gridOnColorR(stageID)
                    , g_db.MissionStageBGType.get_gridOnColorG(stageID)
                    , g_db.MissionStageBGType.get_gridOnColorB(stageID)
                    );

            return new StageBGData( backID, floorID, grid );
        }//GetBattleStageBGData

        public void CreateStageBG(int stageNo)
		{
			StageNo = stageNo;
			
			StageBGData stageBGData = GetBattleStageBGData(StageNo);
			
			//消えない地面平面
            GameObject go1 = GameObject.CreatePrimitive(PrimitiveType.Plane);
            go1.tag = "Stage";
            go1.layer = 10;
            go1.transform.localScale = new Vector3(10.0f, 0.0f, 10.0f);
            go1.GetComponent<MeshRenderer>().enabled = false;
            go1.name = "stagePlane";
            this.stagePlane = go1;

            //地面
            var go2 = UnityEngine.Object.Instantiate(BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel( stageBGData.groundMaterialABLabel ))as GameObject;
            go2.tag = "Stage";
            this.RecursiveSetLayer(go2, 10);
            currentGround = go2;

            Renderer rendererer = this.currentGround.GetComponentInChildren<Renderer>();
            // Writing to sharedMaterial changes the material asset in use, so every renderer
            // sharing it shows the same ratio.
            rendererer.renderer.sharedMaterial.SetFloat("_Ratio", this.currentBlackenessRatio);
            LightSettingManager.Instance.SetLightSetting(rendererer.renderer);

            //グリッド生成
            GameObject go3 = UnityEngine.Object.Instantiate(BattleLoadManager.Instance.GetLoadResourceByUnitAssetBundleLabel( 35 ))as GameObject;
            go3.tag = "StageGrid";
            this.grid = go3;
            
            this.GridTouchOFF();
            this.GridDisplayOFF();
        }//CreateStageBG

        /// <summary>
        /// Instantiate copies the ground together with its position, so MoveStart only has to
        /// translate the clone by one width.
        /// </summary>
        private GameObject CloneCurrentGround()
        {
            var sourceGameObject = this.currentGround;
            var clonedGameObject = Instantiate(sourceGameObject) as GameObject;

            return clonedGameObject;
        }

        /* Grid */
        public void GridDisplayON()
        {
            this.grid.SetActive(true);
        }//GridDisplayON

        public void GridDisplayOFF()
        {
            this.grid.SetActive(false);
        }//GridDisplayOFF

        public void BGFrontDisplayON()
        {
        }//BGFrontDisplayON

        public void BGFrontDisplayOFF()
        {
        }//BGFrontDisplayOFF

        /// <summary>
        /// Rebuilds the on color from its RGB parts, so _Color gets alpha 1 on the grid's shared
        /// material.
        /// </summary>
        public void GridTouchON()
        {
            StageBGData stageBGData = GetBattleStageBGData(StageNo);
            Renderer rendererer1 = this.grid.GetComponentInChildren<Renderer>();
            if(rendererer1 != null)
            {
                rendererer1.sharedMaterial.SetColor ("_Color", new Color (
                    stageBGData.gridColorData.onColor.r, 
                    stageBGData.gridColorData.onColor.g, 
                    stageBGData.gridColorData.onColor.b));
            }
        }//GridTouchON

        public void GridTouchOFF()
        {
            StageBGData stageBGData = GetBattleStageBGData(StageNo);
            Renderer rendererer1 = this.grid.GetComponentInChildren<Renderer>();
            if(rendererer1!=null)
            {
                rendererer1.sharedMaterial.SetColor ("_Color", new Color (
                    stageBGData.gridColorData.offColor.r, 
                    stageBGData.gridColorData.offColor.g, 
                    stageBGData.gridColorData.offColor.b ));
            }
        }//GridTouchOFF

        /* back up */
        private void RecursiveSetLayer(GameObject obj, int layerNo)
        {
            obj.layer = layerNo;

            foreach (Transform child in obj.transform)
            {
                this.RecursiveSetLayer(child.gameObject, layerNo);
            }
        }//RecursiveSetLayer

        /* update */
        void Update()
        {
            this.MoveProcess();
            this.BlackStageBGGroudProcess();
        }//Update

        /* スクロール */
        public void MoveInit()
        {
            this.moveDir   = StageBGManager.MoveDir.LEFT;
            this.moveSpeedX= 0.0f;

            this.isMove    = false;
            Destroy(this.nextGround);
            this.nextGround= null;
            this.currentNormalizedMoveDistance = 0.0f;

            this.isSkillEnd = false;
            this.skillMoveEndNormalizedDistance = 0.0f;
            
            this.currentGround.transform.position = new Vector3(0.0f, this.currentGround.transform.position.y, this.currentGround.transform.position.z);
            GridDisplayOFF();
        }//MoveInit

        /// <summary>
        /// BGの位置を止めない移動を開始する
        /// </summary>
        /// <param name="moveDir">Move dir.</param>
        /// <param name="speed">Speed.</param>
        public void MoveStart([Optional, DefaultParameterValue(StageBGManager.MoveDir.LEFT)]StageBGManager.MoveDir moveDir, float speed=20.0f)
        {
            this.moveDir    = moveDir;
            this.moveSpeedX = speed;

            this.isMove     = true;

            //背景の終わりの方に次の地面複製
            if(this.nextGround == null)
            {
                // The clone's side follows the sign of direction times speed. For example, LEFT at
                // speed 20 gives -20, placing it one width toward negative x, while speed 0 puts
                // it on the positive side. MoveProcess repositions it every frame after this
                // anyway; calling again while a clone exists only changes direction and speed.
                float nextGroundX = 0.0f;
                if(((int)this.moveDir * this.moveSpeedX) < 0.0f)
                {
                    nextGroundX = -this.GetCurrentBGGroundSizeX();
                }
                else
                {
                    nextGroundX = this.GetCurrentBGGroundSizeX();
                }
                var cloneTranslate = new Vector3(nextGroundX, 0.0f, 0.0f);

                this.nextGround = this.CloneCurrentGround();
                this.nextGround.transform.Translate(cloneTranslate);
                this.nextGround.name = "next";
            }

            GridDisplayOFF();
        }//MoveStart

        public void MoveChangeDir([Optional, DefaultParameterValue(StageBGManager.MoveDir.LEFT)]StageBGManager.MoveDir moveDir)
        {
            this.moveDir = moveDir;
        }

        public void MoveChangeSpeed(float speed=20.0f)
        {
            this.moveSpeedX = speed;
        }

        public void MoveChangeDirAndSpeed([Optional, DefaultParameterValue(StageBGManager.MoveDir.LEFT)]StageBGManager.MoveDir moveDir, float speed=20.0f)
        {
            this.MoveChangeDir(moveDir);
            this.MoveChangeSpeed(speed);
        }

        /// <summary>
        /// Only the speed is zeroed and isMove stays true, so the ground and clone stay put until
        /// MoveChangeSpeed gives a new speed.
        /// </summary>
        public void Stop()
        {
            this.moveSpeedX = 0.0f;
        }

        /// <summary>
        /// Sets the stop point endDistanceScale widths ahead in the current direction, rounded back
        /// toward the current position. For example, RIGHT at 0.3 with scale 2 gives Floor(2.3) =
        /// 2, and LEFT at -0.3 gives Ceiling(-2.3) = -2.
        /// </summary>
        public void MoveEnd(int endDistanceScale = 2)
        {
            this.isSkillEnd = true;

            int num = endDistanceScale;
            if((int)moveDir > 0.0f)
            {
                this.skillMoveEndNormalizedDistance = Math.Floor(this.currentNormalizedMoveDistance + (int)this.moveDir * num);
            }
            else
            {
                this.skillMoveEndNormalizedDistance = Math.Ceiling(this.currentNormalizedMoveDistance + (int)this.moveDir * num);
            }
            Debug.Log("set end normal :" + skillMoveEndNormalizedDistance);
        }//MoveEnd

        public bool IsMove()
        {
            return (this.isMove);
        }//IsMove

        public bool IsSetMoveEnd()
        {
            return (this.isSkillEnd);
        }//IsSetMoveEnd

        /// <summary>
        /// スキル動作終了までのX軸間の距離を取得する
        /// </summary>
        /// <returns>スキル動作終了までのX軸間の距離</returns>
        public float GetDistanceXToEnd()
        {
            if(this.isSkillEnd)
            {
                return (float)(this.skillMoveEndNormalizedDistance - this.currentNormalizedMoveDistance) * GetCurrentBGGroundSizeX();
            }

            return 0.0f;

        }//GetDistanceXToEnd

        /// <summary>
        /// 動作開始位置からのX軸間の距離を取得する
        /// </summary>
        /// <returns>動作開始位置からのX軸間の距離</returns>
        public float GetDistanceXFromStart()
        {
            return (float)this.currentNormalizedMoveDistance * GetCurrentBGGroundSizeX();
        }

        /// <summary>
        /// 動作開始位置からのGround相当の長さを正規化した距離を取得する（インパルス点灯時モーションブラー用）
        /// </summary>
        /// <returns>動作開始位置からの正規化した距離</returns>
        public float GetNormalizedDistanceXFromStart()
        {
            return (float)this.currentNormalizedMoveDistance;
        }

        /// <summary>
        /// Uses the world-space bounds of the first MeshRenderer in the ground's hierarchy, so
        /// scale is included; returns 0 when there is no ground.
        /// </summary>
        public float GetCurrentBGGroundSizeX()
        {
            var bounds = new Bounds();
            if (this.currentGround != null)
            {
                var render = this.currentGround.GetComponentInChildren<MeshRenderer>();
                bounds = render.renderer.bounds;

                return bounds.size.x;
            }

            return 0.0f;
        }

        private void MoveProcess()
        {
            if(this.isMove)
            {
                //どれだけずれるか
                double moveDistance      = ((int)this.moveDir * this.moveSpeedX) * Time.deltaTime;
                //移動距離を正規化
                double normalizeDistance = (moveDistance) / GetCurrentBGGroundSizeX();
                //現在のt座標を取得（移動距離に応じて値は正規化しています）
                double currentLerpT      = (double)this.currentGround.transform.position.x / GetCurrentBGGroundSizeX();

                if( this.CheckMoveOnLoopPos(this.currentNormalizedMoveDistance, normalizeDistance) )
                {
                }

                bool isMoveEnd = false;
                // Arrival is checked before stepping: if this frame's step would reach or pass the
                // target, the move stops now. A zero step never ends the move.
                if(this.isSkillEnd)
                {
                    if(normalizeDistance > 0)
                    {
                        isMoveEnd = this.currentNormalizedMoveDistance + normalizeDistance >= this.skillMoveEndNormalizedDistance ? true : false;
                    }
                    else if(normalizeDistance < 0)
                    {
                        isMoveEnd = this.currentNormalizedMoveDistance + normalizeDistance <= this.skillMoveEndNormalizedDistance ? true : false;
                    }
                    else
                    {
                        
                    }

                   
                }

                // The target is a whole number of widths, so returning the ground to x 0 matches
                // its looped position; the counter is set exactly to the target.
                if(isMoveEnd)
                {
                    this.currentGround.transform.position = new Vector3(0.0f, this.currentGround.transform.position.y, this.currentGround.transform.position.z);
                    
                    Destroy(this.nextGround);
                    this.nextGround = null;
                    this.isMove = false;
                    GridDisplayON();
                    this.currentNormalizedMoveDistance = this.skillMoveEndNormalizedDistance;

                }
                else
                {
                    //逐次処理によるズレを戻す処理
                    double lerpT = currentLerpT + normalizeDistance;
                    if((lerpT > 1 || lerpT < -1))
                    {
                        lerpT = lerpT % 1;
                    }

                    float posX    = (float)(lerpT) * GetCurrentBGGroundSizeX();
                    this.currentGround.transform.position = new Vector3(posX, this.currentGround.transform.position.y, this.currentGround.transform.position.z);

                    // Decided by the position before this step: the clone goes one width toward
                    // negative x when the ground was at positive x, otherwise one width toward
                    // positive x.
                    if(currentLerpT > 0)
                    {
                        this.nextGround.transform.position = new Vector3(posX - GetCurrentBGGroundSizeX(), this.currentGround.transform.position.y, this.currentGround.transform.position.z);
                    }
                    else
                    {
                        this.nextGround.transform.position = new Vector3(posX + GetCurrentBGGroundSizeX(), this.currentGround.transform.position.y, this.currentGround.transform.position.z);
                    }

                    //移動距離を記録
                    this.currentNormalizedMoveDistance += normalizeDistance;
                }
            }
        }//MoveProcess

        /// <summary>
        /// Reports whether the step would carry the position more than one width past the whole
        /// number behind it. For example, posT 0.5 with step 0.6 gives 1.1 - Floor(0.5) = 1.1, so
        /// it returns true. lackOfDistance equals the step, so only the step's sign picks Floor or
        /// Ceiling.
        /// </summary>
        private bool CheckMoveOnLoopPos(double posT, double currentDistance)
        {
            double currentPosT = posT;
            double endPosT = currentPosT + currentDistance;

            double lackOfDistance = endPosT - currentPosT;

            double correctDistance;
            if(lackOfDistance > 0.0f)
            {
                correctDistance = endPosT - Math.Floor(currentPosT);
            }
            else
            {
                correctDistance = endPosT - Math.Ceiling(currentPosT);
            }

            if(Math.Abs(correctDistance) > 1.0f)
            {
                return true;
            }

            return false;
        }

        /* 暗転 */
        private void BlackStageBGGroudProcess()
        {
            if(this.isBlackening)
            {
                this.currentBlackenessRatio = this.currentBlackenessRatio + this.changeBlacknessRatioSpeed * Time.deltaTime;

                if(this.changeBlacknessRatioSpeed > 0.0f)
                {
                    if(this.currentBlackenessRatio > this.nextBlackenessRatio)
                    {
                        this.currentBlackenessRatio = this.nextBlackenessRatio;
                        this.changeBlacknessRatioSpeed = 0.0f;
                        this.isBlackening = false;
                    }
                }
                else
                {
                    if(this.currentBlackenessRatio < this.nextBlackenessRatio)
                    {
                        this.currentBlackenessRatio = this.nextBlackenessRatio;
                        this.changeBlacknessRatioSpeed = 0.0f;
                        this.isBlackening = false;
                    }
                }

                MeshRenderer render = this.currentGround.GetComponentInChildren<MeshRenderer>();
                render.renderer.sharedMaterial.SetFloat("_Ratio", this.currentBlackenessRatio);
            }
        }//BlackStageBGGroudProcess

        /// <summary>
        /// Only sets the target and rate; the change happens over later Updates, and a new call
        /// replaces any fade in progress.
        /// </summary>
        private void SetNextTexRatioAndSpeed(float next, float speed)
        {
            this.nextBlackenessRatio = next;
            this.changeBlacknessRatioSpeed = speed;
            this.isBlackening = true;
        }//SetNextTexRatioAndSpeed

        public void SkillBlackFade()
        {
            this.SetNextTexRatioAndSpeed(0.001f, -0.5f);
        }

        /// <summary>
        /// Fades back up at 0.5 per second, so a fully darkened ground returns to 1.0 in about 2
        /// seconds.
        /// </summary>
        public void ClearSkillBlackFade()
        {
            this.SetNextTexRatioAndSpeed(1.0f, 0.5f);
        }

    }
}
