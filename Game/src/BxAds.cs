using UnityEngine;

/// <summary>
/// The game's ad moments, each shown through AdsController: the banner is hidden while playing
/// and shown outside play; winning, losing and leaving show an interstitial.
/// </summary>
public static class BxAds {

	public static void EnterGame()
	{
		AdsController.HideBanner();
	}

	public static void ExitGame()
	{
		AdsController.ShowBanner();
	}

	public static void OnWin()
	{
		AdsController.ShowInterstitial();
	}

	public static void OnLose()
	{
		AdsController.ShowInterstitial();
	}

	public static void OnExit()
	{
		AdsController.ShowInterstitial();
	}
}
