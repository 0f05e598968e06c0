/*
 * Stores and reads the daily reminder time as two integers, and formats an hour and minute for
 * display.
 */
using System;
using System.Globalization;
using AddictionFree.Model;

namespace AddictionFree.Helpers
{
    public static class RemindersHelper
    {
        public static void SaveTime(IDataManager dataManager, int hourOfDay, int minute)
        {
            dataManager.PutInt(Constants.DataKeyNames.Reminders.HourOfDay, hourOfDay);
            dataManager.PutInt(Constants.DataKeyNames.Reminders.Minute, minute);
        }

        public static void GetTime(IDataManager dataManager, out int hourOfDay, out int minute)
        {
            // -1 marks a missing value, and CheckinHelper tests the hour for -1 to fall back to
            // default times.
            hourOfDay = dataManager.GetInt(Constants.DataKeyNames.Reminders.HourOfDay, -1);
            minute = dataManager.GetInt(Constants.DataKeyNames.Reminders.Minute, -1);
        }

        public static string GetDisplayTime(int hourOfDay, int minute)
        {
            // Only the time part matters. Invariant short time gives "HH:mm", so 21 and 5 give
            // "21:05". An hour of -1 throws ArgumentOutOfRangeException here.
            DateTime timeDateTime = new DateTime(1987, 11, 10, hourOfDay, minute, 0);
            return timeDateTime.ToString("t", CultureInfo.InvariantCulture);
        }
    }
}
