using UnityEngine;

/// <summary>
/// Marks an effect object whose widgets keep the depth the effect prefab gave them (nothing re-sorts
/// depths here, so the mark has nothing to undo).
/// </summary>
public class ForceDepthController : MonoBehaviour
{
}
