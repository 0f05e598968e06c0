/*
 * Checks the home screen of a user who already has a start date, a last check-in date and a
 * reminder time. Each test writes those values straight into the data store before launching, then
 * acts through the device. The tests cover the three streak counters, check-ins that are clean or
 * a relapse, the wait until the next check-in, the daily readings and their read marks, and
 * reminder scheduling. Dates are written in UTC relative to now. The streak figures asserted are
 * whole days, so a start 10.5 days ago shows as "10".
 */
using System;
using System.Linq;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using Android.Views;
using Xunit;
using Keys = AddictionFree.Constants.DataKeyNames;

namespace AddictionFree.Tests.Screens
{
    public class HomeTests : ScreenTest
    {
        /// <summary>
        /// Sets the start date `days` ago and the last check-in `lastCheckinDaysAgo` ago, then sets
        /// the reminder to 20:00. The default of 2 days makes a check-in due when the app launches.
        /// </summary>
        void Onboarded(double days, double lastCheckinDaysAgo = 2)
        {
            Data.SaveDate(Keys.Progress.StartDateTime, DateTime.UtcNow.AddDays(-days));
            Data.SaveDate(Keys.Progress.LastCheckinDateTime, DateTime.UtcNow.AddDays(-lastCheckinDaysAgo));
            RemindersHelper.SaveTime(Data, 20, 0);
        }

        /// <summary>
        /// Reads visibility through Device.Run, so the view is queried inside the device's own
        /// execution context.
        /// </summary>
        bool Shown(string path) => Device.Run(() => Device.Find(path).Visibility == ViewStates.Visible);

        /// <summary>
        /// The counter text is read only after paging the view pager to that tab.
        /// </summary>
        string Counter(int page)
        {
            Device.Page("viewpager", page);
            return Text($"viewpager/{page}/countersNumber");
        }

        [Fact]
        public void HomeShowsCurrentBestAndTotalCountersFromTheStoredDates()
        {
            Onboarded(10.5);
            // A relapse 3.5 days ago makes the current streak 3 days, while the total since the
            // 10.5-day start stays at 10.
            Data.SaveDate(Keys.Progress.PLastDateTime, DateTime.UtcNow.AddDays(-3.5));

            Device.Launch();

            Assert.Equal("HomeActivity", TopName);
            Assert.Contains($"tabs TabLayout *{HomeResources.CurrentStreak_Title} | {HomeResources.BestStreak_Title} | {HomeResources.TotalDuration_Title}", Device.Screen());
            Assert.Equal("3 " + Misc.Days, Counter(0));
            Assert.Equal("3 " + Misc.Days, Counter(1));
            Assert.Equal("10 " + Misc.Days, Counter(2));
            Assert.Equal(HomeResources.TotalDuration_Title, Text("viewpager/2/countersTitle"));
        }

        [Fact]
        public void DueCheckinCleanShowsThePositiveDialogAndSchedulesTheNextReminder()
        {
            Onboarded(10.5);
            Device.Launch();

            // The ready button appears only because the last check-in was two days ago.
            Device.Tap("readyButton");
            Assert.Equal("CheckinActivity", TopName);
            Device.Tap("cleanButton");

            Assert.Equal("HomeActivity", TopName);
            Assert.Contains($"\"{Misc.PositiveCheckinTitle}\" message \"{Misc.PositiveCheckinMessage}\"", Device.Screen());
            // Once the check-in is saved, the ready button hides and the disabled message takes
            // its place until the next slot.
            Assert.False(Shown("readyButton"));
            Assert.StartsWith(HomeResources.DisabledCheckin_Message, Text("notReadyButton"));
            Assert.True(Data.TryGetDate(Keys.Progress.LastCheckinDateTime, out var last));
            Assert.InRange(DateTime.UtcNow - last, TimeSpan.Zero, TimeSpan.FromMinutes(1));
            // A clean check-in leaves the bad-day count at zero, the value read when the key is
            // absent.
            Assert.Equal(0, Data.GetInt(Keys.Progress.BadDaysCount, 0));
            // With no relapse stored, the current streak equals the full 10 days since the start.
            Assert.Equal("10 " + Misc.Days, Counter(0));
            // Exactly one alarm must exist, which shows that scheduling replaces any earlier alarm
            // rather than adding to it.
            var alarm = Assert.Single(Device.Alarms);
            Assert.Contains(" CheckinReminderReceiver", Device.Screen());
            // The trigger time is stored as Unix milliseconds. It is converted to local time so it
            // can be compared with the 20:00 reminder, which must fall within the next day.
            var trigger = DateTimeOffset.FromUnixTimeMilliseconds(alarm.TriggerAtMillis).LocalDateTime;
            Assert.Equal((20, 0), (trigger.Hour, trigger.Minute));
            Assert.InRange(trigger - DateTime.Now, TimeSpan.Zero, TimeSpan.FromDays(1));
        }

