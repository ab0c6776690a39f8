/*
 * Dialog kind constants; MAX_COMMON_TYPE is 3, one past the last kind value 2.
 */
namespace Common.Dialog
{
    /// <summary>ダイアログの種類</summary>
    internal static class Type
    {
        public const int COMMON_NONE = 0;
        public const int COMMON_SINGLE = 1;
        public const int COMMON_DOUBLE = 2;
        public const int MAX_COMMON_TYPE = 3;
    }
}
