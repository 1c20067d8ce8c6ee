/*
 * Places a sprite at a random spot, keeps it for 13 to 16 seconds, fades it to transparent over 1
 * to 3 seconds, then destroys it.
 */
using UnityEngine;

public class waterDropHandler : MonoBehaviour {

	private float life;
	private float fadeTimer;
	private float fadeTimerMax;

	static Color endColor = new Color(1,1,1,0);
	tk2dSprite sprite;
	void Start () {
		sprite = GetComponent<tk2dSprite>();
		// Screen pixels / 100, using integer division, set the spread in world units around the
		// origin.
		float w = Screen.width/100;
		float h = Screen.height/100;
		transform.position = new Vector3((Random.value-0.5f)*w,(Random.value-0.5f)*h,0);
		life = 13+(Random.value*3);
		fadeTimerMax = fadeTimer = Random.value*2f+1f;
	}
	
	// Update is called once per frame
	void Update () {
		if (life>0) {
			life-=Time.deltaTime;
		} else if (fadeTimer>0) {
			fadeTimer-=Time.deltaTime;
			sprite.color = Color.Lerp(endColor,Color.white,fadeTimer/fadeTimerMax);
		} else {
			Destroy(gameObject);
		}
	}
}
