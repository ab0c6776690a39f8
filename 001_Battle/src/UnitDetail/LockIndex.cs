/*
 * Integer constants for unlocked and locked states, plus a LOCK_MAX of three.
 */
namespace UnitDetail
{
    public class LockIndex
    {
        public const int UNLOCK = 0;
        public const int LOCK = 1;
        public const int LOCK_MAX = 3;
    }
}
