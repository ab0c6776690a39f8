namespace Matching
{
	/// <summary>
	/// Changing the unit taken into the room. While it is open, the room's notices come here; the
	/// stage returns to the room screen of the player's role (a decided start goes on to the order).
	/// </summary>
	public class Matching_ComposeUnit : MatchingStageBase
	{
		private MatchingManager.MATCHING_STATE Room()
		{
			return Manager.MatchRole == MatchingManager.MTYPE.HOST ? MatchingManager.MATCHING_STATE.HOST_PREPARE_MISSION : MatchingManager.MATCHING_STATE.GUEST_PREPARE_MISSION;
		}

		protected override void Main()
		{
		}

		/// <summary>Unit chosen (or the screen closed): back to the room.</summary>
		public void OnComposeEnd()
		{
			GoTo(Room());
		}

		public void ComposeReceiveStartAction(bool decided)
		{
			GoTo(decided ? MatchingManager.MATCHING_STATE.GUEST_WAIT_ORDER : Room());
		}

		public void ComposeReceivedMemberCollectingNotify(int result)
		{
			if (result != 0) BackToMatchingTop(1);
		}
	}
}
