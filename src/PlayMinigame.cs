using UnityEngine;

public class PlayMinigame : Button {

	public Minigames games;
	public WifiMessage wifiMessage;

	protected EffectManager effManager;

	public int level = -1;
	public int price = 100;

	/// <summary>
	/// Shows the minigame's price, or "Advertisement" when the player cannot afford it. A tap
	/// either pays and loads the minigame scene, or registers with Minigames and shows an ad so
	/// that Minigames.Play can call PlayMiniGame later.
	/// </summary>
	protected void OnEnable() {
		EffectManager[] effs = GetComponentsInChildren<EffectManager>();
		foreach(var eff in effs) {
			if(eff.name == "Price") {
				effManager = eff;
				break;
			}
		}

		// A child EffectManager named "Price" must exist, because effManager is used without a
		// check.
		effManager.Text = price > GameManager.instance.GetActualSave().GetMoney() ? "Advertisement" : '$' + price.ToString();
		effManager.PlayAnimation(0f);
	}

	protected override void OnMouseDown () {
		base.OnMouseDown();
		int money = GameManager.instance.GetActualSave().GetMoney();
		if(price > money) {
			if(Application.internetReachability != NetworkReachability.NotReachable) {

				games.Request(this);
				if(!manager) {
					transform.parent.FindChild("Loading").gameObject.SetActive(true);
				}
				else {
					manager.OnlyLoading();
				}

				// For example, with money 50 and price 100: if 50 + SaveGame.POPUP is still below
				// 100, a video is requested, otherwise a pop-up.
				if(money + SaveGame.POPUP < price) {
					GameManager.instance.Video();
				}
				else {
					GameManager.instance.PopUp();
				}
			}
			else {
				wifiMessage.Play();
			}
		}
		else {
			if(!manager) {
				transform.parent.FindChild("Loading").gameObject.SetActive(true);
			}
			else {
				manager.OnlyLoading();
			}
			PlayMiniGame();
		}
	}

	public void PlayMiniGame() {
		GameManager.instance.ExtraLife(false);
		GameManager.instance.GetActualSave().PlayMiniGame(price);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// A negative level reloads the scene that is currently loaded.
		if(level < 0) {
			level = Application.loadedLevel;
		}
		if(manager) {
			manager.Loading();
		}
		GameManager.instance.LoadLevel(level);
	}

}
