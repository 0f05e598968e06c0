/*
 * Wraps the app's default Android shared preferences in a single instance that is created lazily
 * and reused across the process, with typed get and put pairs for strings, ints, doubles and
 * booleans, plus a reader for TimeSpan durations. One preferences reader and one editor are kept
 * for the life of the instance. Each write stages its change on that shared editor and calls Apply
 * straight away, so the change is persisted asynchronously. Doubles are stored as
 * invariant-culture text, and the int, double and duration readers log errors instead of throwing.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Util;
using AddictionFree.Model;

namespace AddictionFree.Droid.Code.Helpers
{
    public class DataManager : IDataManager
    {
        /// <summary>
        /// Set by the first GetInstance call; the context passed to any later call is not used.
        /// </summary>
        private static DataManager Instance;

        private ISharedPreferences prefs;

        private ISharedPreferencesEditor editor;

        private DataManager(ISharedPreferences prefs,
                            ISharedPreferencesEditor editor)
        {
            this.prefs = prefs;
            this.editor = editor;
        }

        public static DataManager GetInstance(Context context)
        {
            if (Instance != null)
            {
                return Instance;
            }

            var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(context);
            var editor = prefs.Edit();

            Instance = new DataManager(prefs, editor);
            return Instance;
        }

        public void PutString(string key, string value)
        {
            editor.PutString(key, value);
            editor.Apply();
        }

        public string GetString(string key)
        {
            // Returns null when the key is absent.
            return prefs.GetString(key, null);
        }

        public void PutInt(string key, int value)
        {
            editor.PutInt(key, value);
            editor.Apply();
        }

        public void Remove(string key)
        {
            editor.Remove(key);
            editor.Apply();
        }

        /// <summary>
        /// Returns defaultValue when the key is missing; if the stored value has another type (for
        /// example text written by PutString), the exception is logged and defaultValue is still
        /// returned.
        /// </summary>
        public int GetInt(string key, int defaultValue = 0)
        {
            int value = defaultValue;
            try
            {
                value = prefs.GetInt(key, defaultValue);
            }
            catch (Exception e)
            {
                Log.Error("GetInt", e.ToString());
            }
            return value;
        }

        public void PutDouble(string key, double value)
        {
            // Stored as text because shared preferences have no double type; the invariant culture
            // formats it, so it reads back the same whatever the device's culture.
            editor.PutString(key, value.ToString(CultureInfo.InvariantCulture));
            editor.Apply();
        }

        public double GetDouble(string key)
        {
            double value = 0;
            try
            {
                // A missing key reads as "0", giving 0; text that won't parse is logged and 0 is
                // returned, so "2.5" reads back as 2.5 on every device.
                value = double.Parse(prefs.GetString(key, "0"), CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                Log.Error("GetDouble", e.ToString());
            }
            return value;
        }

        public bool TryGetDuration(string key, out TimeSpan duration)
        {
            string value = GetString(key);

            try
            {
                // The result of this TryParse is returned whether it succeeds or not, so the
                // current-culture attempt below runs only if this call throws; a missing key gives
                // null, which yields false.
                return TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out duration);
            }
            catch (Exception e)
            {
                Log.Error("TryGetDurationInvariant", e.ToString());
            }

            try
            {
                return TimeSpan.TryParse(value, out duration);
            }
            catch (Exception e)
            {
                Log.Error("TryGetDurationSpecific", e.ToString());
            }

            duration = TimeSpan.Zero;
            return false;
        }

        public void PutBoolean(string key, bool value)
        {
            editor.PutBoolean(key, value);
            editor.Apply();
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return prefs.GetBoolean(key, defaultValue);
        }

        public void ClearAllData()
        {
            // Clear removes every key in the default preferences file, not only the keys this
            // class wrote.
            editor.Clear();
            editor.Apply();
        }
    }
}
