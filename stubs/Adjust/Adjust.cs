// Stands in for the Adjust attribution SDK (com.adjust.sdk): no attribution service here; it logs
// what it is asked.
namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }
    public enum AdjustLogLevel { Verbose, Suppress }

    public class AdjustConfig
    {
        public string appToken { get; private set; }
        public AdjustEnvironment environment { get; private set; }
        public AdjustLogLevel logLevel { get; private set; }

        /// <summary>
        /// This stub ignores allowSuppressLogLevel; the Adjust SDK keeps it to allow the Suppress
        /// log level.
        /// </summary>
        public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        public void setLogLevel(AdjustLogLevel logLevel) { this.logLevel = logLevel; }
    }

    public static class Adjust
    {
        public static void start(AdjustConfig config)
        {
            UnityEngine.Debug.Log("[Adjust] start " + config.appToken + " " + config.environment + " " + config.logLevel);
        }
    }
}
