// Missing own class: the scene's unit-effect table holder; the map editor creates it and waits until it is there.
namespace Battle
{
	public class UnitEffectDatabase : BattleBehaviour
	{
		public static UnitEffectDatabase _instance;

		void Awake() { _instance = this; }
		void OnDestroy() { if (_instance == this) _instance = null; }
	}
}
