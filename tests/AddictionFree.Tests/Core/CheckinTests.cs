/*
 * Checks when the daily check-in opens. CheckinHelper compares the stored last check-in time with
 * the next reminder slot after it. Each test seeds a fresh MemoryDataManager with the reminder
 * time, through RemindersHelper, and with the last check-in, under the progress keys. The
 * closed-state message must end with the hours left in the current UI language, so those cases run
 * inside Languages.In.
 */
using System;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using Xunit;
using Keys = AddictionFree.Constants.DataKeyNames.Progress;

namespace AddictionFree.Tests.Core
{
    public class CheckinTests
    {
        private static readonly AppLanguage English = Languages.Of("en");

        private readonly MemoryDataManager data = new MemoryDataManager();

        [Fact]
        public void CheckinIsEnabledOnceTheSlotHasPassed()
        {
            // No reminder is saved here, and a check-in two days old is already past its next
            // slot, so check-in is open and the message is empty.
            data.SaveDate(Keys.LastCheckinDateTime, DateTime.UtcNow.AddDays(-2));

            Assert.True(new CheckinHelper(data, data).IsCheckinEnabled(English, out var text));
            Assert.Equal(string.Empty, text);
        }

        [Fact]
        public void MissingLastCheckinIsStoredAsNow()
        {
            // With nothing stored, the helper writes the current time as the last check-in, so the
            // next slot lies ahead and check-in stays closed.
            Assert.False(new CheckinHelper(data, data).IsCheckinEnabled(English, out _));

            Assert.True(data.TryGetDate(Keys.LastCheckinDateTime, out var stored));
            Assert.InRange(DateTime.UtcNow - stored, TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        [Theory]
        [InlineData(150, "en", "3 hours")]
        [InlineData(30, "en", "1 hour")]
        [InlineData(30, "ar", "ساعة")]
        [InlineData(90, "ar", "ساعتين")]
        [InlineData(270, "ar", "٥ ساعات")]
        [InlineData(870, "ar", "١٥ ساعة")]
        public void DisabledTextShowsTheHoursLeftRoundedUp(int minutesToSlot, string culture, string hours)
        {
            // Example: 150 minutes ahead is 2.5 hours, shown as 3, and 870 minutes is 14.5, shown
            // as 15. SaveTime keeps only the hour and minute, so the real gap is up to a minute
            // shorter, which does not change the rounded hours.
            var slot = DateTime.Now.AddMinutes(minutesToSlot);
            RemindersHelper.SaveTime(data, slot.Hour, slot.Minute);
            data.SaveDate(Keys.LastCheckinDateTime, DateTime.UtcNow);
            Languages.In(culture, language =>
            {
                Assert.False(new CheckinHelper(data, data).IsCheckinEnabled(language, out var text));
                Assert.Equal(HomeResources.DisabledCheckin_Message + " " + hours, text);
            });
        }

        [Theory]
        [InlineData(-1, 0, 8, 0, 20, 0, 0)]
        [InlineData(-1, 0, 20, 0, 20, 0, 1)]
        [InlineData(-1, 0, 21, 30, 20, 0, 1)]
        [InlineData(7, 15, 7, 14, 7, 15, 0)]
        [InlineData(7, 15, 7, 15, 7, 15, 1)]
        public void SlotIsTheNextReminderTimeAfterTheLastCheckin(int reminderHour, int reminderMinute, int lastHour, int lastMinute, int slotHour, int slotMinute, int days)
        {
            // -1 leaves the reminder unset, and those rows then expect a 20:00 slot. A last
            // check-in exactly at the reminder time pushes the slot to the next day, so 20:00
            // gives 20:00 on the 29th and 7:15 gives 7:15 the next day.
            if (reminderHour != -1)
            {
                RemindersHelper.SaveTime(data, reminderHour, reminderMinute);
            }
            var last = new DateTime(2024, 2, 28, lastHour, lastMinute, 0, DateTimeKind.Local);

            var slot = CheckinHelper.GetLocalCheckinStartDate(data, last);

            // DateTime equality ignores Kind, so Kind is asserted on its own line. 2024 is a leap
            // year, so day 28 + 1 is a valid date.
            Assert.Equal(new DateTime(2024, 2, 28 + days, slotHour, slotMinute, 0), slot);
            Assert.Equal(DateTimeKind.Local, slot.Kind);
        }
    }
}
