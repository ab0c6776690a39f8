/*
 * Temporary component that eases the field of view of the given cameras in a straight line from a
 * start value to a target value over a duration, on game time or real time, and then removes
 * itself.
 */
using UnityEngine;

namespace GameCameraMgr
{
    internal class CameraManager : MonoBehaviour
    {
        public enum Type
        {
            TIME = 0,  // Time.deltaTime 基準
            REAL       // RealTime 基準
        }
        private Type type;

        private float startView;
        private float targetView;

        private float startTimer;
        private float duration;

        private Camera [] cameras;

        public void Initialize ( Camera [] camera, Type type, float startView, float endView, float duration )
        {
            this.cameras = camera;
            this.type = type;
            this.startView = startView;
            this.targetView = endView;
            this.startTimer = 0.0f;
            this.duration = duration;
        }

        void Update ()
        {
            // The ratio is taken before this frame's time is added, so the first Update applies
            // the start value exactly. Once the ratio reaches 1 it is clamped, and the target is
            // still written below because Destroy only takes effect at the end of the frame.
            var nowTime = this.startTimer / this.duration;

            this.startTimer += ( this.type == Type.TIME ) ? Time.deltaTime : RealTime.realtimeDeltaTime;
            if ( nowTime >= 1.0f )
            {
                nowTime = 1.0f;
                Destroy ( this );
            }

            foreach ( var camera in this.cameras )
            {
                camera.fieldOfView = CalculateFieldView ( nowTime );
            }
        }

        float CalculateFieldView ( float nowTime )
        {
            return this.startView + ( this.targetView - this.startView ) * nowTime;
        }
    }
}
