/// <summary>
/// Empty subclass that reuses the base platoon-information layout without any changes.
/// </summary>
internal class UnitLayoutPlatoonInfomation : composeScene.Layout.PlatoonInfomation
{
}
