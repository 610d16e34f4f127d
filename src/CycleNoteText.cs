/*
 * Arrow for paging note text. Set gives it the NoteManager and an index, and a click passes that
 * index to NoteManager.Back or Next according to type. Set must run before any click, since
 * manager is only assigned there.
 */
using UnityEngine;

public class CycleNoteText : MonoBehaviour
{
	public enum CycleNoteType{Back, Next};
	public CycleNoteType type;

	protected NoteManager manager;
	protected int index;

	public void Set(NoteManager manager, int index)
	{
		this.manager = manager;
		this.index = index;
	}

	private void OnMouseDown()
    {
    	switch(type)
    	{
    		case CycleNoteType.Back:
    			manager.Back(index);
    			break;

    		case CycleNoteType.Next:
    			manager.Next(index);
    			break;
    	}
    }
}
