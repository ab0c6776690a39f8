// Namespaces that BrivoVioInstance.cs (TBBattle), BootMain.cs (P01GameUtility.SceneManage,
// Common.Customize.Gesture), UIAssetLoad.cs (TBasset), TutorialUserInput.cs (AttractInput.UI) and AssetBundleTestMain.cs (tbclient.DataConverter) import but use nothing from; a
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

namespace TBasset
{
	internal static class NamespaceMarker
	{
	}
}

namespace AttractInput.UI
{
	internal static class NamespaceMarker
	{
	}
}

// composeScene/UnitLayoutBase.cs (Tool, Player.DataType, UI.System), Layout/Evolution.cs and Layout/EventUnitView.cs (TBextensionMethod).
namespace Tool { internal static class NamespaceMarker { } }
namespace Player.DataType { internal static class NamespaceMarker { } }
namespace UI.System { internal static class NamespaceMarker { } }
namespace TBextensionMethod { internal static class NamespaceMarker { } }

// OptionMenu/OptionMenu_Base.cs (UI.Common), Menu/Result/Result_Base.cs (LocaleHelper), Menu/Result/Result_Network.cs (Network.Responsedata, Network.Requestdata).
namespace UI.Common { internal static class NamespaceMarker { } }
namespace LocaleHelper { internal static class NamespaceMarker { } }
namespace Network.Responsedata { internal static class NamespaceMarker { } }
namespace Network.Requestdata { internal static class NamespaceMarker { } }

namespace tbclient.DataConverter
{
	internal static class NamespaceMarker
	{
	}
}
