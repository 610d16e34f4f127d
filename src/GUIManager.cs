/*
 * Drives the touch HUD: it toggles control areas and buttons as play modes change, shows animated
 * messages, ammo counts, time and score, and tints a state overlay. AmmoButton slots are gathered
 * once in Awake; ClearMagazines empties them, SetMagazine fills a slot, and only enabled slots are
 * touched by selection and pool updates. Each slot is expected to hold two EffectManager children,
 * the first animated when its count changes or it is selected, the second kept with the same text.
 * Finish and Stop tear the controls down; Play, SniperMode and DoubleMode swap which input areas
 * are live.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	public GameObject moveArea;
	public GameObject lookArea;
	public GameObject sniperArea;
	
	public GameObject shotButton;
	public GameObject laserButton;
	public GameObject launcherButton;
	public GameObject aimButton;
	
	public GameObject leftArea;
	public GameObject rightArea;
	
	public GameObject meleeArea;
	
	public Transform missionPos;
	
	public EffectManager messageText;
	
	public ChangeWeaponManager changeWeapon;
	public EffectManager timeText;
	public EffectManager scoreText;
	
	protected AmmoButton[] magazines;
	public EffectManager bullets;
	public EffectManager magazine;
	
	public GameObject finishWindow;
	public GameObject deadWindow;
	
	public PauseButton pause;
	protected Color desiredColor;
	public SpriteRenderer stateScreen;
	
	public Sprite aimSprite;
	public Sprite doubleSprite;
	
	public GameObject trader;
	
	
	void Awake() {
		// Width scales with aspect ratio against a 1.6 base: a 16:9 screen gives 1.778/1.6 ≈ 1.11,
		// a 16:10 screen exactly 1.
		float w = ((float)Screen.width / (float)Screen.height)/1.6f;
		transform.localScale = new Vector3(w, 1, 1);
		
		// Collected once, so slots must already be children at Awake.
		magazines = GetComponentsInChildren<AmmoButton>();
	}
	
	// Use this for initialization
	void Start () {
		bullets.GetComponent<Renderer>().sortingOrder = 5;
		magazine.GetComponent<Renderer>().sortingOrder = 5;
	}
	
	void Update() {
		// Each frame the overlay eases toward desiredColor, so a color forced through
		// SetStateScreen drifts back to it afterwards.
		SetStateScreen(desiredColor);
	}
	
	public void Stop() {
		sniperArea.SetActive(false);
		moveArea.SetActive(false);
		lookArea.SetActive(false);
	}
	
	public void CanPause(bool cp) {
		// The pause itself slows time; its open panel keeps the button, the way to resume.
		cp = cp || pause.options.activeSelf;
		// A disabled pause button stays visible at half alpha.
		pause.sprite.color = new Color(1f, 1f, 1f, cp ? 1f : 0.5f);
		pause.enabled = cp;
	}
	
	public void ShowTrader(float discount) {
		trader.SetActive(true);
		trader.GetComponentInChildren<Trader>().discount = discount;
	}
	
	public void Finish(bool dead = false, bool fail = false) {
		sniperArea.SetActive(false);
		moveArea.SetActive(false);
		lookArea.SetActive(false);
		
		laserButton.SetActive(false);
		launcherButton.SetActive(false);
		SetAimButton(false);
		
		shotButton.SetActive(false);
		
		leftArea.SetActive(false);
		rightArea.SetActive(false);
		
		meleeArea.SetActive(false);
		
		messageText.gameObject.SetActive(false);
		changeWeapon.gameObject.SetActive(false);
		
		bullets.gameObject.SetActive(false);
		magazine.gameObject.SetActive(false);
		
		pause.gameObject.SetActive(false);
		
		timeText.GetComponent<Renderer>().enabled = false;
		scoreText.GetComponent<Renderer>().enabled = false;
		
		foreach (AmmoButton ab in magazines) {
			ab.gameObject.SetActive(false);
		}
		
		finishWindow.SetActive(!dead);
		deadWindow.SetActive(dead);
		
		// Only a death with fail set changes the dead window's text; a plain death keeps its own.
		if (dead && fail) {
			deadWindow.GetComponentInChildren<EffectManager>().Text = "You fail!";
		}
	}
	
	public void Play() {
		moveArea.SetActive(true);
		lookArea.SetActive(true);
	}
	
	public void SniperMode(bool active) {
		sniperArea.SetActive(active);
		moveArea.SetActive(!active);
		lookArea.SetActive(!active);
	}
	
	public void SetMessage(string message, float speed = 1.0f) {
		messageText.Text = message;
		messageText.m_animation_speed_factor = speed;
		
		messageText.ResetAnimation();
		messageText.PlayAnimation();
	}
	
	public void DoubleMode(bool active) {
		leftArea.SetActive(active);
		rightArea.SetActive(active);
		
		moveArea.SetActive(!active);
		lookArea.SetActive(!active);
	}
	
	public void SetSelectedMagazine(int index) {
		for (int i = 0; i < magazines.Length; i++) {
			if (magazines[i].enabled) {
				// The selected slot is opaque and plays its first effect; others drop to 40% alpha
				// and play the second instead.
				magazines[i].sprite.color = (magazines[i].ammo == index) ? Color.white : new Color(1f, 1f, 1f, 0.4f);
				
				EffectManager[] ems = magazines[i].GetComponentsInChildren<EffectManager>();
				
				if (magazines[i].ammo == index) {
					ems[0].PlayAnimation();
					ems[1].ResetAnimation();
				}
				else {
					ems[0].ResetAnimation();
					ems[1].PlayAnimation();
				}
			}
		}
	}
	
	public void UpdatePool(Weapon.WpnType weaponNow) {
		foreach (AmmoButton ab in magazines) {
			if (ab.enabled) {
				int pool = GameManager.instance.GetAmmoCount(weaponNow, ab.ammo);
				EffectManager[] ems = ab.GetComponentsInChildren<EffectManager>();
				
				string pTxt = ems[0].Text;
				
				// Text is rewritten only when the count differs, so the pop animation fires on
				// change rather than on every call.
				if (pTxt != pool.ToString ()) {
					ems[0].SetText(pool.ToString (), false);
					ems[0].PlayAnimation();
					
					ems[1].SetText(pool.ToString (), false);
				}
			}
		}
	}
	
	public void UpdatePool(Weapon.WpnType weaponNow, int ammoIndex) {
		foreach (AmmoButton ab in magazines) {
			// Same as the overload above but limited to the slot whose ammo matches ammoIndex.
			if (ab.enabled && ab.ammo == ammoIndex) {
				int pool = GameManager.instance.GetAmmoCount(weaponNow, ab.ammo);
				EffectManager[] ems = ab.GetComponentsInChildren<EffectManager>();
				
				string pTxt = ems[0].Text;
				
				if (pTxt != pool.ToString ()) {
					ems[0].SetText(pool.ToString (), false);
					ems[0].PlayAnimation();
					
					ems[1].SetText(pool.ToString (), false);
				}
			}
		}
	}
	
	public void SetAmmo(int index, Magazine mag, bool play = false) {
		int ammo = mag.GetBullets();
		int capacity = mag.capacity;
		
		// The pool shown is capped at 999 and floored at 0.
		int pool = Mathf.Clamp(mag.GetTotalBullets(), 0, 999);
		EffectManager[] ems = magazines[index].GetComponentsInChildren<EffectManager>();
		
		string pTxt = ems[0].Text;
	
		if  (pTxt != pool.ToString ()) {
			ems[0].SetText(pool.ToString(), false);
			ems[0].PlayAnimation();
			ems[1].SetText(pool.ToString (), false);
		}
			
		// The bullet count animates every call, while the capacity text animates only when it
		// changes or play is set.
		bullets.Text = ammo.ToString();
		bullets.PlayAnimation();
		
		string c = "/" + capacity.ToString();
		
		if (play || magazine.Text != c) {
			magazine.Text = c;
			magazine.PlayAnimation();
		}
		
		GameManager.instance.areaManager.Resize(play);
	}
	
	public void ClearMagazines() {
		bullets.ResetAnimation();
		magazine.ResetAnimation();
		
		for (int i = 0; i < magazines.Length; i++) {
			magazines[i].enabled = false;
			magazines[i].sprite.enabled = false;
			
			EffectManager[] ems = magazines[i].GetComponentsInChildren<EffectManager>();
			
			ems[0].ResetAnimation();
			ems[1].ResetAnimation();
		}
	}
	
	public void SetMagazine(Sprite sprite, int pos) {
		magazines[pos].enabled = true;
		magazines[pos].sprite.enabled = true;
		magazines[pos].sprite.sprite = sprite;
		// Slot position doubles as ammo index, which SetSelectedMagazine and UpdatePool compare
		// against.
		magazines[pos].ammo = pos;
	}
	
	public void SwitchWeapon(GunController[] wpns, int last, int now, int next) {
		changeWeapon.Change(wpns, last, now, next);
		GameManager.instance.areaManager.Resize(true);
	}
	
	public void ShowLaser(bool show = true) {
		laserButton.SetActive(show);
	}
	
	public void ShowLauncher(bool show) {
		launcherButton.SetActive(show);
	}
	
	public void ShowMelee(bool show) {
		meleeArea.SetActive(show);
		
		// Showing melee hides the shot and aim buttons; hiding it does not bring them back.
		if (show)
			shotButton.SetActive(false);
		
		if (show)
			SetAimButton(false);
	}
	
	public void ActiveLauncher(bool active) {
		launcherButton.GetComponent<SpriteRenderer>().color = active ? Color.white : new Color(1f, 1f, 1f, 0.5f);
	}
	
	public void SetAimButton(bool b, Weapon.WpnType wpnType = Weapon.WpnType.Nothing) {
		aimButton.SetActive(b);
		if (b) {
			SpriteRenderer aimRenderer = aimButton.GetComponent<SpriteRenderer>();
			aimRenderer.sprite = (wpnType == Weapon.WpnType.DoubleRevolver || wpnType == Weapon.WpnType.DoubleUzi)? doubleSprite : aimSprite;
		}
	}
	
	public void SetFireMode(bool show, Weapon.WpnType wpnType = Weapon.WpnType.Nothing) {
		SetAimButton(show, wpnType);
		// Aim and shot buttons are exclusive: one shows and the other hides.
		shotButton.SetActive(!show);
	}
	
	public void SetDesiredColor(Color color) {
		desiredColor = color;
	}
	
	public void SetTimeScore(float time, float score) {
		timeText.Text = ToTimeString(time);
		scoreText.Text = ToScoreString(score);
	}
	
	public void SetStateScreen(Color color, bool force = false) {
		if (force) {
			stateScreen.color = color;
		}
		else {
			// Moving a fraction deltaTime*0.5 of the gap each frame gives an approach that slows
			// as it nears the target; force snaps at once.
			stateScreen.color = Color.Lerp(stateScreen.color, color, Time.deltaTime * 0.5f);
		}
	}
	
	protected string ToTimeString(float t) {
		// 125.7 seconds gives m=2, s=5, shown as 02:05; minutes are not capped, so 6000 seconds
		// shows 100:00.
		int m = Mathf.FloorToInt(t / 60f);
		int s = Mathf.FloorToInt(t - (m * 60f));
		
		string mT = (m < 10) ? "0" + m : m.ToString ();
		string sT = (s < 10) ? "0" + s : s.ToString ();
		
		return mT + ":" + sT;
	}
	
	protected string ToScoreString(float s) {
		string digits = Mathf.RoundToInt(s).ToString();
		// Pads to six digits: 1234.6 rounds to 1235 and becomes 001235; longer values are left as
		// they are.
		int n = 6 - digits.Length;
		
		for (int x = 0; x < n; x++) {
			digits = "0" + digits;
		}
		
		return digits;
	}
}
