/*
 * Fills four price labels from the billing manager each time the panel is enabled. The chosen pack
 * goes to Consume under its product id, and Cancel hands control back to MoreMoney.CancelBuy,
 * which closes the panel.
 */
using UnityEngine;

public class MoneyPackManager : MonoBehaviour {

	public enum BuyPackType { Pack1, Pack2, Pack3, Pack4, Cancel }

	public MoreMoney manager;

	public EffectManager price1;
	public EffectManager price2;
	public EffectManager price3;
	public EffectManager price4;
	
	void OnEnable() {
		price1.Text = GameManager.instance.billingmanager.GetLocalizedPrice("money_pack_1");
		price2.Text = GameManager.instance.billingmanager.GetLocalizedPrice("money_pack_2");
		price3.Text = GameManager.instance.billingmanager.GetLocalizedPrice("money_pack_3");
		price4.Text = GameManager.instance.billingmanager.GetLocalizedPrice("money_pack_4");
	}

	public void BuyPack(MoneyPackManager.BuyPackType packType) {
		// BuyPackType.Cancel matches no case and starts no purchase, so cancelling goes through
		// Cancel instead.
		switch(packType) {
		case MoneyPackManager.BuyPackType.Pack1:
			GameManager.instance.billingmanager.Consume("money_pack_1");
			break;
		case MoneyPackManager.BuyPackType.Pack2:
			GameManager.instance.billingmanager.Consume("money_pack_2");
			break;
		case MoneyPackManager.BuyPackType.Pack3:
			GameManager.instance.billingmanager.Consume("money_pack_3");
			break;
		case MoneyPackManager.BuyPackType.Pack4:
			GameManager.instance.billingmanager.Consume("money_pack_4");
			break;
		}
	}

	public void Cancel() {
		manager.CancelBuy();
	}
}
