/*
 * Entry activity that gates the app behind an optional passcode and then routes to the first real
 * screen. With no stored passcode it goes straight to StartNext. Otherwise it launches
 * PasscodeActivity in verify mode and continues only when that returns Ok. StartNext picks
 * HomeActivity once a start date is stored, else MainActivity, and finishes itself so it never
 * stays on the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Model;

namespace AddictionFree.Droid.Code.Activities
{
    [Activity(MainLauncher = true, Theme = "@style/AppTheme.NoActionBar")]
    public class LauncherActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The stored language is applied first, so every screen opened afterwards uses that
            // culture.
            LanguageHelper.InitializeCurrentLanguage(this);

            var passcode = DataManager.GetInstance(this).GetString(Constants.DataKeyNames.Settings.Passcode);
            if (string.IsNullOrWhiteSpace(passcode))
            {
                StartNext();
                return;
            }

            var intent = new Intent(this, typeof(PasscodeActivity));
            intent.PutExtra(Constants.ParameterNames.PasscodeOperation, PasscodeActivity.VerifyPasscodeOperation);
            // The stored passcode travels with the intent so PasscodeActivity can compare the
            // typed one against it.
            intent.PutExtra(Constants.ParameterNames.Passcode, passcode);
            StartActivityForResult(intent, 0);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                StartNext();
            }
            else
            {
                // Any result other than Ok, including backing out, ends the launch instead of
                // opening another screen.
                Finish();
            }
        }

        private void StartNext()
        {
            DateTime startDate;
            var onboarded = DataManager.GetInstance(this).TryGetDate(Constants.DataKeyNames.Progress.StartDateTime, out startDate);
            StartActivity(new Intent(this, onboarded ? typeof(HomeActivity) : typeof(MainActivity)));
            Finish();
        }
    }
}
