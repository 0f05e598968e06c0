/*
 * Shows one suggestion at a time from a resource set chosen by the intent's prefix and count, on a
 * random background. The first suggestion is random. Each "no" moves to the next index modulo the
 * count and the next background, until every suggestion has been shown once. After that the final
 * suggestion appears and the done button is hidden. "Yes" closes the screen.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Resources;
using System;

namespace AddictionFree.Droid
{
	[Activity]
	public class TemptedSuggestionActivity : Activity
	{
		private readonly Random random = new Random();

		private int index;
		private int bgIndex;
		private string suggestionKeyPrefix;
		private int suggestionsCount;
		private int displayedSuggestionsCount;
		private Button doneButton;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.TemptedSuggestion);

			suggestionKeyPrefix = Intent.GetStringExtra(Constants.ParameterNames.TemptedSuggestionPrefix);
			// When the count extra is missing it defaults to 1, and Random.Next(1) always gives
			// index 0.
			suggestionsCount = Intent.GetIntExtra(Constants.ParameterNames.TemptedSuggestionsCount, 1);
			index = random.Next(suggestionsCount);
			SetSuggestionText();

			// Random.Next's upper bound is exclusive, so bgIndex falls in 1..TemptedBackgrounds.
			bgIndex = random.Next(1, Constants.Counts.TemptedBackgrounds + 1);
			SetBackground();

			doneButton = FindViewById<Button>(Resource.Id.doneButton);
			doneButton.Text = Misc.Done;
			doneButton.Click += DoneButton_Click;

			// Counts the suggestion already shown by SetSuggestionText above.
			displayedSuggestionsCount = 1;
		}

		private void DoneButton_Click(object sender, EventArgs e)
		{
			// Done opens a question dialog instead of closing the screen directly.
			QuestionDialogFragment.NewInstance(Misc.TemptedSuggestionDialog_Message).Show(FragmentManager, "QuestionDialog");
		}

		private void SetSuggestionText()
		{
			string suggestion = TemptedSuggestions.ResourceManager.GetString(suggestionKeyPrefix + index);
			FindViewById<TextView>(Resource.Id.suggestionView).Text = suggestion;
		}

		public void YesButton_Click()
		{
			Finish();
		}

		public void NoButton_Click()
		{
			// The % applies before the + 1, so the result stays in 1..N. With N = 4, bgIndex 3
			// becomes 4 and bgIndex 4 becomes 1.
			bgIndex = bgIndex % Constants.Counts.TemptedBackgrounds + 1;
			SetBackground();

			// Example with count 3 and start index 2: the screen shows 2, then 0, then 1, and the
			// next "no" shows the final suggestion.
			if (displayedSuggestionsCount < suggestionsCount)
			{
				index = (index + 1 ) % suggestionsCount;
				SetSuggestionText();
				displayedSuggestionsCount++;
			}
			else
			{
				FindViewById<TextView>(Resource.Id.suggestionView).Text = TemptedSuggestions.finalSuggestion;
				doneButton.Visibility = Android.Views.ViewStates.Invisible;
			}
		}

		private void SetBackground()
		{
			// Finds the drawable by name at runtime, so resources bg_tempted1 to bg_temptedN must
			// exist.
			var bgId = Resources.GetIdentifier("bg_tempted" + bgIndex, "drawable", PackageName);
			FindViewById<RelativeLayout>(Resource.Id.tempted_suggestion_layout).SetBackgroundResource(bgId);
		}
	}
}
