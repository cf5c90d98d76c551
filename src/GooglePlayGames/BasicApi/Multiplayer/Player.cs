#if UNITY_ANDROID || UNITY_4_0
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A player.
    /// </summary>
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="GooglePlayGames.BasicApi.Multiplayer.Player"/> class.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="avatarUrl">Avatar URL.</param>
        internal Player(string displayName, string playerId,
            string avatarUrl) : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
#endif