        [Fact]
        public void RelapseShowsTheNegativeDialogRestartsTheStreakAndCountsABadDay()
        {
            Onboarded(10.5);
            Data.SaveDate(Keys.Progress.PLastDateTime, DateTime.UtcNow.AddDays(-3.5));
            Device.Launch();

            Device.Tap("readyButton");
            Device.Tap("relapseButton");

            // The relapse gives the negative dialog. Back dismisses it before the stored values
            // are read.
            Assert.Contains($"\"{Misc.NegativeCheckinTitle}\" message \"{Misc.NegativeCheckinMessage}\"", Device.Screen());
            Device.Back();
            Assert.Equal(1, Data.GetInt(Keys.Progress.BadDaysCount, 0));
            Assert.True(Data.TryGetDate(Keys.Progress.PLastDateTime, out var relapse));
            Assert.InRange(DateTime.UtcNow - relapse, TimeSpan.Zero, TimeSpan.FromMinutes(1));
            // After the relapse the current streak is under a day, the best stays at 3 and the
            // total drops from 10 to 9 days.
            Assert.Equal(Misc.LessThan + " " + Misc.Day, Counter(0));
            Assert.Equal("3 " + Misc.Days, Counter(1));
            Assert.Equal("9 " + Misc.Days, Counter(2));
            Assert.Single(Device.Alarms);
        }

        [Fact]
        public void CheckinNotYetDueShowsTheHoursLeftUntilTheReminderTime()
        {
            // The reminder is set to three hours from now and the last check-in is now, so no
            // check-in is due. The message gives the hours left, here exactly "3 hours".
            var slot = DateTime.Now.AddHours(3);
            Onboarded(5, lastCheckinDaysAgo: 0);
            RemindersHelper.SaveTime(Data, slot.Hour, slot.Minute);

            Device.Launch();

            Assert.False(Shown("readyButton"));
            Assert.Equal(HomeResources.DisabledCheckin_Message + " 3 hours", Text("notReadyButton"));
        }

        [Fact]
        public void HomeShowsTheDaysReadingsAndOpeningOneMarksItReadAndShowsItsText()
        {
            Onboarded(5);
            // The visible-readings list is semicolon separated. The token "exercies" is the one
            // that shows the exercise layout.
            Data.PutString(Keys.ReadingVariables.VisibleReadings, "pfact;quote;exercies;");
            Data.PutInt(Keys.ReadingVariables.PFactIndex, 4);
            Device.Launch();

            // Only the three listed readings are visible, in the fixed order pfact,
            // progressMessage, quote, exercise, chooseLife.
            Assert.Equal(new[] { true, false, true, true, false }, new[] { "pfactLayout", "progressMessageLayout", "quoteLayout", "exerciseLayout", "chooseLifeLayout" }.Select(Shown));
            Assert.False(Shown("pfactReadMark"));

            Device.Tap("pfactButton");
            Assert.Equal("PFactActivity", TopName);
            // The stored index 4 selects the resources with the suffix 4, such as Title4 and
            // Short4.
            Assert.Equal(PFactResources.ResourceManager.GetString("Title4"), Text("title"));
            Assert.Equal(PFactResources.ResourceManager.GetString("Short4"), Text("fact"));
            Device.Tap("moreButton");
            // "More" swaps in the long text formatted by ReadingsManager.FormatLong, which ends
            // with the reading footer.
            Assert.Equal(ReadingsManager.FormatLong(PFactResources.ResourceManager.GetString("Long4")), Text("fact"));
            Assert.EndsWith(Misc.ReadingFooter, Text("fact"));

            Device.Back();
            // Only the opened reading gets its read mark, and its read date is stored.
            Assert.True(Shown("pfactReadMark"));
            Assert.False(Shown("quoteReadMark"));
            Assert.True(Data.TryGetDate(Keys.ReadingVariables.PFactReadDate, out _));
        }

