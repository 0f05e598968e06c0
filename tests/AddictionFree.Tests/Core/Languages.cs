/*
 * Test helpers that pick a supported AppLanguage by its culture name and run a test with the
 * current UI culture switched to it.
 */
using System;
using System.Globalization;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Model;

namespace AddictionFree.Tests.Core
{
    public static class Languages
    {
        public static AppLanguage Of(string culture) => LanguageHelper.supportedLanguages.Find(l => l.CultureName == culture);

        public static void In(string culture, Action<AppLanguage> test)
        {
            var saved = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            try
            {
                test(Of(culture));
            }
            finally
            {
                // Restored in finally, so a failing assertion does not leave the culture changed
                // for later tests.
                CultureInfo.CurrentUICulture = saved;
            }
        }
    }
}
