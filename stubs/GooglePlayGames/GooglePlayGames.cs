// Stands in for the Google Play Games plugin (GooglePlayGames.*): sign-in is not rebuilt. It takes
// the calls CsMain makes (configuration, InitializeInstance, DebugLogEnabled, Activate: logged) and
// declares the small types the vendored files under src/GooglePlayGames name.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
            // Unlike the plugin, this stub builds or configures no client; it only makes a bare
            // instance and logs the id-token flag.
            UnityEngine.Debug.Log("[PlayGames] InitializeInstance requestIdToken=" + configuration.IsRequestingIdToken);
        }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null) InitializeInstance(new BasicApi.PlayGamesClientConfiguration.Builder().Build());
            UnityEngine.Debug.Log("[PlayGames] Activate");
            return instance;
        }
    }

    public interface TokenClient { }

    public class PlayGamesUserProfile
    {
        /// <summary>
        /// This stub drops the arguments, unlike the plugin's profile, which keeps them.
        /// </summary>
        internal PlayGamesUserProfile(string displayName, string playerId, string avatarUrl) { }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool IsRequestingIdToken { get; private set; }

        public class Builder
        {
            bool requestIdToken;
            public Builder RequestIdToken() { requestIdToken = true; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { IsRequestingIdToken = requestIdToken }; }
        }
    }

    public enum ResponseStatus { }
    public enum CommonStatusCodes { }
    public class PlayerStats { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
    public class Status { }
}
