/*
 * On click, asks the Google Play saved-games manager to delete every available snapshot by title,
 * and ignores further clicks until a removal callback clears the flag.
 */
using UnityEngine;

public class BorrarSave : MonoBehaviour {
	
	
	private bool destroying;
	
	void Start () {
		GooglePlaySavedGamesManager.ActionGameSaveRemoved += ActionGameSaveRemoved;
	}
	
	
	void ActionGameSaveRemoved(GP_DeleteSnapshotResult result) {
		Debug.Log("ActionGameSaveRemoved: " + result.message);
		// The first removal result, not the last, re-enables clicking.
		destroying = false;
	}
	
	

	
	void OnMouseDown () {
		
		if (!destroying) {
			
			// Only deletes that are sent have a removal callback to wait for.
			destroying = SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves.Count > 0;
			
			foreach (GP_SnapshotMeta snap in SA_Singleton<GooglePlaySavedGamesManager>.instance.AvailableGameSaves) {
				Debug.Log(snap.Title + ": " + snap.Description);
				SA_Singleton<GooglePlaySavedGamesManager>.instance.DeleteSpanshotByName(snap.Title);
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Unsubscribing keeps the static event from calling into a destroyed object.
	/// </summary>
	void OnDestroy() {
		GooglePlaySavedGamesManager.ActionGameSaveRemoved -= ActionGameSaveRemoved;
	}
}
