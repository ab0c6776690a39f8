/*
 * Tracks a drag over the map area of an NGUI panel and turns it into a per-frame movement that
 * keeps decaying after release. FlickScrllViewMethod receives touch phases: Began starts a drag
 * only inside the panel's clip range, Moved records screen and world deltas since the previous
 * event, and Ended switches to flicking. Update shrinks those deltas each frame until the screen
 * delta is below one unit. SetScene and SetActive(true) are needed before touches have any effect,
 * because each call is gated on the scene's isAllowTutorial flag and on active_.
 */
using UnityEngine;
using Battle;

/// <summary>
/// Adds no members; it exposes PvP.MapEdit.UIManager under a global-namespace name.
/// </summary>
class PvPMapEditUIManager : PvP.MapEdit.UIManager
{
}

namespace PvP.MapEdit {
    internal class ButtonPanel : UIBehaviour
    {
        private MapEditScene		scene_;			///<	シーンクラス

        [SerializeField]
                private UIPanel					panel_;				///<	パネル
        [SerializeField]
                private Camera					camera_;			///<	カメラ

        /// <summary>
        /// True from an accepted Began until Ended; Moved events update the deltas only while it is
        /// true.
        /// </summary>
        [SerializeField]
                private bool					touching_ = false;
        /// <summary>
        /// Set on Ended; while true, Update decays both deltas each frame and clears the flag once
        /// the screen delta is under 1.
        /// </summary>
        [SerializeField]
                private bool					flicking_ = false;
        /// <summary>
        /// Gates both Update and touch handling; it changes only through SetActive.
        /// </summary>
        [SerializeField]
                private bool					active_		= false;

                /// <summary>
                /// Screen position of the last accepted event; Moved subtracts it to get moveDiff_.
                /// </summary>
                private Vector3					localPosition_ = Vector3.zero;
                private Vector3					tempLocalPosition_ = Vector3.zero;
        [SerializeField]
                private Vector3					diffPosition_ = Vector3.zero;
                private Vector3					worldPosition_ = Vector3.zero;
                private Vector3					tempWorldPosition_ = Vector3.zero;

        /// <summary>
        /// Screen-space change between the last two events; GetMoveValue reports it and its size
        /// ends the flick.
        /// </summary>
        [SerializeField]
                private Vector3					moveDiff_ = Vector3.zero;

        /**
             *	@brief	スクリーンのみのシーンをセットする
             */
        public void SetScene( MapEditScene scene ) {
            this.scene_		= scene;
        }

        private void Start()
        {
            //UIPanelを取得.
            panel_ = GetComponent<UIPanel>();

            // Prefers the NGUI UICamera on this object's layer and falls back to NGUITools' lookup
            // for the same layer.
            int layer = gameObject.layer;
            UICamera uiCamera = UICamera.FindCameraForLayer( layer );
            this.camera_ = ( uiCamera != null ) ? uiCamera.cachedCamera : NGUITools.FindCameraForLayer( layer );

            moveDiff_ = Vector3.zero;
            initialized = true;
        }

        private void Update() {
            if (! initialized || ! active_) {
                return;
            }
            if (flicking_) {
                // Decay is per frame, not per second: a screen delta of 10 falls below 1 after 22
                // frames (10 × 0.9^22 ≈ 0.98), and then both deltas are zeroed.
                diffPosition_ *= 0.9f;
                moveDiff_ *= 0.9f;
                if (Mathf.Abs(moveDiff_.magnitude) < 1) {
                    diffPosition_	= Vector3.zero;
                    moveDiff_		= Vector3.zero;
                    flicking_		= false;
                }
            }
        }

