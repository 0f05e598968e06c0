/*
 * Checks the settings screen and the launch passcode. Passcodes are entered by tapping keypad
 * buttons mapped from digits, and each flow's results are checked in both the screen and the data
 * store. The tests cover turning the passcode on and off, wrong codes, recovery through the secret
 * question, the passcode asked at launch, resetting all data, setting the current streak by hand,
 * the reminder checkbox, switching to Arabic, and the options menu.
 */
using System;
using System.Globalization;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using Android.Views;
using Xunit;
using Keys = AddictionFree.Constants.DataKeyNames;

namespace AddictionFree.Tests.Screens
{
    public class SettingsTests : ScreenTest
    {
        /// <summary>
        /// Indexed by digit. For example, '5' gives index 5, "2/passcodeButtonMiddle", and '0'
        /// gives the middle button of the fourth row.
        /// </summary>
        static readonly string[] Keypad = { "4/passcodeButtonMiddle", "1/passcodeButtonLeft", "1/passcodeButtonMiddle", "1/passcodeButtonRight", "2/passcodeButtonLeft", "2/passcodeButtonMiddle", "2/passcodeButtonRight", "3/passcodeButtonLeft", "3/passcodeButtonMiddle", "3/passcodeButtonRight" };

        void Code(string digits)
        {
            foreach (var digit in digits)
            {
                // Subtracting '0' turns the character into its digit. The row prefix is then
                // joined to the keypad path, so '1' taps "passcodeRow1/passcodeButtonLeft".
                Device.Tap("passcodeRow" + Keypad[digit - '0']);
            }
        }

        void LaunchHome(double days = 5, string passcode = null)
        {
            Data.SaveDate(Keys.Progress.StartDateTime, DateTime.UtcNow.AddDays(-days));
            // With a passcode given, it also stores secret question 2 with the answer "Rex", which
            // the recovery tests rely on.
            if (passcode != null)
            {
                Data.PutString(Keys.Settings.Passcode, passcode);
                Data.PutInt(Keys.Settings.SecretQuestion, 2);
                Data.PutString(Keys.Settings.SecretQuestionAnswer, "Rex");
            }
            Device.Launch();
            if (passcode != null)
            {
                // Launch stops on the passcode screen, so the stored code is typed to reach home.
                Code(passcode);
            }
            Assert.Equal("HomeActivity", TopName);
        }

        void OpenSettings(double days = 5, string passcode = null)
        {
            LaunchHome(days, passcode);
            Device.Menu(ToolbarTitles.Settings);
            Assert.Equal("SettingsActivity", TopName);
        }

        bool Shown(string path) => Device.Run(() => Device.Find(path).Visibility == ViewStates.Visible);

        bool Checked(string path) => Device.Run(() => ((Android.Widget.CompoundButton)Device.Find(path)).Checked);

        /// <summary>
        /// Checks the feedback for a wrong code: the entry is cleared, the field shakes, and one
        /// 500 ms vibration is recorded.
        /// </summary>
        void AssertWrongCode()
        {
            // A null text counts as empty, the same as cleared.
            Assert.Equal("", Text("passcodeTextView") ?? "");
            Assert.Contains("passcodeTextView TextView anim=shake", Device.Screen());
            Assert.Equal("500 ms", Assert.Single(Device.Vibrations));
        }

        [Fact]
        public void PasscodeOnGoesThroughCodeConfirmAndSecretQuestion()
        {
            OpenSettings();
            Assert.False(Checked("passcodeCheckBox"));

            Device.Tap("passcodeCheckBox");
            Assert.Equal(SettingsResources.Passcode_SetCode, Text("titleTextView"));
            Code("1234");
            Assert.Equal(SettingsResources.Passcode_ConfirmCode, Text("titleTextView"));
            // Back on the confirm step clears the digits entered. The two codes that follow go
            // through the set step and then the confirm step again.
            Device.Back();
            Assert.Equal("", Text("passcodeTextView"));
            Code("1234");
            Code("1234");
            Assert.Equal("SetSecretQuestionActivity", TopName);
            Device.Tap("secretQuestionTextView");
            // Choosing option 1 in the list selects the second question, which is stored as 2.
            Device.Choose(1);
            Assert.Equal(Misc.SecretQuestion2, Text("secretQuestionTextView"));
            Device.Type("secretAnswerText", "Rex");
            Device.Tap("secretQuestionButton");

            Assert.Equal("SettingsActivity", TopName);
            Assert.True(Checked("passcodeCheckBox"));
            Assert.Equal("1234", Data.GetString(Keys.Settings.Passcode));
            Assert.Equal(2, Data.GetInt(Keys.Settings.SecretQuestion, 0));
            Assert.Equal("Rex", Data.GetString(Keys.Settings.SecretQuestionAnswer));
        }

