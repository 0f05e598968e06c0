/*
 * Sends error messages to the Android system log through one shared ILogger, created on first
 * request.
 */
using Android.Util;
using AddictionFree.Model;

namespace AddictionFree.Droid.Code.Helpers
{
    public class Logger : ILogger
    {
        private static ILogger Instance;

        /// <summary>
        /// Private, so callers must obtain the logger through GetInstance.
        /// </summary>
        private Logger()
        {

        }

        public static ILogger GetInstance()
        {
            if (Instance == null)
            {
                Instance = new Logger();
            }
            return Instance;
        }

        public void Error(string tag, string msg)
        {
            // Tag and message go to the platform log at error priority.
            Log.Error(tag, msg);
        }
    }
}
