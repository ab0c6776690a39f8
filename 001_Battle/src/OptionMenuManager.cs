/// <summary>
/// Global-namespace subclass that inherits all behavior from OptionMenu.OptionMenuManager
/// unchanged.
/// </summary>
public class OptionMenuManager : OptionMenu.OptionMenuManager
{
}
