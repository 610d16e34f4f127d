// Plain stand-in for the in-app billing plugin's store that the game's BillingManager calls: its products
// and their price text come from PluginHost.StorePrices; a purchase answers unpaid, as if the buyer
// never paid, unless a test has set BillingStore.Paid; a paid product is owned until it is consumed.
// Every call answers at once through its event.
using System;
using System.Collections.Generic;

public class BillingResult : GooglePlayResult
{
	public string sku;

	public BillingResult(bool isSuccess, string message, string sku) : base(isSuccess, message)
	{
		this.sku = sku;
	}
}

public class BillingStore : SA_Singleton<BillingStore>
{
	public static event Action<BillingResult> ActionStoreLoaded;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	// Whether purchases are paid; only a test sets it.
	public static bool Paid { get; set; }

	readonly Dictionary<string, string> products = new Dictionary<string, string>();
	readonly HashSet<string> owned = new HashSet<string>();

	public void LoadStore(params string[] skus)
	{
		List<string> missing = new List<string>();
		foreach (string sku in skus)
		{
			string price;
			if (PluginHost.StorePrices.TryGetValue(sku, out price))
				products[sku] = price;
			else
				missing.Add(sku);
		}
		BillingResult result = missing.Count == 0 ? new BillingResult(true, "OK", null) : new BillingResult(false, "ITEM_UNAVAILABLE", string.Join(",", missing));
		if (ActionStoreLoaded != null)
			ActionStoreLoaded(result);
	}

	// The price text of a loaded product, else null.
	public string GetPrice(string sku)
	{
		string price;
		return products.TryGetValue(sku, out price) ? price : null;
	}

	public void Purchase(string sku)
	{
		BillingResult result;
		if (!products.ContainsKey(sku))
			result = new BillingResult(false, "ITEM_UNAVAILABLE", sku);
		else if (owned.Contains(sku))
			result = new BillingResult(false, "ITEM_ALREADY_OWNED", sku);
		else if (!Paid)
			result = new BillingResult(false, "UNPAID", sku);
		else
		{
			owned.Add(sku);
			result = new BillingResult(true, "OK", sku);
		}
		if (ActionProductPurchased != null)
			ActionProductPurchased(result);
	}

	public void Consume(string sku)
	{
		BillingResult result = owned.Remove(sku) ? new BillingResult(true, "OK", sku) : new BillingResult(false, "ITEM_NOT_OWNED", sku);
		if (ActionProductConsumed != null)
			ActionProductConsumed(result);
	}

	internal static void Reset()
	{
		Drop();
		Paid = false;
		ActionStoreLoaded = null;
		ActionProductPurchased = null;
		ActionProductConsumed = null;
	}
}
