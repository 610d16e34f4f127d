// Plain stand-in for what the outside plugins take from the device and the stores: the settings the
// stand-ins in this folder read (each with an environment variable default) and Reset, which puts
// every stand-in back to its starting state.
using System;
using System.Collections.Generic;

public static class PluginHost
{
	// The device's Google accounts, as RetrieveDeviceGoogleAccounts reports them.
	// PLUGINS_DEVICE_ACCOUNTS: comma-separated; default one plain account.
	public static List<string> DeviceAccounts { get; set; }

	// Where the saved-games stand-in keeps one file per snapshot name. PLUGINS_SAVED_GAMES.
	public static string SavedGamesFolder { get; set; }

	// The billing store's products and their price text. PLUGINS_STORE_PRICES: "sku=price;sku=price".
	public static Dictionary<string, string> StorePrices { get; set; }

	// The settings only: the stand-ins' listeners, added before a stand-in first reads a setting, stay.
	static PluginHost()
	{
		LoadSettings();
	}

	public static void Reset()
	{
		LoadSettings();
		GooglePlayConnection.Reset();
		GooglePlayManager.Reset();
		GooglePlaySavedGamesManager.Reset();
		GoogleMobileAd.Reset();
		UnityEngine.Advertisements.Advertisement.Reset();
		BillingStore.Reset();
		PluginFrames.Reset();
	}

	static void LoadSettings()
	{
		DeviceAccounts = Split(Env("PLUGINS_DEVICE_ACCOUNTS", "player@mail.example"), ',');
		SavedGamesFolder = Env("PLUGINS_SAVED_GAMES", "SavedGames");
		StorePrices = new Dictionary<string, string>();
		foreach (string pair in Split(Env("PLUGINS_STORE_PRICES", "money_pack_1=$0.99;money_pack_2=$2.99;money_pack_3=$4.99;money_pack_4=$9.99"), ';'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
				StorePrices[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
		}
	}

	static string Env(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	static List<string> Split(string text, char separator)
	{
		List<string> parts = new List<string>();
		foreach (string part in text.Split(separator))
			if (part.Trim().Length > 0)
				parts.Add(part.Trim());
		return parts;
	}
}