        public void FlickScrllViewMethod( TouchPhase touchPhase, Vector2 touchPosition ) {
            // scene_ is read before any other check, so SetScene must run before the first touch.
            if (scene_.isAllowTutorial) {
                return;
            }
            if (! initialized || ! active_) {
                return;
            }

            tempLocalPosition_ = Vector3.zero;
            tempWorldPosition_ = Vector3.zero;
            Vector2 tmpTouchPosition = touchPosition;

            switch (touchPhase) {
                case TouchPhase.Began:
                    // A drag starts only when IsRectRangeBounds is false for this panel's widget
                    // bounds and the world point lies strictly between clipRange[0] and
                    // clipRange[2]; a point exactly on an edge is rejected.
                    Bounds pieceBounds = GetBounds();
                    if (! panel_.IsRectRangeBounds( pieceBounds.min, pieceBounds.max )) {
                        // マップエリアの場合のみ
                        tempLocalPosition_		= touchPosition;
                        tempWorldPosition_ = camera_.ScreenToWorldPoint( new Vector3( tmpTouchPosition.x, tmpTouchPosition.y ) );

                        if (panel_.clipRange[0].x < tempWorldPosition_.x &&
                            tempWorldPosition_.x < panel_.clipRange[2].x &&
                            panel_.clipRange[0].y < tempWorldPosition_.y &&
                            tempWorldPosition_.y < panel_.clipRange[2].y) {
                            // A new drag discards any flick still decaying, so old momentum does
                            // not add to the new motion.
                            diffPosition_		= Vector3.zero;
                            moveDiff_			= Vector3.zero;
                            localPosition_		= tempLocalPosition_;
                            worldPosition_		= tempWorldPosition_;
                            touching_			= true;
                            flicking_			= false;
                        }
                    }
                    break;

                case TouchPhase.Moved:
                    if (touching_) {
                        tempLocalPosition_		= touchPosition;
                        tempWorldPosition_ = camera_.ScreenToWorldPoint( new Vector3( touchPosition.x, touchPosition.y ) );

                        // Deltas are against the previous event, not the drag start: moving from
                        // screen (100, 50) to (112, 46) gives moveDiff_ (12, -4, 0).
                        diffPosition_	= tempWorldPosition_ - worldPosition_;
                        moveDiff_		= tempLocalPosition_ - localPosition_;
                        localPosition_	= tempLocalPosition_;
                        worldPosition_	= tempWorldPosition_;
                    }
                    break;

                case TouchPhase.Ended:
                    // Ended starts a flick even after a rejected Began; with zero deltas, Update
                    // stops it on its next frame. Stationary and Canceled change nothing.
                    touching_ = false;
                    flicking_ = true;
                    break;
            }
        }

        /// <summary>
        /// Reports whether an accepted drag is still held, not whether a flick is decaying.
        /// </summary>
        public bool IsFlicked() {
            return touching_;
        }

        /// <summary>
        /// Runs the Began bounds and clip-range test on any screen position without touching drag
        /// state.
        /// </summary>
        public bool IsInRangePanel( Vector3 position ) {
            Vector2 tmpPosition		= position;

            Bounds pieceBounds = GetBounds();
            if (! panel_.IsRectRangeBounds( pieceBounds.min, pieceBounds.max )) {
                // マップエリアの場合のみ
        
                Vector3 tmpWorldPosition		= camera_.ScreenToWorldPoint( new Vector3( tmpPosition.x, tmpPosition.y ) );

                if (panel_.clipRange[0].x < tmpWorldPosition.x &&
                    tmpWorldPosition.x < panel_.clipRange[2].x &&
                    panel_.clipRange[0].y < tmpWorldPosition.y &&
                    tmpWorldPosition.y < panel_.clipRange[2].y) {
                    return true;
                }
            }
            return false;
        }

        //! タッチ情報のリセット
        public void ResetTouchInfo()
        {
            // Clears only the flags and the screen delta; stored positions and diffPosition_
            // remain until the next Began or Reset.
            moveDiff_ = Vector3.zero;
            touching_ = false;
            flicking_ = false;
        }

        /// <summary>
        /// SetActive(false) calls this, so a later activation starts without stale drag data.
        /// </summary>
        public void Reset() {
            tempLocalPosition_	= Vector3.zero;
            tempWorldPosition_	= Vector3.zero;
            worldPosition_		= Vector3.zero;
            localPosition_		= Vector3.zero;
            diffPosition_		= Vector3.zero;
            moveDiff_ = Vector3.zero;
            touching_			= false;
            flicking_			= false;
        }

        private Bounds GetBounds() {
            return NGUIMath.CalculateRelativeWidgetBounds( transform, transform );
        }

        public Vector3 GetMoveValue() {
            // Rebuilt from x and y only, so z is always 0.
            return new Vector3( moveDiff_.x, moveDiff_.y );
        }

        public void SetActive( bool active ) {
            this.active_ = active;
            if (! active_) {
                Reset();
            }
        }
    }
}
