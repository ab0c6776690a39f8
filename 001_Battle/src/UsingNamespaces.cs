// Namespaces that BrivoVioInstance.cs (TBBattle), BootMain.cs (P01GameUtility.SceneManage,
// Common.Customize.Gesture) and AttractUserInput.cs (uiSound) import but use nothing from; a
// namespace exists only with a type in it, so each holds an empty marker class.
namespace TBBattle
{
	internal static class NamespaceMarker
	{
	}
}

namespace P01GameUtility.SceneManage
{
	internal static class NamespaceMarker
	{
	}
}

namespace Common.Customize.Gesture
{
	internal static class NamespaceMarker
	{
	}
}

namespace uiSound
{
	internal static class NamespaceMarker
	{
	}
}
