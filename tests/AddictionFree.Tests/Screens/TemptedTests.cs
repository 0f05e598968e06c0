/*
 * Tests the tempted flow from Home. A mood row opens TemptedSuggestionActivity. Each No brings a
 * new suggestion and background, and Yes returns to Home. The fly-away screen steps through images
 * and looping sounds on swipes. Expected text is read from the resource classes and matched
 * against the Device.Screen dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AddictionFree.Model;
using AddictionFree.Resources;
using Android.Views;
using Xunit;
using Keys = AddictionFree.Constants.DataKeyNames;

namespace AddictionFree.Tests.Screens
{
    public class TemptedTests : ScreenTest
    {
        void LaunchHome()
        {
            // The start date is saved before Device.Launch so the launch finds a progress start
            // five days back.
            Data.SaveDate(Keys.Progress.StartDateTime, DateTime.UtcNow.AddDays(-5));
            Device.Launch();
        }

        /// <summary>
        /// Reads keys prefix0 up to prefix(count-1); ("stressed", 5) gives stressed0 to stressed4.
        /// </summary>
        static List<string> Suggestions(string prefix, int count) => Enumerable.Range(0, count).Select(i => TemptedSuggestions.ResourceManager.GetString(prefix + i)).ToList();

        /// <summary>
        /// Returns an empty string when the dump has no bg_tempted followed by a digit.
        /// </summary>
        string Background() => Regex.Match(Device.Screen(), @"bg=(bg_tempted\d)").Groups[1].Value;

        void OpenMood(string row)
        {
            LaunchHome();
            Device.Tap("temptedButton");
            // A tip dialog titled with one of tip_title0 to tip_title5 appears first and must be
            // closed before a row can be tapped.
            Assert.Matches($"dialog AlertDialog \"({string.Join("|", Suggestions("tip_title", 6))})\"", Device.Screen());
            Device.Back();
            Device.Tap(row + "/radioButtonTextView");
            Assert.Equal("TemptedSuggestionActivity", TopName);
        }

        [Fact]
        public void MoodShowsEachOfItsSuggestionsOnNoAndThenTheFinalOne()
        {
            OpenMood("stressedDetailsLayout");
            var shown = new List<string> { Text("suggestionView") };
            var background = Background();

            for (var i = 0; i < 5; i++)
            {
                Device.Tap("doneButton");
                Assert.Contains($"message \"{Misc.TemptedSuggestionDialog_Message}\"", Device.Screen());
                Device.Tap("negative");
                // The old background is evaluated before the assignment reads the new one, so each
                // No must change it.
                Assert.NotEqual(background, background = Background());
                shown.Add(Text("suggestionView"));
            }

            // The five shown suggestions, compared without order, are exactly the stressed ones.
            // The sixth is the final suggestion, and then the done button is hidden.
            Assert.Equal(Suggestions("stressed", 5).OrderBy(s => s), shown.Take(5).OrderBy(s => s));
            Assert.Equal(TemptedSuggestions.finalSuggestion, shown[5]);
            Assert.Equal(ViewStates.Invisible, Device.Find("doneButton").Visibility);
        }

        [Fact]
        public void YesClosesTheSuggestionsStraightBackToHome()
        {
            OpenMood("boredDetailsLayout");
            Assert.Contains(Text("suggestionView"), Suggestions("bored", 8));

            Device.Tap("doneButton");
            Device.Tap("positive");

            Assert.Equal("HomeActivity", TopName);
        }

        [Fact]
        public void RightToLeftLanguageReversesTheMoodRows()
        {
            Data.PutInt(Keys.Settings.Language, (int)AppLanguageEnum.Arabic);
            LaunchHome();
            Device.Tap("temptedButton");
            Device.Back();

            // In Arabic the row has right gravity, and its label is listed before the radio
            // button.
            Assert.Contains($"sadDetailsLayout LinearLayout gravity=Right\n    radioButtonTextView TextView \"{Misc.Sad}\"\n    radioButton RadioButton", Device.Screen());
            Device.Tap("sadDetailsLayout/radioButton");
            Assert.Contains(Text("suggestionView"), Suggestions("sad", 8));
        }

        [Fact]
        public void FlyAwaySwipesChangeImageAndSoundAndStopAtTheEnds()
        {
            LaunchHome();
            Device.Tap("flyAwayButton");
            Assert.Contains($"dialog AlertDialog \"{HomeResources.FlyAwayButton}\" message \"{Misc.FlyAway_Description}\"", Device.Screen());
            Device.Back();
            Assert.Contains("image=bg1", Device.Screen());
            Assert.Equal(new[] { "s1 looping" }, Device.Sounds);

            // From bg1 the fifth left swipe has no effect. Sounds are only added on a real change:
            // s1 to s5, then s4 back to s1, nine in all.
            for (var i = 0; i < 5; i++)
            {
                Device.Swipe(left: true);
            }
            Assert.Contains("image=bg5", Device.Screen());
            Device.Swipe(left: false);
            Assert.Contains("image=bg4", Device.Screen());
            for (var i = 0; i < 4; i++)
            {
                Device.Swipe(left: false);
            }

            Assert.Contains("image=bg1", Device.Screen());
            Assert.Equal(new[] { "s1", "s2", "s3", "s4", "s5", "s4", "s3", "s2", "s1" }.Select(s => s + " looping"), Device.Sounds);
            Assert.EndsWith("playing: s1 looping\n", Device.Screen());
        }

        [Fact]
        public void LeavingFlyAwayStopsTheSound()
        {
            LaunchHome();
            Device.Tap("flyAwayButton");
            Device.Back();
            Device.Swipe(left: true);
            Assert.Contains("playing: s2 looping", Device.Screen());

            // Back while s2 loops must leave no playing sound on Home.
            Device.Back();

            Assert.Equal("HomeActivity", TopName);
            Assert.DoesNotContain("playing:", Device.Screen());
        }
    }
}
