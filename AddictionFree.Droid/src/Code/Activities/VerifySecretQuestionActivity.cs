/*
 * Recovers a forgotten passcode by showing the stored secret question and checking the typed
 * answer. On a match it launches PasscodeActivity to set a new passcode. When that returns Ok, the
 * new passcode is saved. This activity then returns Ok with both a verified flag and the new
 * passcode, so its caller can treat it like a successful verify. A wrong answer only shows a toast
 * and lets the user try again.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Activities
{
    [Activity(Theme = "@style/AppTheme.NoActionBar")]
    class VerifySecretQuestionActivity : MenuActivityBase
    {
        private DataManager dataManager;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SecretQuestion);
            Initialize(ToolbarTitles.SecretQuestion, false);

            dataManager = DataManager.GetInstance(this);
            FindViewById<TextView>(Resource.Id.titleTextView).Text = SettingsResources.SecretQuestion_Title;
            FindViewById<TextView>(Resource.Id.secretQuestionTextView).Text =
                SetSecretQuestionActivity.Questions[dataManager.GetInt(Constants.DataKeyNames.Settings.SecretQuestion, 1) - 1];

            var answerText = FindViewById<EditText>(Resource.Id.secretAnswerText);
            var confirmButton = FindViewById<Button>(Resource.Id.secretQuestionButton);
            confirmButton.Text = Misc.Confirm;
            confirmButton.Click += delegate
            {
                // A missing stored answer becomes an empty string, so the comparison below never
                // receives null.
                var answer = dataManager.GetString(Constants.DataKeyNames.Settings.SecretQuestionAnswer) ?? string.Empty;
                // Both sides are trimmed and compared ignoring case, so " Blue" matches "blue".
                if (string.Equals(answerText.Text.Trim(), answer.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    var intent = new Intent(this, typeof(PasscodeActivity));
                    intent.PutExtra(Constants.ParameterNames.PasscodeOperation, PasscodeActivity.SetNewPasscodeOperation);
                    StartActivityForResult(intent, 0);
                }
                else
                {
                    this.ShowMessage(SettingsResources.SecretQuestion_WrongAnswer);
                }
            };
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelling the new-passcode screen leaves this activity open and the old passcode
            // unchanged.
            if (resultCode == Result.Ok)
            {
                var passcode = data.GetStringExtra(Constants.ParameterNames.SetNewPasscodeOperationResult);
                dataManager.PutString(Constants.DataKeyNames.Settings.Passcode, passcode);

                var result = new Intent();
                result.PutExtra(Constants.ParameterNames.VerifyPasscodeOperationResult, true);
                result.PutExtra(Constants.ParameterNames.SetNewPasscodeOperationResult, passcode);
                SetResult(Result.Ok, result);
                Finish();
            }
        }
    }
}
