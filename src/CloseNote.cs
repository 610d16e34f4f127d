/*
 * Closes the assigned NoteManager when this object is clicked.
 */
using UnityEngine;

public class CloseNote : MonoBehaviour 
{	
	public NoteManager manager;

	private void OnMouseDown()
    {
    	manager.Close();
    }
}
