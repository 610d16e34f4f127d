/*
 * Toggle for buying an extra life, where the ok sprite's enabled flag is the selection and is
 * copied to the WanderRotate on each change. OnEnable shows the cost and drops a selection the
 * money no longer covers. A click deselects; otherwise it selects if money reaches
 * SaveGame.EXTRALIFE, or plays the cost animation and the negative sound.
 */
using UnityEngine;

public class ExtraLife : MonoBehaviour 
{
	public EffectManager cost;
	public SpriteRenderer ok;
	public WanderRotate wanderer;
	public AudioSource audioSource;
	public AudioClip selected, unselected, negative;

	private void OnEnable()
	{
		cost.Text = "$" + SaveGame.EXTRALIFE.ToString();
		SaveGame save = GameManager.instance.GetActualSave();
		if (ok.enabled && save.GetMoney() < SaveGame.EXTRALIFE)
			ok.enabled = false;
		wanderer.Set(ok.enabled);
	}

	private void OnMouseDown()
    {
    	AudioClip clip = (!ok.enabled) ? selected : unselected;
    	if (!ok.enabled)
    	{
    		SaveGame save = GameManager.instance.GetActualSave();
    		if (save.GetMoney() < SaveGame.EXTRALIFE)
    		{
    			cost.PlayAnimation(0);
    			clip = negative;
    		}
    		else
    			ok.enabled = true;
    	}
    	else
    		ok.enabled = false;
    	wanderer.Set(ok.enabled);
    	audioSource.PlayOneShot(clip, GameManager.instance.GetVolume());
    }
}
