/*
 * Shows the exercise text passed in the intent's extra and picks one of several background
 * drawables from that text's hash, so the same text gets the same background each time it is shown
 * in a running app.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace AddictionFree.Droid
{
	[Activity]
	public class ExerciseActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Exercise);

			var exercise = Intent.GetStringExtra(Constants.ParameterNames.Exercise);
			FindViewById<TextView>(Resource.Id.exerciseText).Text = exercise;

			SetBackground(exercise);
		}

		private void SetBackground(string exercise)
		{
			// The remainder is taken before Abs, so it lies between -(N-1) and N-1, and adding 1
			// gives 1..N; with N = 5 and hash -7, -7 % 5 = -2, Abs gives 2, and the drawable is
			// bg_exercise3.
			var id = System.Math.Abs(exercise.GetHashCode() % Constants.Counts.ExerciseBackgrounds) + 1;
			var resourceId = Resources.GetIdentifier($"bg_exercise{id}", "drawable", PackageName);

			FindViewById<LinearLayout>(Resource.Id.layout).SetBackgroundResource(resourceId);
		}
	}
}
