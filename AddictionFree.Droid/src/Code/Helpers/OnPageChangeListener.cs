/*
 * Keeps an intro ViewPager's page indicator dots and its continue button in step with the selected
 * page. On each selection it loops over the pages, giving the dot at the selected position the
 * selected drawable and every other dot the unselected one, so dots needs at least as many entries
 * as pages. The continue button is shown only on the last page.
 */
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Support.V4.Content.Res;
using Android.Support.V4.View;
using Android.Widget;
using AddictionFree.Model;

namespace AddictionFree.Droid.Code.Helpers
{
    public class OnPageChangeListener : ViewPager.SimpleOnPageChangeListener
    {
        private readonly IntroPage[] pages;

        private readonly ImageView[] dots;

        private readonly Android.Content.Res.Resources resources;

        private readonly Button continueButton;

        public OnPageChangeListener(IntroPage[] pages, ImageView[] dots,
                                    Android.Content.Res.Resources resources, Button continueButton)
        {
            this.pages = pages;
            this.dots = dots;
            this.resources = resources;
            this.continueButton = continueButton;
        }

        public override void OnPageSelected(int position)
        {
            base.OnPageSelected(position);

            for (int i = 0; i < pages.Length; i++)
            {
                // Each dot starts as unselected and only the dot at the selected position is
                // switched.
                int drawableId = Resource.Drawable.page_indicator_unselected;

                if (i == position)
                {
                    drawableId = Resource.Drawable.page_indicator_selected;
                }

                Drawable drawable = ResourcesCompat.GetDrawable(resources, drawableId, null);
                dots[i].SetImageDrawable(drawable);
            }

            // With 3 pages, position 2 shows the button and positions 0 and 1 hide it; Invisible
            // keeps its layout space, unlike Gone.
            if (position == pages.Length - 1)
            {
                continueButton.Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                continueButton.Visibility = Android.Views.ViewStates.Invisible;
            }
        }
    }
}