        [Fact]
        public void QuoteAndExerciseOpenWithTheirTextAndABackground()
        {
            Onboarded(5);
            Data.PutString(Keys.ReadingVariables.VisibleReadings, "progressMessage;quote;exercies;");
            Data.PutInt(Keys.ReadingVariables.QuoteIndex, 2);
            Data.PutInt(Keys.ReadingVariables.ExerciseIndex, 7);
            Device.Launch();

            Device.Tap("quoteButton");
            Assert.Equal(QuoteResources.ResourceManager.GetString("Quote2"), Text("quote_text"));
            // The background is one of three variants, so the check takes any number from 1 to 3.
            Assert.Matches("layout LinearLayout bg=bg_quote[1-3]", Device.Screen());
            Device.Back();

            Device.Tap("exerciseButton");
            Assert.Equal(ExerciseResources.ResourceManager.GetString("Exercise7"), Text("exerciseText"));
            Assert.Matches("layout LinearLayout bg=bg_exercise[1-3]", Device.Screen());
            Device.Back();
            Assert.True(Shown("quoteReadMark") && Shown("exerciseReadMark"));
            // Readings that were visible but never opened keep no read mark.
            Assert.False(Shown("progressMessageReadMark"));
        }

        [Fact]
        public void ProgressMessageShowsShortThenLongWithTheFooter()
        {
            Onboarded(5);
            Data.PutString(Keys.ReadingVariables.VisibleReadings, "progressMessage;quote;chooseLife;");
            Data.PutInt(Keys.ReadingVariables.ProgressMessageIndex, 3);
            Device.Launch();

            Device.Tap("progressMessageButton");
            Assert.Equal(ProgressMessageResources.ResourceManager.GetString("Title3"), Text("title"));
            Assert.Equal(ProgressMessageResources.ResourceManager.GetString("Short3"), Text("message"));
            Device.Tap("moreMessageButton");
            Assert.Equal(ReadingsManager.FormatLong(ProgressMessageResources.ResourceManager.GetString("Long3")), Text("message"));
            // The "more" button hides once the long text is showing.
            Assert.False(Shown("moreMessageButton"));
        }

        [Fact]
        public void ChooseLifeShowsTwoImagesWhoseDialogClosesTheScreenWhenDismissed()
        {
            Onboarded(5);
            Data.PutString(Keys.ReadingVariables.VisibleReadings, "pfact;quote;chooseLife;");
            Data.PutInt(Keys.ReadingVariables.ChooseLifeIndex, 3);
            Device.Launch();

            Device.Tap("chooseLifeButton");
            var screen = Device.Screen();
            // The stored index 3 picks the negative and positive image pair with that number.
            Assert.Contains("ChooseLife_Image1 ImageView image=choose_negative3", screen);
            Assert.Contains("ChooseLife_Image2 ImageView image=choose_positive3", screen);

            Device.Tap("ChooseLife_Image2");
            Assert.Contains($"\"{Misc.ChooseLifePositive_Title}\" message \"{Misc.ChooseLifePositive_Message}\"", Device.Screen());
            // Confirming the dialog closes the choose-life screen, and the reading counts as read
            // on return.
            Device.Tap("positive");

            Assert.Equal("HomeActivity", TopName);
            Assert.True(Shown("chooseLifeReadMark"));
        }

