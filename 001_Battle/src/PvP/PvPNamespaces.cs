// Namespaces that PvP/DebugManager.cs (Battle.AI, Battle.View, Common.Popup, DebutTool.GraphicMaker, Global, PvP.Layout, UICommon),
// DebugPvPDataManager.cs (Battle.Network, Battle.Modules), MenuEnemyInfoView.cs (RequestIF), LoadingView.cs (app),
// MenuRecordView.cs (Network.ResponseCache) and DebutTool/UnitCheckerItem/UnitScrollManage.cs (Common.Scene,
// UICommon.ListEnumurator) import but use nothing from; a namespace exists only with a type in it.
namespace Battle.AI { internal static class NamespaceMarker { } }
namespace Battle.Modules { internal static class NamespaceMarker { } }
namespace Battle.Network { internal static class NamespaceMarker { } }
namespace Battle.View { internal static class NamespaceMarker { } }
namespace Common.Popup { internal static class NamespaceMarker { } }
namespace DebutTool.GraphicMaker { internal static class NamespaceMarker { } }
namespace Global { internal static class NamespaceMarker { } }
namespace PvP.Layout { internal static class NamespaceMarker { } }
namespace UICommon.ListEnumurator { internal static class NamespaceMarker { } }
namespace Common.Scene { internal static class NamespaceMarker { } }
namespace RequestIF { internal static class NamespaceMarker { } }
namespace app { internal static class NamespaceMarker { } }
namespace Network.ResponseCache { internal static class NamespaceMarker { } }
