/*
 * Lets the user pick one of three secret questions and type an answer. On Save it stores the
 * passcode received in the launching intent together with the question number and the answer. The
 * question is kept as a 1-based number, which VerifySecretQuestionActivity reads back. Nothing is
 * stored until Save succeeds, so backing out leaves earlier settings as they were.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Activities
{
    [Activity(Theme = "@style/AppTheme.NoActionBar")]
    class SetSecretQuestionActivity : MenuActivityBase
    {
        /// <summary>
        /// 1-based number of the chosen question; the default 1 is the first question, which is
        /// shown initially.
        /// </summary>
        private int secretQuestion = 1;

        /// <summary>
        /// A new array is built on every access, reading the resource strings at that moment.
        /// </summary>
        internal static string[] Questions => new[] { Misc.SecretQuestion1, Misc.SecretQuestion2, Misc.SecretQuestion3 };

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SecretQuestion);
            Initialize(ToolbarTitles.SecretQuestion, false);

            FindViewById<TextView>(Resource.Id.titleTextView).Text = SettingsResources.SecretQuestion_Title;

            var questions = Questions;
            var questionTextView = FindViewById<TextView>(Resource.Id.secretQuestionTextView);
            questionTextView.Text = questions[0];
            questionTextView.Click += delegate
            {
                // The dialog is created after the builder, so the click handler reaches it through
                // this variable; the handler runs only once the dialog is shown.
                AlertDialog dialog = null;
                var builder = new AlertDialog.Builder(this);
                // The checked item is secretQuestion - 1 because the dialog uses 0-based
                // positions; choosing position 1 stores 2.
                builder.SetSingleChoiceItems(questions, secretQuestion - 1, (o, e) =>
                {
                    secretQuestion = e.Which + 1;
                    questionTextView.Text = questions[e.Which];
                    dialog.Dismiss();
                });
                dialog = builder.Create();
                dialog.Show();
            };

            var answerText = FindViewById<EditText>(Resource.Id.secretAnswerText);
            var saveButton = FindViewById<Button>(Resource.Id.secretQuestionButton);
            saveButton.Text = Misc.Save;
            saveButton.Click += delegate
            {
                var answer = answerText.Text.Trim();
                // A blank or whitespace-only answer is refused with a hint, and nothing is saved.
                if (answer.Length == 0)
                {
                    this.ShowMessage(SettingsResources.SecretQuestion_AnswerHint);
                    return;
                }

                var dataManager = DataManager.GetInstance(this);
                // The passcode comes from the launching intent and is stored only now, together
                // with its recovery question and answer.
                dataManager.PutString(Constants.DataKeyNames.Settings.Passcode, Intent.GetStringExtra(Constants.ParameterNames.Passcode));
                dataManager.PutInt(Constants.DataKeyNames.Settings.SecretQuestion, secretQuestion);
                dataManager.PutString(Constants.DataKeyNames.Settings.SecretQuestionAnswer, answer);
                SetResult(Result.Ok);
                Finish();
            };
        }
    }
}
