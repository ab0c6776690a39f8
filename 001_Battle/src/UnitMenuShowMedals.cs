/// <summary>
/// Exposes the composeScene medal menu in the global namespace, adding nothing.
/// </summary>
public class UnitMenuShowMedals : composeScene.UnitMenuShowMedals
{
}
