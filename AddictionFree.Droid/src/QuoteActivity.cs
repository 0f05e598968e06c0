/*
 * Shows the quote text from the intent's extra on a background chosen from its hash, so a given
 * quote keeps the same drawable while the app is running.
 */
using Android.App;
using Android.OS;
using Android.Widget;

namespace AddictionFree.Droid
{
	[Activity]
	public class QuoteActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Quote);

			var quote = Intent.GetStringExtra(Constants.ParameterNames.Quote);
			FindViewById<TextView>(Resource.Id.quote_text).Text = quote;

			SetBackground(quote);
		}

		private void SetBackground(string quote)
		{
			// Modulo before Abs keeps the value in 0..N-1, and 1 is added; e.g. hash 12 with N = 4
			// gives bg_quote1.
			var id = System.Math.Abs(quote.GetHashCode() % Constants.Counts.QuoteBackgrounds) + 1;
			var resourceId = Resources.GetIdentifier($"bg_quote{id}", "drawable", PackageName);

			FindViewById<LinearLayout>(Resource.Id.layout).SetBackgroundResource(resourceId);
		}
	}
}
