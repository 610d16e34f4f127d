/*
 * Starts bullet time through the game's time manager with this component's scale, duration and
 * fade times when triggered.
 */
using UnityEngine;

public class BulletTimeAction : TriggerAction 
{
    public float timeScale = 0.5f;
    public float duration = 5;
    
    public float fadeIn = 1;
    public float fadeOut = 1;
    
    protected override void Action(Collider other, Trigger.TriggerType triggerType) 
    {
	    GameManager.instance.timeManager.BulletTime(timeScale, duration, fadeIn, fadeOut);
    }
}
