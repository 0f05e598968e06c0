/*
 * Shows one fact, picked by the reading index in the intent, as a title and a short text. The More
 * button swaps in the long version and hides itself.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Helpers;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
	[Activity]
	public class PFactActivity : MenuActivityBase
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.PFact);
			Initialize(ToolbarTitles.PFact);

			// Defaults to 0; the index is appended to each prefix, so index 3 reads the title,
			// short and long keys ending in 3.
			var readingIndex = Intent.GetIntExtra(Constants.ParameterNames.ReadingIndex, 0);
			var title = PFactResources.ResourceManager.GetString($"{Constants.Prefixes.PFactTitlePrefix}{readingIndex}");
			var shortMessage = PFactResources.ResourceManager.GetString($"{Constants.Prefixes.PFactShortPrefix}{readingIndex}");
			// The long text is formatted once up front, so the click handler only swaps it in.
			var longFact = ReadingsManager.FormatLong(PFactResources.ResourceManager.GetString($"{Constants.Prefixes.PFactLongPrefix}{readingIndex}"));

			FindViewById<TextView>(Resource.Id.title).Text = title;

			var factTextView = FindViewById<TextView>(Resource.Id.fact);
			factTextView.Text = shortMessage;

			var moreButton = FindViewById<Button>(Resource.Id.moreButton);
			moreButton.Text = Misc.More;
			moreButton.Click += (o, e) =>
			{
				// Invisible rather than Gone keeps the button's space, so the layout does not
				// shift when the text grows.
				moreButton.Visibility = Android.Views.ViewStates.Invisible;
				factTextView.Text = longFact;
			};
		}
	}
}
