namespace Battle
{
	/// <summary>Battle achievements holder; nothing is recorded yet, it only reports ready.</summary>
	public class AchievementManager : BattleBehaviour
	{
		void Start() { initialized = true; }
	}
}
