/*
 * Tests date storage in the data manager. SaveDate writes a string marked with the invariant_
 * prefix, and TryGetDate reads it back as UTC. TryGetDate also accepts older strings without the
 * prefix.
 */
using System;
using AddictionFree.Model;
using Xunit;

namespace AddictionFree.Tests.Core
{
    public class DatesTests
    {
        private readonly MemoryDataManager data = new MemoryDataManager();

        [Fact]
        public void SavedDateIsReadBackAsUtc()
        {
            var local = new DateTime(2024, 3, 5, 14, 30, 15, DateTimeKind.Local);
            data.SaveDate("d", local);

            Assert.StartsWith("invariant_", data.GetString("d"));
            Assert.True(data.TryGetDate("d", out var read));
            Assert.Equal(local.ToUniversalTime(), read);
            Assert.Equal(DateTimeKind.Utc, read.Kind);
        }

        [Fact]
        public void LegacyDateIsReadAndRewrittenWithThePrefix()
        {
            data.PutString("d", "2024-03-05 14:30:15");

            Assert.True(data.TryGetDate("d", out var read));
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 15), read);
            // An unprefixed value is read with no time shift and then stored again in the
            // invariant culture's month/day/year form with the prefix.
            Assert.Equal("invariant_03/05/2024 14:30:15", data.GetString("d"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("invariant_soon")]
        [InlineData("soon")]
        public void MissingOrUnparsableDateIsNotRead(string value)
        {
            // A null value, an unparsable prefixed value and an unparsable bare value all read as
            // false with a default date.
            data.PutString("d", value);

            Assert.False(data.TryGetDate("d", out var read));
            Assert.Equal(default(DateTime), read);
        }
    }
}
