/*
 * Shared activity helpers for popups, toasts and the in-app billing connection. The billing
 * helpers are used together: CreateServiceConnection builds the connection, and
 * SetBillingHandlerListeners turns every billing error into the same toast. EnsureConnected then
 * starts connecting if the connection is not already up.
 */
using Android.App;
using Android.Widget;
using AddictionFree.Resources;
using Xamarin.InAppBilling;

namespace AddictionFree.Droid.Code.Helpers
{
    public static class AndroidHelpers
    {
        /// <summary>
        /// Product id used for the premium purchase with the billing library.
        /// </summary>
        public const string PremiumProduct_id = "premium";

        public static void DisplayPopup(Activity activity, string title, string message)
        {
            new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton(Misc.Dismiss, (o, e) => { })
                .Create()
                .Show();
        }

        public static void ShowMessage(this Activity activity, string message)
        {
            Toast.MakeText(activity, message, ToastLength.Long).Show();
        }

        public static InAppBillingServiceConnection CreateServiceConnection(this Activity activity)
        {
            return new InAppBillingServiceConnection(activity, string.Empty);
        }

        public static void SetBillingHandlerListeners(this Activity activity, InAppBillingServiceConnection serviceConnection)
        {
            var handler = serviceConnection.BillingHandler;
            // The response code, sku and message are ignored, so all three error events show one
            // generic message.
            handler.BuyProductError += (responseCode, sku) => activity.ShowMessage(Misc.AppStoreProcessingErrorMessage);
            handler.OnProductPurchasedError += (responseCode, sku) => activity.ShowMessage(Misc.AppStoreProcessingErrorMessage);
            handler.InAppBillingProcesingError += message => activity.ShowMessage(Misc.AppStoreProcessingErrorMessage);
        }

        public static void EnsureConnected(this Activity activity, InAppBillingServiceConnection serviceConnection)
        {
            if (!serviceConnection.Connected)
            {
                serviceConnection.Connect();
                // Whenever the connection was not already up, Connect is started and the
                // connection error popup is shown in the same step.
                DisplayPopup(activity, Misc.AppStoreConnectionErrorTitle, Misc.AppStoreConnectionErrorMessage);
            }
        }
    }
}
