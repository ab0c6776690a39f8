// Namespaces that the REM_* files import; no type of theirs is used.
namespace REM.SECURE
{
}

namespace REM.COMMON
{
}
