// Plain stand-in for the AdMob plugin: a banner loads on the frame after it is created (and shows then if
// ShowOnLoad is still set), and Show/Hide put it on or off the screen; an interstitial loads when asked and, shown, opens and closes at once. Nothing
// is drawn. A player's tap on the banner on screen is TapBanner (OnOpenedAction); a tap on the next interstitial shown
// is TapInterstitial, which leaves the game through the ad (OnInterstitialLeftApplication) between opened and closed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize { SMART_BANNER }

public enum GoogleGender { Male }

public enum AndroidMonth { MARCH }

public class GoogleMobileAdBanner
{
	public event Action<GoogleMobileAdBanner> OnOpenedAction;

	public bool ShowOnLoad = true;

	public bool IsLoaded { get; private set; }
	public bool IsOnScreen { get; private set; }

	internal GoogleMobileAdBanner()
	{
		PluginFrames.Later(Loaded);
	}

	void Loaded()
	{
		IsLoaded = true;
		if (ShowOnLoad)
			Show();
	}

	public void Show()
	{
		IsOnScreen = IsLoaded;
	}

	public void Hide()
	{
		IsOnScreen = false;
	}

	internal void Tapped()
	{
		if (IsOnScreen && OnOpenedAction != null)
			OnOpenedAction(this);
	}
}

public static class GoogleMobileAd
{
	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialOpened;
	public static event Action OnInterstitialClosed;
	public static event Action OnInterstitialLeftApplication;

	static bool interstitialLoaded;
	static bool interstitialTapped;
	static readonly List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();

	// Targeting is only passed on to the ad network, which is not here.
	public static void Init()
	{
	}

	public static void SetGender(GoogleGender gender)
	{
	}

	public static void AddKeyword(string keyword)
	{
	}

	public static void SetBirthday(int year, AndroidMonth month, int day)
	{
	}

	public static void TagForChildDirectedTreatment(bool tag)
	{
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner();
		banners.Add(banner);
		return banner;
	}

	/// <summary>The player taps the banners on screen.</summary>
	public static void TapBanner()
	{
		foreach (GoogleMobileAdBanner banner in banners)
			banner.Tapped();
	}

	/// <summary>The player will tap the next interstitial shown.</summary>
	public static void TapInterstitial()
	{
		interstitialTapped = true;
	}

	public static void LoadInterstitialAd()
	{
		interstitialLoaded = true;
		if (OnInterstitialLoaded != null)
			OnInterstitialLoaded();
	}

	// Loads an interstitial and shows it as soon as it is loaded.
	public static void StartInterstitialAd()
	{
		LoadInterstitialAd();
		ShowInterstitialAd();
	}

	public static void ShowInterstitialAd()
	{
		if (!interstitialLoaded)
			return;
		interstitialLoaded = false;
		if (OnInterstitialOpened != null)
			OnInterstitialOpened();
		if (interstitialTapped && OnInterstitialLeftApplication != null)
			OnInterstitialLeftApplication();
		interstitialTapped = false;
		if (OnInterstitialClosed != null)
			OnInterstitialClosed();
	}

	internal static void Reset()
	{
		interstitialLoaded = false;
		interstitialTapped = false;
		banners.Clear();
		OnInterstitialLoaded = null;
		OnInterstitialOpened = null;
		OnInterstitialClosed = null;
		OnInterstitialLeftApplication = null;
	}
}
