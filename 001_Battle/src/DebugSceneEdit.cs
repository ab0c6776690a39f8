/*
 * Stores two inspector-set values: a scenario startup flag and a mission id.
 */
using UnityEngine;

public class DebugSceneEdit : MonoBehaviour {
    
    [SerializeField]
    public bool debugScenarioStartUp;
    [SerializeField]
    public int scenarioMissionId;
}
