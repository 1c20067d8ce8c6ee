/*
 * Shows one advert of a slot at a time once InHouseAds is ready, and each refresh shows the next
 * one. Because the index is saved in PlayerPrefs, the rotation carries on across sessions.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicAds : MonoBehaviour {
	public string slot="IconAdvert";
	public AdvertDisplay advertIcon;
	public GameObject defaultAd;
	public string defaultPackage="com.evratro.deerhunter4x4";

	AdvertDisplay currentIcon;
	bool needInit=true;

	List<AdvertData> ads=new List<AdvertData>();

	int queue;
	bool needRefresh;
	// Use this for initialization
	void Start () {
		queue=PlayerPrefs.GetInt("dynamicAdsQueue", 0);
		if(defaultAd!=null)
			defaultAd.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if(needInit && InHouseAds.instance.ready){
			ads=InHouseAds.instance.getAdverts(slot);
			// The fallback stays shown only while the slot has no adverts.
			if(defaultAd!=null)
				defaultAd.SetActive(ads.Count==0);
			refreshAdvert();
			needInit=false;
		}

		if(needRefresh){
			if(ads.Count>0){
				if(currentIcon!=null)
					Destroy(currentIcon.gameObject);
				currentIcon=(AdvertDisplay)Instantiate(advertIcon);
				currentIcon.gameObject.layer=gameObject.layer;
				currentIcon.transform.parent=transform;
				currentIcon.transform.localPosition=Vector3.zero;
				// The stored index can exceed a shorter list. With 3 adverts and a stored 5,
				// ads[2] is shown and 0 is saved.
				queue=queue%ads.Count;
				currentIcon.init(ads[queue]);

				queue=(queue+1)%ads.Count;
				PlayerPrefs.SetInt("dynamicAdsQueue", queue);
				PlayerPrefs.Save();
			}
			needRefresh=false;
		}
	}

	void openDefaultLink(){
		Application.OpenURL("market://details?id="+defaultPackage);
	}

	public void refreshAdvert(){
		needRefresh=true;
	}
}
