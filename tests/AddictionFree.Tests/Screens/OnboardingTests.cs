/*
 * Follows onboarding from first launch. The quiz counts answers up to a score, the intro carousels
 * lead to home with the default reminder scheduled, and the billing screen opens with and without
 * a purchase. The Arabic case sets up the result screen directly with a score passed as an extra.
 * The purchase test records a purchase in Store and resets it in a finally block, so later tests
 * start with no purchase.
 */
using System;
using System.Linq;
using AddictionFree.Resources;
using Android.Views;
using Android.Widget;
using Xamarin.InAppBilling;
using Xunit;

namespace AddictionFree.Tests.Screens
{
    public class OnboardingTests : ScreenTest
    {
        [Fact]
        public void TwelveAnswersCountUpToTheScoreThenContinueToTheIntro()
        {
            Device.Launch();
            Device.Tap("envelopeButton");
            // "Yes" on the first dialog starts the quiz.
            Device.Tap("positive");
            // The progress bar equals the number of answers given so far, 0 through 11, checked
            // before each of the twelve taps on the first option.
            for (var i = 0; i < 12; i++)
            {
                Assert.Equal(i, ((ProgressBar)Device.Find("progressBar")).Progress);
                Device.Tap("listView/0");
            }
            Assert.Equal("QuestionsResultActivity", TopName);
            // Choosing the first option for all twelve questions gives a score shown as "94%" with
            // the fadeoutDown animation.
            Assert.Contains("result TextView anim=fadeoutDown \"94%\"", Device.Screen());

            Device.Tap("continueButton");
            Assert.Equal("IntroQuestionActivity", TopName);
            Assert.Equal(Intro.ResourceManager.GetString("QuestionTitle1"), Text("title"));
        }

        [Fact]
        public void ArabicScoreHasThePercentSignFirstAndArabicDigits()
        {
            Device.Launch();
            Device.Tap("twoTwoThreeButton");
            // Starts the result screen with a score of 47 passed as an extra instead of answering
            // the quiz.
            Device.Start("QuestionsResultActivity", "QuestionsResult=47");
            Assert.Equal("٪٤٧", Text("result"));
        }

        [Fact]
        public void IntroCarouselsLeadThroughTheTrialToHomeWithTheDefaultReminderScheduled()
        {
            Device.Launch();
            Device.Tap("envelopeButton");
            Device.Tap("negative");
            // Each number is the page count of one carousel. A continue tap opens the carousel,
            // continue stays invisible until the last page (count − 1) is reached, and a second
            // tap moves on.
            foreach (var pages in new[] { 4, 3, 2, 4 })
            {
                Device.Tap("continueButton");
                Assert.Equal(ViewStates.Invisible, Device.Find("continueButton").Visibility);
                Device.Page("viewpager", pages - 1);
                Device.Tap("continueButton");
            }

            Assert.Equal("HomeActivity", TopName);
            // Home ends up as the only screen on the stack.
            Assert.Single(Device.Stack);
            Assert.Equal(Constants.Defaults.CheckinReminderHourOfDay, Data.GetInt(Constants.DataKeyNames.Reminders.HourOfDay, -1));
            Assert.Equal(Constants.Defaults.CheckinReminderMinute, Data.GetInt(Constants.DataKeyNames.Reminders.Minute, -1));
            var alarm = DateTimeOffset.FromUnixTimeMilliseconds(Device.Alarms.Single().TriggerAtMillis).LocalDateTime;
            // The alarm must fall between a minute ago and a day from now, at the default reminder
            // hour and minute.
            Assert.InRange(alarm, DateTime.Now.AddMinutes(-1), DateTime.Now.AddDays(1));
            Assert.Equal((Constants.Defaults.CheckinReminderHourOfDay, Constants.Defaults.CheckinReminderMinute), (alarm.Hour, alarm.Minute));
        }

        [Fact]
        public void BillingWithoutTrialShowsThePriceAndAnUnpaidBuyShowsTheError()
        {
            Device.Start("BillingActivity");
            Assert.Equal(Misc.BillingTitle_TrialDisabled, Text("Billing_Title"));
            Assert.Equal(Misc.Billing_Note, Text("Billing_Note"));
            // With the trial disabled, the buy button shows the price instead of a trial offer.
            Assert.Equal("$4.99", Text("Billing_BtnBuy"));

            Device.Tap("Billing_BtnBuy");
            // A buy that completes no payment shows the processing error as a toast and stays on
            // billing.
            Assert.Equal(Misc.AppStoreProcessingErrorMessage, Device.Toasts.Last());
            Assert.Equal("BillingActivity", TopName);
        }

        [Fact]
        public void BillingWithARecordedPurchaseGoesHome()
        {
            // A recorded "premium" purchase makes the billing screen move straight on to home.
            Store.RecordPurchase("premium");
            try
            {
                Device.Start("BillingActivity");
                Assert.Equal("HomeActivity", TopName);
                Assert.Single(Device.Stack);
            }
            finally
            {
                Store.Reset();
            }
        }
    }
}
