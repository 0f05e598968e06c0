/*
 * Key-value store for strings, numbers, booleans and durations. The helpers keep progress,
 * reminder and reading state through it.
 */
using System;

namespace AddictionFree.Model
{
    public interface IDataManager
    {
        void PutString(string key, string value);

        string GetString(string key);

        void PutInt(string key, int value);

        /// <summary>
        /// Callers use the default to detect a missing key, for example -1 for reminder times.
        /// </summary>
        int GetInt(string key, int defaultValue = 0);

        void PutDouble(string key, double value);

        double GetDouble(string key);

        bool TryGetDuration(string key, out TimeSpan duration);

        void PutBoolean(string key, bool value);

        bool GetBoolean(string key, bool defaultValue);

        void Remove(string key);

        void ClearAllData();
    }
}
