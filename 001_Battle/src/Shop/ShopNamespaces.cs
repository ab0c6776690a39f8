// Namespaces that PurchaseInterface.cs and RegistAgeBridgeCtrl.cs (TBsys) and ShopSceneManager.cs (Common.MemoryGuard, m2d)
// import but use nothing from; a namespace exists only with a type in it, so each holds an empty marker class.
namespace TBsys { internal static class NamespaceMarker { } }
namespace Common.MemoryGuard { internal static class NamespaceMarker { } }
namespace m2d { internal static class NamespaceMarker { } }
