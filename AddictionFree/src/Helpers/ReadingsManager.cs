/*
 * Picks which daily readings to show and keeps that choice in the data manager. GetReadings works
 * out one refresh flag, then each getter reads its kind's stored index and read date, moving the
 * index on and clearing the read date when a refresh is due. The visible set is then either drawn
 * at random or restored from the saved id list. Set*Read methods store read times in UTC.
 * ShouldRefresh turns them back into local time and compares them with the first default reminder
 * slot after the read. The public ShouldRefresh overload is also called for the community post's
 * read date.
 */
using System;
using System.Linq;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Helpers
{
    /// <summary>
    /// Picks daily readings by rotating per-kind indexes and choosing which are visible.
    /// </summary>
    public static class ReadingsManager
    {
        /// <summary>
        /// Each count must equal the number of resources for that kind, since indexes wrap by it.
        /// </summary>
        private const int PFactCount = 29;

        private const int ProgressMessageCount = 26;

        private const int ExerciseCount = 33;

        private const int QuoteCount = 37;

        private const int ChooseLifeCount = 8;

        /// <summary>
        /// Short readings shown per day; must not exceed the number of short readings.
        /// </summary>
        private const int OptionalReadingsCount = 2;

        /// <summary>
        /// Resource names are a prefix plus the wrapped index, so with QuoteCount 37 the names run
        /// from Quote0 to Quote36.
        /// </summary>
        private const string QuotePrefix = "Quote";

        private const string ExercisePrefix = "Exercise";

        /// <summary>
        /// Shared by all calls; RefreshVisibility draws both the long pick and the short picks from
        /// this one instance.
        /// </summary>
        private static Random random = new Random();

        public static Readings GetReadings(IDataManager dataManager)
        {
            // Computed once before any getter, since GetReadingIndex clears read dates and would
            // change later checks.
            var shouldRefresh = ShouldRefresh(dataManager);
            // Every getter receives the same flag, so every kind that has a read date moves its
            // index on together, or none does.
            var readings = new Readings
            {
                PFact = GetPFactReading(dataManager, shouldRefresh),
                ProgressMessage = GetProgressMessageReading(dataManager, shouldRefresh),
                Exercise = GetExerciseReading(dataManager, shouldRefresh),
                Quote = GetQuoteReading(dataManager, shouldRefresh),
                ChooseLife = GetChooseLifeReading(dataManager, shouldRefresh),
            };

            // Only visibility changes here; getters already advanced the indexes.
            SetVisibility(dataManager, readings.ToList(), shouldRefresh);

            return readings;
        }

        /// <summary>
        /// Stores the time in UTC; ShouldRefresh later converts it to local time before comparing
        /// it with the slot.
        /// </summary>
        public static void SetPFactRead(IDataManager dataManager)
        {
            DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.ReadingVariables.PFactReadDate, DateTime.UtcNow, true);
        }

        public static void SetProgressMessageRead(IDataManager dataManager)
        {
            DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.ReadingVariables.ProgressMessageReadDate, DateTime.UtcNow, true);
        }

        public static void SetExerciseRead(IDataManager dataManager)
        {
            DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.ReadingVariables.ExerciseReadDate, DateTime.UtcNow, true);
        }

        public static void SetQuoteRead(IDataManager dataManager)
        {
            DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.ReadingVariables.QuoteReadDate, DateTime.UtcNow, true);
        }

        public static void SetChooseLifeRead(IDataManager dataManager)
        {
            DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.ReadingVariables.ChooseLifeReadDate, DateTime.UtcNow, true);
        }

        /// <summary>
        /// One expired reading refreshes all kinds together.
        /// </summary>
        private static bool ShouldRefresh(IDataManager dataManager)
        {
            // Stops at the first expired key. A kind that has never been read never triggers a
            // refresh, so nothing rotates until something has been read.
            return ShouldRefresh(dataManager, Constants.DataKeyNames.ReadingVariables.PFactReadDate) ||
                ShouldRefresh(dataManager, Constants.DataKeyNames.ReadingVariables.ProgressMessageReadDate) ||
                ShouldRefresh(dataManager, Constants.DataKeyNames.ReadingVariables.ExerciseReadDate) ||
                ShouldRefresh(dataManager, Constants.DataKeyNames.ReadingVariables.QuoteReadDate) ||
                ShouldRefresh(dataManager, Constants.DataKeyNames.ReadingVariables.ChooseLifeReadDate);
        }

        private static void SetVisibility(IDataManager dataManager, ReadingBase[] allReadings, bool shouldRefresh)
        {
            // Without a refresh the saved set is restored, so repeated calls within one slot show
            // the same readings.
            if (shouldRefresh)
            {
                RefreshVisibility(dataManager, allReadings);
            }
            else
            {
                PopulateVisibility(dataManager, allReadings);
            }
        }

        private static void PopulateVisibility(IDataManager dataManager, ReadingBase[] allReadings)
        {
            // The saved form is the ids written by RefreshVisibility, each followed by ';'.
            var visibleReadings = dataManager.GetString(Constants.DataKeyNames.ReadingVariables.VisibleReadings);
            // No saved choice yet, so pick and save one now.
            if (string.IsNullOrWhiteSpace(visibleReadings))
            {
                RefreshVisibility(dataManager, allReadings);
                return;
            }

            // RemoveEmptyEntries drops the empty piece after the trailing ';', and ids are matched
            // without regard to case.
            var tokens = visibleReadings.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                // Unknown tokens are skipped, so stale ids do nothing.
                var reading = allReadings.Where(r => string.Equals(r.Id, tokens[i], StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (reading != null)
                {
                    reading.IsVisible = true;
                }
            }
        }

        /// <summary>
        /// Shows one random long reading and two distinct short ones, saved as ids joined by ';'.
        /// </summary>
        private static void RefreshVisibility(IDataManager dataManager, ReadingBase[] allReadings)
        {
            // Collects ids in the order they are picked, each followed by ';', to match the format
            // PopulateVisibility splits.
            var visibilityItems = string.Empty;

            // Choose next long reading
            var longReadings = allReadings.Where(r => r.ReadingType == ReadingType.Long).ToList();
            // Needs at least one long reading: Next(0) returns 0 and the list access that follows
            // then throws.
            int removalIndex = random.Next(longReadings.Count);
            longReadings[removalIndex].IsVisible = true;
            visibilityItems += longReadings[removalIndex].Id + ";";

            // With four short readings, for example, the first pick is made from 4 and the second
            // from the 3 left, so the two are always different.
            var shortReadings = allReadings.Where(r => r.ReadingType == ReadingType.Short).ToList();
            for (int i = 0; i < OptionalReadingsCount; i++)
            {
                removalIndex = random.Next(shortReadings.Count);
                shortReadings[removalIndex].IsVisible = true;
                visibilityItems += shortReadings[removalIndex].Id + ";";
                // Removed so the same short reading is not picked twice.
                shortReadings.RemoveAt(removalIndex);
            }

            // Replaces the earlier choice, so PopulateVisibility brings back this set until the
            // next refresh.
            dataManager.PutString(Constants.DataKeyNames.ReadingVariables.VisibleReadings, visibilityItems);
        }

        /// <summary>
        /// An unset or unparsable date never refreshes.
        /// </summary>
        public static bool ShouldRefresh(IDataManager dataManager, string readDateKeyName)
        {
            DateTime readDate;
            // A read date cleared by GetReadingIndex counts as unset here, so it cannot trigger
            // another refresh until that reading is marked read again.
            var isRead = DateTimeReader.TryGetDate(dataManager, readDateKeyName, out readDate);
            var shouldRefresh = false;

            if (isRead)
            {
                // With a reminder at 20:00, a read at 21:30 local is due from 20:00 the next day,
                // and a read at 08:00 is due from 20:00 the same day.
                var refreshStartDateLocal = GetLocalRefreshStartDate(dataManager, readDate.ToLocalTime());
                shouldRefresh = DateTime.Now >= refreshStartDateLocal;
            }

            return shouldRefresh;
        }

        /// <summary>
        /// Same rule as check-in, but always at the default reminder time, never the user's.
        /// </summary>
        public static DateTime GetLocalRefreshStartDate(IDataManager dataManager, DateTime lastReadDate)
        {
            var checkinHourOfDay = Constants.Defaults.CheckinReminderHourOfDay;
            var checkinMinute = Constants.Defaults.CheckinReminderMinute;

            DateTime checkinDateLocal;
            // A read exactly at the slot minute counts as past, so the next refresh comes a full
            // day later.
            if (IsPastRefreshTimeOfDay(lastReadDate, checkinHourOfDay, checkinMinute))
            {
                // AddDays keeps the time of day, but only the date part is used below.
                checkinDateLocal = lastReadDate.AddDays(1);
            }
            else
            {
                checkinDateLocal = lastReadDate;
            }

            // The time of day comes from the defaults with seconds set to zero, so the refresh
            // starts exactly at the slot minute.
            return new DateTime(checkinDateLocal.Year, checkinDateLocal.Month, checkinDateLocal.Day, checkinHourOfDay, checkinMinute, 0, DateTimeKind.Local);
        }

        private static bool IsPastRefreshTimeOfDay(DateTime lastCheckinDateLocal, int checkinHourOfDay, int checkinMinute)
        {
            // The hour is compared first and the minute only within that hour; seconds are
            // ignored, so 20:00:59 matches a 20:00 slot.
            return
                lastCheckinDateLocal.Hour > checkinHourOfDay ||
                (lastCheckinDateLocal.Hour == checkinHourOfDay && (lastCheckinDateLocal.Minute >= checkinMinute));
        }

        private static PFactReading GetPFactReading(IDataManager dataManager, bool shouldRefresh)
        {
            bool isRead;
            // Only the wrapped index is returned for this kind, while Exercise and Quote turn
            // their index into text here.
            var index = GetReadingIndex(dataManager, Constants.DataKeyNames.ReadingVariables.PFactReadDate, Constants.DataKeyNames.ReadingVariables.PFactIndex, PFactCount, shouldRefresh, out isRead);

            return new PFactReading
            {
                IsRead = isRead,
                Index = index,
            };
        }

        private static ProgressMessageReading GetProgressMessageReading(IDataManager dataManager, bool shouldRefresh)
        {
            bool isRead;
            var index = GetReadingIndex(dataManager, Constants.DataKeyNames.ReadingVariables.ProgressMessageReadDate, Constants.DataKeyNames.ReadingVariables.ProgressMessageIndex, ProgressMessageCount, shouldRefresh, out isRead);

            return new ProgressMessageReading
            {
                IsRead = isRead,
                Index = index,
            };
        }

        private static ExerciseReading GetExerciseReading(IDataManager dataManager, bool shouldRefresh)
        {
            bool isRead;
            var index = GetReadingIndex(dataManager, Constants.DataKeyNames.ReadingVariables.ExerciseReadDate, Constants.DataKeyNames.ReadingVariables.ExerciseIndex, ExerciseCount, shouldRefresh, out isRead);

            // The text is looked up by name; ResourceManager.GetString returns null when no
            // resource has that name.
            return new ExerciseReading
            {
                IsRead = isRead,
                Exercise = ExerciseResources.ResourceManager.GetString(ExercisePrefix + index)
            };
        }

        private static QuoteReading GetQuoteReading(IDataManager dataManager, bool shouldRefresh)
        {
            bool isRead;
            var index = GetReadingIndex(dataManager, Constants.DataKeyNames.ReadingVariables.QuoteReadDate, Constants.DataKeyNames.ReadingVariables.QuoteIndex, QuoteCount, shouldRefresh, out isRead);

            return new QuoteReading
            {
                IsRead = isRead,
                Quote = QuoteResources.ResourceManager.GetString(QuotePrefix + index)
            };
        }

        private static ChooseLifeReading GetChooseLifeReading(IDataManager dataManager, bool shouldRefresh)
        {
            bool isRead;
            var index = GetReadingIndex(dataManager, Constants.DataKeyNames.ReadingVariables.ChooseLifeReadDate, Constants.DataKeyNames.ReadingVariables.ChooseLifeIndex, ChooseLifeCount, shouldRefresh, out isRead);

            return new ChooseLifeReading
            {
                IsRead = isRead,
                Index = index,
            };
        }

        private static int GetReadingIndex(IDataManager dataManager, string readDateKeyName, string indexKeyName, int readingsCount, bool shouldRefresh, out bool isRead)
        {
            DateTime readDate;
            // isRead is true only when a stored read date parses.
            isRead = DateTimeReader.TryGetDate(dataManager, readDateKeyName, out readDate);

            // Missing index starts at 0; the stored value grows without bound and is wrapped only
            // on return.
            var index = dataManager.GetInt(indexKeyName, 0);
            // Unread kinds keep their index even during a refresh, so a reading that was never
            // opened is shown again in the next slot.
            if (isRead)
            {
                if (shouldRefresh)
                {
                    // If the stored index is 28 and there are 29 facts, it becomes 29 and the
                    // method returns 0. The index is saved before the read date is cleared.
                    index++;
                    dataManager.PutInt(indexKeyName, index);
                    // Empty string marks unread; TryGetDate on it is relied on to fail.
                    dataManager.PutString(readDateKeyName, string.Empty);
                    // The reading just rotated in is returned as unread, matching the cleared
                    // date.
                    isRead = false;
                }
            }

            // E.g. stored 30 with 29 facts gives index 1.
            return index % readingsCount;
        }

        /// <summary>
        /// Only "\r\n" pairs are doubled, so text that uses a bare "\n" keeps single breaks before
        /// the footer.
        /// </summary>
        public static string FormatLong(string longReading)
        {
            // Doubles line breaks into paragraph gaps and adds the footer after a blank gap.
            return longReading.Replace("\r\n", "\r\n\r\n") +
                "\r\n\r\n\r\n" + Misc.ReadingFooter;
        }
    }
}
