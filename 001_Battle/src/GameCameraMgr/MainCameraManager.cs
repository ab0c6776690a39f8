/*
 * Drives the battle camera rig from one singleton component. It remembers the rig's initial local
 * transform and the field of view of the first camera found on or beneath it. It moves and zooms
 * toward grid-derived targets for skill and death zooms, runs the scripted boss-alert zoom
 * coroutines, requests shakes and captures PNG screenshots. Timed moves and field-of-view changes
 * are handed to MoveCalculator and CameraManager components added to this object, which
 * interpolate and then remove themselves; Reset and Finished destroy any that are still running
 * and restore the stored values. The zoom methods act only after Initialize has set cameraEnabled,
 * and Finished clears it again.
 */
using game;
using GridInput;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UIMgr;
using UnityEngine;

namespace GameCameraMgr
{
    public class MainCameraManager : TBsingletonMonoBehaviour<MainCameraManager>
    {
        private float cameraFieldOfView; // カメラの初期のフィールドオブビュー.

        [SerializeField]
        private float deadCameraFieldOfView; // 死亡時ズームのフィールドオブビュー.

        [SerializeField]
        private List<Camera> cameras = new List<Camera>(); //アタッチされているカメラを格納する配列
        private Vector3 cameraPosition = Vector3.zero;  // カメラの初期の位置
        private Quaternion cameraRotation = Quaternion.identity;  // カメラの初期の回転

        private Vector3 cameraScale = Vector3.one;  // カメラの初期のスケール
        private bool cameraEnabled = false;  // カメラの挙動の管理用のフラグ

        /// <summary>
        /// Gates ShakeStart only: Awake turns it on and SetShakeEnableMode and SetShakeDisableMode
        /// toggle it, while the zoom methods check cameraEnabled instead.
        /// </summary>
        private bool isActiveCameraMove = false;
        /// <summary>
        /// These two counters stop a second death zoom in or zoom out from interrupting one already
        /// running. DeadZoomInCamera sets skillZoomCancelCounter back to 0, and DeadZoomOutCamera
        /// sets skillZoomCalledCounter back to 0.
        /// </summary>
        private int skillZoomCalledCounter = 0;
        private int skillZoomCancelCounter = 0;
        /// <summary>
        /// Holds the running boss-alert coroutine so Finished can stop it; each boss coroutine sets
        /// it back to null when it completes. Stopping the coroutine early skips its callback and
        /// its restore steps.
        /// </summary>
        private IEnumerator moveCoroutine;

#region UnityEvents


        private void Awake ()
        {
            // A second instance destroys only this component, not its GameObject, and returns
            // before it can overwrite the stored initial transform.
            if ( this != Instance )
            {
                Destroy ( this );
                return;
            }

            //カメラの初期値を保存
            cameraPosition = transform.localPosition;
            cameraRotation = transform.localRotation;
            cameraScale = transform.localScale;
            isActiveCameraMove = true;
        }

        private void Start ()
        {
            // Appends every Camera on this object and its descendants to the serialized list. The
            // first entry sets the field of view that ResetFieldOfView and the death zooms return
            // to; with no camera the stored value is 0.
            SearchCamera ( ref cameras, gameObject );

            cameraFieldOfView = ( cameras.Count > 0 ) ? cameras[ 0 ].fieldOfView : 0.0f;
        }

#endregion // UnityEvents


#region public method


        /// <summary>
        /// Sets cameraEnabled, which the boss-alert, skill and death zoom methods require before
        /// they do anything.
        /// </summary>
        public void Initialize () { SetActive ( true ); }
        public IEnumerator Finished ()
        {
            // The steps run in this order: zooms are disabled and the boss coroutine is stopped
            // first, Reset runs a frame later and destroys the interpolating components, and the
            // transform is restored once more a frame after that, when those queued destroys have
            // taken effect.
            SetActive ( false );
            if ( moveCoroutine != null )
                StopCoroutine ( moveCoroutine );

            yield return null;

            Reset ();

            yield return null;

            ResetInitialPosition ();
        }

