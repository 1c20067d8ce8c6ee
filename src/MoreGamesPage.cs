/*
 * Builds a grid of icon adverts the first time it opens and lets one finger drag it vertically. If
 * the list isn't ready or is empty, it opens the publisher's store search instead. Escape hides
 * the page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreGamesPage : MonoBehaviour {
	public AdvertDisplay advertIcon;
	public Transform anchor;
	public GameObject holder;
	public tk2dSprite bg;

	float top;
	float bottom;
	bool ready;
	// Use this for initialization
	void Start () {
		bg.transform.localScale=new Vector3(-anchor.position.x*2,anchor.position.y*2, 1);
	}

	bool shouldInit=true;
	int touchID=-1;
	public void init(){
		if(InHouseAds.instance.ready){
			gameObject.SetActive(true);
			if(shouldInit){
				List<AdvertData> ads=InHouseAds.instance.getAdverts("IconAdvert");
				for(int i=0; i<ads.Count; i++){
					// The grid has two columns four units apart and rows three units down: i=0
					// sits at (-2,-2), i=1 at (2,-2) and i=2 at (-2,-5).
					float x=(i%2)*4-2;
					float y=-2+Mathf.FloorToInt((float)i/2)*-3;
					AdvertDisplay ad=(AdvertDisplay)Instantiate(advertIcon);
					ad.gameObject.layer=holder.layer;
					ad.transform.parent=holder.transform;
					ad.transform.localPosition=new Vector3(x, y, -1);
					ad.init(ads[i]);
				}
				ready=ads.Count>0;
				bottom=holder.transform.position.y;
				// With 3 adverts and bottom 0, height is 2*3+1=7, so the holder scrolls between 0
				// and 7.
				float height=Mathf.Max(0, (Mathf.CeilToInt(ads.Count/2f)*3+1)-bottom*2);
				top=bottom+height;
				shouldInit=false;
				holder.GetComponent<tk2dCameraAnchor>().enabled=false;
			}
			if(ready){
				gameObject.SetActive(true);
				holder.SetActive(false);
				StartCoroutine(showPanel());
			}
			else
				Application.OpenURL("market://search?q=pub:EVRATRO.COM");

		}else{
			Application.OpenURL("market://search?q=pub:EVRATRO.COM");
		}


	}

	IEnumerator showPanel(){
		// Yielding a bool resumes on the next frame whatever its value, so the holder reappears
		// one frame later.
		yield return Input.touchCount>0;
		holder.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		int i=Input.touchCount;
		if(i>0){
			// Touches are scanned from the last one, and setting i to 0 stops the scan once the
			// tracked finger has been handled.
			while(i>0){
				i--;	
				Touch touch=Input.touches[i];
				switch(touch.phase){
					case TouchPhase.Began:
						if(touchID==-1){
							touchID=touch.fingerId;
							i=0;
						}
						break;
					case TouchPhase.Moved:
						if(touchID==touch.fingerId){
							Vector3 pos=holder.transform.position;
							pos.y=Mathf.Clamp(pos.y+touch.deltaPosition.y*Time.deltaTime, bottom, top);
							holder.transform.position=pos;
							i=0;
						}
						break;
					case TouchPhase.Ended:
						if(touchID==touch.fingerId){
							touchID=-1;
							i=0;
						}
						break;
				}
			}
		}else{
			touchID=-1;
		}

		if(Input.GetKeyDown(KeyCode.Escape)){
			gameObject.SetActive(false);
		}
	}
}
