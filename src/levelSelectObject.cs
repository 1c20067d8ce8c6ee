/*
 * Shows one level-select button as locked, or as its number with up to three stars, from
 * Main.levelStates at its index. When unlocked, a press writes the level, number and reverse flag
 * into Main before the start game press is registered.
 */
using UnityEngine;

public class levelSelectObject : MonoBehaviour {

	public customButton triggerButton;
	public GameObject lockAsset;
	public tk2dTextMesh numAsset;
	public tk2dSprite star1;
	public tk2dSprite star2;
	public tk2dSprite star3;

	private int levelID;
	private int levelNum;
	private bool isReverse;
	private static int NOSTAR = 10;
	private static int STAR = 11;

	

	void Start () {
	
	}

	public void assign(int lvl,int displayText,int _levelNum, bool reverse) {
		levelID = lvl;
		levelNum = _levelNum;
		isReverse = reverse;

		
		updateStar();
	}

	public void updateStar() {
		
		// State 0 is locked, and states 1 to 4 give zero to three stars. Any other value leaves
		// the star sprites unchanged.
		int state = Main.instance.levelStates[levelNum];

		if (state == 0) {
			lockAsset.SetActive(true);
			numAsset.gameObject.SetActive(false);
		} else {
			lockAsset.SetActive(false);
			numAsset.gameObject.SetActive(true);
			// The shown number is one-based.
			numAsset.text = string.Empty+(levelNum+1);
			
			// The ID and callback are set only for unlocked levels, so a locked button keeps
			// whatever ID it already had.
			triggerButton.ID = "start game";
			triggerButton.actionPress = updateLevel;
			switch (state) { 
			case 1:
				star1.spriteId = NOSTAR;
				star2.spriteId = NOSTAR;
				star3.spriteId = NOSTAR;
				break;
			case 2:
				star1.spriteId = STAR;
				star2.spriteId = NOSTAR;
				star3.spriteId = NOSTAR;
				break;
			case 3:
				star1.spriteId = STAR;
				star2.spriteId = STAR;
				star3.spriteId = NOSTAR;
				break;
			case 4:
				star1.spriteId = STAR;
				star2.spriteId = STAR;
				star3.spriteId = STAR;
				break;
			}
		}
	}


	public void updateLevel() {
		Main.instance.levelActive = levelID;
		Main.instance.levelNum = levelNum;
		Main.instance.reverse = isReverse;
 	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
