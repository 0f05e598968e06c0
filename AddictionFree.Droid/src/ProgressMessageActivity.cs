/*
 * Shows one progress message chosen by the reading index in the intent, as a title and a short
 * message. Pressing More replaces it with the formatted long message and hides the button, the
 * same way as PFactActivity but with other resources and views.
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
	public class ProgressMessageActivity : MenuActivityBase
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.ProgressMessage);
			Initialize(ToolbarTitles.ProgressMessage);

			// A missing extra gives 0, so the keys built from the three prefixes end in 0.
			var readingIndex = Intent.GetIntExtra(Constants.ParameterNames.ReadingIndex, 0);
			var title = ProgressMessageResources.ResourceManager.GetString($"{Constants.Prefixes.ProgressMessageTitlePrefix}{readingIndex}");
			var shortMessage = ProgressMessageResources.ResourceManager.GetString($"{Constants.Prefixes.ProgressMessageShortPrefix}{readingIndex}");
			// Formatting happens before any click, so tapping More only replaces the text.
			var longMessage = ReadingsManager.FormatLong(ProgressMessageResources.ResourceManager.GetString($"{Constants.Prefixes.ProgressMessageLongPrefix}{readingIndex}"));

			FindViewById<TextView>(Resource.Id.title).Text = title;

			var messageTextView = FindViewById<TextView>(Resource.Id.message);
			messageTextView.Text = shortMessage;

			var moreButton = FindViewById<Button>(Resource.Id.moreMessageButton);
			moreButton.Text = Misc.More;
			moreButton.Click += (o, e) =>
			{
				// The button is hidden but still takes up space, since the long text cannot be
				// expanded twice.
				moreButton.Visibility = Android.Views.ViewStates.Invisible;
				messageTextView.Text = longMessage;
			};
		}
	}
}
