/*
 * Runs the settings screen: passcode, daily reminder, language, full reset and a manual current
 * streak, all persisted through the IDataManager from DataManager.GetInstance. The passcode
 * checkbox launches PasscodeActivity in Set or Remove mode depending on whether a passcode is
 * stored. When that screen returns, OnActivityResult applies a removal and UpdateLayout re-syncs
 * the checkboxes from stored data. The reminder time lives in two fields, where an hour of -1
 * means off, and changes are saved with RemindersHelper and rescheduled with CheckinActivity.
 * ResetAllData and UpdateCurrentStreak are internal and are not called from this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Droid.Code.Activities
{
    [Activity(Theme = "@style/AppTheme.NoActionBar")]
    class SettingsActivity : MenuActivityBase
    {
        /// <summary>
        /// These tell OnActivityResult which PasscodeActivity flow has returned.
        /// </summary>
        const int SetPasscodeRequestCode = 1;
        const int RemovePasscodeRequestCode = 2;

        IDataManager dataManager;
        TextView reminderTextView;
        /// <summary>
        /// An hour of -1 means no reminder; any other value is the time shown in reminderTextView.
        /// </summary>
        int reminderHourOfDay;
        int reminderMinute;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_settings);

            Initialize(ToolbarTitles.Settings, false);

            dataManager = DataManager.GetInstance(this);

            // SetupReminderSettings must run before UpdateLayout, because UpdateLayout reads
            // reminderHourOfDay for the reminder checkbox.
            SetupPasscodeSettings();
            SetupReminderSettings();
            SetupLanguageSettings();

            Button resetButton = FindViewById<Button>(Resource.Id.resetButton);
            resetButton.Text = SettingsResources.Reset;
            resetButton.Click += ResetButton_Click;

            Button currentStreakButton = FindViewById<Button>(Resource.Id.currentStreakButton);
            currentStreakButton.Text = SettingsResources.SetCurrentStreak;
            currentStreakButton.Click += CurrentStreakButton_Click;

            UpdateLayout();
        }

        /// <summary>
        /// Stores and persists the time, schedules the next check-in notification and refreshes the
        /// label. The reminder checkbox also uses it to switch on with the default time.
        /// </summary>
        public void SetReminderTime(int hourOfDay, int minute)
        {
            reminderHourOfDay = hourOfDay;
            reminderMinute = minute;

            RemindersHelper.SaveTime(dataManager, reminderHourOfDay, reminderMinute);

            CheckinActivity.ScheduleNextNotification(this, dataManager);

            UpdateReminderTextView();
        }

        /// <summary>
        /// Public entry point that re-syncs the checkboxes from current data.
        /// </summary>
        public void RefreshReminderControls()
        {
            UpdateLayout();
        }

        void SetupPasscodeSettings()
        {
            CheckBox passcodeCheckBox = FindViewById<CheckBox>(Resource.Id.passcodeCheckBox);
            passcodeCheckBox.Text = SettingsResources.PasscodeTitle;
            // Clicking flips the checkbox at once, but the real state comes back through
            // UpdateLayout in OnActivityResult. A blank or whitespace passcode counts as none and
            // opens Set mode; otherwise Remove mode gets the stored code to compare against.
            passcodeCheckBox.Click += delegate
            {
                string passcode = dataManager.GetString(Constants.DataKeyNames.Settings.Passcode);
                bool isNewPasscode = string.IsNullOrWhiteSpace(passcode);

                Intent intent = new Intent(this, typeof(PasscodeActivity));
                intent.PutExtra(Constants.ParameterNames.Passcode, passcode);
                string passcodeOperation = isNewPasscode ? PasscodeActivity.SetPasscodeOperation : PasscodeActivity.RemovePasscodeOperation;
                int requestCode = isNewPasscode ? SetPasscodeRequestCode : RemovePasscodeRequestCode;
                intent.PutExtra(Constants.ParameterNames.PasscodeOperation, passcodeOperation);
                StartActivityForResult(intent, requestCode);
            };

            TextView passcodeSummaryTextView = FindViewById<TextView>(Resource.Id.passcodeSummaryTextView);
            passcodeSummaryTextView.Text = SettingsResources.PasscodeSummary;
        }

        void SetupLanguageSettings()
        {
            var language = LanguageHelper.InitializeCurrentLanguage(this);
            string[] supportedLanguages = LanguageHelper.supportedLanguages.Select(l => l.DisplayName).ToArray();

            TextView languageTextView = FindViewById<TextView>(Resource.Id.languageTextView);
            languageTextView.Text = SettingsResources.Language_Title;
            languageTextView.Click += delegate
            {
                Android.App.AlertDialog.Builder alertBuilder = new Android.App.AlertDialog.Builder(this);
                // If the current language is not in the list, IndexOf gives -1 and no item is
                // preselected.
                int checkedItem = LanguageHelper.supportedLanguages.IndexOf(language);
                alertBuilder.SetSingleChoiceItems(supportedLanguages, checkedItem, (object sender, DialogClickEventArgs args) =>
                {
                    // Choosing the language already selected does nothing. Any other choice saves
                    // it and restarts this activity with the same intent so the text reloads in
                    // the new language.
                    if (args.Which != checkedItem)
                    {
                        LanguageHelper.UpdateLanguage(LanguageHelper.supportedLanguages[args.Which].Language, this);

                        Intent intent = this.Intent;
                        this.Finish();
                        this.StartActivity(intent);
                    }
                });

                alertBuilder.Create().Show();
            };

            TextView languageSummaryTextView = FindViewById<TextView>(Resource.Id.languageSummaryTextView);
            languageSummaryTextView.Text = SettingsResources.Language_Summary;

            LinearLayout languageSettings = FindViewById<LinearLayout>(Resource.Id.settingsContainer);
            // Right-to-left languages right-align the settings container.
            languageSettings.SetGravity(language.IsRtl ? GravityFlags.Right : GravityFlags.Left);
        }

        void SetupReminderSettings()
        {
            RemindersHelper.GetTime(dataManager, out reminderHourOfDay, out reminderMinute);

            reminderTextView = FindViewById<TextView>(Resource.Id.reminderTextView);
            UpdateReminderTextView();

            CheckBox reminderCheckBox = FindViewById<CheckBox>(Resource.Id.reminderCheckBox);
            reminderCheckBox.Text = SettingsResources.ReminderTitle;
            reminderCheckBox.Checked = reminderHourOfDay != -1;
            // Switching off stores -1/-1 without rescheduling. Switching on goes through
            // SetReminderTime with the default hour and minute, which also schedules the
            // notification.
            reminderCheckBox.Click += delegate
            {
                if (reminderHourOfDay != -1)
                {
                    reminderHourOfDay = -1;
                    reminderMinute = -1;
                    RemindersHelper.SaveTime(dataManager, reminderHourOfDay, reminderMinute);

                    UpdateReminderTextView();
                }
                else
                {
                    SetReminderTime(Constants.Defaults.CheckinReminderHourOfDay, Constants.Defaults.CheckinReminderMinute);
                }
            };

            TextView reminderSummaryTextView = FindViewById<TextView>(Resource.Id.reminderSummaryTextView);
            reminderSummaryTextView.Text = SettingsResources.ReminderSummary;
        }

        void UpdateReminderTextView()
        {
            if (reminderHourOfDay != -1)
            {
                reminderTextView.Text = RemindersHelper.GetDisplayTime(reminderHourOfDay, reminderMinute);
                reminderTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                reminderTextView.Visibility = ViewStates.Gone;
            }
        }

        private void ResetButton_Click(object sender, EventArgs e)
        {
            ResetDialogFragment.NewInstance().Show(FragmentManager, "resetDialogs");
        }

        private void CurrentStreakButton_Click(object sender, EventArgs e)
        {
            CurrentStreakDialogFragment.NewInstance().Show(FragmentManager, "currentStreakDialog");
        }

        /// <summary>
        /// Clears all stored data and starts MainActivity in a fresh task. ClearTask removes this
        /// and every other activity in the task from the back stack.
        /// </summary>
        internal void ResetAllData()
        {
            dataManager.ClearAllData();
            Intent intent = new Intent(this, typeof(MainActivity));
            intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            StartActivity(intent);
            this.Finish();
        }

        /// <summary>
        /// A negative count only shows a warning toast. Otherwise it resets the challenge,
        /// backdates PLastDateTime by that many days from UtcNow, sets the best streak to the same
        /// count and removes the bad-day count. For example, 10 gives a date ten days before now
        /// and a best streak of 10.
        /// </summary>
        internal void UpdateCurrentStreak(int currentStreak)
        {
            if (currentStreak >= 0)
            {
                ChallengeActivity.ResetChallenge(dataManager);
                DateTime reportedPDate = DateTime.UtcNow - TimeSpan.FromDays(currentStreak);
                DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.Progress.PLastDateTime, reportedPDate, true);
                dataManager.PutDouble(Constants.DataKeyNames.Progress.BestStreakCount, currentStreak);
                dataManager.Remove(Constants.DataKeyNames.Progress.BadDaysCount);
                Toast.MakeText(this, SettingsResources.SetCurrentStreakToast, ToastLength.Long).Show();
            }
            else
            {
                Toast.MakeText(this, SettingsResources.SetCurrentStreakWarning, ToastLength.Long).Show();
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok && requestCode == RemovePasscodeRequestCode)
            {
                // Only a Remove result with a true flag changes data, and the passcode, secret
                // question and answer are deleted together.
                bool removePasscode = data.GetBooleanExtra(Constants.ParameterNames.RemovePasscodeOperationResult, false);
                if (removePasscode)
                {
                    dataManager.Remove(Constants.DataKeyNames.Settings.Passcode);
                    dataManager.Remove(Constants.DataKeyNames.Settings.SecretQuestion);
                    dataManager.Remove(Constants.DataKeyNames.Settings.SecretQuestionAnswer);
                }
            }

            // Runs for every result, including a canceled one, so the checkbox toggled by the
            // click is reset to match storage.
            UpdateLayout();
        }

        /// <summary>
        /// Checkbox states are derived from stored data: the passcode counts as applied only if it
        /// is not blank, and the reminder only if the hour is not -1.
        /// </summary>
        void UpdateLayout()
        {
            string passcode = dataManager.GetString(Constants.DataKeyNames.Settings.Passcode);
            bool passcodeApplied = !string.IsNullOrWhiteSpace(passcode);
            bool reminderApplied = reminderHourOfDay != -1;

            CheckBox passcodeCheckBox = FindViewById<CheckBox>(Resource.Id.passcodeCheckBox);
            passcodeCheckBox.Checked = passcodeApplied;

            CheckBox reminderCheckBox = FindViewById<CheckBox>(Resource.Id.reminderCheckBox);
            reminderCheckBox.Checked = reminderApplied;

            Button resetButton = FindViewById<Button>(Resource.Id.resetButton);
            resetButton.Enabled = true;
        }
    }

    /// <summary>
    /// A PreferenceFragment whose OnCreate only calls the base; it loads no preferences.
    /// </summary>
    public class SettingsFragment : Android.Preferences.PreferenceFragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
