/*
 * Arrow that moves the shop to the previous or next weapon through the ShopMenu found at Start,
 * ignoring clicks while a confirmation is pending.
 */
using UnityEngine;

public class ChangeShopWeapon : MonoBehaviour 
{
	public enum ChgWpnType{Back, Next};
	public ChangeShopWeapon.ChgWpnType type;
	protected ShopMenu manager;

	private void Start()
	{
		manager = GameObject.FindObjectOfType<ShopMenu>();
	}

	void OnMouseDown()
    {
    	if (!manager.isWaitingConfirm())
    		if (type == ChgWpnType.Back)
        		manager.Back();
    		else
        		manager.Next();
    }
}
