// Namespaces that MatchingManager.cs (AttractDecision, Master) and Battle/Multi/PlayerTrunEndPhase.cs
// (page, btl.scr) import but use nothing from; a namespace exists only with a type in it, so each
// holds an empty marker class.
namespace AttractDecision { internal static class NamespaceMarker { } }
namespace Master { internal static class NamespaceMarker { } }
namespace page { internal static class NamespaceMarker { } }
namespace btl.scr { internal static class NamespaceMarker { } }
