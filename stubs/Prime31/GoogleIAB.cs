// Stand-in for Prime31's Google IAB plug-in (Android in-app billing): answers unpaid. Billing reports
// supported, the inventory holds no purchases, and a purchase fails with a plain error. Only a test's own
// call to GoogleIAB.SucceedNextPurchaseForTest() makes the next purchase succeed. No store is reached.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public enum GooglePurchaseState { Purchased, Canceled, Refunded }

	public string orderId;
	public string productId;
	public string developerPayload;
	public GooglePurchaseState purchaseState;
	public string originalJson;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
	internal static void InventoryQueried(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
	internal static void PurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void PurchaseFailed(string error, int code) { purchaseFailedEvent?.Invoke(error, code); }
	internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
	internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	const int BillingUnavailable = 3; // Google Play billing response code
	static bool succeedNext;
	static int orders;
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	/// <summary>Test hook: only the next purchaseProduct reports success. Nothing in the game calls it.</summary>
	public static void SucceedNextPurchaseForTest() { succeedNext = true; }

	public static void init(string publicKey) { StandIns.Later.Run(1, GoogleIABManager.BillingSupported); }

	/// <summary>No sku details come back (no store to ask); purchases are those still owned.</summary>
	public static void queryInventory(string[] skus)
	{
		var mine = owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
		StandIns.Later.Run(1, () => GoogleIABManager.InventoryQueried(mine, new List<GoogleSkuInfo>()));
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (!succeedNext) { StandIns.Later.Run(1, () => GoogleIABManager.PurchaseFailed("Purchase failed: billing is not available here", BillingUnavailable)); return; }
		succeedNext = false;
		var p = new GooglePurchase { orderId = "TEST." + (++orders), productId = sku, developerPayload = developerPayload, purchaseState = GooglePurchase.GooglePurchaseState.Purchased, signature = string.Empty };
		p.originalJson = System.Text.Json.JsonSerializer.Serialize(new { p.orderId, p.productId, p.developerPayload, purchaseState = 0 });
		owned.Add(p);
		StandIns.Later.Run(1, () => GoogleIABManager.PurchaseSucceeded(p));
	}

	public static void consumeProduct(string sku)
	{
		var p = owned.Find(o => o.productId == sku);
		if (p == null) { StandIns.Later.Run(1, () => GoogleIABManager.ConsumeFailed("Consume failed: item not owned")); return; }
		owned.Remove(p);
		StandIns.Later.Run(1, () => GoogleIABManager.ConsumeSucceeded(p));
	}

	public static void consumeProducts(string[] skus) { foreach (string s in skus) consumeProduct(s); }
}
