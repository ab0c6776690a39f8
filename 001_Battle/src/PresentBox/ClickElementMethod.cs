namespace PresentBox
{
	/// <summary>
	/// Click handler of a present row; gets the row's DATA.
	/// </summary>
	internal delegate void ClickElementMethod(DATA data);
}
