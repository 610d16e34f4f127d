/*
 * Arrow that cycles the weapon in one inventory slot by passing slot to InventoryMenu.Back or
 * Next; the menu is found by type at Start.
 */
using UnityEngine;

public class ChangeWeapon : MonoBehaviour 
{
	public enum ChgWpnType{Back, Next};
	public ChangeWeapon.ChgWpnType type;
	protected InventoryMenu manager;
	public int slot = -1;

	private void Start()
	{
		manager = GameObject.FindObjectOfType<InventoryMenu>();
	}

	void OnMouseDown()
    {
		if (type == ChgWpnType.Back)
    		manager.Back(slot);
		else
    		manager.Next(slot);
    }
}
