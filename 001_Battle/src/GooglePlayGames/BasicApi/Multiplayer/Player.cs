/*
 * Player adds nothing to PlayGamesUserProfile, and its internal constructor limits creation to
 * this assembly.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Player : PlayGamesUserProfile
    {
        internal Player(string displayName, string playerId, string avatarURL) : base(displayName, playerId, avatarURL)
        {
        }
    }
}
