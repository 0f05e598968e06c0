/*
 * Tests CountersHelper's three day counters against a fresh MemoryDataManager. They are the
 * current streak since the start or the last relapse, the best streak kept in the store, and the
 * total of clean days, and the tests also check the counter text in each language. Count refreshes
 * all three fields at once, so each test changes the store and then calls it again.
 */
using System;
using System.Text.RegularExpressions;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using Xunit;
using Keys = AddictionFree.Constants.DataKeyNames.Progress;

namespace AddictionFree.Tests.Core
{
    public class CountersTests
    {
        private readonly MemoryDataManager data = new MemoryDataManager();

        private double current, best, total;

        private void Count() => CountersHelper.GetCounters(data, out current, out best, out total);

        [Fact]
        public void CurrentStreakRunsFromTheStartOrTheRelapse()
        {
            Count();
            // Precision 3 rounds both values to three decimals, which leaves room for the seconds
            // the test itself takes. This first count also stores a start date.
            Assert.Equal(0, current, 3);
            Assert.True(data.TryGetDate(Keys.StartDateTime, out _));

            data.SaveDate(Keys.StartDateTime, DateTime.UtcNow.AddDays(-5));
            Count();
            Assert.Equal(5, current, 3);

            // A relapse date overrides the start, so the streak now counts from two days ago.
            data.SaveDate(Keys.PLastDateTime, DateTime.UtcNow.AddDays(-2));
            Count();
            Assert.Equal(2, current, 3);
        }

        [Fact]
        public void BestStreakIsSavedOnlyWhenPassed()
        {
            data.SaveDate(Keys.StartDateTime, DateTime.UtcNow.AddDays(-5));
            data.PutDouble(Keys.BestStreakCount, 3);
            Count();
            Assert.Equal(5, best, 3);
            Assert.Equal(5, data.GetDouble(Keys.BestStreakCount), 3);

            // A best of 8 above the 5-day streak is left unchanged, so it compares exactly.
            data.PutDouble(Keys.BestStreakCount, 8);
            Count();
            Assert.Equal(8, best);
            Assert.Equal(8, data.GetDouble(Keys.BestStreakCount));
        }

        [Fact]
        public void TotalIsElapsedLessBadDaysButNeverBelowBest()
        {
            // Worked case: 10 days since the start less 4 bad days gives 6. With 9 bad days, the 1
            // day left is below the best of 2, so the total is 2.
            data.SaveDate(Keys.StartDateTime, DateTime.UtcNow.AddDays(-10));
            data.SaveDate(Keys.PLastDateTime, DateTime.UtcNow.AddDays(-1));
            data.PutDouble(Keys.BestStreakCount, 2);
            data.PutInt(Keys.BadDaysCount, 4);
            Count();
            Assert.Equal(6, total, 3);

            data.PutInt(Keys.BadDaysCount, 9);
            Count();
            Assert.Equal(2, total);
        }

        [Fact]
        public void ResetSetsTheStreakAndBestAndClearsBadDays()
        {
            data.SaveDate(Keys.StartDateTime, DateTime.UtcNow.AddDays(-30));
            data.PutDouble(Keys.BestStreakCount, 20);
            data.PutInt(Keys.BadDaysCount, 3);

            // Resetting to 7 days sets the best to 7 even though it was 20. The total still counts
            // the full 30 days because the bad-days key is removed.
            CountersHelper.ResetCurrentStreak(data, 7);
            Count();

            Assert.Equal(7, current, 3);
            Assert.Equal(7, best, 3);
            Assert.Equal(30, total, 3);
            Assert.False(data.Values.ContainsKey(Keys.BadDaysCount));
        }

        [Theory]
        [InlineData(0.5, "en", "{LessThan} {Day}")]
        [InlineData(1.9, "en", "{OneDay}")]
        [InlineData(2.9, "en", "2 {Days}")]
        [InlineData(0.5, "ar", "{LessThan} {Day}")]
        [InlineData(1.5, "ar", "{OneDay}")]
        [InlineData(2.5, "ar", "{TwoDays}")]
        [InlineData(10.9, "ar", "١٠ {Days}")]
        [InlineData(11, "ar", "١١ {Day}")]
        public void CounterTextFollowsTheLanguage(double days, string culture, string expected)
        {
            Languages.In(culture, language =>
            {
                // The placeholders are filled inside Languages.In, so the resource strings come
                // from the culture under test. For example, 2.9 days shows as 2 whole days, and
                // Arabic 11 takes the Day text rather than Days.
                expected = Regex.Replace(expected, @"\{(\w+)\}", m => Misc.ResourceManager.GetString(m.Groups[1].Value));
                Assert.Equal(expected, CountersHelper.GetCounterText(days, language));
            });
        }
    }
}