        public void StartCapture ( string path )
        {
            // Capture reaches its end without yielding, so StartCoroutine runs the whole capture
            // and the file write during this call.
            StartCoroutine ( Capture ( path ) );
        }

        IEnumerator Capture ( string path )
        {
            // Both cameras render into one 1280x720 target, StageCamera first and GameCamera
            // second, so the game layer is drawn over the stage. Each slot of camArray is
            // rendered, so both names must be among the collected cameras.
            var rt = new RenderTexture ( 1280, 720, 1, RenderTextureFormat.ARGB32 );
            var camArray = new Camera[ 2 ];

            for ( int ii = 0 ; ii < cameras.Count ; ii++ )
            {
                if ( cameras[ ii ].name == "StageCamera" )
                {
                    camArray[ 0 ] = cameras[ ii ];
                    cameras[ ii ].targetTexture = rt;
                }
                else if ( cameras[ ii ].name == "GameCamera" )
                {
                    camArray[ 1 ] = cameras[ ii ];
                    cameras[ ii ].targetTexture = rt;
                }
            }

            // ReadPixels copies from RenderTexture.active, so the target is made active before the
            // cameras render into it.
            RenderTexture.active = rt;
            for ( int ii = 0 ; ii < camArray.Length ; ii++ )
            {
                camArray[ ii ].Render ();
            }

            var tex = new Texture2D ( 1280, 720, TextureFormat.ARGB32, false );
            tex.ReadPixels ( new Rect ( 0, 0, 1280, 720 ), 0, 0 );

            var bytes = tex.EncodeToPNG ();
            // WriteAllBytes creates the file at path, or overwrites it, with the PNG data.
            File.WriteAllBytes ( path, bytes );

            // Only the two capture cameras are detached from the texture, and clearing the active
            // target returns rendering to the screen.
            for ( int ii = 0 ; ii < cameras.Count ; ii++ )
            {
                if ( cameras[ ii ].name == "StageCamera" || cameras[ ii ].name == "GameCamera" )
                    cameras[ ii ].targetTexture = null;
            }
            RenderTexture.active = null;

            yield break;
        }

        /// <summary>
        /// Performs the same capture as Capture, run directly, and returns the PNG bytes instead of
        /// writing a file.
        /// </summary>
        public byte[] CreateCaptureTexture ()
        {
            var rt = new RenderTexture ( 1280, 720, 1, RenderTextureFormat.ARGB32 );
            var camArray = new Camera[ 2 ];

            for ( int ii = 0 ; ii < cameras.Count ; ii++ )
            {
                if ( cameras[ ii ].name == "StageCamera" )
                {
                    camArray[ 0 ] = cameras[ ii ];
                    cameras[ ii ].targetTexture = rt;
                }
                else if ( cameras[ ii ].name == "GameCamera" )
                {
                    camArray[ 1 ] = cameras[ ii ];
                    cameras[ ii ].targetTexture = rt;
                }
            }

            RenderTexture.active = rt;
            for ( int ii = 0 ; ii < camArray.Length ; ii++ )
            {
                camArray[ ii ].Render ();
            }

            var tex = new Texture2D ( 1280, 720, TextureFormat.ARGB32, false );
            tex.ReadPixels ( new Rect ( 0, 0, 1280, 720 ), 0, 0 );

            var bytes = tex.EncodeToPNG ();

            for ( int ii = 0 ; ii < cameras.Count ; ii++ )
            {
                if ( cameras[ ii ].name == "StageCamera" || cameras[ ii ].name == "GameCamera" )
                    cameras[ ii ].targetTexture = null;
            }
            RenderTexture.active = null;

            return bytes;
        }

