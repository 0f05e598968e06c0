/*
 * Keeps the app's UI language in stored settings and applies it to the .NET culture.
 * InitializeCurrentLanguage reads the stored language, English by default, and finds its entry in
 * supportedLanguages. It then sets both the current and the default UI culture. UpdateLanguage
 * stores a new choice, reapplies it and rebuilds the question set.
 */
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using AddictionFree.Model;

namespace AddictionFree.Droid.Code.Helpers
{
    public static class LanguageHelper
    {
        public static List<AppLanguage> supportedLanguages = new List<AppLanguage>
        {
            new AppLanguage(AppLanguageEnum.English, "en", "English", false),
            new AppLanguage(AppLanguageEnum.Arabic, "ar", "العربية", true)
        };

        public static AppLanguage InitializeCurrentLanguage(Context context)
        {
            var stored = (AppLanguageEnum)DataManager.GetInstance(context).GetInt(Constants.DataKeyNames.Settings.Language, (int)AppLanguageEnum.English);
            var language = supportedLanguages.Find(l => l.Language == stored);
            // Setting the default as well makes threads started later use the same UI culture.
            CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(language.CultureName);
            return language;
        }

        public static void UpdateLanguage(AppLanguageEnum language, Context context)
        {
            DataManager.GetInstance(context).PutInt(Constants.DataKeyNames.Settings.Language, (int)language);
            InitializeCurrentLanguage(context);
            // Questions are rebuilt after the culture change, so their texts come out in the new
            // language.
            QuestionsBuilder.RefreshQuestions();
        }
    }
}
