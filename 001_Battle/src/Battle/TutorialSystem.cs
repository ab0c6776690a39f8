namespace Battle
{
	/// <summary>In-battle tutorial (DataAccessor.Tutorial); no member is called.</summary>
	public class TutorialSystem : BattleBehaviour
	{
	}
}