        /// <summary>
        /// True while any MoveCalculator or CameraManager is attached; both remove themselves when
        /// their interpolation ends, and Reset removes them at once.
        /// </summary>
        public bool IsMovingCamera ()
        {
            return gameObject.GetComponent<MoveCalculator> () != null || gameObject.GetComponent<CameraManager> () != null;
        }

        /// <summary>
        /// Restores the stored transform and field of view, then destroys every running
        /// interpolator so none keeps moving the camera away from those values in later frames.
        /// </summary>
        public void Reset ()
        {
            ResetInitialPosition ();
            ResetFieldOfView ();

            var cameraManager = gameObject.GetComponents<CameraManager> ();
            if ( cameraManager != null )
            {
                for ( int i = 0 ; i < cameraManager.Length ; i++ )
                {
                    Destroy ( cameraManager[ i ] );
                }
            }
            var moveCalculator = gameObject.GetComponents<MoveCalculator> ();
            if ( moveCalculator != null )
            {
                for ( int i = 0 ; i < moveCalculator.Length ; i++ )
                {
                    Destroy ( moveCalculator[ i ] );
                }
            }
        }

#endregion // public method


#region privateMethod


        private void ResetInitialPosition ()
        {
            transform.localPosition = cameraPosition;
            transform.localRotation = cameraRotation;
            transform.localScale = cameraScale;
        }

        /// <summary>
        /// Applies the field of view taken from the first camera in Start to every collected
        /// camera.
        /// </summary>
        private void ResetFieldOfView ()
        {
            foreach ( var camera in cameras )
            {
                camera.fieldOfView = cameraFieldOfView;
            }
        }

        /// <summary>
        /// Each call adds a new component, so a move started while another is running leaves both
        /// attached, each writing localPosition every frame until it finishes.
        /// </summary>
        private void StartMove ( MoveCalculator.Type type, Vector3 startPos, Vector3 endPos, float duration )
        {
            var moveCalculator = gameObject.AddComponent<MoveCalculator> ();
            moveCalculator.Initialize ( type, startPos, endPos, duration );
        }

        /// <summary>
        /// Passes a copy of the camera list, so cameras added to the list later are not affected by
        /// this transition.
        /// </summary>
        private void StartFieldControl ( CameraManager.Type type, float startView, float endView, float duration )
        {
            var cameraManager = gameObject.AddComponent<CameraManager> ();
            cameraManager.Initialize ( cameras.ToArray (), type, startView, endView, duration );
        }

        /// <summary>
        /// Does nothing unless Initialize has enabled the manager; otherwise the coroutine is
        /// stored so Finished can stop it.
        /// </summary>
        public void StartBossAleartZoomUp ( Vector3 zoomCamPos, float zoomView, Action callback )
        {
            if ( !cameraEnabled )
                return;

            moveCoroutine = BossAleartZoomUp ( zoomCamPos, zoomView, callback );
            StartCoroutine ( moveCoroutine );
        }
        
