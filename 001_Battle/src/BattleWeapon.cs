/// <summary>
/// Empty subclass that adds nothing to Battle.Weapon.
/// </summary>
internal class BattleWeapon : Battle.Weapon
{
}
