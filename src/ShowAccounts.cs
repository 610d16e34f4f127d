/*
 * Builds a scrollable list of account entries whenever it is enabled: the current account sits on
 * top, the other device accounts go below it, and each entry is spawned from a prefab and tracked
 * so touch drags can move it and disabling can destroy it. Picking an entry logs in through
 * GameManager and hides the list, and while enabled the list registers itself on the root
 * MenuManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowAccounts : MonoBehaviour {
	public GameObject accountPrefab;
	
	protected List<Account> accountOptions = new List<Account>();
	protected float scroll = 0;
	protected float maxScroll = 1;
	
	public void SelectAndHide(string selected) {
		GameManager.instance.Login (selected);
		gameObject.SetActive (false);
	}
	
	public void Hide() {
		gameObject.SetActive (false);		
	}
	
	void Update() {
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Moved) {
				// Drag distance is measured in screen heights, so a full-height swipe adds 1
				// before clamping to 0..maxScroll.
				scroll += touch.deltaPosition.y / Screen.height;
				scroll = Mathf.Clamp(scroll, 0, maxScroll);
				foreach (Account a in accountOptions)
					a.Move(scroll);
			}
		}
	}
	
	void OnEnable() {
		scroll = 0;
		float offset = 1.5f;
		Vector3 pos = new Vector3(0, offset, 0);
		string current = GameManager.instance.GetCurrentAccount();

		if (current != null)
			CreateOption(current, pos);

		string[] accounts = GameManager.instance.GetDeviceAccounts();
		foreach (string account in accounts)
			if (account != current) {
				// Entries step down 1.5 units, so with a current account the first other one lands
				// at y = 0 and the next at -1.5.
				pos.y -= offset;
				CreateOption(account, pos);
			}

		transform.root.GetComponent<MenuManager>().accounts = this;

		// Example: 5 accounts give (5 - 2) * 1.5 - 1.5 = 3; three or fewer give 0 or less, which
		// clamps to 0.
		maxScroll = (accounts.Length - 2) * offset - offset; 
		if (maxScroll < 0)
			maxScroll = 0;
	}
	
	void OnDisable() {
		for (int i = accountOptions.Count - 1; i >= 0; i--)
			Destroy(accountOptions[i].gameObject);
		transform.root.GetComponent<MenuManager>().accounts = null;
		accountOptions.Clear();
	}
	
	protected void CreateOption(string user, Vector3 position) {
		GameObject instance = (GameObject) Instantiate(accountPrefab, Vector3.zero, Quaternion.identity);	
		instance.transform.parent = transform;
		instance.transform.localPosition = position;
		instance.transform.localScale = Vector3.one;
		Account account = instance.GetComponent<Account>();
		account.SetAccount(this, user);
		accountOptions.Add(account);
	}

	public void Scroll(float y) {
		foreach (Account account in accountOptions)
			account.transform.localPosition += Vector3.up * y;
	}
}
