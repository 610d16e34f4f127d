/*
 * Applies an AI behaviour when triggered: to the assigned factory if there is one, otherwise to
 * the AIController on the root of the entering collider.
 */
using UnityEngine;

/*! @brief Class CharacterAction extends from TriggerAction */
public class CharacterAction : TriggerAction 
{
    public Factory factory;
    public AIController.AIBehaviour behaviour;
    
    protected override void Action(Collider other, Trigger.TriggerType triggerType) 
    {
	    if(!factory)
	    {
	        AIController ai = other.transform.root.GetComponent<AIController>();
	        // Colliders whose root has no AIController are ignored.
	        if(ai)
	        {
		        ai.SetBehaviour(behaviour);
	        }
	    }
	    else
	    {
		    factory.SetBehaviour(behaviour);
	    }
    }
}
