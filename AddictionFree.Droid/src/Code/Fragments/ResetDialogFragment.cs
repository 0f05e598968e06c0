/*
 * Confirmation dialog for wiping stored data: only Confirm calls SettingsActivity.ResetAllData,
 * and Cancel closes without changes. The host must be a SettingsActivity for the cast to succeed.
 */
using Android.App;
using Android.OS;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Fragments
{
    public class ResetDialogFragment : DialogFragment
    {
        public static ResetDialogFragment NewInstance()
        {
            return new ResetDialogFragment();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new AlertDialog.Builder(Activity)
                .SetTitle(SettingsResources.Reset)
                .SetMessage(SettingsResources.ResetMessage)
                .SetPositiveButton(Misc.Confirm, (o, e) => ((SettingsActivity)Activity).ResetAllData())
                .SetNegativeButton(Misc.Cancel, (o, e) => { })
                .Create();
        }
    }
}
