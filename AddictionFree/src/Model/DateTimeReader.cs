/*
 * Extension methods that write dates into an IDataManager as strings, tagged with a fixed prefix
 * and formatted in the invariant culture, and that read them back. Reading also accepts untagged
 * strings parsed in the current culture. When such a string parses, it is rewritten in tagged
 * form, so later reads of that key take the invariant path.
 */
using System;
using System.Globalization;

namespace AddictionFree.Model
{
    public static class DateTimeReader
    {
        private const string DateValuePrefix = "invariant_";

        public static void SaveDate(this IDataManager dataManager, string key, DateTime date, bool convertToUniversal = true)
        {
            // The conversion to UTC is on by default; the re-save during a read passes false, so
            // the parsed value is stored without being shifted.
            if (convertToUniversal)
            {
                date = date.ToUniversalTime();
            }
            var value = DateValuePrefix + date.ToString(CultureInfo.InvariantCulture);
            dataManager.PutString(key, value);
        }

        public static bool TryGetDate(this IDataManager dataManager, string key, out DateTime dateTime)
        {
            var strDate = dataManager.GetString(key);
            if (!string.IsNullOrEmpty(strDate))
            {
                // The prefix match ignores case.
                if (strDate.StartsWith(DateValuePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    strDate = strDate.Substring(DateValuePrefix.Length);
                    // AssumeUniversal reads a string that has no zone information as UTC, but the
                    // parse then returns local time, so the result is converted back to UTC.
                    var result = DateTime.TryParse(strDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out dateTime);
                    if (result)
                    {
                        dateTime = dateTime.ToUniversalTime();
                    }
                    return result;
                }
                else if (DateTime.TryParse(strDate, out dateTime))
                {
                    SaveDate(dataManager, key, dateTime, false);
                    return true;
                }
            }

            // A missing, empty or unparseable value yields the default DateTime and false.
            dateTime = default(DateTime);
            return false;
        }
    }
}
