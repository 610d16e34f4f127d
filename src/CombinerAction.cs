/*
 * Enables, disables or toggles every object that a MeshCombiner reports as combined, each time the
 * inherited trigger fires.
 */
using UnityEngine;

public class CombinerAction : TriggerAction 
{
    public enum ActivateState
    {  
        Enable,
        Disable,
        Switch
    }
    
    public ActivateState action = ActivateState.Enable;
    
    public MeshCombiner combiner;
    protected GameObject[] combined;
    
    void Start()
    {
        // The list is read once in Start, so Action relies on Start having run and sees the
        // combiner's result from that moment.
        combined = combiner.GetCombined();
    }
    
    protected override void Action(Collider other, Trigger.TriggerType triggerType) 
    {
        foreach(GameObject go in combined)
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
                // Switch flips each object by its own state, so a mix of active and inactive
                // objects stays mixed, just inverted.
                go.SetActive(!go.activeSelf);
                break;
            }
        }
    }
}
