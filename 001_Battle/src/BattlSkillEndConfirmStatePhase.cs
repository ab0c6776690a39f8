/// <summary>
/// Concrete subclass of Battle.SkillEndConfirmStatePhase that adds no members.
/// </summary>
internal class BattlSkillEndConfirmStatePhase : Battle.SkillEndConfirmStatePhase
{
}
