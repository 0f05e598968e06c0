/*
 * Shows the quiz score by counting up from 0 to the score over two seconds, formatted for the
 * current language. A listener plays fade animations on the number when the count ends. Continue
 * leads to the first intro question.
 */
using Android.Animation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
	[Activity]
	public class QuestionsResultActivity : MenuActivityBase
	{
		/// <summary>
		/// Length of the count-up in milliseconds.
		/// </summary>
		private const int AnimationDurationMilli = 2000;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.QuestionsResult);
			Initialize(ToolbarTitles.QuestionsResult);

			var continueButton = FindViewById<Button>(Resource.Id.continueButton);
			continueButton.Text = Misc.Continue;
			continueButton.Click += (o, e) =>
			{
				var nextIntent = new Intent(this, typeof(IntroQuestionActivity));
				nextIntent.PutExtra(Constants.ParameterNames.IntroQuestionIndex, 1);
				StartActivity(nextIntent);
			};

			FindViewById<TextView>(Resource.Id.titleTextView).Text = Misc.QuestionResultsTitle;
		}

		protected override void OnResume()
		{
			base.OnResume();

			// Read in OnResume, so the count replays each time the screen comes back; 40 is used
			// when the extra is missing.
			var result = Intent.GetIntExtra(Constants.ParameterNames.QuestionsResult, 40);

			AnimateResult(result);
		}

		private void AnimateResult(int result)
		{
			var resultTextView = FindViewById<TextView>(Resource.Id.result);

			var animator = new ValueAnimator();
			// Integer end points make the animator hand back boxed ints, which the update handler
			// casts.
			animator.SetObjectValues(0, result);
			animator.SetDuration(AnimationDurationMilli);
			animator.SetInterpolator(new LinearInterpolator());
			animator.Update += (sender, e) =>
			{
				// Every frame rebuilds the label, e.g. 25 becomes "25%" in English.
				var value = (int)e.Animation.AnimatedValue;
				resultTextView.Text = GetResultString(value);
			};
			animator.AddListener(new CustomAnimatorListener(this, resultTextView));
			animator.Start();
		}

		private string GetResultString(int value)
		{
			// The language is looked up on every frame, so the label follows the current setting.
			var language = LanguageHelper.InitializeCurrentLanguage(this);
			if (language.Language == AppLanguageEnum.Arabic)
			{
				// Arabic puts the percent sign first and uses digits from NumbersHelper; English
				// gives e.g. "40%".
				return $"٪{NumbersHelper.TranslateNumber(value)}";
			}

			return $"{value}%";
		}

		/// <summary>
		/// Keeps the context and the label so the end-of-animation effects can be loaded and
		/// applied to it.
		/// </summary>
		private class CustomAnimatorListener : AnimatorListenerAdapter
		{
			private readonly Context context;
			private readonly TextView resultTextView;

			public CustomAnimatorListener(Context context, TextView resultTextView)
			{
				this.context = context;
				this.resultTextView = resultTextView;
			}

			/// <summary>
			/// Runs once the count reaches the final score.
			/// </summary>
			public override void OnAnimationEnd(Animator animation)
			{
				base.OnAnimationEnd(animation);

				// Both animations come from app resources through the stored context.
				Animation fadeIn = AnimationUtils.LoadAnimation(context, Resource.Animation.fadeinUp);
				Animation fadeOut = AnimationUtils.LoadAnimation(context, Resource.Animation.fadeoutDown);

				resultTextView.StartAnimation(fadeIn);
				resultTextView.StartAnimation(fadeOut);
			}
		}
	}
}
