/*
 * Yes/no dialog whose answer is routed back to the hosting activity. Answer switches on the
 * activity type, so only MainActivity and TemptedSuggestionActivity receive the click. Any other
 * host gets no callback.
 */
using Android.App;
using Android.OS;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Fragments
{
    public class QuestionDialogFragment : DialogFragment
    {
        const string MessageKey = "message";

        public static QuestionDialogFragment NewInstance(string message)
        {
            var arguments = new Bundle();
            arguments.PutString(MessageKey, message);
            return new QuestionDialogFragment { Arguments = arguments };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return new AlertDialog.Builder(Activity)
                .SetMessage(Arguments.GetString(MessageKey))
                .SetPositiveButton(Misc.Yes, (o, e) => Answer(true))
                .SetNegativeButton(Misc.No, (o, e) => Answer(false))
                .Create();
        }

        void Answer(bool yes)
        {
            switch (Activity)
            {
                case MainActivity main:
                    // Pattern matching binds the typed host, so the matching Yes or No handler is
                    // called directly.
                    if (yes) main.YesButton_Click(); else main.NoButton_Click();
                    break;
                case TemptedSuggestionActivity suggestion:
                    if (yes) suggestion.YesButton_Click(); else suggestion.NoButton_Click();
                    break;
            }
        }
    }
}
