/*
 * Time picker prefilled with the given hour and minute in 24-hour mode. The chosen time is passed
 * to the hosting RemindersActivity's SetTime.
 */
using Android.App;
using Android.OS;

namespace AddictionFree.Droid.Code.Fragments
{
    public class TimeDialogFragment : DialogFragment
    {
        readonly int hourOfDay;
        readonly int minute;

        public TimeDialogFragment(int hourOfDay, int minute)
        {
            this.hourOfDay = hourOfDay;
            this.minute = minute;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new TimePickerDialog(Activity, (o, e) => ((RemindersActivity)Activity).SetTime(e.HourOfDay, e.Minute), hourOfDay, minute, true);
        }
    }
}
