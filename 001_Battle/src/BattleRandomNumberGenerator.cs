/// <summary>
/// Internal global-namespace subclass of Battle.RandomNumberGenerator that adds no members.
/// </summary>
internal class BattleRandomNumberGenerator : Battle.RandomNumberGenerator
{

}
