// Missing own class: holder of the units' blink patterns (eye animation; nothing is drawn here), created once per scene.
using UnityEngine;

namespace Common.Unit
{
	public class BlinkDatabase : MonoBehaviour
	{
		static BlinkDatabase _instance;

		public static BlinkDatabase CreateInstance(GameObject parent)
		{
			if (_instance == null) _instance = Battle.BattleBehaviour.CreateGameObject<BlinkDatabase>("BlinkDatabase", parent);
			return _instance;
		}
	}
}
