/*
 * One step of the intro sequence: shows the title and question stored under the given index in the
 * Intro resources, and the Next button opens the ViewPagerActivity carousel for that same index,
 * which then leads on to the next intro question.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
	[Activity]
	public class IntroQuestionActivity : MenuActivityBase
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.IntroQuestion);
			Initialize(ToolbarTitles.Generic);

			// Defaults to 1, so a missing extra shows the first intro question; the index picks
			// both resource keys, e.g. 2 gives QuestionTitle2 and Question2.
			var index = Intent.GetIntExtra(Constants.ParameterNames.IntroQuestionIndex, 1);
			var title = Intro.ResourceManager.GetString($"QuestionTitle{index}");
			var question = Intro.ResourceManager.GetString($"Question{index}");

			FindViewById<TextView>(Resource.Id.title).Text = title;
			FindViewById<TextView>(Resource.Id.text).Text = question;

			var nextButton = FindViewById<Button>(Resource.Id.continueButton);
			nextButton.Text = Misc.Next;
			nextButton.Click += (o, e) =>
			{
				var viewPagerIntent = new Intent(this, typeof(ViewPagerActivity));
				// The carousel uses this index to find its pages and to work out the next question
				// index.
				viewPagerIntent.PutExtra(Constants.ParameterNames.ViewPagerIndex, index);
				viewPagerIntent.AddFlags(ActivityFlags.NoAnimation);
				StartActivity(viewPagerIntent);
			};
		}
	}
}
