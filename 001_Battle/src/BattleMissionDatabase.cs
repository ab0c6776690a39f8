/// <summary>
/// Internal global-namespace subclass of Battle.MissionDatabase that adds no members.
/// </summary>
internal class BattleMissionDatabase : Battle.MissionDatabase
{

}
