/*
 * Passes Lua's plain arguments on to XSocialManager and Umeng.Analytics. The platform comes in as
 * an int and is cast to Platform, and the share arguments are reordered to XSocialManager's
 * parameter order. authorize turns the sign-in answer into a table made by the one shared LuaEnv.
 */
using System;
using System.Collections.Generic;
using XLua;

/// <summary>
/// Share, sign-in and analytics for Lua (bound by XSocialWaperWrap): share and authorize go to
/// XSocialManager, the analytics calls to Umeng.
/// </summary>
public class XSocialWaper
{
    public static void directShare(int platformIndex, string idioUserId, string title, string content, string imgUrl, Action<int, string> finish)
    {
        // XSocialManager takes content, image and title before the user id, not in this method's
        // order.
        XSocialManager.Instance.directShare((Platform)platformIndex, content, imgUrl, title, idioUserId, finish);
    }

    public static void openShareShare(string title, string content, string imgUrl, string appUrl)
    {
        XSocialManager.Instance.openShareShare(content, imgUrl, title, appUrl);
    }

    /// <summary>
    /// finish gets a table of the answer: stCode and the message's fields.
    /// </summary>
    public static void authorize(int platformIndex, Action<LuaTable> finish)
    {
        // Only one handler is kept: each authorize call replaces the one set before it.
        XSocialManager.Instance.authcallback = (Platform platform, int stCode, Dictionary<string, string> message) => {
            if (finish == null) return;
            LuaTable lt = LuaEnvSingleton.Instance.NewTable();
            lt.Set("stCode", stCode);
            if (message != null) {
                foreach (KeyValuePair<string, string> kv in message) {
                    // Fields are set after stCode, so a message key named stCode replaces the
                    // status code.
                    lt.Set(kv.Key, kv.Value);
                }
            }
            finish(lt);
        };
        XSocialManager.Instance.authorize(platformIndex);
    }

    public static void umUserLevel(int level)
    {
        Umeng.Analytics.SetUserLevel(level);
    }

    public static void umStartDuplicate(string dupName)
    {
        Umeng.Analytics.StartLevel(dupName);
    }

    public static void umEndDuplicate(string dupName)
    {
        Umeng.Analytics.FinishLevel(dupName);
    }

    public static void umEvent(string eventId)
    {
        Umeng.Analytics.Event(eventId);
    }

    public static void umEventJson(string eventId, Umeng.JSONObject data)
    {
        Umeng.Analytics.Event(eventId, data);
    }
}
