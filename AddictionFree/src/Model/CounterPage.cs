/*
 * One counter card, made of a title, a help text and a numeric value, all fixed at construction.
 * The static builder makes the standard set of three cards from numbers the caller supplies and
 * takes their titles and help texts from the home resources.
 */
using AddictionFree.Resources;

namespace AddictionFree.Model
{
    public class CounterPage
    {
        public CounterPage(string title, string helpText, double value)
        {
            Title = title;
            HelpText = helpText;
            Value = value;
        }

        public string Title { get; private set; }
    
        public string HelpText { get; private set; }

        public double Value { get; private set; }
        
        /// <summary>
        /// The returned order is current streak, best streak, total duration; the numbers pass
        /// through unchanged, so their units are whatever the caller uses.
        /// </summary>
        public static CounterPage[] BuildPages(double currentStreak, double bestStreak, double totalDuration) 
        {
            return new CounterPage[]
            {
                new CounterPage(HomeResources.CurrentStreak_Title, HomeResources.CurrentStreak_Help, currentStreak),
                new CounterPage(HomeResources.BestStreak_Title, HomeResources.BestStreak_Help, bestStreak),
                new CounterPage(HomeResources.TotalDuration_Title, HomeResources.TotalDuration_Help, totalDuration)
            };
        }
    }
}
