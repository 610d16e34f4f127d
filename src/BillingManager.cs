using UnityEngine;

/// <summary>
/// The money packs sold through Google Play billing. A pack is bought and then consumed, so it can be
/// bought again; only a consumed purchase credits the save.
/// </summary>
public class BillingManager {

	public static readonly string[] PACKS = { "money_pack_1", "money_pack_2", "money_pack_3", "money_pack_4" };

	/// <summary>
	/// Coins of each pack, from SaveGame.BUY (10k) up to the 500k the shop's label promises.
	/// </summary>
	public static readonly int[] COINS = { SaveGame.BUY, 5 * SaveGame.BUY, 20 * SaveGame.BUY, 50 * SaveGame.BUY };

	/// <summary>
	/// Loading the store is one of the services the loading screen waits for.
	/// </summary>
	public void Init(){

		BillingStore.ActionStoreLoaded += ActionStoreLoaded;
		BillingStore.instance.LoadStore(PACKS);
	}

	private void ActionStoreLoaded(BillingResult result){

		BillingStore.ActionStoreLoaded -= ActionStoreLoaded;

		// 10 already means the loading screen is done waiting (offline start).
		if(result.isSuccess && GameManager.instance.loadedServices < 10)
			GameManager.instance.loadedServices++;
		else if(!result.isSuccess)
			Debug.Log("BillingManager: " + result.message + " " + result.sku);
	}

	/// <summary>
	/// Empty until the store has loaded the pack.
	/// </summary>
	public string GetLocalizedPrice(string sku){

		string price = BillingStore.instance.GetPrice(sku);

		return price != null ? price : string.Empty;
	}

	public void Consume(string sku){

		BillingStore.ActionProductPurchased += ActionProductPurchased;
		BillingStore.instance.Purchase(sku);
	}

	private void ActionProductPurchased(BillingResult result){

		BillingStore.ActionProductPurchased -= ActionProductPurchased;

		GoogleAnalytics.Client.SendEventHit("Billing", "Purchase", result.sku + ": " + result.message, -1);

		if(result.isSuccess){
			BillingStore.ActionProductConsumed += ActionProductConsumed;
			BillingStore.instance.Consume(result.sku);
		}
	}

	/// <summary>
	/// The pack's coins go to the save, the in-app panel closes and the game is saved.
	/// </summary>
	private void ActionProductConsumed(BillingResult result){

		BillingStore.ActionProductConsumed -= ActionProductConsumed;

		int pack = System.Array.IndexOf(PACKS, result.sku);

		if(!result.isSuccess || pack < 0) return;

		GameManager.instance.GetActualSave().Buy(COINS[pack]);

		MoreMoney moreMoney = Object.FindObjectOfType<MoreMoney>();

		if(moreMoney)
			moreMoney.ConfirmBuy();

		GameManager.instance.SaveGame();
	}
}
