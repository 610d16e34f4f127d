/*
 * For selected levels 1 and 7, a click keeps the screen awake, shows loading and loads the
 * selected level directly; any other level uses the base TransitionButton click.
 */
using UnityEngine;

public class CampaignTransition : TransitionButton 
{	
	protected override void OnMouseDown()
	{
		if (GameManager.instance.GetSelectedLevel() == 1 || GameManager.instance.GetSelectedLevel() == 7) 
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			manager.PlaySound(touchSound);
			manager.Loading(-1);
			GameManager.instance.LoadSelectedLevel();
		} 
		else 
		{
			base.OnMouseDown();
		}
	}
}
