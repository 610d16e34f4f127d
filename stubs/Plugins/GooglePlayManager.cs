// Plain stand-in for the Google Play plugin's player services: the device's accounts (from
// PluginHost.DeviceAccounts), the signed-in player, achievements, leaderboards and gift requests.
// The service keeps what it is told, and the screens it shows, so that they can be read back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayResult
{
	public bool isSuccess;
	public string message;

	public GooglePlayResult(bool isSuccess, string message)
	{
		this.isSuccess = isSuccess;
		this.message = message;
	}
}

public class GooglePlayerTemplate
{
	public string playerId;
	public bool hasIconImage;
	public Texture2D icon;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;
	public static event Action<GooglePlayResult> ActionGiftRequestSent;

	public List<string> deviceGoogleAccountList = new List<string>();
	public string currentAccount;
	public GooglePlayerTemplate player;
	public Dictionary<string, GooglePlayerTemplate> players = new Dictionary<string, GooglePlayerTemplate>();

	// What the signed-in players were told, read back by tests: unlocked achievement ids, the steps
	// of incremental achievements, the best score per leaderboard, and the gift requests sent.
	public readonly HashSet<string> unlockedAchievements = new HashSet<string>();
	public readonly Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
	public readonly Dictionary<string, long> leaderboardScores = new Dictionary<string, long>();
	public readonly List<string> giftRequests = new List<string>();
	// The Play screens shown ("achievements", "leaderboards"): they open only while a player is signed in.
	public readonly List<string> shownUIs = new List<string>();

	public void RetrieveDeviceGoogleAccounts()
	{
		deviceGoogleAccountList = new List<string>(PluginHost.DeviceAccounts);
		if (ActionAvailableDeviceAccountsLoaded != null)
			ActionAvailableDeviceAccountsLoaded(deviceGoogleAccountList);
	}

	internal void SignedIn(string account)
	{
		currentAccount = account;
		player = null;
		if (account == null)
			return;
		player = new GooglePlayerTemplate();
		player.playerId = "player-" + PluginHost.DeviceAccounts.IndexOf(account);
		players[player.playerId] = player;
	}

	public void showAchievementsUI()
	{
		if (GooglePlayConnection.Connected)
			shownUIs.Add("achievements");
	}

	public void showLeaderBoardsUI()
	{
		if (GooglePlayConnection.Connected)
			shownUIs.Add("leaderboards");
	}

	public void LoadAchievements()
	{
		if (ActionAchievementsLoaded != null)
			ActionAchievementsLoaded(Answer());
	}

	public void UnlockAchievement(string achievementId)
	{
		if (GooglePlayConnection.Connected)
			unlockedAchievements.Add(achievementId);
	}

	public void IncrementAchievement(string achievementId, int numsteps)
	{
		if (!GooglePlayConnection.Connected)
			return;
		int steps;
		achievementSteps.TryGetValue(achievementId, out steps);
		achievementSteps[achievementId] = steps + numsteps;
	}

	// A leaderboard keeps each player's best score.
	public void SubmitScore(string leaderboardId, long score)
	{
		long best;
		if (GooglePlayConnection.Connected && (!leaderboardScores.TryGetValue(leaderboardId, out best) || score > best))
			leaderboardScores[leaderboardId] = score;
	}

	// Sends the gift to the player's friends; the request succeeds while a player is signed in.
	public void SendGiftRequest(string description, Texture2D icon)
	{
		GooglePlayResult result = Answer();
		if (result.isSuccess)
			giftRequests.Add(description);
		if (ActionGiftRequestSent != null)
			ActionGiftRequestSent(result);
	}

	static GooglePlayResult Answer()
	{
		return GooglePlayConnection.Connected ? new GooglePlayResult(true, "SUCCESS") : new GooglePlayResult(false, "SIGN_IN_REQUIRED");
	}

	internal static void Reset()
	{
		Drop();
		ActionAvailableDeviceAccountsLoaded = null;
		ActionAchievementsLoaded = null;
		ActionGiftRequestSent = null;
	}
}
