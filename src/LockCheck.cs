using UnityEngine;

public class LockCheck : MonoBehaviour {

	public enum LockType { PopUp, Video }

	public LockCheck.LockType type;

	protected SpriteRenderer lockSprite;

	// Use this for initialization
	void Start () {
		lockSprite = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		bool open = false;
		if(type == LockCheck.LockType.PopUp) {
			open = GameManager.instance.IsPopUpLoaded();
		}
		else {
			open = GameManager.instance.isVideoLoaded();
		}
		// Once the ad is loaded the lock fades toward transparent white, and it snaps back to
		// opaque white when the ad is not loaded. Real time keeps the fade speed the same while
		// the game is slowed or stopped.
		lockSprite.color = open ? Color.Lerp(lockSprite.color, new Color(1f, 1f, 1f, 0f), Time.unscaledDeltaTime * 2f) : Color.white;
	}
}
