/*
 * Holds the username and readings as process-wide static state; both stay null until their setter
 * is called.
 */
using AddictionFree.Model;

namespace AddictionFree.Helpers
{
    public static class GlobalContext
    {
        public static string Username { get; private set; }

        public static Readings Readings { get; private set; }

        public static void SetUsername(string username)
        {
            Username = username;
        }

        public static void SetReadings(Readings readings)
        {
            Readings = readings;
        }
    }
}
