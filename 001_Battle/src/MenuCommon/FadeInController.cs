namespace MenuCommon
{
	/// <summary>
	/// A layout's fade-in helper; OptionMenu_Settings and Shop_Top only declare a field of it, nothing calls it.
	/// </summary>
	public class FadeInController
	{
	}
}
