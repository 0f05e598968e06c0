/*
 * An in-memory IDataManager and ILogger for the tests. It keeps every value in the public Values
 * dictionary, so tests can inspect keys directly.
 */
using System;
using System.Collections.Generic;
using AddictionFree.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AddictionFree.Tests.Core
{
    public class MemoryDataManager : IDataManager, ILogger
    {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void PutString(string key, string value) => Values[key] = value;

        /// <summary>
        /// Getters unbox the stored object, so reading a key as a different type than it was
        /// written with throws. A missing key gives null, 0 or the passed default.
        /// </summary>
        public string GetString(string key) => Values.TryGetValue(key, out var v) ? (string)v : null;

        public void PutInt(string key, int value) => Values[key] = value;

        public int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? (int)v : defaultValue;

        public void PutDouble(string key, double value) => Values[key] = value;

        public double GetDouble(string key) => Values.TryGetValue(key, out var v) ? (double)v : 0;

        public bool TryGetDuration(string key, out TimeSpan duration) => TimeSpan.TryParse(GetString(key), out duration);

        public void PutBoolean(string key, bool value) => Values[key] = value;

        public bool GetBoolean(string key, bool defaultValue) => Values.TryGetValue(key, out var v) ? (bool)v : defaultValue;

        public void Remove(string key) => Values.Remove(key);

        public void ClearAllData() => Values.Clear();

        /// <summary>
        /// Log messages are discarded.
        /// </summary>
        public void Error(string tag, string msg)
        {
        }
    }
}
