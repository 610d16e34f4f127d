/*
 * Writes the current save's money every frame as dollars with dots between digit groups, e.g.
 * 25000 as "$25.000".
 */
using UnityEngine;

public class UpdateCash : MonoBehaviour {

	public EffectManager cash;

	void Update() {
		cash.Text = ToCashString();
	}

	protected string ToCashString() {
		string digits = GameManager.instance.GetActualSave().GetMoney().ToString();
		string value = string.Empty;
		int counter = 0;
		// Walks digits right to left, inserting a dot before every third digit already placed.
		for(int i=digits.Length-1; i>=0; i--) {
			if(counter > 0 && counter%3 == 0) {
				value = "." + value;
			}
			value = digits[i] + value;
			counter++;
		}
		return "$" + value;
	}
}
