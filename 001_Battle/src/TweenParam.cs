/*
 * Holds tween start and end position and scale, plus in and out durations.
 */
using UnityEngine;

public class TweenParam : MonoBehaviour {

    public Vector3 fromPosVal;
    public Vector3 toPosVal;
    public Vector3 fromScaleVal;
    public Vector3 toScaleVal;

    public float inDuration;
    public float outDuration;
}
