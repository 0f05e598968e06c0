/*
 * Runs the quiz one question per activity instance. Each answer's weight is stored in the shared
 * QuestionsBuilder.Answers at the current index. Each instance then starts a new QuestionsActivity
 * for the next index, passing the progress along. After the last question it asks QuestionsBuilder
 * for the result and opens QuestionsResultActivity with it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using System;
using Math = System.Math;

namespace AddictionFree.Droid
{
	[Activity]
	public class QuestionsActivity : MenuActivityBase
	{
		private int currentIndex;
		private ListView multipleChoicesList;
		/// <summary>
		/// Integer division, so 100 split over 3 questions gives 33.
		/// </summary>
		private int progressDiff = 100 / QuestionsBuilder.Questions.Length;
		private MultipleChoiceQuestion question;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Questions);
			Initialize(ToolbarTitles.Questions);

			multipleChoicesList = FindViewById<ListView>(Resource.Id.listView);

			// The index must be within QuestionsBuilder.Questions, because it indexes that array
			// directly.
			currentIndex = Intent.GetIntExtra(Constants.ParameterNames.QuestionIndex, 0);
			question = QuestionsBuilder.Questions[currentIndex];
			UpdateQuestion();

			var progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
			// Progress counts questions, not percent; it is carried in the intent because each
			// question is a separate activity.
			progressBar.Max = QuestionsBuilder.Questions.Length;
			progressBar.Progress = Intent.GetIntExtra(Constants.ParameterNames.ProgressBarProgress, 0);
		}

		protected override void OnPause()
		{
			base.OnPause();
			// Passing 0 and 0 turns off the exit transition, matching the NoAnimation flag on the
			// next intent.
			OverridePendingTransition(0, 0);
		}

		private void UpdateQuestion()
		{
			FindViewById<TextView>(Resource.Id.question).Text = question.Question;

			var adapter = new QuestionChoiceAdapter(this, question.Choices);

			multipleChoicesList.Adapter = adapter;
		}

		public void listView_ItemClick(int position)
		{
			multipleChoicesList.GetItemAtPosition(position);
			// The answer is written into shared static state, so all question screens fill one
			// array that CalculateResult reads at the end.
			QuestionsBuilder.Answers[currentIndex] = question.Choices[position].Weight;

			var progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);

			// With 5 questions, indexes 0 to 3 move to the next question and index 4 goes to the
			// results.
			if (currentIndex < QuestionsBuilder.Questions.Length - 1)
			{
				var questionIntent = new Intent(this, typeof(QuestionsActivity));
				questionIntent.AddFlags(ActivityFlags.NoAnimation);
				questionIntent.PutExtra(Constants.ParameterNames.QuestionIndex, currentIndex + 1);
				questionIntent.PutExtra(Constants.ParameterNames.ProgressBarProgress, progressBar.Progress + 1);
				StartActivity(questionIntent);
			}
			else
			{
				// On the last answer the bar is filled here, since no further question screen will
				// show it.
				progressBar.IncrementProgressBy(1);
				var result = QuestionsBuilder.CalculateResult();
				var resultsIntent = new Intent(this, typeof(QuestionsResultActivity));
				resultsIntent.PutExtra(Constants.ParameterNames.QuestionsResult, result);
				StartActivity(resultsIntent);
			}
		}
	}
}
