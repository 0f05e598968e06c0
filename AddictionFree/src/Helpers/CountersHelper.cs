/*
 * Computes streak counters in days from stored dates and formats a day count as localized text.
 * GetCounters measures the current streak from PLastDateTime, or from the start date when that is
 * not stored. It also raises the stored best streak whenever the current streak exceeds it. Total
 * duration is days since start minus the stored bad-day count, clamped at zero and never below the
 * best streak. ResetCurrentStreak back-dates PLastDateTime so the current streak equals the given
 * value. It then overwrites the best streak and clears the bad-day count.
 */
using System;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Helpers
{
    public static class CountersHelper
    {
        public static string GetCounterText(double counterValue, AppLanguage language)
        {
            // Partial days are dropped, so 2.9 days shows as 2 and anything below 1 shows as less
            // than a day.
            var floorDays = (int)Math.Floor(counterValue);

            if (language.Language == AppLanguageEnum.Arabic)
            {
                // Arabic uses separate forms for 1 and 2 days, a plural word for 3 to 10, and the
                // singular word again from 11 up.
                if (floorDays < 1)
                {
                    return Misc.LessThan + " " + Misc.Day;
                }
                else if (floorDays < 2)
                {
                    return Misc.OneDay;
                }
                else if (floorDays < 3)
                {
                    return Misc.TwoDays;
                }
                else if (floorDays < 11)
                {
                    return NumbersHelper.TranslateNumber(floorDays) + " " + Misc.Days;
                }
                else
                {
                    return NumbersHelper.TranslateNumber(floorDays) + " " + Misc.Day;
                }
            }

            if (floorDays < 1)
            {
                return Misc.LessThan + " " + Misc.Day;
            }
            else if (floorDays < 2)
            {
                return Misc.OneDay;
            }
            else
            {
                return floorDays.ToString() + " " + Misc.Days;
            }
        }

        public static void GetCounters(IDataManager dataManager, out double currentStreak, out double bestStreak, out double totalDuration)
        {
            DateTime startDateTime;
            if (!DateTimeReader.TryGetDate(dataManager, Constants.DataKeyNames.Progress.StartDateTime, out startDateTime))
            {
                // A missing start date is set to now and saved, so all counters begin near zero.
                startDateTime = DateTime.UtcNow;
                DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.Progress.StartDateTime, startDateTime, true);
            }

            DateTime reportedPDate;
            if (DateTimeReader.TryGetDate(dataManager, Constants.DataKeyNames.Progress.PLastDateTime, out reportedPDate))
            {
                currentStreak = (DateTime.UtcNow - reportedPDate).TotalDays;
            }
            else
            {
                currentStreak = (DateTime.UtcNow - startDateTime).TotalDays;
            }

            bestStreak = dataManager.GetDouble(Constants.DataKeyNames.Progress.BestStreakCount);
            // Reading the counters also persists a new best streak as a side effect.
            if (currentStreak > bestStreak)
            {
                bestStreak = currentStreak;
                dataManager.PutDouble(Constants.DataKeyNames.Progress.BestStreakCount, bestStreak);
            }

            var totalBadDaysCount = dataManager.GetInt(Constants.DataKeyNames.Progress.BadDaysCount, 0);
            // Started 30 days ago with 5 bad days and a best streak of 40: max(25, 0) is 25, then
            // max(25, 40) gives 40.
            totalDuration = Math.Max((DateTime.UtcNow - startDateTime).TotalDays - totalBadDaysCount, 0);
            totalDuration = Math.Max(totalDuration, bestStreak);
        }

        public static void ResetCurrentStreak(IDataManager dataManager, double value)
        {
            // A value of 3.5 places the date 3.5 days before now, so the next GetCounters reports
            // a current streak of about 3.5.
            var reportedPDate = DateTime.UtcNow - TimeSpan.FromDays(value);

            DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.Progress.PLastDateTime, reportedPDate, true);
            dataManager.PutDouble(Constants.DataKeyNames.Progress.BestStreakCount, value);
            dataManager.Remove(Constants.DataKeyNames.Progress.BadDaysCount);
        }
    }
}
