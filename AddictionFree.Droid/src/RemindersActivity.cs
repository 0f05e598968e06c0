/*
 * Lets the user choose a daily check-in reminder time, starting from the default hour and minute.
 * SetTime updates the fields and the label. The set button saves the time and schedules the next
 * notification. The opt-out button saves -1 for both hour and minute without scheduling. Both
 * buttons then return to a fresh home screen.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
	[Activity]
	public class RemindersActivity : MenuActivityBase
	{
		private DataManager dataManager;
		/// <summary>
		/// The starting values come from defaults, not from storage; this screen does not load a
		/// saved time.
		/// </summary>
		private int hourOfDay = Constants.Defaults.CheckinReminderHourOfDay;
		private int minute = Constants.Defaults.CheckinReminderMinute;
		private TextView timeView;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Reminders);
			Initialize(ToolbarTitles.Reminders);

			dataManager = DataManager.GetInstance(this);
			timeView = FindViewById<TextView>(Resource.Id.timeView);
			DisplayTime();

			FindViewById<Button>(Resource.Id.changeTimeButton).Click += delegate
			{
				new TimeDialogFragment(hourOfDay, minute).Show(FragmentManager, "timePicker");
			};

			FindViewById<Button>(Resource.Id.setReminderButton).Click += delegate
			{
				SaveTime();
				// The time is saved before ScheduleNextNotification runs with the same data
				// manager.
				CheckinActivity.ScheduleNextNotification(this, dataManager);
				LaunchHome();
			};

			FindViewById<Button>(Resource.Id.doNotRemindMeButton).Click += delegate
			{
				// Opting out is stored as -1 / -1 through the same SaveTime path.
				hourOfDay = -1;
				minute = -1;
				SaveTime();
				LaunchHome();
			};
		}

		private void LaunchHome()
		{
			Intent intent = new Intent(this, typeof(HomeActivity));
			// NewTask | ClearTask clears the back stack, so the home screen becomes the root.
			intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
			StartActivity(intent);
			Finish();
		}

		private void SaveTime()
		{
			RemindersHelper.SaveTime(dataManager, hourOfDay, minute);
		}

		private void DisplayTime()
		{
			timeView.Text = RemindersHelper.GetDisplayTime(hourOfDay, minute);
		}

		/// <summary>
		/// Takes a chosen hour and minute and refreshes the label at once. Nothing is stored until
		/// a button is pressed.
		/// </summary>
		public void SetTime(int hourOfDay, int minute)
		{
			this.hourOfDay = hourOfDay;
			this.minute = minute;

			DisplayTime();
		}
	}
}
