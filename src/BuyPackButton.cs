/*
 * Money pack button. A click plays the base sound, then buys its pack type through
 * MoneyPackManager, or cancels when the type is Cancel. Only the Cancel button also reacts to
 * Escape.
 */
using UnityEngine;

public class BuyPackButton : Button 
{
	public MoneyPackManager.BuyPackType type;
	public MoneyPackManager packManager;

	protected override void OnMouseDown()
	{
		base.OnMouseDown();
	    if (type != MoneyPackManager.BuyPackType.Cancel)
			packManager.BuyPack(type);
		else
			packManager.Cancel();
	}

	private void Update()
	{
		if (type == MoneyPackManager.BuyPackType.Cancel && Input.GetKeyUp(KeyCode.Escape))
			OnMouseDown();
	}
}
