/*
 * Temporary component that moves this object's local position in a straight line from a start
 * point to an end point over a duration, on game time or real time, and then removes itself.
 */
using UnityEngine;

namespace GameCameraMgr
{
    internal class MoveCalculator : MonoBehaviour
    {
        public enum Type
        {
            TIME = 0,  // Time.deltaTime 基準
            REAL       // RealTime 基準
        }
        private Type       type;           //管理の型
        private float      startTimer;     //時間管理用のタイマー
        private float      duration;       //移動にかかる時間
        private Vector3    startPosition = Vector3.zero;  //移動開始位置
        private Vector3    targetPosition = Vector3.zero;  //移動終了位置

        public void Initialize ( Type type, Vector3 startPos, Vector3 endPos, float duration )
        {
            this.type = type;
            this.startPosition = startPos;
            this.targetPosition = endPos;
            this.startTimer = 0.0f;
            this.duration = duration;
        }

        void Update ()
        {
            // The ratio is taken before this frame's time is added. With a duration of 0.5 and
            // 0.1-second frames it gives 0, 0.2, 0.4 and so on; about the sixth Update clamps it
            // to 1, places the object at the end point and destroys the component.
            var nowTime = this.startTimer / this.duration;

            this.startTimer += ( this.type == Type.TIME ) ? Time.deltaTime : RealTime.realtimeDeltaTime;
            if ( nowTime >= 1.0f )
            {
                nowTime = 1.0f;
                Destroy ( this );
            }

            transform.localPosition = ClaculatePosition ( nowTime );
        }
        Vector3 ClaculatePosition ( float nowTime )
        {
            return this.startPosition + ( this.targetPosition - this.startPosition ) * nowTime;
        }
    }
}