        [Fact]
        public void MismatchedConfirmationAndEmptyAnswerStoreNoPasscode()
        {
            OpenSettings();
            Device.Tap("passcodeCheckBox");
            Code("1234");
            Code("4321");

            Assert.Equal(SettingsResources.Passcode_ConfirmCode, Text("titleTextView"));
            // A mismatched confirmation keeps the user on the confirm step with the wrong-code
            // feedback. No "forgot" button appears while a new code is being set.
            AssertWrongCode();
            Assert.False(Shown("forgotPasscodeButton"));

            Code("1234");
            // Submitting an empty answer only shows the hint toast and stores nothing.
            Device.Tap("secretQuestionButton");
            Assert.Equal(SettingsResources.SecretQuestion_AnswerHint, Assert.Single(Device.Toasts));
            // Three Backs leave the secret question and passcode screens without saving, so the
            // checkbox stays off.
            Device.Back();
            Device.Back();
            Device.Back();
            Assert.Equal("SettingsActivity", TopName);
            Assert.False(Checked("passcodeCheckBox"));
            Assert.Null(Data.GetString(Keys.Settings.Passcode));
        }

        [Fact]
        public void PasscodeOffWithTheStoredCodeRemovesItWithItsQuestionAndAnswer()
        {
            OpenSettings(passcode: "1234");
            Assert.True(Checked("passcodeCheckBox"));

            Device.Tap("passcodeCheckBox");
            // Turning the passcode off first asks for the current code.
            Assert.Equal(SettingsResources.Passcode_EnterCode, Text("titleTextView"));
            Code("1234");

            Assert.Equal("SettingsActivity", TopName);
            Assert.False(Checked("passcodeCheckBox"));
            Assert.Null(Data.GetString(Keys.Settings.Passcode));
            // Removing the code also clears the secret question (read as -1) and its answer.
            Assert.Equal(-1, Data.GetInt(Keys.Settings.SecretQuestion, -1));
            Assert.Null(Data.GetString(Keys.Settings.SecretQuestionAnswer));
        }

        [Fact]
        public void WrongCodeWhenRemovingClearsShakesVibratesAndOffersForgot()
        {
            OpenSettings(passcode: "1234");
            Device.Tap("passcodeCheckBox");
            Assert.False(Shown("forgotPasscodeButton"));

            // A wrong code while removing keeps the passcode screen open, offers "forgot", and
            // leaves the stored code as it was.
            Code("9999");

            Assert.Equal("PasscodeActivity", TopName);
            AssertWrongCode();
            Assert.True(Shown("forgotPasscodeButton"));
            Assert.Equal(SettingsResources.Passcode_ForgotCode, Text("forgotPasscodeButton"));
            Assert.Equal("1234", Data.GetString(Keys.Settings.Passcode));
        }

