/*
 * Checks the first launch with no stored data. MainActivity shows first, the envelope button
 * brings up a Yes/No dialog, and "No" skips the quiz to open the first intro question.
 */
using Xunit;

namespace AddictionFree.Tests.Screens
{
    public class LaunchTests : ScreenTest
    {
        [Fact]
        public void FirstLaunchAsksLanguageThenOffersTheQuizAndNoLeadsToTheFirstIntroQuestion()
        {
            Device.Launch();
            Assert.Equal("MainActivity", TopName);

            Device.Tap("envelopeButton");
            Assert.Contains("positive Button \"Yes\"", Device.Screen());

            Device.Tap("negative");
            Assert.Equal("IntroQuestionActivity", TopName);
            Assert.Equal(Resources.Intro.ResourceManager.GetString("QuestionTitle1"), Text("title"));
        }
    }
}
