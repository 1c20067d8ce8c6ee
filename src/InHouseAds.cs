using UnityEngine;

//////////////////////////
// AVHouseAd
//  container class of a ad
/// ///////////////////////

[System.Serializable]
public class AVHouseAd
{
	public bool HD = false;
	public bool active = false;
	public bool defaultAd = false;
	
	public int updateTime = 0;
	public float x = 0;		// UV cords
	public float y = 0;		// UV cords

	public string slotId;
	public string adURL;
	public string imageURL;
	
	public Texture2D image;
	
	public void AdvertPressed()
	{	
		AVHouseAdInterface.OpenHouseAdUrl(adURL, slotId);
	}
}



////////////////////
// AVHouseAdInterface
// The bridge to the android java library
/// ////////////////

#if UNITY_EDITOR
	
// Android AVInApp Jar Interface, sending link to inapp
class AVHouseAdInterface
{
	// Open house ad link in the market place
	public static void OpenHouseAdUrl(string urlLink, string fromSlotId)
	{
		//Call AVAndroid Java Interface - ShowAppLinkInMarketPlaceWithReferral(appPackageName, referralPackageName, referralSlotId)
		AVAndroidInterface.HouseAds.ShowAppLinkInMarketPlaceWithReferral(urlLink, "piggybankmania", fromSlotId);
	}
	
	public static void OpenMoreGamesPage()
	{
		// Call the ShowMoreGamesInMarketPlace method 
		AVAndroidInterface.HouseAds.ShowMoreGamesInMarketPlace();
	}
}
#endif
