/*
 * Drives the community feature through the emulated device and through its storage backend. The
 * endpoint comes from an environment variable that several tests repoint and then restore in a
 * finally block, so a failed assertion cannot leave a later test aimed at the wrong place. One
 * test pushes the last-read date back to force the daily move to the next post. Others use the
 * local storage emulator with a container holding no approved posts, or a port with nothing
 * listening on it, to reach the empty and failure paths.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using AddictionFree.Helpers;
using AddictionFree.Model;
using AddictionFree.Resources;
using Android.Views;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Xunit;

namespace AddictionFree.Tests.Screens
{
    public class CommunityTests : ScreenTest
    {
        const string EndpointSetting = "ADDICTIONFREE_COMMUNITY_ENDPOINT";

        [Fact]
        public void HomeShowsTheSeededPostAndTheNextOneAfterTheDailyRefresh()
        {
            // The first visit shows the seeded post, which has a text message but no picture, so
            // the image container stays gone.
            Device.Start("HomeActivity");
            Device.Tap("communityButton");
            Assert.Equal("Ninety days today", Text("Community_Title"));
            Assert.StartsWith("I never thought", Text("Community_Message"));
            Assert.Equal(ViewStates.Gone, Device.Find("Community_ImageContainer").Visibility);

            Device.Back();
            // Moving the read date two days into the past makes the next visit count as a new day.
            // The screen then advances to the following post and stores its index as 1.
            Data.SaveDate(Constants.DataKeyNames.ReadingVariables.CommunityReadDate, DateTime.UtcNow.AddDays(-2));
            Device.Tap("communityButton");
            Assert.Equal("The view from my morning walk", Text("Community_Title"));
            // The second post carries an 8x6 bitmap, so the image container is now rendered.
            Assert.Contains("Community_ImageContainer ImageView image=bitmap 8x6", Device.Screen());
            Assert.Equal(1, Data.GetInt(Constants.DataKeyNames.ReadingVariables.CommunityIndex));
        }

        [Fact]
        public void DoubleTapZoomsTheFullScreenImageAroundTheTapAndASecondOneFitsItAgain()
        {
            Device.Start("CommunityActivity");
            Device.Tap("Community_ImageContainer");
            Assert.Equal("FullScreenImageActivity", TopName);

            Device.DoubleTap("FullScreenImg_Image");
            Assert.Contains("FullScreenImg_Image ScaleImageView image=bitmap 8x6 scale=405x405 at -1080,-255", Device.Screen());
            Device.DoubleTap("FullScreenImg_Image");
            Assert.Contains("FullScreenImg_Image ScaleImageView image=bitmap 8x6 scale=135x135 at 0,555", Device.Screen());
        }

        [Fact]
        public async Task AContainerWithNoApprovedPostsGivesNoPost()
        {
            // Connects to the local storage emulator and creates a container named "empty" with
            // public blob access. Its count blob says zero, so there are no approved posts to pick
            // from.
            var container = CloudStorageAccount.Parse("UseDevelopmentStorage=true").CreateCloudBlobClient().GetContainerReference("empty");
            await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);
            await container.GetBlockBlobReference(Constants.Community.CountBlobName).UploadTextAsync("0");
            var endpoint = Environment.GetEnvironmentVariable(EndpointSetting);
            // Only the container segment of the endpoint changes from "approved" to "empty".
            // Everything else in the stored value stays as it was.
            Environment.SetEnvironmentVariable(EndpointSetting, endpoint.Replace("/approved?", "/empty?"));
            try
            {
                // GetTodayPost(true) must return null rather than throw when the count is zero.
                Assert.Null(await new CommunityHelper(string.Empty, Data).GetTodayPost(true));
            }
            finally
            {
                // Restoring the original value is what keeps other tests reading the approved
                // container.
                Environment.SetEnvironmentVariable(EndpointSetting, endpoint);
            }
        }

        [Fact]
        public void ServerDownShowsTheConnectionMessageAndClosesTheScreen()
        {
            // Port 0 lets the OS assign a free port. Stopping the listener right away leaves a
            // port where connections should be refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var endpoint = Environment.GetEnvironmentVariable(EndpointSetting);
            // The endpoint keeps the usual path shape but points at the dead port, so only the
            // connection itself fails.
            Environment.SetEnvironmentVariable(EndpointSetting, $"http://127.0.0.1:{port}/devstoreaccount1/approved?");
            try
            {
                Device.Start("HomeActivity");
                Device.Tap("communityButton");
                // Polls up to 40 waits for the community screen to close after the failed load. It
                // stops early once another screen is on top.
                for (var i = 0; i < 40 && TopName == "CommunityActivity"; i++)
                {
                    Device.Wait(1);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(EndpointSetting, endpoint);
            }

            Assert.Equal("HomeActivity", TopName);
            // The connection error reaches the user as the most recent toast.
            Assert.Equal(Misc.ConnectionErrorMessage, Device.Toasts.Last());
        }
    }
}
