/*
 * Starts the advert list download and hides the more-games page. A button and the space key both
 * ask DynamicAds for the next advert.
 */
using UnityEngine;

public class demo : MonoBehaviour {

	public MoreGamesPage moreGames;
	// Use this for initialization
	void Start () {
		InHouseAds.instance.GetXMLFromServer();
		moreGames.gameObject.SetActive(false);
	}

	void moreGamesScreen(){
		moreGames.init();
	}

	void OnGUI(){
		GUI.Label(new Rect(10, 10, 500, 400), "READY: " + InHouseAds.instance.ready + "\nads: " + InHouseAds.instance.adverts.Count);
		if(GUI.Button(new Rect(10, 70, 200, 50), "Refresh Advert"))
			dynamicAds.refreshAdvert();
	}

	public DynamicAds dynamicAds;
	void Update(){
		if(Input.GetKeyDown(KeyCode.Space))
			dynamicAds.refreshAdvert();
	}
}