        [Fact]
        public void NextDayRefreshAdvancesTheReadIndexesAndClearsTheirMarks()
        {
            Onboarded(5);
            Data.PutString(Keys.ReadingVariables.VisibleReadings, "pfact;quote;exercies;");
            Data.PutInt(Keys.ReadingVariables.PFactIndex, 4);
            Data.PutInt(Keys.ReadingVariables.QuoteIndex, 7);
            // Only the pfact reading was read, two days ago. On launch its index moves from 4 to 5
            // and its read date is cleared, while the unread quote stays at index 7.
            Data.SaveDate(Keys.ReadingVariables.PFactReadDate, DateTime.UtcNow.AddDays(-2));

            Device.Launch();

            Assert.Equal(5, Data.GetInt(Keys.ReadingVariables.PFactIndex, 0));
            Assert.Equal(7, Data.GetInt(Keys.ReadingVariables.QuoteIndex, 0));
            Assert.False(Data.TryGetDate(Keys.ReadingVariables.PFactReadDate, out _));
            // The refresh picks a new set of three visible readings. Exactly one of them comes
            // from the pfact and progressMessage pair, and none carries a read mark yet.
            var shown = new[] { "pfact", "progressMessage", "quote", "exercise", "chooseLife" }.Where(r => Shown(r + "Layout")).ToList();
            Assert.Equal(3, shown.Count);
            Assert.Single(shown, r => r == "pfact" || r == "progressMessage");
            Assert.DoesNotContain(shown, r => Shown(r + "ReadMark"));
        }

        [Fact]
        public void FiredReminderPostsTheNotificationThatOpensTheApp()
        {
            Onboarded(5);
            Device.Launch();
            Device.Tap("readyButton");
            Device.Tap("cleanButton");
            // Two Backs close the home screen after returning from the check-in, so the stack is
            // empty before the alarm fires.
            Device.Back();
            Device.Back();
            Assert.Null(Device.Top);

            // Firing the scheduled alarm posts one notification, and opening it launches the home
            // screen again.
            Device.FireAlarms();
            Assert.Equal($"{Misc.CheckinNotification_Title}: {Misc.CheckinNotification_Message}", Assert.Single(Device.Notifications));

            Device.OpenNotification(0);
            Assert.Equal("HomeActivity", TopName);
        }

        [Fact]
        public void RemindersScreenSavesAndSchedulesTheTimeSetInThePicker()
        {
            Onboarded(5);
            Device.Launch();

            // The reminders screen opens with the stored 20:00 time.
            Device.Menu(ToolbarTitles.Reminders);
            Assert.Equal("20:00", Text("timeView"));
            Device.Tap("changeTimeButton");
            Device.Time(7, 30);
            Assert.Equal("07:30", Text("timeView"));
            Device.Tap("setReminderButton");

            Assert.Equal("HomeActivity", TopName);
            // Saving the time returns to home without leaving the reminders screen on the stack.
            Assert.Single(Device.Stack);
            RemindersHelper.GetTime(Data, out var hour, out var minute);
            Assert.Equal((7, 30), (hour, minute));
            var trigger = DateTimeOffset.FromUnixTimeMilliseconds(Assert.Single(Device.Alarms).TriggerAtMillis).LocalDateTime;
            Assert.Equal((7, 30), (trigger.Hour, trigger.Minute));
        }

        [Fact]
        public void DoNotRemindSavesMinusOneAndLaterCheckinsScheduleNothing()
        {
            Onboarded(5);
            Device.Launch();

            Device.Menu(ToolbarTitles.Reminders);
            Device.Tap("doNotRemindMeButton");

            Assert.Equal("HomeActivity", TopName);
            RemindersHelper.GetTime(Data, out var hour, out var minute);
            // "Do not remind" stores hour and minute as -1. Later check-ins then leave no alarm
            // scheduled.
            Assert.Equal((-1, -1), (hour, minute));
            Device.Tap("readyButton");
            Device.Tap("cleanButton");
            Assert.Empty(Device.Alarms);
        }
    }
}
