/*
 * Asks which feeling drives a temptation, using five radio rows. Each row carries a suggestion key
 * prefix and a count. Tapping a row's button or its label opens TemptedSuggestionActivity with
 * those values and closes this screen. A random tip dialog appears on each open. For right-to-left
 * languages each row's children are reversed and aligned right.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using System;
using System.Collections.Generic;

namespace AddictionFree.Droid
{
	[Activity]
	public class TemptedActivity : Code.Activities.MenuActivityBase
	{
		private readonly Random random = new Random();
		private AppLanguage language;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Tempted);
			Initialize(ToolbarTitles.Tempted);

			FindViewById<TextView>(Resource.Id.countersTitle).Text = Misc.TemptedTitle;
			FindViewById<TextView>(Resource.Id.temptedQuestion).Text = Misc.TemptedQuestion;

			// Must be set before the SetupRadioButton calls, which read language.IsRtl.
			language = LanguageHelper.InitializeCurrentLanguage(this);

			SetupRadioButton(Resource.Id.boredDetailsLayout, Misc.Bored, Constants.Prefixes.BoredSuggestionPrefix, Constants.Counts.Suggestion_Bored);
			SetupRadioButton(Resource.Id.stressedDetailsLayout, Misc.Stressed, Constants.Prefixes.StressedSuggestionPrefix, Constants.Counts.Suggestion_Stressed);
			SetupRadioButton(Resource.Id.lonelyDetailsLayout, Misc.Lonely, Constants.Prefixes.LonelySuggestionPrefix, Constants.Counts.Suggestion_Lonely);
			SetupRadioButton(Resource.Id.sadDetailsLayout, Misc.Sad, Constants.Prefixes.SadSuggestionPrefix, Constants.Counts.Suggestion_Sad);
			SetupRadioButton(Resource.Id.arousedDetailsLayout, Misc.Aroused, Constants.Prefixes.ArousedSuggestionPrefix, Constants.Counts.Suggestion_Aroused);

			// Random.Next gives a tip number from 0 to TemptedTips - 1. That number forms the keys
			// tip_title<n> and tip_message<n>.
			var tip = random.Next(Constants.Counts.TemptedTips);
			InfoDialogFragment.NewInstance(TemptedSuggestions.ResourceManager.GetString("tip_title" + tip), TemptedSuggestions.ResourceManager.GetString("tip_message" + tip)).Show(SupportFragmentManager, "panic tip");
		}

		/// <summary>
		/// Wires one row: the button and its text label both lead to the same suggestions screen,
		/// using this row's prefix and count.
		/// </summary>
		private void SetupRadioButton(int viewId, string text, string suggestionKeyPrefix, int suggestionsCount)
		{
			if (language.IsRtl)
			{
				ReverseCheckboxes(viewId);
			}

			RadioButton button = FindViewById(viewId).FindViewById<RadioButton>(Resource.Id.radioButton);
			button.Click += (sender, e) => OnClick(suggestionKeyPrefix, suggestionsCount);

			var textView = FindViewById(viewId).FindViewById<TextView>(Resource.Id.radioButtonTextView);
			textView.Text = text;
			textView.Click += (sender, e) =>
			{
				// Tapping the label sets Selected, not Checked, on the button before leaving.
				button.Selected = true;
				OnClick(suggestionKeyPrefix, suggestionsCount);
			};
		}

		/// <summary>
		/// Children are copied to a list before RemoveAllViews, which would otherwise empty the
		/// layout being indexed. Re-adding them from the end turns [radio, text] into [text,
		/// radio].
		/// </summary>
		private void ReverseCheckboxes(int viewId)
		{
			var layout = FindViewById<LinearLayout>(viewId);
			layout.SetGravity(GravityFlags.Right);

			var childViews = new List<View>();
			for (var i = 0; i < layout.ChildCount; i++)
			{
				childViews.Add(layout.GetChildAt(i));
			}

			layout.RemoveAllViews();

			for (int i = childViews.Count - 1; i >= 0; i--)
			{
				layout.AddView(childViews[i]);
			}
		}

		private void OnClick(string suggestionKeyPrefix, int suggestionsCount)
		{
			Intent intent = new Intent(this, typeof(TemptedSuggestionActivity));
			intent.PutExtra(Constants.ParameterNames.TemptedSuggestionPrefix, suggestionKeyPrefix);
			intent.PutExtra(Constants.ParameterNames.TemptedSuggestionsCount, suggestionsCount);
			StartActivity(intent);

			// Closing this screen means Back from the suggestions doesn't return here.
			Finish();
		}
	}
}
