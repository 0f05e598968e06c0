/*
 * Shows a pair of images, one positive and one negative, chosen by the index passed in the intent,
 * and opens an info dialog when either is tapped. The index picks the drawables by name, and its
 * parity decides which of the two image slots holds the positive one.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Droid.Code.Fragments;
using AddictionFree.Resources;

namespace AddictionFree.Droid
{
    [Activity]
    public class ChooseLifeActivity : AppCompatActivity
    {
        readonly Random random = new Random();

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ChooseLife);

            int index = Intent.GetIntExtra(Constants.ParameterNames.ChooseLifeIndex, 0);
            // An even index puts the positive image in slot 1, an odd index puts it in slot 2. For
            // example, index 3 loads choose_positive3 into Image2 and choose_negative3 into
            // Image1.
            bool isFirstPositive = (index % 2) == 0;

            SetPositiveImage(index, isFirstPositive);
            SetNegativeImage(index, isFirstPositive == false);
        }

        private void SetPositiveImage(int index, bool isImage1)
        {
            // The drawable is found by name at runtime; an index with no matching drawable yields
            // ID 0.
            int drawableId = Resources.GetIdentifier($"choose_positive{index}", "drawable", PackageName);
            var imageView = isImage1 ? FindViewById<ImageView>(Resource.Id.ChooseLife_Image1) : FindViewById<ImageView>(Resource.Id.ChooseLife_Image2);
            imageView.SetImageResource(drawableId);
            imageView.Click += (o, e) =>
            {
                var dialogFragment = InfoDialogFragment.NewInstance(Misc.ChooseLifePositive_Title, Misc.ChooseLifePositive_Message);
                dialogFragment.Show(SupportFragmentManager, "choose life positive image");
            };
        }

        private void SetNegativeImage(int index, bool isImage1)
        {
            int drawableId = Resources.GetIdentifier($"choose_negative{index}", "drawable", PackageName);
            var imageView = isImage1 ? FindViewById<ImageView>(Resource.Id.ChooseLife_Image1) : FindViewById<ImageView>(Resource.Id.ChooseLife_Image2);
            imageView.SetImageResource(drawableId);
            imageView.Click += (o, e) =>
            {
                var dialogFragment = InfoDialogFragment.NewInstance(Misc.ChooseLifeNegative_Title, Misc.ChooseLifeNegative_Message);
                dialogFragment.Show(SupportFragmentManager, "choose life negative image");
            };
        }

        /// <summary>
        /// Public so code outside the activity can close it.
        /// </summary>
        public void Dismiss()
        {
            Finish();
        }
    }
}
