/*
 * Builds one intro carousel, selected by index, from the Intro resources and shows it in a
 * ViewPager with pagination dots and a Continue button. The button starts hidden and is handed to
 * the page-change listener. On the last carousel it opens billing with the trial enabled;
 * otherwise it opens the next intro question, which in turn opens the next carousel.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Adapters;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using System;
using System.Globalization;

namespace AddictionFree.Droid
{
	[Activity]
	public class ViewPagerActivity : MenuActivityBase
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.ViewPager);
			Initialize(ToolbarTitles.Generic);

			var viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
			// The default of 1 matches the first intro question, which passes its own index here.
			var viewPagerIndex = Intent.GetIntExtra(Constants.ParameterNames.ViewPagerIndex, 1);
			var pages = BuildPages(viewPagerIndex);
			// Screen height is passed in pixels, presumably so the adapter can size the pages.
			var adapter = new IntroPagerAdapter(this, pages, GetScreenHeight());
			viewPager.Adapter = adapter;

			// The carousel whose index equals the metadata count is treated as the last one and
			// leads to billing.
			var isLastViewPager = viewPagerIndex == IntroCarouselHelper.PagesMetadata.Count;
			var nextButton = FindViewById<Button>(Resource.Id.continueButton);
			nextButton.Text = isLastViewPager ? Misc.StartFreeTrial : Misc.Next;
			// Stays hidden until the page-change listener, which receives the button, decides to
			// show it.
			nextButton.Visibility = Android.Views.ViewStates.Invisible;
			nextButton.Click += (o, e) =>
			{
				if (isLastViewPager)
				{
					var billingIntent = new Intent(this, typeof(BillingActivity));
					billingIntent.PutExtra(Constants.ParameterNames.IsTrialEnabled, true);
					StartActivity(billingIntent);
				}
				else
				{
					var introQuestionIntent = new Intent(this, typeof(IntroQuestionActivity));
					// Carousel n leads to intro question n + 1, which then opens carousel n + 1.
					introQuestionIntent.PutExtra(Constants.ParameterNames.IntroQuestionIndex, viewPagerIndex + 1);
					introQuestionIntent.AddFlags(ActivityFlags.NoAnimation);
					StartActivity(introQuestionIntent);
				}
			};

			var paginationLayout = FindViewById<LinearLayout>(Resource.Id.paginationLayout);
			// One dot per page; only the first starts purple, matching the pager's first page.
			var dots = new ImageView[pages.Length];
			for (var i = 0; i < pages.Length; i++)
			{
				dots[i] = new ImageView(this);
				var resourceId = Resource.Drawable.circle_gray;
				if (i == 0)
				{
					resourceId = Resource.Drawable.circle_purple;
				}

				var drawable = Android.Support.V4.Content.Res.ResourcesCompat.GetDrawable(Resources, resourceId, null);

				dots[i].SetImageDrawable(drawable);

				var layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
				// Margins are in pixels, giving 4 px on each side of each dot.
				layoutParams.SetMargins(4, 0, 4, 0);

				paginationLayout.AddView(dots[i], layoutParams);
			}

			// The listener gets the dots, pages and button so it can restyle them on every page
			// change.
			viewPager.AddOnPageChangeListener(new OnPageChangeListener(pages, dots, Resources, nextButton));
		}

		private int GetScreenHeight()
		{
			var displayMetrics = new DisplayMetrics();
			WindowManager.DefaultDisplay.GetMetrics(displayMetrics);

			return displayMetrics.HeightPixels;
		}

		private IntroPage[] BuildPages(int index)
		{
			// PagesMetadata maps a carousel index to its page count.
			var pageCount = IntroCarouselHelper.PagesMetadata[index];
			var pages = new IntroPage[pageCount];
			for (var i = 1; i <= pageCount; i++)
			{
				// Invariant culture keeps the digits ASCII in any locale; index 2, page 1 gives
				// "Pages2_1", with text read from Pages2_1_Title and Pages2_1_Text, and "pages2_1"
				// passed as the page key.
				var key = string.Format(CultureInfo.InvariantCulture, "Pages{0}_{1}", index, i);
				pages[i - 1] = new IntroPage(key.ToLowerInvariant(), Intro.ResourceManager.GetString($"{key}_Title"), Intro.ResourceManager.GetString($"{key}_Text"));
			}

			return pages;
		}
	}
}
