// Stands in for the Umeng social SDK (UMSocial share and authorize, Platform): nothing to share to
// or sign in with here. Each call is logged (and kept in Umeng.Analytics.Asked); share and authorize
// answer failure through their delegates at once.
using System.Collections.Generic;

public enum Platform
{
    WEIXIN = 2,
    WEIXIN_CIRCLE = 3,
    FACEBOOK = 7,
}

public static class UMSocial
{
    public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);
    public delegate void AuthDelegate(Platform platform, int stCode, Dictionary<string, string> message);
    public delegate void ShareBoardDismissDelegate();

    /// <summary>The code every answer carries: 200 would be success.</summary>
    public const int Failed = -1;
    const string Reason = "no social service here";

    static ShareBoardDismissDelegate dismissDelegate;

    public static void DirectShare(Platform platform, string text, string imagePath, string title, string targetUrl, ShareDelegate callback)
    {
        Umeng.Analytics.Record("UMSocial.DirectShare " + platform + " " + text + " " + imagePath + " " + title + " " + targetUrl);
        if (callback != null) callback(platform, Failed, Reason);
    }

    public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, string title, string targetUrl, ShareDelegate callback)
    {
        Umeng.Analytics.Record("UMSocial.OpenShareWithImagePath " + string.Join(",", platforms) + " " + text + " " + imagePath + " " + title + " " + targetUrl);
        // The board cannot open: it is dismissed with nothing shared.
        if (dismissDelegate != null) dismissDelegate();
    }

    public static void setDismissDelegate(ShareBoardDismissDelegate callback)
    {
        dismissDelegate = callback;
    }

    public static void Authorize(Platform platform, AuthDelegate callback)
    {
        Umeng.Analytics.Record("UMSocial.Authorize " + platform);
        var message = new Dictionary<string, string> { { "message", Reason } };
        if (callback != null) callback(platform, Failed, message);
    }
}
