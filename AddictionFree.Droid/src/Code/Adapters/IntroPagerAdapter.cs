/*
 * Pager adapter that builds one intro page view per IntroPage when the pager asks for it. The
 * image is looked up by drawable name at runtime and sized to half the screen height passed in.
 * The inflated view itself serves as the page key, which IsViewFromObject and DestroyItem rely on.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using AddictionFree.Model;

namespace AddictionFree.Droid.Code.Adapters
{
    public class IntroPagerAdapter : PagerAdapter
    {
        readonly Context context;
        readonly IntroPage[] pages;
        readonly int screenHeight;

        public IntroPagerAdapter(Context context, IntroPage[] pages, int screenHeight)
        {
            this.context = context;
            this.pages = pages;
            this.screenHeight = screenHeight;
        }

        public override int Count => pages.Length;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var page = pages[position];
            var view = LayoutInflater.From(context).Inflate(Resource.Layout.intro_page, container, false);

            var image = view.FindViewById<ImageView>(Resource.Id.introImage);
            // GetIdentifier resolves the drawable by name at runtime and yields 0 when no drawable
            // has that name.
            image.SetImageResource(context.Resources.GetIdentifier(page.ImageName, "drawable", context.PackageName));
            // Integer division, so a 1920-pixel screen gives a 960-pixel image height.
            image.LayoutParameters.Height = screenHeight / 2;

            view.FindViewById<TextView>(Resource.Id.introTitle).Text = page.Title;
            view.FindViewById<TextView>(Resource.Id.introText).Text = page.Text;

            // The view must be added to the container here, because inflation with attachToRoot
            // false does not attach it.
            container.AddView(view);
            return view;
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView((View)@object);
        }
    }
}
