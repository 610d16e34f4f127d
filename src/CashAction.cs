/*
 * Pays a cash amount when triggered: to the Waves object given through Set if there is one,
 * otherwise straight into the current save's money.
 */
using UnityEngine;

/*! @brief A class to get cashes with triggers */
public class CashAction : TriggerAction 
{
    public int cash = 25;
    
    protected Waves waves;
    
    public void Set(Waves waves, int cash)
    {
	    this.waves = waves;
	    this.cash = cash;
	    // Set also writes the amount into the child EffectManager's text.
	    GetComponentInChildren<EffectManager>().Text = cash + "";
    }
    
    protected override void Action(Collider other, Trigger.TriggerType triggerType) 
    {
	    if(waves)
		    waves.GetCash(cash);
	    else
	        GameManager.instance.GetActualSave().AddMoney(cash);
    }
}
