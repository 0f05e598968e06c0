/*
 * Checks that NumbersHelper.TranslateNumber turns digits into Arabic-Indic ones and the decimal
 * point into a comma.
 */
using System.Globalization;
using AddictionFree.Helpers;
using Xunit;

namespace AddictionFree.Tests.Core
{
    public class NumbersTests
    {
        [Fact]
        public void DigitsBecomeArabicAndThePointAComma()
        {
            var saved = CultureInfo.CurrentCulture;
            // The invariant culture makes the number format with a point, so the result does not
            // depend on the machine's culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("١٢٣٤٥٦٧٨٩٠", NumbersHelper.TranslateNumber(1234567890));
                Assert.Equal("٣,٢٥", NumbersHelper.TranslateNumber(-3.25));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }
    }
}
