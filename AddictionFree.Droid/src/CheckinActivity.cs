/*
 * Records a daily check-in and schedules the next reminder alarm. Both buttons call Checkin with a
 * relapse flag. Checkin stores the check-in time through DataManager; on a relapse it also stores
 * the relapse time and increments the bad-day count. It then reschedules the alarm and hands the
 * flag back to the caller as the activity result. ScheduleNextNotification is static, so other
 * code can reschedule with just a context and a data manager. The alarm fires
 * CheckinReminderReceiver, which posts a notification that opens LauncherActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
	[Activity]
	public class CheckinActivity : MenuActivityBase
	{
		private DataManager dataManager;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Checkin);
			// Passing false hides the options menu that MenuActivityBase would otherwise build on
			// this screen.
			Initialize(ToolbarTitles.Checkin, false);

			dataManager = DataManager.GetInstance(this);
			FindViewById<TextView>(Resource.Id.checkinQuestion).Text = HomeResources.Checkin_Question;

			var cleanButton = FindViewById<Button>(Resource.Id.cleanButton);
			cleanButton.Text = HomeResources.Checkin_CleanButton;
			cleanButton.Click += (o, e) => Checkin(false);

			var relapseButton = FindViewById<Button>(Resource.Id.relapseButton);
			relapseButton.Text = HomeResources.Checkin_RelapseButton;
			relapseButton.Click += (o, e) => Checkin(true);
		}

		private void Checkin(bool isRelapse)
		{
			// One UTC timestamp is reused, so on a relapse the check-in time and the relapse time
			// are identical.
			var now = DateTime.UtcNow;
			dataManager.SaveDate(Constants.DataKeyNames.Progress.LastCheckinDateTime, now);
			if (isRelapse)
			{
				dataManager.SaveDate(Constants.DataKeyNames.Progress.PLastDateTime, now);
				// The stored count is read and written back plus one, so each relapse check-in
				// adds exactly one bad day.
				dataManager.PutInt(Constants.DataKeyNames.Progress.BadDaysCount, dataManager.GetInt(Constants.DataKeyNames.Progress.BadDaysCount) + 1);
			}

			// Rescheduling runs after the new check-in time is saved, because
			// ScheduleNextNotification reads that time to compute the trigger.
			ScheduleNextNotification(this, dataManager);

			var data = new Intent();
			// The launching activity reads this extra to tell a relapse from a clean check-in.
			data.PutExtra(Constants.ParameterNames.IsRelapse, isRelapse);
			SetResult(Result.Ok, data);
			Finish();
		}

		public static void ScheduleNextNotification(Context context, IDataManager dataManager)
		{
			int hourOfDay, minute;
			RemindersHelper.GetTime(dataManager, out hourOfDay, out minute);
			// An hour of -1 from RemindersHelper.GetTime means no reminder is set, so the method
			// returns without scheduling or cancelling anything.
			if (hourOfDay == -1)
			{
				return;
			}

			DateTime lastCheckin;
			// Stored times are UTC and are converted to local time here; with no stored check-in,
			// the current local time is used as the base.
			var lastCheckinLocal = dataManager.TryGetDate(Constants.DataKeyNames.Progress.LastCheckinDateTime, out lastCheckin) ? lastCheckin.ToLocalTime() : DateTime.Now;
			var triggerAt = new DateTimeOffset(CheckinHelper.GetLocalCheckinStartDate(dataManager, lastCheckinLocal)).ToUnixTimeMilliseconds();

			var intent = new Intent(context, typeof(CheckinReminderReceiver));
			var alarmManager = (AlarmManager)context.GetSystemService(AlarmService);
			// Request code 0 with UpdateCurrent makes every call reuse the same pending broadcast,
			// so a new Set replaces the earlier alarm and only one reminder is pending.
			alarmManager.Set(AlarmType.RtcWakeup, triggerAt, PendingIntent.GetBroadcast(context, 0, intent, PendingIntentFlags.UpdateCurrent));
		}
	}

	[BroadcastReceiver]
	public class CheckinReminderReceiver : BroadcastReceiver
	{
		public override void OnReceive(Context context, Intent intent)
		{
			// Tapping the notification goes through LauncherActivity, so the passcode check runs
			// before any other screen.
			var launchIntent = new Intent(context, typeof(LauncherActivity));
			var notification = new Notification.Builder(context)
				.SetContentTitle(Misc.CheckinNotification_Title)
				.SetContentText(Misc.CheckinNotification_Message)
				.SetSmallIcon(Resource.Drawable.icon)
				.SetAutoCancel(true)
				.SetContentIntent(PendingIntent.GetActivity(context, 0, launchIntent, PendingIntentFlags.UpdateCurrent))
				.Build();

			((NotificationManager)context.GetSystemService(Context.NotificationService)).Notify(0, notification);
		}
	}
}
