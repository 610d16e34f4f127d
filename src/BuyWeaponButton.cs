/*
 * Buy button for the weapon shown in the shop. Buyed hides its sprite and label once the weapon is
 * owned, and sets the label to the ShopMenu's price. Clicks reach BuyWeapon only while the sprite
 * is visible and no confirmation is pending.
 */
using UnityEngine;

public class BuyWeaponButton : MonoBehaviour 
{	
	public EffectManager text;
	protected SpriteRenderer spriteRenderer;
	protected ShopMenu manager;

	public void Buyed(bool buyed)
	{
		// Looked up on first use, as this component has no Start.
		if (!manager)
			manager = GameObject.FindObjectOfType<ShopMenu>();
		if (!spriteRenderer)
			spriteRenderer = GetComponent<SpriteRenderer>();
		
		spriteRenderer.enabled = !buyed;
		text.GetComponent<Renderer>().enabled = !buyed;
		text.Text = "Buy   " + ToCashString(manager.GetWeaponPrice());
	}

	/// <summary>
	/// Groups digits in threes with dots from the right: 1234567 gives "$1.234.567".
	/// </summary>
	protected string ToCashString(int cash)
	{
		string t = cash.ToString();
		string val = string.Empty;
		int cont = 0;
		for (int i = t.Length - 1; i >= 0; i--)
		{
			if (cont > 0 && cont % 3 == 0)
				val = "." + val; 
			val = t[i] + val;
			cont++;
		}
		return "$" + val;
	}

	void OnMouseDown()
    {
    	if (spriteRenderer.enabled)
    		if (!manager.isWaitingConfirm())
        		manager.BuyWeapon();
    }
}
