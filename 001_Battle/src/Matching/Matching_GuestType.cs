namespace Matching
{
	/// <summary>
	/// Guest: enters the password of the room to join (OnInputPassword, from the number input),
	/// then goes on to join it. An invite from guild chat skips this stage (MatchingManager.Start).
	/// </summary>
	public class Matching_GuestType : MatchingStageBase
	{
		protected override void PostFadeIn()
		{
			Manager.MatchRole = MatchingManager.MTYPE.GUEST;
			Manager.MatchType = MatchingManager.MATCH_TYPE.FRIEND;
		}

		protected override void Main()
		{
		}

		public void OnInputPassword(int password)
		{
			if (_statePhase != STATE_PHASE.MAIN) return;
			Matching_GuestMatching.Password = password;
			GoTo(MatchingManager.MATCHING_STATE.GUEST_MATCHING);
		}
	}
}
