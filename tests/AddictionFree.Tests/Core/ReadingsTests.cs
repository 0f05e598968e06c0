/*
 * Tests ReadingsManager, which builds the daily readings from keys in the store. Each reading kind
 * has an index and a read mark, and the store also keeps a list of the visible readings.
 * GetReadings both returns the readings and writes back what it chose, so each test seeds keys,
 * calls it, and checks both the result and the store.
 */
using System;
using System.Linq;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using Xunit;
using Keys = AddictionFree.Constants.DataKeyNames.ReadingVariables;

namespace AddictionFree.Tests.Core
{
    public class ReadingsTests
    {
        private readonly MemoryDataManager data = new MemoryDataManager();

        /// <summary>
        /// Sorted, so sets of ids compare the same whatever their order.
        /// </summary>
        private static string[] VisibleIds(Readings readings) =>
            readings.ToList().Where(r => r.IsVisible).Select(r => r.Id).OrderBy(id => id).ToArray();

        [Fact]
        public void OneLongAndTwoShortReadingsAreShownSavedAndReadBack()
        {
            var readings = ReadingsManager.GetReadings(data);

            var visible = readings.ToList().Where(r => r.IsVisible).ToList();
            // A fresh store shows exactly one long and two short readings. The chosen ids are
            // saved as a semicolon-separated list.
            Assert.Single(visible, r => r.ReadingType == ReadingType.Long);
            Assert.Equal(2, visible.Count(r => r.ReadingType == ReadingType.Short));
            var saved = data.GetString(Keys.VisibleReadings).Split(';', StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(VisibleIds(readings), saved.OrderBy(id => id));

            // Stored ids are matched regardless of case, so CHOOSELIFE gives chooseLife, and the
            // empty entry after the trailing semicolon is ignored.
            data.PutString(Keys.VisibleReadings, "progressMessage;CHOOSELIFE;quote;");
            Assert.Equal(new[] { "chooseLife", "progressMessage", "quote" }, VisibleIds(ReadingsManager.GetReadings(data)));
        }

        [Fact]
        public void ReadMarksShowUntilTheNextSlot()
        {
            Assert.DoesNotContain(ReadingsManager.GetReadings(data).ToList(), r => r.IsRead);

            ReadingsManager.SetPFactRead(data);
            ReadingsManager.SetProgressMessageRead(data);
            ReadingsManager.SetExerciseRead(data);
            ReadingsManager.SetQuoteRead(data);
            ReadingsManager.SetChooseLifeRead(data);
            var readings = ReadingsManager.GetReadings(data);

            Assert.All(readings.ToList(), r => Assert.True(r.IsRead));
            // Marking readings as read within the same slot does not move the fact index from 0.
            Assert.Equal(0, readings.PFact.Index);
        }

        [Fact]
        public void NextDayMovesEveryReadIndexAndClearsTheReadMarks()
        {
            ReadingsManager.SetProgressMessageRead(data);
            ReadingsManager.SetExerciseRead(data);
            ReadingsManager.SetQuoteRead(data);
            ReadingsManager.SetChooseLifeRead(data);
            // Only the fact read date is set two days back, yet the test expects every index to
            // advance: 4 to 5, 7 to 8 and 1 to 2. The exercise and quote stored at 2 and 9 must
            // show the Exercise3 and Quote10 texts.
            data.SaveDate(Keys.PFactReadDate, DateTime.UtcNow.AddDays(-2));
            data.PutInt(Keys.PFactIndex, 4);
            data.PutInt(Keys.ProgressMessageIndex, 7);
            data.PutInt(Keys.ExerciseIndex, 2);
            data.PutInt(Keys.QuoteIndex, 9);
            data.PutInt(Keys.ChooseLifeIndex, 1);
            // An unknown visible list is expected to be replaced by three freshly chosen readings.
            data.PutString(Keys.VisibleReadings, "x;");

            var readings = ReadingsManager.GetReadings(data);

            Assert.Equal(new[] { 5, 8, 2 }, new[] { readings.PFact.Index, readings.ProgressMessage.Index, readings.ChooseLife.Index });
            Assert.Equal(ExerciseResources.ResourceManager.GetString("Exercise3"), readings.Exercise.Exercise);
            Assert.Equal(QuoteResources.ResourceManager.GetString("Quote10"), readings.Quote.Quote);
            Assert.DoesNotContain(readings.ToList(), r => r.IsRead);
            Assert.Equal(5, data.GetInt(Keys.PFactIndex));
            Assert.Equal(3, VisibleIds(readings).Length);
            Assert.NotEqual("x;", data.GetString(Keys.VisibleReadings));
        }

        [Fact]
        public void IndexesWrapAroundTheirCounts()
        {
            data.SaveDate(Keys.PFactReadDate, DateTime.UtcNow.AddDays(-2));
            // The fact index 28 advances to 29, which is stored as it is but shown as 0. The
            // choose-life index 17 shows as 1 after advancing.
            data.PutInt(Keys.PFactIndex, 28);
            data.PutInt(Keys.ChooseLifeIndex, 17);

            var readings = ReadingsManager.GetReadings(data);

            Assert.Equal(0, readings.PFact.Index);
            Assert.Equal(29, data.GetInt(Keys.PFactIndex));
            Assert.Equal(1, readings.ChooseLife.Index);
        }
    }
}
