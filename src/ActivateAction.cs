/*
 * Sets one GameObject active, inactive or flipped each time the inherited trigger fires, with the
 * choice made by the action field.
 */
using UnityEngine;

public class ActivateAction : TriggerAction 
{
    public enum ActivateState
    {  
        Enable,
        Disable,
        Switch
    }
    
    public ActivateState action = ActivateState.Enable;
    
    public GameObject go;
    
    protected override void Action(Collider other, Trigger.TriggerType triggerType) 
    {
        switch(action)
        {
            case ActivateState.Enable:
            go.SetActive(true);
            break;
            
            case ActivateState.Disable:
            go.SetActive(false);
            break;
            
            case ActivateState.Switch:
            // Switch reads the object's own active flag, so an object under an inactive parent
            // still flips its own setting.
            go.SetActive(!go.activeSelf);
            break;
        }
    }
}
