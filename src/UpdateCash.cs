using UnityEngine;

/// <summary>
/// Shows the current save's money each frame, formatted the same way as Trader.ToCashString.
/// </summary>
public class UpdateCash : MonoBehaviour {

	public EffectManager cash;

	void Update() {
		cash.Text = ToCashString();
	}

	protected string ToCashString() {
		string zero = GameManager.instance.GetActualSave().GetMoney().ToString();
		string value = string.Empty;
		int mod = 0;
		for(int i=zero.Length-1; i>=0; i--) {
			if(mod > 0 && mod%3 == 0) {
				value = "." + value;
			}
			value = zero[i] + value;
			mod++;
		}
		return "$" + value;
	}
}
