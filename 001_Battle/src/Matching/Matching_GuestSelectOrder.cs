namespace Matching
{
	/// <summary>
	/// Guest: waits while the host sets the action order and starts; when the battle data has come
	/// from the battle server, the battle scene loads.
	/// </summary>
	public class Matching_GuestSelectOrder : MatchingStageBase
	{
		protected override void PostFadeIn()
		{
			Manager.IgnoreExitRoom = false;
			SetRoomButton("Btn_Ready", null);
		}

		protected override void Main()
		{
			if (MatchingBattleStart.Ready()) MatchingBattleStart.Load(this);
		}
	}
}
