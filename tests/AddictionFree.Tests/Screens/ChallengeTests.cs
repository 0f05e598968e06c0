/*
 * Screen tests for the challenge flow on the Device. The store is seeded through Data, the home
 * screen is launched, and taps, waits and back presses move between the home, challenge and
 * celebration screens. Challenges are offered in a fixed ladder: one day, then three days, then
 * one week, and on to a last one of 5 × 365 days. Each is stored as a duration string and a start
 * date, and a dot on the home screen marks a challenge worth opening.
 */
using System;
using AddictionFree.Model;
using AddictionFree.Resources;
using Android.Views;
using Xunit;
using Keys = AddictionFree.Constants.DataKeyNames;

namespace AddictionFree.Tests.Screens
{
    public class ChallengeTests : ScreenTest
    {
        void LaunchHome()
        {
            // Seeds a start date five days back before launching, so the counters have a start.
            Data.SaveDate(Keys.Progress.StartDateTime, DateTime.UtcNow.AddDays(-5));
            Device.Launch();
        }

        void StoreChallenge(TimeSpan duration, TimeSpan ago)
        {
            // The duration is stored in TimeSpan's default text form and the start as now minus
            // ago, so the time left is the duration minus ago.
            Data.PutString(Keys.Challenges.Duration, duration.ToString());
            Data.SaveDate(Keys.Challenges.StartDate, DateTime.UtcNow - ago);
        }

        /// <summary>
        /// Reads the view's visibility through Device.Run.
        /// </summary>
        bool Shown(string path) => Device.Run(() => Device.Find(path).Visibility == ViewStates.Visible);

        [Fact]
        public void StartingTheFirstChallengeStoresItAndShowsTheTickingCountdown()
        {
            LaunchHome();
            Assert.True(Shown("challengeDot"));
            Device.Tap("challengeButton");
            // With no challenge stored, the first offer is one day.
            Assert.Equal(ChallengeResources.MessagePrefix + ChallengeResources.OneDay + Misc.QuestionMark, Text("startChallengeMessage"));
            Assert.False(Shown("rewardsLayout"));

            Device.Tap("startChallengeButton");

            Assert.Equal(TimeSpan.FromDays(1).ToString(), Data.GetString(Keys.Challenges.Duration));
            Assert.True(Data.TryGetDate(Keys.Challenges.StartDate, out var start));
            Assert.InRange(DateTime.UtcNow - start, TimeSpan.Zero, TimeSpan.FromMinutes(1));
            Assert.False(Shown("newChallengeLayout"));
            Assert.False(Shown("daysLayout"));
            // A few seconds have passed since the start, so 24 hours less that shows as 23 hours
            // and 59 minutes, with the days row hidden. The 1.2-second wait must change the
            // seconds shown, which proves the countdown ticks.
            Assert.Equal(("23", "59"), (Text("hoursLayout/countersNumber"), Text("minutesLayout/countersNumber")));
            var seconds = Text("secondsLayout/countersNumber");
            Device.Wait(1.2);
            Assert.NotEqual(seconds, Text("secondsLayout/countersNumber"));

            // Back on the home screen, the dot is hidden while a challenge is running.
            Device.Back();
            Assert.False(Shown("challengeDot"));
        }

        [Fact]
        public void CompletedChallengeLeadsThroughTheCelebrationToItsRewardAndOffersTheNext()
        {
            LaunchHome();
            // Two seconds are left. After the 2.5-second wait the challenge completes, the
            // celebration screen opens, and the one-day duration is recorded as the highest reward
            // reached.
            StoreChallenge(TimeSpan.FromDays(1), TimeSpan.FromDays(1) - TimeSpan.FromSeconds(2));
            Device.Tap("challengeButton");
            Assert.True(Shown("challengeProgressLayout"));

            Device.Wait(2.5);
            Assert.Equal("ChallengeCelebrationActivity", TopName);
            Assert.Equal(ChallengeResources.CelebrationMessage1, Text("ChallengeCelebration_TextCelebration1"));
            Assert.Equal(TimeSpan.FromDays(1).ToString(), Data.GetString(Keys.Challenges.MaxRewardDuration));

            // Continuing returns to the challenge screen, which shows only the one-day reward and
            // offers three days next.
            Device.Tap("ChallengeCelebration_BtnContinue");
            Assert.Equal("ChallengeActivity", TopName);
            Assert.True(Shown("ChallengeOneDayRewardLayout"));
            Assert.Equal(ChallengeResources.OneDay, Text("ChallengeOneDayRewardLayout/rewardTitle"));
            Assert.False(Shown("ChallengeThreeDaysRewardLayout"));
            Assert.Equal(ChallengeResources.MessagePrefix + ChallengeResources.ThreeDays + Misc.QuestionMark, Text("startChallengeMessage"));
        }

        [Fact]
        public void UnseenCompletedChallengeKeepsTheHomeDotUntilTheChallengeIsOpened()
        {
            // A three-day challenge that finished a day ago and is not yet marked read keeps the
            // dot on the home screen. Opening it offers one week, and the dot is gone on return.
            StoreChallenge(TimeSpan.FromDays(3), TimeSpan.FromDays(4));
            Data.PutBoolean(Keys.Challenges.IsRead, false);
            LaunchHome();
            Assert.True(Shown("challengeDot"));

            Device.Tap("challengeButton");
            Assert.Equal(ChallengeResources.MessagePrefix + ChallengeResources.OneWeek + Misc.QuestionMark, Text("startChallengeMessage"));
            Device.Back();

            Assert.False(Shown("challengeDot"));
        }

        [Fact]
        public void CountdownOfMoreThanADayShowsTheDays()
        {
            // Time left is 3 days less 1 hour less a few seconds, that is 2 days 22 hours 59
            // minutes and some seconds, so 2 and 22 are shown.
            StoreChallenge(TimeSpan.FromDays(3), TimeSpan.FromHours(1));
            LaunchHome();

            Device.Tap("challengeButton");

            Assert.True(Shown("daysLayout"));
            Assert.Equal(("2", "22"), (Text("daysLayout/countersNumber"), Text("hoursLayout/countersNumber")));
        }

        [Fact]
        public void AfterTheLastChallengeNoneIsOffered()
        {
            // The last challenge, 5 × 365 days, finished a day ago and leaves nothing to offer:
            // the all-completed message shows and the start button is hidden.
            StoreChallenge(TimeSpan.FromDays(5 * 365), TimeSpan.FromDays(5 * 365 + 1));
            LaunchHome();

            Device.Tap("challengeButton");

            Assert.Equal(ChallengeResources.AllChallengesCompleted, Text("startChallengeMessage"));
            Assert.False(Shown("startChallengeButton"));
        }
    }
}
