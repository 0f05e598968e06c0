/*
 * First screen: choosing a language stores it and asks whether to take the quiz. A yes starts
 * QuestionsActivity at question 0, and a no skips straight to the first intro question.
 */
#region Using Directives

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;

#endregion

namespace AddictionFree.Droid
{
	[Activity]
	public class MainActivity : AppCompatActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Main);

			// Each button only passes its language on; the rest of the flow is shared.
			FindViewById<Button>(Resource.Id.twoTwoThreeButton).Click += (o, e) => LanguageButtonClicked(AppLanguageEnum.Arabic);
			FindViewById<Button>(Resource.Id.envelopeButton).Click += (o, e) => LanguageButtonClicked(AppLanguageEnum.English);

			// The title font is loaded from the app's assets rather than from a system typeface.
			var typeface = Typeface.CreateFromAsset(Assets, Constants.Fonts.MainTitle);
			FindViewById<TextView>(Resource.Id.title).SetTypeface(typeface, TypefaceStyle.Normal);
		}

		private void LanguageButtonClicked(AppLanguageEnum language)
		{
			LanguageHelper.UpdateLanguage(language, this);
			// The language is stored before the dialog is shown, so the quiz message and the
			// screens that follow use the chosen language.
			QuestionDialogFragment.NewInstance(Intro.QuizMessage).Show(FragmentManager, "QuestionDialog");
		}

		/// <summary>
		/// Starts at index 0, the first element of QuestionsBuilder.Questions.
		/// </summary>
		public void YesButton_Click()
		{
			var questionsIntent = new Intent(this, typeof(QuestionsActivity));
			questionsIntent.PutExtra(Constants.ParameterNames.QuestionIndex, 0);
			StartActivity(questionsIntent);
		}

		/// <summary>
		/// Intro questions are numbered from 1, unlike quiz questions, which start at 0.
		/// </summary>
		public void NoButton_Click()
		{
			var introQuestionIntent = new Intent(this, typeof(IntroQuestionActivity));
			introQuestionIntent.PutExtra(Constants.ParameterNames.IntroQuestionIndex, 1);
			StartActivity(introQuestionIntent);
		}
	}
}
