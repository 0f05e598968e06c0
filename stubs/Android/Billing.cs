// Stand-in for the Xamarin.InAppBilling component on this machine, which has no Google Play: a store that always answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;

namespace Xamarin.InAppBilling
{
	public class Product
	{
		public string ProductId { get; set; }
		public string Price { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
	}

	public class Purchase
	{
		public string ProductId { get; set; }
		public string PurchaseToken { get; set; }
		public string OrderId { get; set; }
	}

	public static class Store
	{
		internal static readonly List<Product> Catalogue = new List<Product>
		{
			new Product { ProductId = "premium", Price = "$4.99", Title = "Premium", Description = "All features, for good" }
		};
		internal static readonly List<Purchase> Purchases = new List<Purchase>();

		public static void RecordPurchase(string productId) =>
			Purchases.Add(new Purchase { ProductId = productId, PurchaseToken = "token-" + productId, OrderId = "order-" + (Purchases.Count + 1) });

		public static void Reset() => Purchases.Clear();
	}

	public class InAppBillingHandler
	{
		public event Action<int, Purchase, string, string> OnProductPurchased { add { } remove { } }
		public event Action<int, string> OnProductPurchasedError { add { } remove { } }
		public event Action<int, string> BuyProductError;
		public event Action<string> InAppBillingProcesingError { add { } remove { } }

		public Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType) =>
			Task.FromResult<IList<Product>>(Store.Catalogue.Where(p => skuList.Contains(p.ProductId)).ToList());

		public IList<Purchase> GetPurchases(string itemType) => Store.Purchases.ToList();

		/// <summary>
		/// Never starts a purchase and only raises BuyProductError, whereas the component opens the
		/// Google Play purchase flow.
		/// </summary>
		public void BuyProduct(Product product) => BuyProductError?.Invoke(3, product.ProductId);

		/// <summary>
		/// Always returns false and consumes nothing, unlike the component, which asks Google Play
		/// to consume the token.
		/// </summary>
		public bool ConsumePurchase(string token) => false;

		public void HandleActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}
	}

	public class InAppBillingServiceConnection : IDisposable
	{
		public InAppBillingServiceConnection(Context activity, string publicKey)
		{
		}

		public event Action OnConnected;

		public bool Connected { get; private set; }
		public InAppBillingHandler BillingHandler { get; } = new InAppBillingHandler();

		public void Connect() => Device.Current.Loop.Post(() =>
		{
			Connected = true;
			OnConnected?.Invoke();
		});

		public void Disconnect() => Connected = false;

		public void Dispose() => Disconnect();
	}
}
