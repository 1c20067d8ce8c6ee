// Stand-in for the AdMob manager and the Android bridge: a plain ad service and share/market bridge
// that print what they are asked to show or send. An interstitial is ready once one is requested.
using UnityEngine;

public enum AVAdPositionConfiguration { eAdConfigTopCenter }

public class AVAdMobManager : MonoBehaviour
{
	static AVAdMobManager instance;
	bool interstitialRequested;

	public static AVAdMobManager Instance
	{
		get
		{
			if (instance == null) instance = new GameObject("AVAdMobManager").AddComponent<AVAdMobManager>();
			return instance;
		}
	}

	public void SetBannerConfiguration(AVAdPositionConfiguration position) { System.Console.WriteLine("[ads] banner at " + position); }
	public void ShowBanner() { System.Console.WriteLine("[ads] banner shown"); }

	public void CreateAdMobInterstitials()
	{
		interstitialRequested = true;
		System.Console.WriteLine("[ads] interstitial requested");
	}

	public bool IsAdMobInterstitialReady() => interstitialRequested;
	public void ShowAbMobIntersitial() { System.Console.WriteLine("[ads] interstitial shown"); }
}

public static class AVAndroidInterface
{
	public static void sendTextMessage(string text) { System.Console.WriteLine("[android] share \"" + text + "\""); }

	public static class HouseAds
	{
		public static void ShowAppLinkInMarketPlaceWithReferral(string appPackageName, string referralPackageName, string referralSlotId)
		{
			System.Console.WriteLine("[android] market " + appPackageName + " from " + referralPackageName + "/" + referralSlotId);
		}

		public static void ShowMoreGamesInMarketPlace() { System.Console.WriteLine("[android] more games in market"); }
	}
}
