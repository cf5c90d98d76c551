namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native.PInvoke;

    /// <summary>
    /// Minimal interface expected by the PlayGamesPlatform Extension class
    /// to implement the client-side behavior.
    /// </summary>
    internal interface IClientImpl
    {
        /// <summary>
        /// Sets the gravity for popups.
        /// </summary>
        /// <remarks>This is used to determine where on Android popups (achievements, etc.)
        /// are shown.</remarks>
        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);
        
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(System.IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Enum for immediate or cached data retrievals.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read the cache first, then fetch from the network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Read from the network, ignoring the cache.
        /// </summary>
        /// <remarks>This is slower and requires network connection,
        /// but gets the latest data from the server.</remarks>
        ReadNetworkOnly,
    }
    
    /// <summary>
    /// Values start at 1, so default(LeaderboardTimeSpan) is 0, which is not a named member.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }

    /// <summary>
    /// Values start at 1, so 0 is not a named member.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }

    /// <summary>
    /// Values start at 1, so 0 is not a named member.
    /// </summary>
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
    
    public enum Gravity
    {
        TOP = 0x30,
        BOTTOM = 0x50,
        LEFT = 0x03,
        RIGHT = 0x05,
        CENTER_HORIZONTAL = 0x01
    };

    /// <summary>
    /// Unknown is -1, and the rest follow on: SD = 0, HD = 1, XHD = 2, FullHD = 3.
    /// </summary>
    public enum VideoQualityLevel {
        Unknown = -1,
        SD,
        HD,
        XHD,
        FullHD
    }

    /// <summary>
    /// After Unknown = -1, File = 0 and Stream = 1.
    /// </summary>
    public enum VideoCaptureMode {
        Unknown = -1,
        File,
        Stream
    }

    /// <summary>
    /// Shown = 1, Started = 2, Stopped = 3, Dismissed = 4. No member is 0, so the default value is
    /// not a named state.
    /// </summary>
    public enum VideoCaptureOverlayState {
        Unknown = -1,
        Shown = 1,
        Started,
        Stopped,
        Dismissed
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, 
        bool shouldAutoAccept);
}
