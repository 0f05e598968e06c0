/*
 * Vibrates for a given duration, using VibrationEffect on Android O and later and the older
 * millisecond overload on earlier versions.
 */
using Android.OS;

namespace AddictionFree.Droid.Code.Helpers
{
    public static class VersionsHelper
    {
        public static void Vibrate(Vibrator vibrator, long milliseconds)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                vibrator.Vibrate(VibrationEffect.CreateOneShot(milliseconds, VibrationEffect.DefaultAmplitude));
            }
            else
            {
                vibrator.Vibrate(milliseconds);
            }
        }
    }
}
