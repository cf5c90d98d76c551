// Stands in for the Helpshift support SDK: no support service here; it logs what it is asked.
namespace Helpshift
{
    public class HelpshiftSdk
    {
        static HelpshiftSdk instance;
        public static HelpshiftSdk getInstance() { return instance ?? (instance = new HelpshiftSdk()); }

        public void install(string apiKey, string domainName, string appId)
        {
            UnityEngine.Debug.Log("[Helpshift] install " + apiKey + " " + domainName + " " + appId);
        }
    }
}
