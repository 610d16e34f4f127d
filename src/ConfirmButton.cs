/*
 * Confirmation dialog button: Ok calls ShopMenu.Confirm and Cancel calls Cancel(true). Either one
 * then hides the dialog's parent object.
 */
using UnityEngine;

public class ConfirmButton : MonoBehaviour
{	
	public enum ConfirmButtonType{Ok, Cancel};
	public ConfirmButtonType type;
	public ShopMenu manager;
	public GameObject parent;

	private void OnMouseDown()
    {
    	switch(type)
    	{
    		case ConfirmButtonType.Ok:
    			manager.Confirm();
    			break;

    		case ConfirmButtonType.Cancel:
    			manager.Cancel(true);
    			break;
    	}
    	parent.SetActive(false);
    }
}
