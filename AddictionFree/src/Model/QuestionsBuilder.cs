/*
 * Builds the questionnaire from a fixed table of option weights and from localized resource
 * strings, and keeps the answers in shared static state. The static constructor builds the
 * questions first and only then sizes Answers to match them. RefreshQuestions rebuilds the
 * question texts but leaves Answers as it is.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AddictionFree.Resources;

namespace AddictionFree.Model
{
    public static class QuestionsBuilder
    {
        public static MultipleChoiceQuestion[] Questions;
        public static int[] Answers;
        /// <summary>
        /// Each inner list stands for one question, and each number is the weight of one option, in
        /// order; the length of the list sets how many options that question gets.
        /// </summary>
        static List<List<int>> questionsMetadata = new List<List<int>>
        {
            new List<int> { 10, 8, 6, 4 },
            new List<int> { 10, 6, 2 },
            new List<int> { 10, 0 },
            new List<int> { 10, 0 },
            new List<int> { 3, 5, 8, 10 },
            new List<int> { 10, 0 },
            new List<int> { 10, 0, 0 },
            new List<int> { 10, 0 },
            new List<int> { 10, 0 },
            new List<int> { 10, 0 },
            new List<int> { 10, 4 },
            new List<int> { 10, 4 },
        };

        static QuestionsBuilder() {

            RefreshQuestions();
            // This has to run after Questions is built, because its length comes from the built
            // array; with the table's 12 rows, Answers holds 12 slots.
            Answers = new int[Questions.Length];
        }

        public static void RefreshQuestions() {

            Questions = BuildQuestions();
        }

        private static MultipleChoiceQuestion[] BuildQuestions()
        {
            var questions = new MultipleChoiceQuestion[questionsMetadata.Count];

            for (int i = 0; i < questionsMetadata.Count; i++)
            {
                // Resource keys are 1-based: the question text comes from q<n> and each option
                // text from q<n>c<m>, so option 2 of question 3 reads key q3c2.
                var keyTemplate = "q" + (i + 1);
                var metadata = questionsMetadata[i];
                var choices = new MultipleChoiceQuestion.ChoiceOption[metadata.Count];
                for (int j = 0; j < choices.Length; j++)
                {
                    var choiceKey = keyTemplate + "c" + (j + 1);
                    choices[j] = new MultipleChoiceQuestion.ChoiceOption(QuestionsResources.ResourceManager.GetString(choiceKey), metadata[j]);
                }

                questions[i] = new MultipleChoiceQuestion(QuestionsResources.ResourceManager.GetString(keyTemplate), choices);
            }
            return questions;
        }

        public static int CalculateResult()
        {
            // The stored answers are summed, multiplied by 10 and divided by the question count
            // using integer division. For example, if all 12 stored answers were 10, the sum of
            // 120 gives 1200 / 12 = 100.
            return Answers.Sum() * 10 / Questions.Length;
        }
    }
}
