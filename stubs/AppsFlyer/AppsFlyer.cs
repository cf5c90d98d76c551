// Stands in for the AppsFlyer attribution SDK: no attribution service here; it logs what it is asked.
public static class AppsFlyer
{
    static void Log(string call) { UnityEngine.Debug.Log("[AppsFlyer] " + call); }

    public static void setAppsFlyerKey(string key) { Log("setAppsFlyerKey " + key); }
    public static void setIsDebug(bool isDebug) { Log("setIsDebug " + isDebug); }
    public static void setAppID(string appID) { Log("setAppID " + appID); }
    public static void init(string devKey) { Log("init " + devKey); }
}
