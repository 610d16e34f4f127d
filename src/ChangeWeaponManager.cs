/*
 * Refreshes the weapon switcher: a center sprite for the held weapon and two side buttons, each
 * storing the index it switches to, with a marker lit when that gun has a doubleWeapon.
 */
using UnityEngine;

public class ChangeWeaponManager : MonoBehaviour
{
	public WeaponButton lastButton;
	public SpriteRenderer dwpnLast;
	
	public SpriteRenderer nowSprite;
	public SpriteRenderer dwpnNow;
	
	public WeaponButton nextButton;
	public SpriteRenderer dwpnNext;
	
	public Sprite hands;
	
	public void Change (GunController[] wpns, int last, int now, int next) {
		if (last == now && now == next) {
			lastButton.GetComponent<SpriteRenderer>().sprite = hands;
			lastButton.weapon = now;
			
			nextButton.GetComponent<SpriteRenderer>().sprite = hands;
			nextButton.weapon = now;
		}
		else {
			nextButton.GetComponent<SpriteRenderer>().sprite = wpns[next].image;
			nextButton.weapon = next;
			dwpnNext.enabled = wpns[next].doubleWeapon != null;
			
			// With two weapons last equals now, so the back button mirrors the forward one: now=1,
			// last=1, next=0 sends both buttons to index 0.
			if (last == now)
				last = next;
			
			lastButton.GetComponent<SpriteRenderer>().sprite = wpns[last].image;
			lastButton.weapon = last;
			dwpnLast.enabled = wpns[last].doubleWeapon != null;
		}
		
		nowSprite.sprite = (wpns.Length > 0) ? wpns[now].image : hands;
		dwpnNow.enabled = (wpns.Length > 0) && wpns[now].doubleWeapon != null;
	}
}
