/*
 * Dialog that asks for a whole number of days and passes it to
 * SettingsActivity.UpdateCurrentStreak. Text that does not parse as an int, including empty input,
 * is sent as -1. The host must be a SettingsActivity for the cast to succeed.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Fragments
{
    public class CurrentStreakDialogFragment : DialogFragment
    {
        public static CurrentStreakDialogFragment NewInstance()
        {
            return new CurrentStreakDialogFragment();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The keyboard allows signed numbers, so a value such as -3 can reach
            // UpdateCurrentStreak.
            var input = new EditText(Activity) { InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned };
            return new AlertDialog.Builder(Activity)
                .SetTitle(SettingsResources.SetCurrentStreak)
                .SetView(input)
                .SetPositiveButton(Misc.Save, (o, e) => ((SettingsActivity)Activity).UpdateCurrentStreak(int.TryParse(input.Text, out int days) ? days : -1))
                .SetNegativeButton(Misc.Cancel, (o, e) => { })
                .Create();
        }
    }
}
