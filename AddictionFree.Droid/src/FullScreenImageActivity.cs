/*
 * Shows the image bytes that the community screen left in CommunityActivity.Image, decoded
 * asynchronously into a bitmap. If no bytes were set, the layout appears without an image.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AddictionFree.Droid.Code.Helpers;
using Android.Support.V7.App;
using Android.Widget;

namespace AddictionFree.Droid
{
    [Activity]
    public class FullScreenImageActivity : AppCompatActivity
    {
        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FullScreenImage);

            if (CommunityActivity.Image != null)
            {
                ImageView image = FindViewById<ImageView>(Resource.Id.FullScreenImg_Image);

                var bitmap = await BitmapFactory.DecodeByteArrayAsync(CommunityActivity.Image, 0, CommunityActivity.Image.Length);
                image.SetImageBitmap(bitmap);
            }
        }
    }
}
