using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Unity Ads rewarded videos, on the GameManager's GameObject. A finished video pays the save and
/// starts the minigame GameManager.Video is waiting for; a skipped or failed one cancels the wait.
/// </summary>
public class UnityAdsHelper : MonoBehaviour {

	public string gameId;

	protected static float timeScale = 1;

	public static bool isInitialized {
		get { return Advertisement.isInitialized; }
	}

	public void Init(){

		if(!Advertisement.isInitialized)
			Advertisement.Initialize(gameId);
	}

	public static bool isReady(string zoneId){

		return Advertisement.IsReady(zoneId);
	}

	public static void ShowAd(string zoneId, bool pauseGameDuringAd){

		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;

		// The game stands still until the ad reports back.
		timeScale = Time.timeScale;

		if(pauseGameDuringAd)
			Time.timeScale = 0;

		Advertisement.Show(zoneId, options);
	}

	private static void HandleShowResult(ShowResult result){

		Time.timeScale = timeScale;

		GoogleAnalytics.Client.SendEventHit("Advertisement", "UnityAds", "Video " + result, -1);

		if(result == ShowResult.Finished){
			GameManager.instance.GetActualSave().Video();
			GameManager.instance.PlayMinigame();
		}
		else{
			GameManager.instance.CancelWaiting();
		}
	}
}
