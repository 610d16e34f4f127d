/*
 * Clicking this object adds 10000 money to the current save.
 */
using UnityEngine;

public class DarDinero : MonoBehaviour {
	
	void OnMouseDown () {
		GameManager.instance.GetActualSave().AddMoney(10000);
	}
	
}
