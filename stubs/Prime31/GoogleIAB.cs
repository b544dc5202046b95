// Stand-in for Prime31's Google in-app billing plug-in (Prime31): billing that answers unpaid. The
// inventory holds no purchase and a purchase fails, unless a test's own call to MarkBoughtForTest
// has marked the product bought. Results come back through GoogleIABManager's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState { Purchased }

		public string productId;
		public GooglePurchaseState purchaseState;

		public override string ToString() { return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState; }
	}

	public class GoogleSkuInfo
	{
		public string productId;

		public override string ToString() { return "<GoogleSkuInfo> productId: " + productId; }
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

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }

		internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}

		internal static void PurchaseSucceeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }

		internal static void PurchaseFailed(string error, int response) { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); }
	}

	public static class GoogleIAB
	{
		static readonly HashSet<string> bought = new HashSet<string>();

		/// <summary>
		/// The key is ignored and billingSupportedEvent fires inside this call, before init
		/// returns, as queryInventory and purchaseProduct also answer at once, whereas the
		/// plug-in's events arrive later from the native store side.
		/// </summary>
		public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }

		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.QueryInventorySucceeded(
				skus.Where(bought.Contains).Select(s => new GooglePurchase { productId = s, purchaseState = GooglePurchase.GooglePurchaseState.Purchased }).ToList(),
				skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
		}

		public static void purchaseProduct(string sku)
		{
			if (bought.Contains(sku))
				GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = sku, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
			else
				GoogleIABManager.PurchaseFailed("payment for " + sku + " was not made", 1);
		}

		/// <summary>For tests only (internal, seen by the test assembly alone): the store reports this product as paid for.</summary>
		internal static void MarkBoughtForTest(string sku) { bought.Add(sku); }

		internal static void Reset() { bought.Clear(); }
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			IEnumerable items = obj as IEnumerable;
			if (items == null || obj is string) Debug.Log(obj);
			else foreach (object item in items) Debug.Log(item);
		}
	}
}
