// Stands in for the Umeng analytics SDK (Umeng.Analytics, Umeng.DplusAgent, Umeng.JSONObject): no
// analytics service here. Each call is logged and kept in Umeng.Analytics.Asked, in order.
using System.Collections.Generic;
using System.Text;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>What the stand-in was asked, one line a call.</summary>
        public static readonly List<string> Asked = new List<string>();

        internal static void Record(string call)
        {
            Asked.Add(call);
            UnityEngine.Debug.Log("[Umeng] " + call);
        }

        public static void Start() { Record("Start"); }
        public static void SetLogEnabled(bool value) { Record("SetLogEnabled " + value); }
        public static void SetUserLevel(int level) { Record("SetUserLevel " + level); }
        public static void StartLevel(string level) { Record("StartLevel " + level); }
        public static void FinishLevel(string level) { Record("FinishLevel " + level); }
        public static void Event(string eventId) { Record("Event " + eventId); }
        public static void Event(string eventId, JSONObject attributes) { Record("Event " + eventId + " " + attributes); }
    }

    public static class DplusAgent
    {
        public static void track(string eventName) { Analytics.Record("track " + eventName); }
    }

    /// <summary>Event attributes: string keys and values, written as JSON.</summary>
    public class JSONObject
    {
        readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

        public void Add(string key, string value) { items.Add(new KeyValuePair<string, string>(key, value)); }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            foreach (var kv in items)
            {
                if (sb.Length > 1) sb.Append(',');
                sb.Append(System.Text.Json.JsonSerializer.Serialize(kv.Key)).Append(':')
                  .Append(System.Text.Json.JsonSerializer.Serialize(kv.Value));
            }
            return sb.Append('}').ToString();
        }
    }
}
