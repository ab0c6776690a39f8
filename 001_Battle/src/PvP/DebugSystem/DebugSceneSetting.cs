// Missing own class: base of the debug scene settings (DebugPvPMapEditSceneSetting); it holds nothing its users read.
using UnityEngine;

namespace PvP.DebugSystem
{
	public class DebugSceneSetting : MonoBehaviour
	{
	}
}