        /// <summary>
        /// Zooms toward the target over 0.6 seconds of Time.time and leaves the GameCamera Animator
        /// disabled and the unit widgets hidden; the zoom-out coroutine is what restores both.
        /// </summary>
        private IEnumerator BossAleartZoomUp ( Vector3 zoomCamPos, float zoomView, Action callback )
        {
            var camCapObj = GameObject.Find ( "GameCameraRoot" );
            var nowCamPos = camCapObj.transform.position;

            var gameCamObj = GameObject.Find ( "GameCamera" );
            Camera gameCamComp = null;
            Camera stageCamComp = null;

            if ( gameCamObj != null )
            {
                //Animatorコンポーネントを消す
                gameCamObj.GetComponent<Animator> ().enabled = false;

                gameCamComp = gameCamObj.GetComponent<Camera> ();
                var stageCamObj = gameCamObj.transform.Find ( "StageCamera" );
                stageCamComp = stageCamObj.GetComponent<Camera> ();
                
                // Every child of 2DUI/Unit must carry a UIWidget; each one is hidden by setting
                // its alpha to 0.
                var uiparent = GameObject.Find ( "2DUI/Unit" );

                for ( int i = 0 ; i < uiparent.transform.childCount ; i++ )
                {
                    var unit = uiparent.transform.GetChild ( i );
                    unit.GetComponent<UIWidget> ().alpha = 0.0f;
                }
            }
            
            float startTime = Time.time;
            // Without GameCamera the loop is skipped and the callback runs at once.
            bool isDoneOnlyCamMove = ( gameCamObj == null ) ? true : false;
            while ( !isDoneOnlyCamMove )
            {
                if ( gameCamObj != null )
                {
                    // Elapsed game time is divided by 0.6 seconds: 0.3 seconds in gives t = 0.5,
                    // and SmoothStep maps 0.5 to the midpoint, so a zoomView of 10 yields a field
                    // of view of 13.
                    float t = ( Time.time - startTime ) / 0.6f;

                    if ( t >= 1.0f )
                    {
                        t = 1.0f;
                        isDoneOnlyCamMove = true;
                    }

                    // Only x and z follow the target, while height is pinned to 36.5. The field of
                    // view on both cameras always starts from 16, not from their current value.
                    camCapObj.transform.position = new Vector3 ( Mathf.SmoothStep ( nowCamPos.x, zoomCamPos.x, t ), 36.5f, Mathf.SmoothStep ( nowCamPos.z, zoomCamPos.z, t ) );

                    if ( gameCamComp != null )
                        gameCamComp.fieldOfView = Mathf.SmoothStep ( 16.00f, zoomView, t );
                    if ( stageCamComp != null )
                        stageCamComp.fieldOfView = Mathf.SmoothStep ( 16.00f, zoomView, t );
                }

                yield return null;
            }
            //ズーム完了コールバック
            moveCoroutine = null;
            // moveCoroutine is cleared before this call, so a coroutine that the callback starts
            // through a Start method is the one left stored.
            callback ();
        }



        public void StartBossAleartZoomOut ( GameObject marker, Vector3 markerSclae, bool islarge
            , Battle.ObjectBase bossObj, Action confirmMarkerDestroy, Action callback )
        {
            if ( !cameraEnabled )
                return;

            moveCoroutine = BossAleartZoomOut ( marker, markerSclae, islarge, bossObj, confirmMarkerDestroy, callback );
            StartCoroutine ( moveCoroutine );
        }

