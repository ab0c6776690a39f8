namespace Matching
{
	/// <summary>
	/// Host: the kind of room. Co-op rooms here are friend rooms that guests join by password, so
	/// the stage records that and goes on to make the room.
	/// </summary>
	public class Matching_HostType : MatchingStageBase
	{
		protected override void Main()
		{
			Manager.MatchType = MatchingManager.MATCH_TYPE.FRIEND;
			Manager.MatchRole = MatchingManager.MTYPE.HOST;
			GoTo(MatchingManager.MATCHING_STATE.HOST_MATCHNG);
		}
	}
}
