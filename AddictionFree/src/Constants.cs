/*
 * Holds the fixed strings and numbers the app shares, grouped by area: data key names, parameter
 * names, a font path, name prefixes, counts and a default reminder time. One property reads the
 * community endpoint from the process environment. Everything except that property is a
 * compile-time constant.
 */
using System;

namespace AddictionFree
{
    public static class Constants
    {
        /// <summary>
        /// The nesting exists only in C#. Each value is just its plain string, so uniqueness rests
        /// on the strings and not on the group a member sits in.
        /// </summary>
        public static class DataKeyNames
        {
            public static class ReadingVariables
            {
                /// <summary>
                /// Each reading kind has a pair of keys, one ending in ReadDate and one in Index.
                /// The Community pair is listed in the reverse order but follows the same pattern.
                /// </summary>
                public const string PFactReadDate = "PFactReadDate";
                public const string PFactIndex = "PFactIndex";
                public const string ProgressMessageReadDate = "ProgressMessageReadDate";
                public const string ProgressMessageIndex = "ProgressMessageIndex";
                public const string ExerciseReadDate = "ExerciseReadDate";
                public const string ExerciseIndex = "ExerciseIndex";
                public const string QuoteReadDate = "QuoteReadDate";
                public const string QuoteIndex = "QuoteIndex";
                public const string ChooseLifeReadDate = "ChooseLifeReadDate";
                public const string ChooseLifeIndex = "ChooseLifeIndex";
                public const string CommunityIndex = "CommunityIndex";
                public const string CommunityReadDate = "CommunityReadDate";
                public const string VisibleReadings = "VisibleReadings";
            }

            public static class Progress
            {
                public const string StartDateTime = "StartDateTime";
                public const string PLastDateTime = "PLastDateTime";
                public const string LastCheckinDateTime = "LastCheckinDateTime";
                public const string BestStreakCount = "BestStreakCount";
                public const string BadDaysCount = "BadDaysCount";
            }

            /// <summary>
            /// The stored strings carry a Reminder prefix that the member names drop, so a search
            /// for the member name will not find the key text.
            /// </summary>
            public static class Reminders
            {
                public const string HourOfDay = "ReminderHourOfDay";
                public const string Minute = "ReminderMinute";
            }

            /// <summary>
            /// As with reminders, the values add a Challenge prefix that the member names lack.
            /// </summary>
            public static class Challenges
            {
                public const string StartDate = "ChallengeStartDate";
                public const string Duration = "ChallengeDuration";
                public const string IsRead = "ChallengeIsRead";
                public const string MaxRewardDuration = "ChallengeMaxRewardDuration";
            }

            public static class Settings
            {
                public const string Passcode = "Passcode";
                public const string SecretQuestion = "SecretQuestion";
                public const string SecretQuestionAnswer = "SecretQuestionAnswer";
                public const string Language = "Language";
            }
        }

        /// <summary>
        /// Together these give a default check-in reminder at hour 20 and minute 0, that is 20:00.
        /// </summary>
        public static class Defaults
        {
            public const int CheckinReminderHourOfDay = 20;
            public const int CheckinReminderMinute = 0;
        }

        /// <summary>
        /// ApprovedContainerEndpoint is an expression-bodied property, so it reads the environment
        /// on every access and is never cached. It gives an empty string, not null, when the
        /// variable is unset.
        /// </summary>
        public static class Community
        {
            /// <summary>
            /// Read from the ADDICTIONFREE_COMMUNITY_ENDPOINT setting; it ends where the token
            /// the app appends begins.
            /// </summary>
            public static string ApprovedContainerEndpoint => Environment.GetEnvironmentVariable("ADDICTIONFREE_COMMUNITY_ENDPOINT") ?? string.Empty;

            public const string CountBlobName = "count";
        }

        /// <summary>
        /// ChooseLifeIndex and Passcode here hold exactly the same strings as
        /// ReadingVariables.ChooseLifeIndex and Settings.Passcode.
        /// </summary>
        public static class ParameterNames
        {
            public const string ChooseLifeIndex = "ChooseLifeIndex";
            public const string Exercise = "Exercise";
            public const string IntroQuestionIndex = "IntroQuestionIndex";
            public const string IsRelapse = "IsRelapse";
            public const string IsTrialEnabled = "IsTrialEnabled";
            public const string Passcode = "Passcode";
            public const string PasscodeOperation = "PasscodeOperation";
            public const string ProgressBarProgress = "ProgressBarProgress";
            public const string QuestionIndex = "QuestionIndex";
            public const string QuestionsResult = "QuestionsResult";
            public const string Quote = "Quote";
            public const string ReadingIndex = "ReadingIndex";
            public const string RemovePasscodeOperationResult = "RemovePasscodeOperationResult";
            public const string SetNewPasscodeOperationResult = "SetNewPasscodeOperationResult";
            public const string ShouldRefresh = "ShouldRefresh";
            public const string TemptedSuggestionPrefix = "TemptedSuggestionPrefix";
            public const string TemptedSuggestionsCount = "TemptedSuggestionsCount";
            public const string VerifyPasscodeOperationResult = "VerifyPasscodeOperationResult";
            public const string ViewPagerIndex = "ViewPagerIndex";
        }

        public static class Fonts
        {
            public const string MainTitle = "fonts/MainTitle.ttf";
        }

        public static class Prefixes
        {
            /// <summary>
            /// Fact and progress-message prefixes share the values Title, Short and Long, so a
            /// prefix alone does not tell the two kinds apart.
            /// </summary>
            public const string PFactTitlePrefix = "Title";
            public const string PFactShortPrefix = "Short";
            public const string PFactLongPrefix = "Long";
            public const string ProgressMessageTitlePrefix = "Title";
            public const string ProgressMessageShortPrefix = "Short";
            public const string ProgressMessageLongPrefix = "Long";
            /// <summary>
            /// The mood prefixes are lower case, unlike the Title, Short and Long prefixes above.
            /// </summary>
            public const string BoredSuggestionPrefix = "bored";
            public const string StressedSuggestionPrefix = "stressed";
            public const string LonelySuggestionPrefix = "lonely";
            public const string SadSuggestionPrefix = "sad";
            public const string ArousedSuggestionPrefix = "aroused";
        }

        /// <summary>
        /// These are const, so their values are copied into any assembly that uses them at build
        /// time. A changed count takes effect there only after that assembly is rebuilt.
        /// </summary>
        public static class Counts
        {
            public const int QuoteBackgrounds = 3;
            public const int ExerciseBackgrounds = 3;
            public const int TemptedBackgrounds = 3;
            public const int TemptedTips = 6;
            /// <summary>
            /// There is one suggestion count per mood prefix above, in the same order: bored,
            /// stressed, lonely, sad, aroused.
            /// </summary>
            public const int Suggestion_Bored = 8;
            public const int Suggestion_Stressed = 5;
            public const int Suggestion_Lonely = 9;
            public const int Suggestion_Sad = 8;
            public const int Suggestion_Aroused = 8;
        }
    }
}
