/*
 * A question text with its answer options, where each option holds a display label and an integer
 * weight; everything is set at construction.
 */
namespace AddictionFree.Model
{
    public class MultipleChoiceQuestion
    {
        public MultipleChoiceQuestion(string question, ChoiceOption[] choices)
        {
            Question = question;
            Choices = choices;
        }

        public string Question { get; private set; }

        public ChoiceOption[] Choices { get; private set; }

        /// <summary>
        /// QuestionsBuilder fills each Weight from its per-question list of numbers, in option
        /// order.
        /// </summary>
        public class ChoiceOption
        {
            public ChoiceOption(string displayName, int weight)
            {
                DisplayName = displayName;
                Weight = weight;
            }

            public string DisplayName { get; private set; }
            public int Weight { get; private set; }
        }
    }
}
