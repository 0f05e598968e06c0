/*
 * Runs a ladder of timed challenges of growing length. On create it reads the stored start date
 * and duration. If a challenge is still running it shows a live countdown; otherwise it offers the
 * next rung with a start button. The countdown is a chain of timers, each at most one day long and
 * ticking every second. Every tick recomputes the time left from the UTC clock rather than from
 * the timer's own count. When a timer ends, OnTimerFinish either opens the celebration screen or
 * starts the next timer. Reward badges are shown for each rung up to a stored maximum reward
 * duration.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AddictionFree.Droid
{
	[Activity]

	public class ChallengeActivity : MenuActivityBase
	
	{
		/// <summary>
		/// Keeps the challenge's start date and duration so each tick can show the whole
		/// challenge's remaining time. The timer's own millisUntilFinished only covers the current
		/// segment of at most one day.
		/// </summary>
		private class ChallengeTimer : CountDownTimer
		{
			readonly ChallengeTimerViews timerViews;
			readonly ChallengeActivity activity;
			readonly AppLanguage language;

			public ChallengeTimer(long millisInFuture, long countDownInterval, DateTime startDate, TimeSpan duration, ChallengeTimerViews timerViews, ChallengeActivity activity) : base(millisInFuture, countDownInterval)
			{
				StartDate = startDate;
				Duration = duration;
				this.timerViews = timerViews;
				this.activity = activity;
				// The language is read once, when the timer is built, and then reused on every
				// tick.
				this.language = LanguageHelper.InitializeCurrentLanguage(this.activity);
			}

			public DateTime StartDate { get; private set; }
			public TimeSpan Duration { get; private set; }

			public override void OnTick(long millisUntilFinished)
			{
				// For example, a 3-day challenge started 1 day 2 hours ago leaves 1 day 22 hours.
				// StartDate is saved from DateTime.UtcNow, so both sides of the subtraction are
				// UTC.
				TimeSpan remaining = Duration - (DateTime.UtcNow - StartDate);
				// A tick that finds no time left hands control to OnTimerFinish without waiting
				// for OnFinish, and skips updating the labels.
				if (remaining<=TimeSpan.Zero)
				{
					activity.OnTimerFinish();
					return;
				}
				
				string days;
				string hours;
				string minutes;
				string seconds;

				// In Arabic each number is converted with NumbersHelper.TranslateNumber; every
				// other language uses plain ToString.
				if (language.Language == AppLanguageEnum.Arabic)
				{
					days = NumbersHelper.TranslateNumber(remaining.Days);
					hours = NumbersHelper.TranslateNumber(remaining.Hours);
					minutes = NumbersHelper.TranslateNumber(remaining.Minutes);
					seconds = NumbersHelper.TranslateNumber(remaining.Seconds);
				}
				else
				{
					days = remaining.Days.ToString();
					hours = remaining.Hours.ToString();
					minutes = remaining.Minutes.ToString();
					seconds = remaining.Seconds.ToString();
				}

				// Days counts only whole days, so 23 h 59 m hides the days block and leaves hours,
				// minutes and seconds.
				if (remaining.Days>0)
				{
					timerViews.daysLayout.Visibility = Android.Views.ViewStates.Visible;
				}
				else
				{
					timerViews.daysLayout.Visibility = Android.Views.ViewStates.Gone;
				}

				timerViews.daysTextView.Text = days;
				timerViews.hoursTextView.Text = hours;
				timerViews.minutesTextView.Text = minutes;
				timerViews.secondsTextView.Text = seconds;
			}

			/// <summary>
			/// Fires when the current segment ends, which is not necessarily the end of the
			/// challenge.
			/// </summary>
			public override void OnFinish()
			{
				activity.OnTimerFinish();
			}
		}

		/// <summary>
		/// 86,400,000 ms is the cap on one timer segment; longer challenges are covered by
		/// restarting in OnTimerFinish.
		/// </summary>
		private const long MillisInDay = 24 * 60 * 60 * 1000;
		/// <summary>
		/// Must stay in ascending order: the next challenge is the entry after the matched one, and
		/// the last entry means every challenge is done.
		/// </summary>
		private static readonly List<ChallengeInfo> challenges; 

		private IDataManager dataManager;
		private ChallengeTimerViews timerViews;
		private ChallengeTimer timer;

		/// <summary>
		/// Builds the ladder from 1 day up to 5 × 365 = 1825 days.
		/// </summary>
		static ChallengeActivity()
		{
			challenges = new List<ChallengeInfo>();
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(1), ChallengeResources.OneDay, Resource.Id.ChallengeOneDayRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(3), ChallengeResources.ThreeDays, Resource.Id.ChallengeThreeDaysRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(7), ChallengeResources.OneWeek, Resource.Id.ChallengeOneWeekRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(14), ChallengeResources.TwoWeeks, Resource.Id.ChallengeTwoWeeksRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(30), ChallengeResources.OneMonth, Resource.Id.ChallengeOneMonthRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(90), ChallengeResources.ThreeMonths, Resource.Id.ChallengeThreeMonthsRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(150), ChallengeResources.FiveMonths, Resource.Id.ChallengeFiveMonthsRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(365), ChallengeResources.OneYear, Resource.Id.ChallengeOneYearRewardLayout));
			challenges.Add(new ChallengeInfo(TimeSpan.FromDays(5 * 365), ChallengeResources.FiveYears, Resource.Id.ChallengeFiveYearsRewardLayout));
		}

		/// <summary>
		/// SetupCounterLayout must run before ProcessOngoingChallenge can be called, because the
		/// timer receives timerViews.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Challenge);
			Initialize(ToolbarTitles.Challenge);
			dataManager = DataManager.GetInstance(this);

			SetupCounterLayout();

			LinearLayout newChallengeLayout = FindViewById<LinearLayout>(Resource.Id.newChallengeLayout);
			LinearLayout challengeProgressLayout = FindViewById<LinearLayout>(Resource.Id.challengeProgressLayout);

			// If the start date can't be read, the && stops early and the duration stays MinValue.
			// That matches no rung, so the first challenge is offered. A completed challenge also
			// reaches the else branch with its real duration.
			TimeSpan challengeDuration = TimeSpan.MinValue;
			if (dataManager.TryGetDate(Constants.DataKeyNames.Challenges.StartDate, out var challengeStartDate) 
				 && dataManager.TryGetDuration(Constants.DataKeyNames.Challenges.Duration, out challengeDuration)
				 && !ChallengeCelebrationActivity.IsChallengeCompleted(challengeDuration, challengeStartDate))
			{
				ProcessOngoingChallenge(newChallengeLayout, challengeProgressLayout, challengeStartDate, challengeDuration);
			}
			else
			{
				newChallengeLayout.Visibility = Android.Views.ViewStates.Visible;
				challengeProgressLayout.Visibility = Android.Views.ViewStates.Gone;

				// Looks up the stored duration by exact match; a duration that is not on the
				// ladder gives -1.
				int challengeIndex = -1;
				for (int i=0; i< challenges.Count; i++)
				{
					if (challenges[i].Duration== challengeDuration)
					{
						challengeIndex = i;
						break;
					}
				}

				TimeSpan? newChallengeDuration;
				string startChallengeMessage;
				// Example: a finished 7-day challenge is index 2, so 14 days is offered. A
				// finished 5-year challenge is the last index, so no new duration is offered.
				if (challengeIndex== -1)
				{
					newChallengeDuration = challenges[0].Duration;
					startChallengeMessage = ChallengeResources.MessagePrefix + challenges[0].Title + Misc.QuestionMark;
				}
				else if (challengeIndex == challenges.Count -1)
				{
					startChallengeMessage = ChallengeResources.AllChallengesCompleted;
					newChallengeDuration = null;
				}
				else
				{
					newChallengeDuration = challenges[challengeIndex + 1].Duration;
					startChallengeMessage = ChallengeResources.MessagePrefix + challenges[challengeIndex + 1].Title + Misc.QuestionMark;
				}

				FindViewById<TextView>(Resource.Id.startChallengeMessage).Text = startChallengeMessage;

				var startButton = FindViewById<Button>(Resource.Id.startChallengeButton);
				startButton.Text = ChallengeResources.StartChallengeButton;
				if (newChallengeDuration != null)
				{
					startButton.Visibility = Android.Views.ViewStates.Visible;
					// Saves the duration as text, the start as UtcNow and IsRead as false, then
					// switches to the countdown in place. The ?? TimeSpan.Zero only unwraps the
					// nullable; this handler is attached only when a duration exists.
					startButton.Click += delegate
					{
						var startDate = DateTime.UtcNow;

						dataManager.PutString(Constants.DataKeyNames.Challenges.Duration, newChallengeDuration.ToString());
						dataManager.SaveDate(Constants.DataKeyNames.Challenges.StartDate, startDate, true);
						dataManager.PutBoolean(Constants.DataKeyNames.Challenges.IsRead, false);
						ProcessOngoingChallenge(newChallengeLayout, challengeProgressLayout, startDate, newChallengeDuration??TimeSpan.Zero);
					};
				}
				else
				{
					// Invisible keeps the button's space in the layout, unlike Gone.
					startButton.Visibility = Android.Views.ViewStates.Invisible;
				}
			}

			// Runs in both branches, so rewards show whether or not a challenge is running.
			ShowRewards();
		}

		/// <summary>
		/// All four counter blocks reuse the child ids countersTitle and countersNumber, so each
		/// child is found inside its own parent layout. Only the days title and number get the
		/// DarkPink colour.
		/// </summary>
		private void SetupCounterLayout()
		{
			FindViewById<TextView>(Resource.Id.remainingTimeTitle).Text = ChallengeResources.RemainingTimeTitle;

			LinearLayout daysLayout = FindViewById<LinearLayout>(Resource.Id.daysLayout);
			var daysTitleTextView = daysLayout.FindViewById<TextView>(Resource.Id.countersTitle);
			var counterColor = Color.Rgb(CustomColor.DarkPink.Red, CustomColor.DarkPink.Green, CustomColor.DarkPink.Blue);
			daysTitleTextView.Text = ChallengeResources.Day;
			daysTitleTextView.SetTextColor(counterColor);
			TextView daysText = daysLayout.FindViewById<TextView>(Resource.Id.countersNumber);
			daysText.SetTextColor(counterColor);

			FindViewById(Resource.Id.hoursLayout).FindViewById<TextView>(Resource.Id.countersTitle).Text = ChallengeResources.Hour;
			TextView hoursText = FindViewById(Resource.Id.hoursLayout).FindViewById<TextView>(Resource.Id.countersNumber);

			FindViewById(Resource.Id.minutesLayout).FindViewById<TextView>(Resource.Id.countersTitle).Text = ChallengeResources.Minute;
			TextView minutesText = FindViewById(Resource.Id.minutesLayout).FindViewById<TextView>(Resource.Id.countersNumber);

			FindViewById(Resource.Id.secondsLayout).FindViewById<TextView>(Resource.Id.countersTitle).Text = ChallengeResources.Second;
			TextView secondsText = FindViewById(Resource.Id.secondsLayout).FindViewById<TextView>(Resource.Id.countersNumber);

			timerViews = new ChallengeTimerViews
			{
				daysLayout = daysLayout,
				daysTextView = daysText,
				hoursTextView = hoursText,
				minutesTextView = minutesText,
				secondsTextView = secondsText
			};
		}

		/// <summary>
		/// A rung earns its reward when its duration is at most the stored maximum. With a 14-day
		/// maximum, the 1, 3, 7 and 14-day badges show and the rest are hidden. If no rung
		/// qualifies, the whole rewards panel is hidden.
		/// </summary>
		private void ShowRewards()
		{
			TimeSpan maxRewardDuration = TimeSpan.MinValue;
			dataManager.TryGetDuration(Constants.DataKeyNames.Challenges.MaxRewardDuration, out maxRewardDuration);

			var rewards = challenges.Where(c => c.Duration <= maxRewardDuration).ToArray();
			var noRewards = challenges.Where(c => c.Duration > maxRewardDuration).ToArray();

			Array.ForEach(rewards, c =>
			  {
				  var rewardView = FindViewById(c.RewardId);
				  rewardView.Visibility = Android.Views.ViewStates.Visible;
				  rewardView.FindViewById<TextView>(Resource.Id.rewardTitle).Text = c.Title;
			  });

			Array.ForEach(noRewards, c =>
			{
				FindViewById(c.RewardId).Visibility = Android.Views.ViewStates.Gone;
			});

			if (!rewards.Any())
			{
				FindViewById<LinearLayout>(Resource.Id.rewardsLayout).Visibility = Android.Views.ViewStates.Gone;
			}
			else
			{
				FindViewById<LinearLayout>(Resource.Id.rewardsLayout).Visibility = Android.Views.ViewStates.Visible;
			}
		}

		/// <summary>
		/// Swaps the panels and starts the first segment. With 10 days left the timer runs
		/// 86,400,000 ms; with 5 hours left it runs 18,000,000 ms. It ticks every 1000 ms in both
		/// cases.
		/// </summary>
		private void ProcessOngoingChallenge(LinearLayout newChallengeLayout, LinearLayout challengeProgressLayout, DateTime startDate, TimeSpan duration)
		{
			newChallengeLayout.Visibility = Android.Views.ViewStates.Gone;
			challengeProgressLayout.Visibility = Android.Views.ViewStates.Visible;

			TimeSpan remainingTime = ChallengeCelebrationActivity.GetRemainingTime(duration, startDate);

			timer = new ChallengeTimer((long)Math.Min(remainingTime.TotalMilliseconds, MillisInDay), 1000, startDate, duration, timerViews, this);
			timer.Start();
		}

		/// <summary>
		/// Reached from OnFinish or from a tick with no time left. Under one minute left, it opens
		/// the celebration and closes this screen. Otherwise it replaces the timer with a new
		/// segment of min(remaining, one day); for example, 2 days 3 hours left gives another
		/// full-day timer.
		/// </summary>
		private void OnTimerFinish()
		{
			var startDate = timer.StartDate;
			var duration = timer.Duration;

			var remainingTime = ChallengeCelebrationActivity.GetRemainingTime(duration, startDate);
			if (remainingTime.TotalMinutes<1)
			{
				// Cancel stops further ticks, since this call may come from OnTick while the timer
				// is still running.
				timer.Cancel();
				Intent intent = new Intent(this, typeof(ChallengeCelebrationActivity));
				StartActivity(intent);
				Finish();

				return;
			}

			DisposeTimer();
			timer = new ChallengeTimer((long)Math.Min(remainingTime.TotalMilliseconds, MillisInDay), 1000, startDate, duration, timerViews, this);
			timer.Start();
		}

		/// <summary>
		/// Cancelling here stops ticks from touching views after the activity is destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (timer!=null)
			{
				timer.Cancel();
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			DisposeTimer();
		}

		/// <summary>
		/// Exceptions from disposal are logged and swallowed. The field is cleared only after a
		/// successful Dispose, so later calls skip it.
		/// </summary>
		private void DisposeTimer()
		{
			try
			{
				if (timer!=null)
				{
					timer.Dispose();
					timer = null;
				}
			}
			catch (Exception e)
			{
				Logger.GetInstance().Error("DisposeTimer", e.ToString());
			}
		}

		/// <summary>
		/// Removes the duration, IsRead and start date, so the next OnCreate offers the first rung.
		/// MaxRewardDuration is left alone, so earned badges stay visible.
		/// </summary>
		public static void ResetChallenge(IDataManager dataManager)
		{
			dataManager.Remove(Constants.DataKeyNames.Challenges.Duration);
			dataManager.Remove(Constants.DataKeyNames.Challenges.IsRead);
			dataManager.Remove(Constants.DataKeyNames.Challenges.StartDate);
		}
	}
}
