// Stand-in for the Prime31 Google in-app billing plugin: billing works and lists the asked products at the prices the game server sells them for, but nothing is ever paid (purchases fail with "not available").
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }
		public string packageName, orderId, productId, developerPayload, type, purchaseToken, signature, originalJson;
		public long purchaseTime;
		public GooglePurchaseState purchaseState;
		public override string ToString() { return "<GooglePurchase> " + productId + " " + purchaseState; }
	}

	public class GoogleSkuInfo
	{
		public string productId, title, description, price, type, priceCurrencyCode;
		public long priceAmountMicros;
		public override string ToString() { return "<GoogleSkuInfo> " + productId + " " + price; }
	}

	public static class GoogleIAB
	{
		// Test hooks only (nothing in the game sets them): owned purchases and sku details to report,
		// and whether purchaseProduct succeeds.
		public static List<GooglePurchase> testPurchases = new List<GooglePurchase>();
		public static List<GoogleSkuInfo> testSkus = new List<GoogleSkuInfo>();
		public static bool testPurchaseSucceeds;

		public static void init(string publicKey) { GoogleIABManager.billingSupported(); }

		// The details of each asked product (a test's own entry if it set one), and the owned purchases.
		public static void queryInventory(string[] skus)
		{
			List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
			foreach (string sku in skus ?? new string[0])
				found.Add(testSkus.Find(x => x.productId == sku) ?? StoreSku(sku));
			GoogleIABManager.queryInventorySucceeded(new List<GooglePurchase>(testPurchases), found);
		}

		// A product as the store lists it: its price is the one the game's server sells it for (data/server/state.json,
		// "shop" "products"), as a plain number; none for a product the server does not sell.
		static GoogleSkuInfo StoreSku(string sku)
		{
			long price = 0;
			string file = Path.Combine(Engine.DataPath, "server", "state.json");
			if (File.Exists(file))
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
				{
					JsonElement shop, products, product, value;
					if (doc.RootElement.TryGetProperty("shop", out shop) && shop.TryGetProperty("products", out products)
						&& products.TryGetProperty(sku, out product) && product.TryGetProperty("price", out value))
						price = value.GetInt64();
				}
			return new GoogleSkuInfo { productId = sku, title = sku, description = "", price = price > 0 ? price.ToString() : "", priceAmountMicros = price * 1000000, type = "inapp", priceCurrencyCode = "" };
		}

		public static void purchaseProduct(string sku)
		{
			if (!testPurchaseSucceeds)
			{
				GoogleIABManager.purchaseFailed("Billing service is not available", 3);
				return;
			}
			GooglePurchase p = new GooglePurchase { productId = sku, orderId = "test." + sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), signature = "", originalJson = "{\"productId\":\"" + sku + "\"}" };
			testPurchases.Add(p);
			GoogleIABManager.purchaseCompleteAwaitingVerification(p.originalJson, p.signature);
			GoogleIABManager.purchaseSucceeded(p);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase p = testPurchases.Find(x => x.productId == sku);
			if (p == null) { GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku); return; }
			testPurchases.Remove(p);
			GoogleIABManager.consumePurchaseSucceeded(p);
		}

		public static void unbindService() { }
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void billingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void queryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
		internal static void purchaseCompleteAwaitingVerification(string data, string sig) { purchaseCompleteAwaitingVerificationEvent?.Invoke(data, sig); }
		internal static void purchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void purchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
		internal static void consumePurchaseSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
		internal static void consumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if (list == null) { Debug.Log(obj); return; }
			foreach (object o in list) Debug.Log(o);
		}
	}
}

// The game has `using P31;`, `using P31RestKit;`, `using P31RestKit.GodsReach;` and `using P31RestKit.Network;`
// but calls nothing in them; these empty markers make the namespaces exist.
namespace P31 { internal static class NamespaceMarker { } }
namespace P31RestKit { internal static class NamespaceMarker { } }
namespace P31RestKit.GodsReach { internal static class NamespaceMarker { } }
namespace P31RestKit.Network { internal static class NamespaceMarker { } }
