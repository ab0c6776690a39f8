/*
 * Holds three public float wait settings, defaulting to 1, 1 and 2.
 */
using UnityEngine;

public class ResultTimeParam : MonoBehaviour 
{
    public float UserRankUpWaitTime = 1.0f;
    public float UnitRankUpWaitTime = 1.0f;
    public float ItemSkipWaitTime   = 2.0f;
}