        /// <summary>
        /// Runs the return leg over 0.5 seconds of Time.time. The camera root eases back toward the
        /// x and z of the stored initial local position at height 36.5, and both cameras' field of
        /// view eases from GameCamera's current value to 16. A boss marker can be rescaled and kept
        /// over the boss during the move.
        /// </summary>
        private IEnumerator BossAleartZoomOut ( GameObject marker, Vector3 markerSclae, bool islarge
            , Battle.ObjectBase bossObj, Action confirmMarkerDestroy, Action callback )
        {
            //カメラの現在位置取得
            var camCapObj   = GameObject.Find ( "GameCameraRoot" );
            Vector3 camPos  = camCapObj.transform.position;

            var gameCamObj  = GameObject.Find ( "GameCamera" );
            var gameCamComp = (Camera)null;
            var stageCamComp = (Camera)null;

            if ( gameCamObj != null )
            {
                //Animatorコンポーネントを消す
                gameCamObj.GetComponent<Animator> ().enabled = false;

                gameCamComp = gameCamObj.GetComponent<Camera> ();
                var stageCamObj = gameCamObj.transform.Find ( "StageCamera" );
                stageCamComp = stageCamObj.GetComponent<Camera> ();

                var uiparent = GameObject.Find ( "2DUI/Unit" );
                for ( int i = 0 ; i < uiparent.transform.childCount ; i++ )
                {
                    var unit = uiparent.transform.GetChild ( i );
                    unit.GetComponent<UIWidget> ().alpha = 0.0f;
                }
            }

            float startTime = Time.time;

            // Start values are sampled here: without a marker the scale defaults to one, and
            // without a Camera on GameCamera the field of view defaults to 16.
            Vector3 sourcePos   = camCapObj.transform.position;
            Vector3 sourceScale = ( marker != null ) ? marker.transform.localScale : Vector3.one;
            float sourceFieldValue = ( gameCamComp != null ) ? gameCamComp.fieldOfView : 16.0f;

            // If GameCamera or its Camera is missing, the loop is skipped, but the restore steps
            // after it still run.
            bool isDoneOnlyCamMove = ( gameCamObj == null || gameCamComp == null ) ? true : false;

            while ( !isDoneOnlyCamMove )
            {
                float t = ( Time.time - startTime ) / 0.5f;

                if ( t >= 1.0f )
                {
                    t = 1.0f;
                    isDoneOnlyCamMove = true;
                }

                camCapObj.transform.position = new Vector3 ( Mathf.SmoothStep ( sourcePos.x, this.cameraPosition.x, t ), 36.5f, Mathf.SmoothStep ( sourcePos.z, this.cameraPosition.z, t ) );
                if ( gameCamComp != null )
                    gameCamComp.fieldOfView = Mathf.SmoothStep ( sourceFieldValue, 16.00f, t );
                if ( stageCamComp != null )
                    stageCamComp.fieldOfView = Mathf.SmoothStep ( sourceFieldValue, 16.00f, t );

                // The marker's x and y scale ease to markerSclae only for a large boss with both
                // the boss and the marker present; z is held at 1.
                if ( islarge && bossObj != null && marker != null )
                {
                    marker.transform.localScale = new Vector3 ( Mathf.SmoothStep ( sourceScale.x, markerSclae.x, t )
                                                         , Mathf.SmoothStep ( sourceScale.y, markerSclae.y, t ), 1.0f );
                }
                
                // Each frame the marker is placed at the boss's position as converted by
                // BattleUIManager, so it follows the boss while the camera moves.
                if ( marker != null && bossObj != null )
                    marker.transform.position = BattleUIManager.Instance.WorldtoViwPortPos ( bossObj.GetPosition () );

                // This action is invoked on every frame of the loop, so it must be non-null.
                confirmMarkerDestroy ();

                yield return null;
            }

            // Snaps this object's transform to its stored initial values; the Animator and unit
            // widgets that the zoom-up turned off are restored next.
            this.ResetInitialPosition ();

            if ( gameCamObj != null )
            {
                gameCamObj.GetComponent<Animator> ().enabled = true;
                var uiparent = GameObject.Find ( "2DUI/Unit" );

                for ( int i = 0 ; i < uiparent.transform.childCount ; i++ )
                {
                    var unit = uiparent.transform.GetChild ( i );
                    unit.GetComponent<UIWidget> ().alpha = 1.0f;
                }
            }
            // Unlike the zoom-up, this callback runs before moveCoroutine is cleared.
            callback ();
            moveCoroutine = null;
            yield break;
        }



        /// <summary>
        /// Moves this object's local position to a point derived from the grid cell. It snaps there
        /// when the configured duration is zero or negative and otherwise eases on game time.
        /// </summary>
        public void SetupSkillZoomCamera ( int gridPosX, int gridPosZ )
        {
            if ( !cameraEnabled )
                return;

            var moveDirection = new Vector3 ( CalculateSkillZoomOffsetX ( gridPosX ), CalculateSkillZoomOffsetY (), CalculateSkillZoomOffsetZ ( gridPosZ ) );
            float duration = g_db.BattleAdjustmentParam.get_floatValue ( 14 );
            if ( duration <= 0f )
            {
                transform.localPosition = moveDirection;
            }
            else
            {
                StartMove ( MoveCalculator.Type.TIME, transform.localPosition, moveDirection, duration );
            }
        }

