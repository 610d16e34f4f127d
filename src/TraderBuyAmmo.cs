/*
 * Buy button that calls the trader's BuyAmmo on click, which acts on whatever was selected last.
 */
using UnityEngine;

public class TraderBuyAmmo : MonoBehaviour {
	
	// Content
	public Trader trader;
	
	// Events
	void OnMouseDown() {
		trader.BuyAmmo();
	}
}