        [Fact]
        public void ForgotLeadsThroughTheSecretQuestionToANewStoredCode()
        {
            OpenSettings(passcode: "1234");
            Device.Tap("passcodeCheckBox");
            Code("9999");
            Device.Tap("forgotPasscodeButton");
            Assert.Equal(Misc.SecretQuestion2, Text("secretQuestionTextView"));

            Device.Type("secretAnswerText", "Max");
            Device.Tap("secretQuestionButton");
            Assert.Equal(SettingsResources.SecretQuestion_WrongAnswer, Assert.Single(Device.Toasts));
            Assert.Equal("VerifySecretQuestionActivity", TopName);

            // " rex " is accepted for the stored "Rex", so the check ignores surrounding spaces
            // and letter case. "Max" before it was rejected.
            Device.Type("secretAnswerText", " rex ");
            Device.Tap("secretQuestionButton");
            Assert.Equal(SettingsResources.Passcode_SetNewCode, Text("titleTextView"));
            // After the answer is verified, the new code is set and confirmed like a first
            // passcode and replaces the old one.
            Code("5555");
            Code("5555");

            Assert.Equal("SettingsActivity", TopName);
            Assert.True(Checked("passcodeCheckBox"));
            Assert.Equal("5555", Data.GetString(Keys.Settings.Passcode));
        }

        [Fact]
        public void LaunchWithAPasscodeAsksForItAndOnlyTheRightOneOpensHome()
        {
            Data.SaveDate(Keys.Progress.StartDateTime, DateTime.UtcNow.AddDays(-5));
            Data.PutString(Keys.Settings.Passcode, "2580");

            Device.Launch();
            Assert.Equal("PasscodeActivity", TopName);
            Assert.Equal(SettingsResources.Passcode_EnterCode, Text("titleTextView"));
            // A wrong code at launch keeps the passcode screen and shows "forgot". The right code
            // opens home as the only screen.
            Code("1234");
            Assert.Equal("PasscodeActivity", TopName);
            Assert.True(Shown("forgotPasscodeButton"));

            Code("2580");
            Assert.Equal("HomeActivity", TopName);
            Assert.Single(Device.Stack);
        }

        /// <summary>
        /// Runs the reset with no passcode and with one, so both cases must end on MainActivity
        /// with no start date or passcode left.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("1234")]
        public void ResetClearsAllDataAndShowsTheFirstScreen(string passcode)
        {
            OpenSettings(passcode: passcode);

            Device.Tap("resetButton");
            Assert.Contains($"\"{SettingsResources.Reset}\" message \"{SettingsResources.ResetMessage}\"", Device.Screen());
            Device.Tap("positive");

            Assert.Equal("MainActivity", TopName);
            Assert.Single(Device.Stack);
            Assert.Null(Data.GetString(Keys.Progress.StartDateTime));
            Assert.Null(Data.GetString(Keys.Settings.Passcode));
        }

        [Fact]
        public void SettingTheCurrentStreakShowsItInTheCountersOnHome()
        {
            OpenSettings(days: 0.5);

            Device.Tap("currentStreakButton");
            // Enters 10 in the dialog's text field. The streak started 0.5 days ago, and current
            // and best both become 10 days.
            Device.Type("view", "10");
            Device.Tap("positive");
            Assert.Equal(SettingsResources.SetCurrentStreakToast, Assert.Single(Device.Toasts));
            Device.Back();

            Assert.Equal("HomeActivity", TopName);
            Assert.Equal("10 " + Misc.Days, Text("viewpager/0/countersNumber"));
            Assert.Equal("10 " + Misc.Days, Text("viewpager/1/countersNumber"));
        }

        [Fact]
        public void EmptyOrNegativeStreakEntryWarnsAndChangesNothing()
        {
            OpenSettings(days: 3.5);

            Device.Tap("currentStreakButton");
            // First confirms with an empty field, then with -4. Each gives the warning toast and
            // stores no relapse date.
            Device.Tap("positive");
            Device.Tap("currentStreakButton");
            Device.Type("view", "-4");
            Device.Tap("positive");

            Assert.Equal(new[] { SettingsResources.SetCurrentStreakWarning, SettingsResources.SetCurrentStreakWarning }, Device.Toasts);
            Assert.Null(Data.GetString(Keys.Progress.PLastDateTime));
            Device.Back();
            // The counter still shows the 3 days from the 3.5-day start.
            Assert.Equal("3 " + Misc.Days, Text("viewpager/0/countersNumber"));
        }

