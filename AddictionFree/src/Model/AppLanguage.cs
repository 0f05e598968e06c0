/*
 * Immutable description of one selectable language: its enum value, culture name, display name and
 * whether text runs right to left, all fixed in the constructor.
 */
namespace AddictionFree.Model
{
    public class AppLanguage
    {
        public AppLanguage(AppLanguageEnum language, string cultureName, string displayName, bool isRtl)
        {
            Language = language;
            CultureName = cultureName;
            DisplayName = displayName;
            IsRtl = isRtl;
        }

        public AppLanguageEnum Language { get; }

        public string CultureName { get; }

        public string DisplayName { get; }

        public bool IsRtl { get; }
    }
}
