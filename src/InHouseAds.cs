using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

//////////////////////////
// InHouseAds
//  downloads the list of in-house adverts and hands them out by slot
/// ///////////////////////

public class InHouseAds : MonoBehaviour
{
	public static InHouseAds instance;
	public string url;
	public bool ready;
	public string cachePath;
	public List<AdvertData> adverts = new List<AdvertData>();

	void Awake()
	{
		instance = this;
		cachePath = Path.Combine(Application.persistentDataPath, "adverts");
	}

	public void GetXMLFromServer()
	{
		StartCoroutine(DownloadXML());
	}

	// ready is set only once every advert of the list is read
	IEnumerator DownloadXML()
	{
		WWW xmlDownload = new WWW(url);
		yield return xmlDownload;

		if (xmlDownload.error != null) {
			Debug.LogError("Advert list download error: " + xmlDownload.error);
		} else {
			XmlReader reader = XmlReader.Create(new StringReader(xmlDownload.text));
			while (reader.ReadToFollowing("advert")) {
				AdvertData ad = gameObject.AddComponent<AdvertData>();
				ad.parse(reader);
				adverts.Add(ad);
			}
			ready = true;
		}
		xmlDownload.Dispose();
	}

	// the active adverts whose slot begins with the name asked for
	public List<AdvertData> getAdverts(string slot)
	{
		List<AdvertData> list = new List<AdvertData>();
		foreach (AdvertData ad in adverts) {
			if (ad.active == 1 && ad.slot.StartsWith(slot))
				list.Add(ad);
		}
		return list;
	}
}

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
