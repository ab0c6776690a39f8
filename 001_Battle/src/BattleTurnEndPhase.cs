/*
 * An empty MonoBehaviour with no members; it does not derive from TurnEndPhase.
 */
using Battle;
using UnityEngine;

public class BattleTurnEndPhase : MonoBehaviour 
{

}
