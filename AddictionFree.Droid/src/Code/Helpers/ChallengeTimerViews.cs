/*
 * Plain holder for the views a challenge countdown updates: the days container plus the day, hour,
 * minute and second text fields.
 */
using Android.Widget;

namespace AddictionFree.Droid.Code.Helpers
{
    public class ChallengeTimerViews
    {
        public LinearLayout daysLayout;
        public TextView daysTextView;
        public TextView hoursTextView;
        public TextView minutesTextView;
        public TextView secondsTextView;
    }
}
