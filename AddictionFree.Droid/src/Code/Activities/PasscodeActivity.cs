/*
 * Shows a four-digit keypad whose job depends on the operation string passed in the launching
 * intent. The Set and SetNew operations collect a code and start a second instance of this same
 * activity in a confirm operation, passing the code in the Passcode extra. Confirm then opens
 * SetSecretQuestionActivity, while ConfirmNew, Remove and Verify compare the entry with the passed
 * code and finish with an Ok result. OnActivityResult relays any Ok child result and finishes, so
 * a chain of screens unwinds back to the first caller. Digits are held in currentCode while the
 * text view shows one asterisk per digit.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AddictionFree.Resources;
using AddictionFree.Droid.Code.Helpers;
using Android.Graphics;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Model;
using Android.Support.V7.Widget;

namespace AddictionFree.Droid.Code.Activities
{
    [Activity(Theme = "@style/AppTheme.NoActionBar")]
    class PasscodeActivity : MenuActivityBase
    {
        /// <summary>
        /// Operation values are read from the PasscodeOperation extra in OnCreate. A missing or
        /// unknown value leaves the title empty and makes AfterTextChanged do nothing at four
        /// digits.
        /// </summary>
        public const string SetPasscodeOperation = "SetPasscode";
        public const string ConfirmPasscodeOperation = "ConfirmPasscode";
        public const string RemovePasscodeOperation = "RemovePasscode";
        public const string SetNewPasscodeOperation = "SetNewPasscode";
        public const string ConfirmNewPasscodeOperation = "ConfirmNewPasscode";
        public const string VerifyPasscodeOperation = "VerifyPasscode";

        private Button backspaceButton;
        /// <summary>
        /// One request code is used for every child this activity starts (confirm step, secret
        /// question, forgotten-code check), and OnActivityResult relays any Ok result that carries
        /// it.
        /// </summary>
        private int confirmPasscodeRequestCode = 1;
        private string passcodeOperation;
        private TextView passcodeTextView;
        /// <summary>
        /// Digits entered so far; it is kept the same length as passcodeTextView, which shows them
        /// as asterisks.
        /// </summary>
        private string currentCode;
        /// <summary>
        /// Hidden until a wrong code is entered in Verify or Remove mode; see WrongCode.
        /// </summary>
        private Button forgotPasscodeButton;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.passcode);

            Initialize(ToolbarTitles.Passcode, false);

            TextView titleTextView = FindViewById<TextView>(Resource.Id.titleTextView);

            forgotPasscodeButton = FindViewById<Button>(Resource.Id.forgotPasscodeButton);
            forgotPasscodeButton.Text = SettingsResources.Passcode_ForgotCode;
            forgotPasscodeButton.Visibility = ViewStates.Invisible;
            // The secret-question check returns under confirmPasscodeRequestCode, so on Ok its
            // result is passed straight on to this screen's caller.
            forgotPasscodeButton.Click += delegate
            {
                Intent intent = new Intent(this, typeof(VerifySecretQuestionActivity));
                StartActivityForResult(intent, confirmPasscodeRequestCode);
            };

            // If the caller leaves this extra out it is null, no title branch matches, and the
            // title stays empty.
            passcodeOperation = Intent.GetStringExtra(Constants.ParameterNames.PasscodeOperation);
            string titleText = string.Empty;

            if (passcodeOperation == SetPasscodeOperation)
            {
                titleText = SettingsResources.Passcode_SetCode;
            }
            else if (passcodeOperation == RemovePasscodeOperation)
            {
                titleText = SettingsResources.Passcode_EnterCode;
            }
            else if (passcodeOperation == ConfirmPasscodeOperation)
            {
                titleText = SettingsResources.Passcode_ConfirmCode;
            }
            else if (passcodeOperation == SetNewPasscodeOperation)
            {
                titleText = SettingsResources.Passcode_SetNewCode;
            }
            else if (passcodeOperation == ConfirmNewPasscodeOperation)
            {
                titleText = SettingsResources.Passcode_ConfirmCode;
            }
            else if (passcodeOperation == VerifyPasscodeOperation)
            {
                titleText = SettingsResources.Passcode_EnterCode;
            }

            titleTextView.Text = titleText;

            passcodeTextView = FindViewById<TextView>(Resource.Id.passcodeTextView);

            currentCode = string.Empty;

            SetupKeypad();
        }

        /// <summary>
        /// Phone-style layout: rows 1–3 hold digits 1–9, and row 4 holds a hidden slot (-2), 0 and
        /// backspace (-1).
        /// </summary>
        void SetupKeypad()
        {
            SetupKeypadButton(Resource.Id.passcodeRow1, Resource.Id.passcodeButtonLeft, 1);
            SetupKeypadButton(Resource.Id.passcodeRow1, Resource.Id.passcodeButtonMiddle, 2);
            SetupKeypadButton(Resource.Id.passcodeRow1, Resource.Id.passcodeButtonRight, 3);

            SetupKeypadButton(Resource.Id.passcodeRow2, Resource.Id.passcodeButtonLeft, 4);
            SetupKeypadButton(Resource.Id.passcodeRow2, Resource.Id.passcodeButtonMiddle, 5);
            SetupKeypadButton(Resource.Id.passcodeRow2, Resource.Id.passcodeButtonRight, 6);

            SetupKeypadButton(Resource.Id.passcodeRow3, Resource.Id.passcodeButtonLeft, 7);
            SetupKeypadButton(Resource.Id.passcodeRow3, Resource.Id.passcodeButtonMiddle, 8);
            SetupKeypadButton(Resource.Id.passcodeRow3, Resource.Id.passcodeButtonRight, 9);

            SetupKeypadButton(Resource.Id.passcodeRow4, Resource.Id.passcodeButtonLeft, -2);
            SetupKeypadButton(Resource.Id.passcodeRow4, Resource.Id.passcodeButtonMiddle, 0);
            SetupKeypadButton(Resource.Id.passcodeRow4, Resource.Id.passcodeButtonRight, -1);
        }

        /// <summary>
        /// Each row reuses the same Left/Middle/Right button ids, so the button is looked up inside
        /// its row view. Negative values are markers rather than digits, and the click handler
        /// captures value.
        /// </summary>
        void SetupKeypadButton(int rowId, int buttonId, int value)
        {
            Button button = FindViewById(rowId).FindViewById<Button>(buttonId);
            button.Click += delegate
            {
                OnKeypadButtonPressed(value);
            };

            if (value == -2)
            {
                button.Visibility = ViewStates.Invisible;
            }
            else if (value == -1)
            {
                // Backspace shows an icon background with no text and stays hidden until a digit
                // has been typed.
                button.SetBackgroundResource(Resource.Drawable.tile_background_clear_keyboard);
                button.Text = string.Empty;
                backspaceButton = button;
                backspaceButton.Visibility = ViewStates.Invisible;
            }
            else
            {
                button.Text = value.ToString();
            }
        }

        /// <summary>
        /// Backspace (-1) trims one character from both the display and currentCode. A digit
        /// appends an asterisk and the digit, then checks for a complete code.
        /// </summary>
        void OnKeypadButtonPressed(int value)
        {
            string backspaceText = passcodeTextView.Text;

            if (value == -1)
            {
                if (backspaceText.Length > 0)
                {
                    passcodeTextView.Text = backspaceText.Substring(0, backspaceText.Length - 1);
                    // Both are cut to the displayed length minus one; for example, display "***"
                    // with code "123" becomes "**" and "12".
                    currentCode = currentCode.Substring(0, backspaceText.Length - 1);
                }
            }
            else
            {
                passcodeTextView.Text += "*";

                currentCode += value.ToString();

                AfterTextChanged();
            }

            // Runs after AfterTextChanged, so the button hides again whenever a complete code was
            // just cleared.
            backspaceButton.Visibility = currentCode.Length > 0 ? ViewStates.Visible : ViewStates.Invisible;
        }

        /// <summary>
        /// Called after every digit and does nothing until four are entered. The branch that runs
        /// is chosen by passcodeOperation.
        /// </summary>
        void AfterTextChanged()
        {
            // Codes are exactly four digits; checks run when the fourth digit arrives, and a wrong
            // code or a next step clears input so a fifth digit is never reached.
            if (currentCode.Length < 4)
            {
                return;
            }

            if (passcodeOperation == SetPasscodeOperation)
            {
                // Opens a confirm-mode copy of this screen carrying the first entry. Input is
                // cleared so the keypad is empty if the user backs out of the confirm step.
                Intent intent = new Intent(this, typeof(PasscodeActivity));
                intent.PutExtra(Constants.ParameterNames.Passcode, currentCode);
                intent.PutExtra(Constants.ParameterNames.PasscodeOperation, ConfirmPasscodeOperation);
                StartActivityForResult(intent, confirmPasscodeRequestCode);
                passcodeTextView.Text = string.Empty;
                currentCode = string.Empty;
            }
            else if (passcodeOperation == RemovePasscodeOperation)
            {
                // The code to match comes from the caller's Passcode extra, not from storage read
                // here.
                string passcode = Intent.GetStringExtra(Constants.ParameterNames.Passcode);
                if (currentCode.Equals(passcode))
                {
                    Intent data = new Intent();
                    // Only a true flag is returned; the caller deletes the stored data itself.
                    data.PutExtra(Constants.ParameterNames.RemovePasscodeOperationResult, true);
                    SetResult(Result.Ok, data);
                    Finish();
                }
                else
                {
                    WrongCode();
                }
            }
            else if (passcodeOperation == ConfirmPasscodeOperation)
            {
                string passcode = Intent.GetStringExtra(Constants.ParameterNames.Passcode);
                if (currentCode.Equals(passcode))
                {
                    // On a match it moves on to the secret question with the confirmed code. That
                    // screen's Ok result unwinds through this instance and the Set instance.
                    Intent intent = new Intent(this, typeof(SetSecretQuestionActivity));
                    intent.PutExtra(Constants.ParameterNames.Passcode, passcode);
                    StartActivityForResult(intent, confirmPasscodeRequestCode);
                    passcodeTextView.Text = string.Empty;
                    currentCode = string.Empty;
                }
                else
                {
                    WrongCode();
                }
            }
            else if (passcodeOperation == SetNewPasscodeOperation)
            {
                Intent intent = new Intent(this, typeof(PasscodeActivity));
                intent.PutExtra(Constants.ParameterNames.Passcode, currentCode);
                intent.PutExtra(Constants.ParameterNames.PasscodeOperation, ConfirmNewPasscodeOperation);
                StartActivityForResult(intent, confirmPasscodeRequestCode);
                passcodeTextView.Text = string.Empty;
                currentCode = string.Empty;
            }
            else if (passcodeOperation == ConfirmNewPasscodeOperation)
            {
                string passcode = Intent.GetStringExtra(Constants.ParameterNames.Passcode);
                if (currentCode.Equals(passcode))
                {
                    Intent data = new Intent();
                    // The confirmed code itself goes back as a string extra so the caller can
                    // store it.
                    data.PutExtra(Constants.ParameterNames.SetNewPasscodeOperationResult, passcode);
                    SetResult(Result.Ok, data);
                    Finish();
                }
                else
                {
                    WrongCode();
                }
            }
            else if (passcodeOperation == VerifyPasscodeOperation)
            {
                string passcode = Intent.GetStringExtra(Constants.ParameterNames.Passcode);
                if (currentCode.Equals(passcode))
                {
                    Intent data = new Intent();
                    data.PutExtra(Constants.ParameterNames.VerifyPasscodeOperationResult, true);
                    SetResult(Result.Ok, data);
                    Finish();
                }
                else
                {
                    WrongCode();
                }
            }
        }

        /// <summary>
        /// An Ok child result is copied into this activity's result and the activity finishes. For
        /// example, Set → Confirm → secret question returns through both passcode screens. A
        /// canceled child leaves this screen open to try again.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok && requestCode == confirmPasscodeRequestCode)
            {
                SetResult(resultCode, data);
                Finish();
            }
        }

        void WrongCode()
        {
            // A wrong code shakes the dots, clears the input and vibrates through VersionsHelper
            // with 500.
            Animation shakeAnimation = AnimationUtils.LoadAnimation(this, Resource.Animation.shake);
            passcodeTextView.StartAnimation(shakeAnimation);

            passcodeTextView.Text = string.Empty;
            currentCode = string.Empty;
            VersionsHelper.Vibrate(GetSystemService(Context.VibratorService) as Vibrator, 500);

            // Passcode match failed. User may have forgot the passcode.
            if (passcodeOperation == VerifyPasscodeOperation || passcodeOperation == RemovePasscodeOperation)
            {
                forgotPasscodeButton.Visibility = ViewStates.Visible;
            }
        }
    }
}
