/*
 * Tests that RemindersHelper saves and reads back the reminder time and formats it for display.
 */
using AddictionFree.Helpers;
using Xunit;

namespace AddictionFree.Tests.Core
{
    public class RemindersTests
    {
        [Fact]
        public void SavedTimeIsReadBackAndUnsetIsMinusOne()
        {
            var data = new MemoryDataManager();
            RemindersHelper.GetTime(data, out var hour, out var minute);
            // An unset reminder reads as -1 for both the hour and the minute.
            Assert.Equal((-1, -1), (hour, minute));

            RemindersHelper.SaveTime(data, 7, 45);
            RemindersHelper.GetTime(data, out hour, out minute);
            Assert.Equal((7, 45), (hour, minute));
        }

        [Fact]
        public void DisplayTimeIsTwentyFourHour()
        {
            // Hours use the 24-hour clock, and minutes are padded to two digits.
            Assert.Equal("19:05", RemindersHelper.GetDisplayTime(19, 5));
        }
    }
}
