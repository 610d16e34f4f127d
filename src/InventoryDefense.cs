/*
 * When enabled, shows melee if the save owns the DRS50 and drs50 otherwise, never both.
 */
using UnityEngine;

public class InventoryDefense : MonoBehaviour 
{
	public GameObject melee, drs50;

	private void OnEnable()
	{
		bool drs = GameManager.instance.GetActualSave().WeaponBuyed(Weapon.WpnType.DRS50);
		melee.SetActive(drs);
		drs50.SetActive(!drs);
	}
}
