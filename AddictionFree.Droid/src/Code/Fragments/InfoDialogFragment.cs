/*
 * Dismiss-only dialog showing a title and message taken from its arguments. Whenever it closes, a
 * hosting ChooseLifeActivity is told to dismiss as well. The as-cast leaves any other host
 * unaffected.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AddictionFree.Resources;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace AddictionFree.Droid.Code.Fragments
{
    public class InfoDialogFragment : DialogFragment
    {
        /// <summary>
        /// The texts are kept in the arguments bundle under these keys, so they survive the
        /// fragment being recreated.
        /// </summary>
        const string TitleKey = "title";
        const string MessageKey = "message";

        public static InfoDialogFragment NewInstance(string title, string message)
        {
            var arguments = new Bundle();
            arguments.PutString(TitleKey, title);
            arguments.PutString(MessageKey, message);
            return new InfoDialogFragment { Arguments = arguments };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new AlertDialog.Builder(Activity)
                .SetTitle(Arguments.GetString(TitleKey))
                .SetMessage(Arguments.GetString(MessageKey))
                .SetPositiveButton(Misc.Dismiss, (o, e) => { })
                .Create();
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            // The base dismissal runs first, then the host is notified.
            base.OnDismiss(dialog);
            (Activity as ChooseLifeActivity)?.Dismiss();
        }
    }
}
