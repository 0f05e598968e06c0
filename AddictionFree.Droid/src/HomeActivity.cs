/*
 * Main tabbed screen with swipeable counters in a ViewPager, a check-in button pair, and reading
 * buttons driven by HomeButtonsHandler. OnCreate builds the helpers, and OnResume refreshes them
 * each time the screen returns. A check-in screen started with CheckinActivityRequestCode reports
 * back through OnActivityResult, which shows a relapse or success dialog and refreshes the
 * counters.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Adapters;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
	[Activity]
	public class HomeActivity : MenuFragmentActivityBase
	{
		/// <summary>
		/// Request code that OnActivityResult matches to recognise the check-in result.
		/// </summary>
		internal const int CheckinActivityRequestCode = 1;

		private CheckinHelper checkinHelper;
		private DataManager dataManager;
		private CounterAdapter counterAdapter;
		private HomeButtonsHandler buttonsHandler;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Home);
			Initialize(ToolbarTitles.Home, withTabs: true);

			dataManager = DataManager.GetInstance(this);
			checkinHelper = new CheckinHelper(dataManager, Logger.GetInstance());
			buttonsHandler = new HomeButtonsHandler(LanguageHelper.InitializeCurrentLanguage(this), this, dataManager);

			buttonsHandler.SetupLayout(dataManager);
			CreateTabs();
		}

		protected override void OnResume()
		{
			base.OnResume();

			var currentLanguage = LanguageHelper.InitializeCurrentLanguage(this);
			// The handler remembers the language it was built with, so a mismatch means the
			// language was changed on another screen while this one was paused.
			if (buttonsHandler.GetLanguage().Language != currentLanguage.Language)
			{
				//Restart activity when language changes
				var intent = Intent;
				// The current intent is kept before Finish so the same screen can be started again
				// with the same extras.
				Finish();
				StartActivity(intent);
			}

			// Runs on every resume, so the check-in state and readings reflect time passed and
			// data changed elsewhere.
			RefreshCheckinButton();
			PopulateReadings(dataManager);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Cancelled or unrelated results are ignored; the relapse flag defaults to false, so a
			// missing extra shows the positive title and message.
			if (resultCode == Result.Ok && requestCode == CheckinActivityRequestCode)
			{
				var isRelapse = data.GetBooleanExtra(Constants.ParameterNames.IsRelapse, false);

				var title = isRelapse ? Misc.NegativeCheckinTitle : Misc.PositiveCheckinTitle;
				var message = isRelapse ? Misc.NegativeCheckinMessage : Misc.PositiveCheckinMessage;

				InfoDialogFragment.NewInstance(title, message).Show(SupportFragmentManager, "InfoDialog");

				// Counters change after a check-in, so the tabs are redrawn while the dialog is
				// showing.
				counterAdapter.RefreshCounters();
			}
		}

		private void CreateTabs()
		{
			var viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
			// Keeps up to three pages on each side alive, so swiping between counter tabs does not
			// rebuild their fragments.
			viewPager.OffscreenPageLimit = 3;
			counterAdapter = new CounterAdapter(SupportFragmentManager, this, viewPager);
			viewPager.Adapter = counterAdapter;

			var tabs = FindViewById<TabLayout>(Resource.Id.tabs);
			tabs.SetupWithViewPager(viewPager);
		}

		/// <summary>
		/// Public so code outside this activity can read a counter by tab position through the
		/// adapter.
		/// </summary>
		public double GetCounterValue(int position)
		{
			return counterAdapter.GetCounterValue(position);
		}

		private void RefreshCheckinButton()
		{
			string time;
			// When check-in is not yet allowed, the helper returns the text to show in place of
			// the ready button through time.
			var isEnabled = checkinHelper.IsCheckinEnabled(LanguageHelper.InitializeCurrentLanguage(this), out time);

			var readyButton = FindViewById<Button>(Resource.Id.readyButton);
			var notReadyButton = FindViewById<Button>(Resource.Id.notReadyButton);

			if (isEnabled)
			{
				readyButton.Visibility = Android.Views.ViewStates.Visible;
				notReadyButton.Visibility = Android.Views.ViewStates.Gone;
			}
			else
			{
				readyButton.Visibility = Android.Views.ViewStates.Gone;
				notReadyButton.Visibility = Android.Views.ViewStates.Visible;
				notReadyButton.Text = time;
			}
		}

		private void PopulateReadings(DataManager dataManager)
		{
			// Readings come from the shared DataManager, so they are reloaded on each resume
			// instead of being kept from OnCreate.
			var readings = ReadingsManager.GetReadings(dataManager);
			buttonsHandler.UpdateReadings(readings);
			buttonsHandler.UpdateLayout();
		}
	}
}
