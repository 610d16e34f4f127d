/*
 * Runs the screen for earning money. It shows the balance and the reward amounts, and each frame
 * it keeps the daily and gift locks matched to GameManager. Each handler asks GameManager for a
 * reward and, on success, starts Effects, which plays a sound and animates the balance after about
 * a second. While the inApp panel is open, every handler returns at once. Buy opens the panel and
 * disables the other offers' colliders, and ConfirmBuy or CancelBuy closes it again.
 */
using UnityEngine;
using System.Collections;

public class MoreMoney : MonoBehaviour {

	public EffectManager cash;

	public GameObject lockDaily;
	public GameObject lockGift;

	public AudioSource audioSource;
	public AudioClip addMoneySound;

	public WifiMessage wifiMessage;

	public EffectManager bannerText;
	public EffectManager popUpText;
	public EffectManager videoText;
	public EffectManager giftText;
	public EffectManager buyText;
	public EffectManager dailyText;

	public GameObject inApp;
	public GameObject backButton;

	// Use this for initialization
	void Start () {
		float rewardPerSec = 0.33333334f;
		// This keeps one decimal place: 0.33333334 × 10 = 3.33, floored to 3, divided by 10 gives
		// the label "$0.3 / SEC".
		rewardPerSec = Mathf.FloorToInt(10f * rewardPerSec) / 10f;
		bannerText.Text = "$" + rewardPerSec.ToString() + " / SEC";
		popUpText.Text = "$" + SaveGame.POPUP.ToString();
		videoText.Text = "$" + SaveGame.VIDEO.ToString();
		giftText.Text = "$" + SaveGame.GIFT.ToString() + " / Day";
		buyText.Text = "10k - 500k";
		dailyText.Text = "$" + SaveGame.DAILY.ToString() + " / Day";
	}
	
	// Update is called once per frame
	void Update () {
		cash.Text = ToCashString(GameManager.instance.GetActualSave().GetMoney());
		lockDaily.SetActive(!GameManager.instance.CanDaily());
		lockGift.SetActive(!GameManager.instance.CanGift());
	}

	protected string ToCashString(int cash) {
		string stringA = cash.ToString();
		string stringB = string.Empty;
		int pos = 0;
		// Digits are copied from the right, with a dot before every third, so 1234567 becomes
		// "$1.234.567" and 999 stays "$999".
		for(int i = stringA.Length - 1; i >= 0; i--) {
			if(pos > 0 && pos % 3 == 0) {
					stringB = '.' + stringB;
			}
			stringB = stringA[i] + stringB;
			pos++;
		}
		return "$" + stringB;
	}

	protected bool CheckConnection() {
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			wifiMessage.Play();
			return false;
		}
		return true;
	}

	public void Banner() {
		if(inApp.activeSelf) {
			return;
		}
		GameManager.instance.SetBanner();
		StartCoroutine("Effects");
	}

	public void PopUp() {
		if(inApp.activeSelf) {
			return;
		}
		// Short-circuiting means an offline tap only shows the wifi message and never checks the
		// ad.
		if(CheckConnection() && GameManager.instance.IsPopUpLoaded()) {
			GameManager.instance.PopUp();
			StartCoroutine("Effects");
		}
	}

	public void Video() {
		if(inApp.activeSelf) {
			return;
		}
		if(CheckConnection() && GameManager.instance.isVideoLoaded()) {
			GameManager.instance.Video();
			StartCoroutine("Effects");
		}
	}

	protected void SetGenerics(bool b) {
		// Only the banner's parent is tested, so all six offer parents must carry the same kind of
		// collider, 3D or 2D.
		if(bannerText.transform.parent.GetComponent<Collider>()) {
			bannerText.transform.parent.GetComponent<Collider>().enabled = b;
			popUpText.transform.parent.GetComponent<Collider>().enabled = b;
			videoText.transform.parent.GetComponent<Collider>().enabled = b;
			giftText.transform.parent.GetComponent<Collider>().enabled = b;
			buyText.transform.parent.GetComponent<Collider>().enabled = b;
			dailyText.transform.parent.GetComponent<Collider>().enabled = b;
		}
		else {
			bannerText.transform.parent.GetComponent<BoxCollider2D>().enabled = b;
			popUpText.transform.parent.GetComponent<BoxCollider2D>().enabled = b;
			videoText.transform.parent.GetComponent<BoxCollider2D>().enabled = b;
			giftText.transform.parent.GetComponent<BoxCollider2D>().enabled = b;
			buyText.transform.parent.GetComponent<BoxCollider2D>().enabled = b;
			dailyText.transform.parent.GetComponent<BoxCollider2D>().enabled = b;
		}
	}

	public void Buy() {
		if(inApp.activeSelf) {
			return;
		}
		if(CheckConnection()) {
			SetGenerics(false);
			inApp.SetActive(true);
			// With the back button hidden, the panel can only be left through ConfirmBuy or
			// CancelBuy.
			backButton.SetActive(false);
		}
	}

	public void ConfirmBuy() {
		SetGenerics(true);
		inApp.SetActive(false);
		backButton.SetActive(true);
		StartCoroutine("Effects");
	}

	public void CancelBuy() {
		SetGenerics(true);
		inApp.SetActive(false);
		backButton.SetActive(true);
	}

	public void Gift() {
		if(inApp.activeSelf) {
			return;
		}
		// A gift needs three things: a network connection, a connected Google Play session and
		// GameManager.CanGift.
		if(CheckConnection() && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && GameManager.instance.CanGift()) {
			GameManager.instance.Gift();
			StartCoroutine("Effects");
		}
	}

	public void Daily() {
		if(inApp.activeSelf) {
			return;
		}
		// Effects runs only if the lock was off before this tap. The lock then takes the inverse
		// of UseDaily's result, and Update also resets it from CanDaily on every frame.
		if(lockDaily.activeSelf == false) {
			StartCoroutine("Effects");
		}
		lockDaily.SetActive(!GameManager.instance.UseDaily());
	}

	protected IEnumerator Effects() {

		// The sound and cash animation wait for the end of the frame and then one second of scaled
		// time.
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1f);

		audioSource.PlayOneShot(addMoneySound, GameManager.instance.GetVolume(1f));

		cash.PlayAnimation(0f);

	}
}
