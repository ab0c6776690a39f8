/// <summary>
/// Public global-namespace subclass of Battle.UnitMotionDatabase that adds no members.
/// </summary>
public class BattleMotionDatabase : Battle.UnitMotionDatabase
{
    
}
