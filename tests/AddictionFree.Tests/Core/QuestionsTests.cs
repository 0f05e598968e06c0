/*
 * Tests QuestionsBuilder, which holds the twelve questions and their answers in static state. The
 * tests check the choice weights, the resource texts and the computed result.
 */
using System.Linq;
using AddictionFree.Model;
using AddictionFree.Resources;
using Xunit;

namespace AddictionFree.Tests.Core
{
    public class QuestionsTests
    {
        [Fact]
        public void TwelveQuestionsCarryTheirWeightsAndResourceTexts()
        {
            // One row per question, in order, giving the weight of each choice.
            var weights = new[]
            {
                new[] { 10, 8, 6, 4 }, new[] { 10, 6, 2 }, new[] { 10, 0 }, new[] { 10, 0 }, new[] { 3, 5, 8, 10 }, new[] { 10, 0 },
                new[] { 10, 0, 0 }, new[] { 10, 0 }, new[] { 10, 0 }, new[] { 10, 0 }, new[] { 10, 4 }, new[] { 10, 4 },
            };
            QuestionsBuilder.RefreshQuestions();

            Assert.Equal(weights, QuestionsBuilder.Questions.Select(q => q.Choices.Select(c => c.Weight).ToArray()));
            for (int i = 0; i < 12; i++)
            {
                var question = QuestionsBuilder.Questions[i];
                Assert.False(string.IsNullOrEmpty(question.Question));
                // Texts are keyed by one-based numbers: question 1 uses q1 and its first choice
                // uses q1c1.
                Assert.Equal(QuestionsResources.ResourceManager.GetString("q" + (i + 1)), question.Question);
                for (int j = 0; j < question.Choices.Length; j++)
                {
                    Assert.Equal(QuestionsResources.ResourceManager.GetString("q" + (i + 1) + "c" + (j + 1)), question.Choices[j].DisplayName);
                    Assert.False(string.IsNullOrEmpty(question.Choices[j].DisplayName));
                }
            }
        }

        [Fact]
        public void ResultIsTheAverageWeightTimesTenTruncated()
        {
            // Answers is static, so it is saved and put back afterwards to keep other tests
            // unaffected.
            var saved = QuestionsBuilder.Answers;
            try
            {
                QuestionsBuilder.Answers = Enumerable.Repeat(10, 12).ToArray();
                Assert.Equal(100, QuestionsBuilder.CalculateResult());

                // These answers sum to 57, and 57 / 12 = 4.75. Times 10 that is 47.5, which is
                // truncated to 47.
                QuestionsBuilder.Answers = new[] { 4, 6, 10, 10, 3, 0, 0, 10, 0, 0, 4, 10 };
                Assert.Equal(47, QuestionsBuilder.CalculateResult());
            }
            finally
            {
                QuestionsBuilder.Answers = saved;
            }
        }
    }
}
