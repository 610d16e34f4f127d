using UnityEngine;

/*! @brief Class CameraAction extends from TriggerAction */
public class CameraAction : TriggerAction 
{
    public MovieMaker director;
    
    /// <summary>
    /// Starts the assigned camera sequence each time the trigger fires.
    /// </summary>
    protected override void Action(Collider other, Trigger.TriggerType triggerType) 
    {
        director.Init();
    }
}
