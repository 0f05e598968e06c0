/*
 * Loads today's community post and shows its title, optional description and optional image, with
 * a loading view visible until the data arrives. A tapped image is handed to
 * FullScreenImageActivity through the static Image field. Any failure while loading is logged, the
 * activity finishes, and a connection error message is shown.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Helpers;
using AddictionFree.Model;
using Android.Support.V7.App;
using Android.Widget;

namespace AddictionFree.Droid
{
    [Activity]
    public class CommunityActivity : AppCompatActivity
    {
        /// <summary>
        /// Shared with FullScreenImageActivity, which reads it when created; it is set to the
        /// tapped post's bytes just before that activity starts.
        /// </summary>
        internal static byte[] Image;

        /// <summary>
        /// Because this is async void, the try/catch here is the only handler for errors thrown by
        /// InitializeView.
        /// </summary>
        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Defaults to true when the caller passes no value; it is forwarded to GetTodayPost.
            bool shouldRefresh = Intent.GetBooleanExtra(Constants.ParameterNames.ShouldRefresh, true);

            try
            {
                await InitializeView(shouldRefresh);
            }
            catch (Exception ex)
            {
                Logger.GetInstance().Error(nameof(CommunityActivity), ex.ToString());
                Finish();
                this.ShowMessage(AddictionFree.Resources.Misc.ConnectionErrorMessage);
            }
        }


        private async Task InitializeView(bool shouldRefresh)
        {
            var sasKeyEncrypted = "UExBQ0VIT0xERVI=";
            // The stored key is Base64-decoded into UTF-8 text before being given to
            // CommunityHelper.
            var sasKey = Encoding.UTF8.GetString(Convert.FromBase64String(sasKeyEncrypted));
            var helper = new CommunityHelper(sasKey, DataManager.GetInstance(this));

            // The layout is set here rather than in OnCreate, so the views exist only once this
            // method runs.
            SetContentView(Resource.Layout.Community);

            Android.Views.View loadingContainer = FindViewById(Resource.Id.Community_LoadingContainer);
            loadingContainer.Visibility = Android.Views.ViewStates.Visible;

            Android.Views.View viewContainer = FindViewById(Resource.Id.Community_ViewContainer);
            viewContainer.Visibility = Android.Views.ViewStates.Gone;

            CommunityPost post = await helper.GetTodayPost(shouldRefresh);

            FindViewById<TextView>(Resource.Id.Community_Title).Text = post.Title;

            var messageTextView = FindViewById<TextView>(Resource.Id.Community_Message);
            if (!string.IsNullOrWhiteSpace(post.Description))
            {
                messageTextView.Text = post.Description;
            }
            else
            {
                messageTextView.Visibility = Android.Views.ViewStates.Gone;
            }

            ImageView image = FindViewById<ImageView>(Resource.Id.Community_ImageContainer);

            // Null or empty image bytes hide the image view instead of being decoded.
            if (post.Image != null && post.Image.Any())
            {
                var bitmap = await BitmapFactory.DecodeByteArrayAsync(post.Image, 0, post.Image.Length);
                image.SetImageBitmap(bitmap);

                image.Clickable = true;
                image.Click += (o, e) =>
                {
                    Image = post.Image;
                    var intent = new Intent(this, typeof(FullScreenImageActivity));
                    StartActivity(intent);
                };
            }
            else
            {
                image.Visibility = Android.Views.ViewStates.Gone;
            }

            // The loading view is swapped for the content only after every field has been filled
            // in.
            loadingContainer.Visibility = Android.Views.ViewStates.Gone;
            viewContainer.Visibility = Android.Views.ViewStates.Visible;
        }
    }
}
