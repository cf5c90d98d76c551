/*
 * Static settings shared across the app: a fixed asset-bundle extension and help domain, a debug
 * flag, a platform name that always returns android, and several string fields that start empty.
 */
using UnityEngine;

/// <summary>
/// 游戏常量数据配置
/// </summary>
public class AppConst
{
    public const string ExtName = ".ab";                           //素材扩展后缀    
    public static bool isDebug = false;
    public static string getSystemType() {
        return "android";
    }
    public const string HELP_DOMAIN = "gamestudio.helpshift.example";
    public static string UpdateResUrl = string.Empty;
    public static string miniVersion = string.Empty;
    public static string redirectUrl = string.Empty;
    public static string flyerID = string.Empty;
    public static string adToken = string.Empty;
    public static string helpID = string.Empty;
    public static string gameID = string.Empty;
}