        /// <summary>
        /// Returns to the stored initial local position under the same snap-or-ease rule; the field
        /// of view is left unchanged.
        /// </summary>
        public void ResetSkillZoomCamera ()
        {
            if ( !cameraEnabled )
                return;

            float duration = g_db.BattleAdjustmentParam.get_floatValue ( 15 );
            if ( duration <= 0f )
            {
                transform.localPosition = cameraPosition;
            }
            else
            {
                StartMove ( MoveCalculator.Type.TIME, transform.localPosition, cameraPosition, duration );
            }
        }

        private float CalculateSkillZoomOffsetX ( int gridPosX )
        {
            var minValue = g_db.BattleAdjustmentParam.get_floatValue ( 16 );
            var maxValue = g_db.BattleAdjustmentParam.get_floatValue ( 17 );
            float range = maxValue - minValue;
            // Maps the grid column linearly onto the configured range. With a minimum of -2, a
            // maximum of 2 and a grid width of 5, column 0 gives -2, column 3 gives -2 + 3*4/4 = 1
            // and the last column gives 2.
            return minValue + ( gridPosX * range / ( GridManager.Instance.GRID_WIDTH - 1f ) );
        }

        private float CalculateSkillZoomOffsetY ()
        {
            return g_db.BattleAdjustmentParam.get_floatValue ( 18 );
        }

        private float CalculateSkillZoomOffsetZ ( int gridPosZ )
        {
            var minValue = g_db.BattleAdjustmentParam.get_floatValue ( 19 );
            var maxValue = g_db.BattleAdjustmentParam.get_floatValue ( 20 );
            float range = maxValue - minValue;
            // Applies the same linear map to the row against GRID_HEIGHT: the first row gives the
            // minimum and the last row gives the maximum.
            return minValue + ( gridPosZ * range / ( GridManager.Instance.GRID_HEIGHT - 1f ) );
        }

        /// <summary>
        /// Moves toward the dying unit's grid center and zooms to its category's death field of
        /// view. The REAL type makes the zoom advance by RealTime.realtimeDeltaTime rather than
        /// Time.deltaTime.
        /// </summary>
        public void DeadZoomInCamera ( Battle.ObjectBase unit )
        {
            if ( !cameraEnabled )
                return;

            // #0029931 カメラアニメ完了前にこちらの制御割込むと本来の挙動出ないので、初期位置に戻ってくるようにしとく
            if ( ++skillZoomCalledCounter > 1 )
                return;

            // The first zoom-in raises the called counter to 1 and proceeds; a second one before
            // any zoom-out raises it to 2 and returns. Clearing the cancel counter here lets the
            // next zoom-out proceed.
            skillZoomCancelCounter = 0;

            var gridCenterPosition = unit.GetGridCenterPosition ();
            var moveDirection = new Vector3 ( CalculateDeadZoomOffsetX ( gridCenterPosition.x ), CalculateDeadZoomOffsetY (), CalculateDeadZoomOffsetZ ( gridCenterPosition.z ) );
            float duration = g_db.BattleAdjustmentParam.get_floatValue ( 22 );
            deadCameraFieldOfView = g_db.UnitCategory.get_deadCameraFieldOfView ( unit.unitCategory );

            // With a zero or negative duration the camera snaps in position only. The field of
            // view is left as it is, and the stored death value is cleared.
            if ( duration <= 0f )
            {
                transform.localPosition = moveDirection;
                deadCameraFieldOfView = 0.0f;
            }
            else
            {
                StartMove ( MoveCalculator.Type.REAL, transform.localPosition, moveDirection, duration );
                // The field-of-view transition starts from the value captured in Start, not from
                // the cameras' current value.
                StartFieldControl ( CameraManager.Type.REAL, cameraFieldOfView, deadCameraFieldOfView, duration );
            }
        }

