/*
 * Which player's phase ended; each value is the player number minus one.
 */
namespace Battle.Multi
{
    public enum PhazeEndType
    {
        NONE = -1,
        Player1PhazeEnd = 0,
        Player2PhazeEnd = 1,
        Player3PhazeEnd = 2,
        Player4PhazeEnd = 3,
    }
}
