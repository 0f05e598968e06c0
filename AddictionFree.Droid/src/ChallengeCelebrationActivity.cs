/*
 * Celebrates a finished challenge, saves the longest challenge duration reached so far, and
 * returns to the challenge screen on Continue. The static helpers use stored challenge data to
 * decide whether the home screen shows a dot and how much time a challenge has left.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Model;

namespace AddictionFree.Droid
{
    [Activity]
    public class ChallengeCelebrationActivity : MenuActivityBase
    {
        private IDataManager dataManager;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ChallengeCelebration);
            Initialize(AddictionFree.Resources.ToolbarTitles.Challenge, false);

            dataManager = DataManager.GetInstance(this);

            TimeSpan maxRewardDuration = TimeSpan.MinValue;
            dataManager.TryGetDuration(Constants.DataKeyNames.Challenges.MaxRewardDuration, out maxRewardDuration);

            // The maximum is overwritten, stored as TimeSpan text, only when the current
            // challenge's duration exceeds it.
            if (dataManager.TryGetDuration(Constants.DataKeyNames.Challenges.Duration, out TimeSpan currentDuration)
                && currentDuration > maxRewardDuration)
            {
                dataManager.PutString(Constants.DataKeyNames.Challenges.MaxRewardDuration, currentDuration.ToString());
            }

            var continueBtn = FindViewById<Button>(Resource.Id.ChallengeCelebration_BtnContinue);
            continueBtn.Text = AddictionFree.Resources.Misc.Continue;
            continueBtn.Click += (o, e) =>
            {
                var intent = new Intent(this, typeof(ChallengeActivity));
                StartActivity(intent);
                Finish();
            };

            FindViewById<TextView>(Resource.Id.ChallengeCelebration_TextCelebration1).Text = AddictionFree.Resources.ChallengeResources.CelebrationMessage1;
            FindViewById<TextView>(Resource.Id.ChallengeCelebration_TextCelebration2).Text = AddictionFree.Resources.ChallengeResources.CelebrationMessage2;
        }

        /// <summary>
        /// The dot is hidden once the challenge is marked read. Otherwise it shows when no
        /// challenge is active, meaning the duration or start date is missing, or when the active
        /// challenge has completed. It stays hidden while a challenge is still running.
        /// </summary>
        public static bool IsHomeDotVisible(IDataManager dataManager)
        {
            if (dataManager.GetBoolean(Constants.DataKeyNames.Challenges.IsRead, false))
            {
                return false;
            }
            else if (dataManager.TryGetDuration(Constants.DataKeyNames.Challenges.Duration, out TimeSpan duration)
                     && DateTimeReader.TryGetDate(dataManager, Constants.DataKeyNames.Challenges.StartDate, out DateTime startDate))
            {
                if (IsChallengeCompleted(duration, startDate))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else // challenge is not active
            {
                return true;
            }
        }

        public static bool IsChallengeCompleted(TimeSpan duration, DateTime startDate)
        {
            return GetRemainingTime(duration, startDate) <= TimeSpan.Zero;
        }

        /// <summary>
        /// Subtracts the time elapsed since startDate, measured against UTC now, from the duration,
        /// so startDate is expected in UTC. Example: a 7-day challenge started 5 days ago has 2
        /// days left; one started 8 days ago gives minus 1 day, which IsChallengeCompleted treats
        /// as done.
        /// </summary>
        public static TimeSpan GetRemainingTime(TimeSpan duration, DateTime startDate)
        {
            return duration - (DateTime.UtcNow - startDate);
        }
    }
}