        [Fact]
        public void ReminderCheckboxOffSavesNoReminderAndOnSavesTheDefaultAndSchedulesIt()
        {
            LaunchHome();
            // The reminder time is set after launch, so settings opens with the checkbox on and
            // 07:30 shown.
            RemindersHelper.SaveTime(Data, 7, 30);
            Device.Menu(ToolbarTitles.Settings);
            Assert.True(Checked("reminderCheckBox"));
            Assert.Equal("07:30", Text("reminderTextView"));
            Assert.True(Shown("reminderTextView"));

            // Unchecking stores -1 for hour and minute, hides the time, and leaves no alarm
            // scheduled.
            Device.Tap("reminderCheckBox");
            RemindersHelper.GetTime(Data, out var hour, out var minute);
            Assert.Equal((-1, -1), (hour, minute));
            Assert.False(Checked("reminderCheckBox"));
            Assert.False(Shown("reminderTextView"));
            Assert.Empty(Device.Alarms);

            // Checking it again restores the default 20:00 rather than the earlier 07:30, and
            // schedules that alarm.
            Device.Tap("reminderCheckBox");
            RemindersHelper.GetTime(Data, out hour, out minute);
            Assert.Equal((20, 0), (hour, minute));
            Assert.True(Checked("reminderCheckBox"));
            Assert.Equal("20:00", Text("reminderTextView"));
            var trigger = DateTimeOffset.FromUnixTimeMilliseconds(Assert.Single(Device.Alarms).TriggerAtMillis).LocalDateTime;
            Assert.Equal((20, 0), (trigger.Hour, trigger.Minute));
        }

        [Fact]
        public void SwitchingToArabicRestartsSettingsRightToLeftAndHomeWithArabicLabelsAndDigits()
        {
            var arabic = new CultureInfo("ar");
            OpenSettings(days: 10.5);
            // Before the switch the settings container is aligned left.
            Assert.Contains("settingsContainer LinearLayout gravity=Left", Device.Screen());

            Device.Tap("languageTextView");
            // Choosing option 1 in the language list selects Arabic and restarts settings with the
            // Arabic title and right alignment.
            Device.Choose(1);

            Assert.Equal("SettingsActivity", TopName);
            Assert.Contains($"SettingsActivity \"{ToolbarTitles.ResourceManager.GetString("Settings", arabic)}\"", Device.Screen());
            Assert.Equal(SettingsResources.ResourceManager.GetString("Language_Title", arabic), Text("languageTextView"));
            Assert.Contains("settingsContainer LinearLayout gravity=Right", Device.Screen());

            Device.Back();
            Assert.Equal("HomeActivity", TopName);
            // Back from the restarted settings leaves home as the only screen, now showing Arabic
            // labels.
            Assert.Single(Device.Stack);
            Assert.Equal(HomeResources.ResourceManager.GetString("TemptedButton", arabic), Text("temptedButton"));
            // The streak from the 10.5-day start is shown with Arabic digits for 10, followed by
            // the Arabic word for days.
            Assert.Equal("١٠ " + Misc.ResourceManager.GetString("Days", arabic), Text("viewpager/0/countersNumber"));
        }

        [Fact]
        public void OptionsMenuOpensHomeChallengeRemindersAndSettings()
        {
            LaunchHome();
            Assert.Contains($"menu: {ToolbarTitles.Home} | {ToolbarTitles.Challenge} | {ToolbarTitles.Reminders} | {ToolbarTitles.Settings}", Device.Screen());

            Device.Menu(ToolbarTitles.Challenge);
            Assert.Equal("ChallengeActivity", TopName);
            Device.Menu(ToolbarTitles.Reminders);
            Assert.Equal("RemindersActivity", TopName);
            Device.Menu(ToolbarTitles.Home);
            Assert.Equal("HomeActivity", TopName);
            Device.Menu(ToolbarTitles.Settings);
            Assert.Equal("SettingsActivity", TopName);
            // The settings screen shows no options menu.
            Assert.DoesNotContain("menu:", Device.Screen());
            // Each menu choice opens a new screen on the stack. Home, Challenge, Reminders, a
            // second Home and Settings make five.
            Assert.Equal(5, Device.Stack.Count);
        }
    }
}
