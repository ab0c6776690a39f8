// Namespaces that Gacha/Tabparam.cs (PlayerResource, TowerDefense) and Gacha/AcquireObject.cs (MasterDataTable) import but use
// nothing from; a namespace exists only with a type in it, so each holds an empty marker class.
namespace PlayerResource { internal static class NamespaceMarker { } }
namespace TowerDefense { internal static class NamespaceMarker { } }
namespace MasterDataTable { internal static class NamespaceMarker { } }
