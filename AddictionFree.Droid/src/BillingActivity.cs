/*
 * Shows a purchase screen for the premium in-app product and sends the user to the home screen
 * once access is settled. OnCreate wires up the buttons and then connects to the billing service.
 * The connected handler checks existing purchases, looks up the product and its price, and then
 * either launches home or leaves the buy button showing the price. The product field is filled
 * only inside that handler, so the buy button does nothing until the inventory query has found the
 * product. Every exit path goes through LaunchHome, which also schedules the check-in reminder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AddictionFree.Helpers;
using AddictionFree.Droid.Code.Activities;
using AddictionFree.Droid.Code.Helpers;
using Android.Views;
using Xamarin.InAppBilling;

namespace AddictionFree.Droid
{
    [Activity]
    public class BillingActivity : MenuActivityBase
    {
        /// <summary>
        /// Created in OnCreate and released in OnDestroy, after which it is null; OnActivityResult
        /// checks for that before forwarding results.
        /// </summary>
        private InAppBillingServiceConnection serviceConnection;
        private DataManager dataManager;
        /// <summary>
        /// The premium product found by the inventory query; it stays null if the query returned
        /// nothing or the ID was not in the list.
        /// </summary>
        private Product product;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Billing);
            Initialize(AddictionFree.Resources.ToolbarTitles.Generic, false);

            dataManager = DataManager.GetInstance(this);

            // When the caller passes true, the purchase screen is skipped and home opens at once.
            bool isTrialEnabled = Intent.GetBooleanExtra(Constants.ParameterNames.IsTrialEnabled, false);

            if (isTrialEnabled)
            {
                LaunchHome();
                return;
            }

            var title = FindViewById<TextView>(Resource.Id.Billing_Title);

            var trialBtn = FindViewById<Button>(Resource.Id.Billing_BtnTrial);
            trialBtn.Text = AddictionFree.Resources.Misc.Billing_TrialButton;
            trialBtn.Click += (o, e) =>
            {
                LaunchHome();
            };

            var buyButton = FindViewById<Button>(Resource.Id.Billing_BtnBuy);
            buyButton.Text = AddictionFree.Resources.Misc.Billing_BuyButton;
            buyButton.Click += (o, e) =>
            {
                // Connects first if needed; a purchase starts only when the connection is up and a
                // product has been loaded.
                this.EnsureConnected(serviceConnection);

                if (serviceConnection.Connected)
                {
                    if (product != null)
                    {
                        serviceConnection.BillingHandler.BuyProduct(product);
                    }
                }
            };

            var buyTitle = FindViewById<TextView>(Resource.Id.Billing_Note);
            buyTitle.Text = AddictionFree.Resources.Misc.Billing_Note;

            if (isTrialEnabled)
            {
                title.Text = AddictionFree.Resources.Misc.BillingTitle_TrialEnabled;
                trialBtn.Visibility = ViewStates.Visible;
            }
            else
            {
                title.Text = AddictionFree.Resources.Misc.BillingTitle_TrialDisabled;
                trialBtn.Visibility = ViewStates.Gone;
            }

            // in-app billing setup
            serviceConnection = this.CreateServiceConnection();

            // Listeners are attached here because BillingHandler is used only once the connection
            // is established.
            serviceConnection.OnConnected += () =>
            {
                this.SetBillingHandlerListeners(serviceConnection);
                serviceConnection.BillingHandler.OnProductPurchased += (int response, Purchase purchase, string purchaseData, string purchaseSignature) =>
                    {
                        LaunchHome();
                    };

                // With an existing purchase, home is pushed without clearing the task and this
                // activity finishes itself.
                if (IsAlreadySubscribed(serviceConnection))
                {
                    LaunchHome(clearTasks: false);
                }
                else
                {
                    // get in-app prices for all products
                    IList<Product> products = serviceConnection.BillingHandler.QueryInventoryAsync(new List<string>() { AndroidHelpers.PremiumProduct_id }, "inapp").Result;

                    if (products != null)
                    {
                        product = products.Where(p => p.ProductId == AndroidHelpers.PremiumProduct_id).FirstOrDefault();
                        if (product != null)
                        {
                            // The button shows the store's price string in place of the default
                            // label.
                            buyButton.Text = product.Price; // update strings with billing prices
                        }
                        else
                        {
                            // A missing product is logged and the user is sent home instead of
                            // being left on a screen that cannot buy.
                            Logger.GetInstance().Error("QueryInventoryAsync", "Unable to find product:" + AndroidHelpers.PremiumProduct_id);
                            LaunchHome();
                        }
                    }
                }
            };

            serviceConnection.Connect();
        }

        private void Test_ConsumePurchase()
        {
            string purchaseToken = $"inapp:{PackageName}:android.test.purchased"; // sku
            serviceConnection.BillingHandler.ConsumePurchase(purchaseToken);
        }

        /// <summary>
        /// Canceled results are not forwarded, so a dismissed purchase flow leaves the screen
        /// unchanged.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (serviceConnection != null && resultCode != Result.Canceled)
            {
                serviceConnection.BillingHandler.HandleActivityResult(requestCode, resultCode, data);
            }
        }

        protected override void OnDestroy()
        {
            if (serviceConnection != null)
            {
                // Exceptions from Disconnect or Dispose are swallowed, so base.OnDestroy always
                // runs.
                try
                {
                    serviceConnection.Disconnect();
                    serviceConnection.Dispose();
                    serviceConnection = null;
                }
                catch (Exception)
                {
                }
            }

            base.OnDestroy();
        }

        /// <summary>
        /// True only when the service lists an "inapp" purchase whose product ID equals the premium
        /// ID; a null list counts as not subscribed.
        /// </summary>
        internal static bool IsAlreadySubscribed(InAppBillingServiceConnection serviceConnection)
        {
            IList<Purchase> purchases = serviceConnection.BillingHandler.GetPurchases("inapp");
            if (purchases != null)
            {
                return purchases.Any(p => p.ProductId == AndroidHelpers.PremiumProduct_id);
            }
            return false;
        }

        /// <summary>
        /// Saves the default check-in reminder time and schedules the next notification, then opens
        /// HomeActivity with no animation. With clearTasks true, the new-task and clear-task flags
        /// replace the whole back stack. With false, home is pushed on top and this activity calls
        /// Finish, so Back does not return here.
        /// </summary>
        private void LaunchHome(bool clearTasks = true)
        {
            RemindersHelper.SaveTime(dataManager, Constants.Defaults.CheckinReminderHourOfDay, Constants.Defaults.CheckinReminderMinute);
            CheckinActivity.ScheduleNextNotification(this, dataManager);

            var intent = new Intent(this, typeof(HomeActivity));
            intent.SetFlags(ActivityFlags.NoAnimation);

            if (clearTasks)
            {
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            }

            StartActivity(intent);
            // Passing zero for both resources suppresses the transition animation.
            OverridePendingTransition(0, 0);

            if (clearTasks == false)
            {
                Finish();
            }
        }
    }
}
