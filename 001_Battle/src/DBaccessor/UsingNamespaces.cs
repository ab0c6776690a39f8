// Namespaces that g_db.cs (DBDefine, ZALVANO.Network) and UIMessageTable_accessor.cs (Binding,
// GameFramework) import but use nothing from; a namespace exists only with a type in it, so each
// holds an empty marker class.
namespace DBDefine
{
	internal static class NamespaceMarker
	{
	}
}

namespace ZALVANO.Network
{
	internal static class NamespaceMarker
	{
	}
}

namespace Binding
{
	internal static class NamespaceMarker
	{
	}
}

namespace GameFramework
{
	internal static class NamespaceMarker
	{
	}
}
