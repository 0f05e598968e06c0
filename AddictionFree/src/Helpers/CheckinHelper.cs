/*
 * Decides whether a check-in is allowed now and, when it is not, builds a localized message with
 * the time left. IsCheckinEnabled reads the last check-in time, converts it to local time, and
 * asks GetLocalCheckinStartDate for the next allowed moment. That moment is the reminder time of
 * day on the last check-in's day, or on the following day if the last check-in was at or after
 * that time. The result is then compared with the local clock. The reminder time falls back to
 * defaults when none is saved.
 */
using System;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Helpers
{
    public class CheckinHelper
    {
        /// <summary>
        /// Tag passed to the logger for every error this helper reports.
        /// </summary>
        private const string CheckinButton = "CheckinButton";

        private IDataManager dataManager;

        private ILogger logger;

        public CheckinHelper(IDataManager dataManager, ILogger logger)
        {
            this.dataManager = dataManager;
            this.logger = logger;
        }

        public bool IsCheckinEnabled(AppLanguage language, out string disabledButtonText)
        {
            disabledButtonText = string.Empty;

            DateTime lastCheckinDate;
            if (!DateTimeReader.TryGetDate(dataManager, Constants.DataKeyNames.Progress.LastCheckinDateTime, out lastCheckinDate))
            {
                logger.Error(CheckinButton, "Last checkin date time is not set!");
                // With no stored date, the current time is saved as the last check-in, so check-in
                // stays disabled until the next reminder time.
                lastCheckinDate = DateTime.UtcNow;
                DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.Progress.LastCheckinDateTime, lastCheckinDate, true);
            }

            var lastCheckinDateLocal = lastCheckinDate.ToLocalTime();
            var checkinStartDateLocal = GetLocalCheckinStartDate(dataManager, lastCheckinDateLocal);
            // Both sides are local times, because the start date is built with DateTimeKind.Local
            // from the local last check-in.
            var isCheckinEnabled = DateTime.Now >= checkinStartDateLocal;

            if (!isCheckinEnabled)
            {
                var timeTillNextCheckin = checkinStartDateLocal - DateTime.Now;
                disabledButtonText = HomeResources.DisabledCheckin_Message + " " + this.GetDisabledDurationText(timeTillNextCheckin, language);
            }

            return isCheckinEnabled;
        }

        public static DateTime GetLocalCheckinStartDate(IDataManager dataManager, DateTime lastCheckinDateLocal)
        {
            int checkinHourOfDay;
            int checkinMinute;

            RemindersHelper.GetTime(dataManager, out checkinHourOfDay, out checkinMinute);
            // GetTime returns -1 for a missing hour, which marks that no reminder time was saved.
            if (checkinHourOfDay == -1)
            {
                // No reminders are set, use the default values for reminder time
                checkinHourOfDay = Constants.Defaults.CheckinReminderHourOfDay;
                checkinMinute = Constants.Defaults.CheckinReminderMinute;
            }

            DateTime checkinDateLocal;
            // With a reminder at 21:00, a check-in on Monday at 21:30 gives Tuesday 21:00, while
            // one on Monday at 20:00 gives Monday 21:00.
            if (IsPastCheckinTimeOfDay(lastCheckinDateLocal, checkinHourOfDay, checkinMinute))
            {
                checkinDateLocal = lastCheckinDateLocal.AddDays(1);
            }
            else
            {
                checkinDateLocal = lastCheckinDateLocal;
            }

            return new DateTime(checkinDateLocal.Year, checkinDateLocal.Month, checkinDateLocal.Day, checkinHourOfDay, checkinMinute, 0, DateTimeKind.Local);
        }

        private static bool IsPastCheckinTimeOfDay(DateTime lastCheckinDateLocal, int checkinHourOfDay, int checkinMinute)
        {
            // A check-in at exactly the reminder minute counts as past it, so the next start moves
            // to the following day.
            return
                lastCheckinDateLocal.Hour > checkinHourOfDay ||
                (lastCheckinDateLocal.Hour == checkinHourOfDay && (lastCheckinDateLocal.Minute >= checkinMinute));
        }

        private string GetDisabledDurationText(TimeSpan timeTillNextCheckin, AppLanguage language)
        {
            // Hours is the hour part of the span, and adding one rounds a partial hour up: 2 h 30
            // min gives 3, and 0 h 10 min gives 1.
            var hours = timeTillNextCheckin.Hours + 1;

            if (language.Language == AppLanguageEnum.Arabic)
            {
                // The Arabic branch picks different noun forms for 1, 2, 3 to 10, and more than 10
                // hours. It logs a count of 1 as unexpected.
                if (hours <= 1)
                {
                    this.logger.Error(CheckinButton, "Unexpected tim till next checkin:" + timeTillNextCheckin);
                    return "ساعة";
                }
                else if (hours <= 2)
                {
                    return "ساعتين";
                }
                else if (hours <= 10)
                {
                    return NumbersHelper.TranslateNumber(hours) + " ساعات";
                }

                return NumbersHelper.TranslateNumber(hours) + " ساعة";
            }

            var suffix = hours > 1 ? " hours" : " hour";

            return hours.ToString() + suffix;
        }
    }
}