        /// <summary>
        /// Returns to the stored position and the initial field of view on real time, with the
        /// field of view easing from the stored death value.
        /// </summary>
        public void DeadZoomOutCamera ()
        {
            if ( !cameraEnabled )
                return;

            // #0029931 カメラアニメ完了前にこちらの制御割込むと本来の挙動出ないので、初期位置に戻ってくるようにしとく
            if ( ++skillZoomCancelCounter > 1 )
                return;

            // A second zoom-out in a row raises the cancel counter to 2 and returns. Clearing the
            // called counter here re-arms the next zoom-in.
            skillZoomCalledCounter = 0;

            float duration = g_db.BattleAdjustmentParam.get_floatValue ( 15 );
            if ( duration <= 0f )
            {
                transform.localPosition = cameraPosition;
                ResetFieldOfView ();
            }
            else
            {
                StartMove ( MoveCalculator.Type.REAL, transform.localPosition, cameraPosition, duration );
                StartFieldControl ( CameraManager.Type.REAL, deadCameraFieldOfView, cameraFieldOfView, duration );
            }
            // The value is cleared only after it has been handed to the new CameraManager, so the
            // running transition is unaffected.
            deadCameraFieldOfView = 0.0f;
        }

        private float CalculateDeadZoomOffsetX ( float gridPosX )
        {
            var minValue = g_db.BattleAdjustmentParam.get_floatValue ( 24 );
            var maxValue = g_db.BattleAdjustmentParam.get_floatValue ( 25 );
            float range = maxValue - minValue;
            // Uses the same linear map as the skill zoom, but applied to the unit's fractional
            // grid center and with its own minimum and maximum settings.
            return minValue + ( gridPosX * range / ( GridManager.Instance.GRID_WIDTH - 1f ) );
        }

        private float CalculateDeadZoomOffsetY ()
        {
            return g_db.BattleAdjustmentParam.get_floatValue ( 26 );
        }

        private float CalculateDeadZoomOffsetZ ( float gridPosZ )
        {
            var minValue = g_db.BattleAdjustmentParam.get_floatValue ( 27 );
            var maxValue = g_db.BattleAdjustmentParam.get_floatValue ( 28 );
            float range = maxValue - minValue;
            return minValue + ( gridPosZ * range / ( GridManager.Instance.GRID_HEIGHT - 1f ) );
        }

        /// <summary>
        /// Returns whether a shake was requested. After SetShakeDisableMode it requests nothing and
        /// returns false, whatever the state of cameraEnabled.
        /// </summary>
        public bool ShakeStart ( int shakeType = 1 )
        {
            if ( this.isActiveCameraMove )
            {
                game.GameCamera.SetMotion ( shakeType );
                return true;
            }
            return false;
        }

        public void SetShakeEnableMode ()
        {
            this.isActiveCameraMove = true;
        }

        public void SetShakeDisableMode ()
        {
            this.isActiveCameraMove = false;
        }

        public bool GetShakeStart ()
        {
            return !game.GameCamera.IsMotionStop ();
        }

        /// <summary>
        /// cameraEnabled is set only here, through Initialize and Finished.
        /// </summary>
        private void SetActive ( bool activeFlag )
        {
            cameraEnabled = activeFlag;
        }

        /// <summary>
        /// Walks depth-first, adding this object's Camera before those of its children in child
        /// order. That order decides which camera supplies the initial field of view.
        /// </summary>
        private static void SearchCamera ( ref List<Camera> search, GameObject gameObject )
        {
            if ( gameObject == null )
                return;

            var camera = gameObject.GetComponent<Camera> ();
            if ( camera != null )
            {
                search.Add ( camera );
            }
            var transform = gameObject.transform;
            for ( int i = 0 ; i < transform.childCount ; i++ )
            {
                var child = transform.GetChild ( i );
                if ( child != null )
                {
                    SearchCamera ( ref search, child.gameObject );
                }
            }
        }

#endregion // privateMethod
    }
}
