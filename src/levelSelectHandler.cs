/*
 * Builds the level-select grid: one button per entry in Main.levels, then the same levels again
 * marked reverse, laid out in rows and split into screen-wide pages. prevPage and nextPage wrap
 * around the pages and set a target that Update slides the button holder toward.
 */
using UnityEngine;
using System.Collections.Generic;

public class levelSelectHandler : MonoBehaviour {
	public levelSelectObject selectLevel;
	public List<levelSelectObject> levelButtons;
	public Transform anchorRight;
	public Transform levelButtonHolder;
	public GameObject moreGames;

	private int page;
	private int buttonCount;
	private int rowMax;
	private float initPos;

	private float screenWidth ;

	private float moveTimer;
	private float timer;

	private int currentPage ;
	private Vector3 targetPos;
	private Vector3 originPos;

	private float startY = -2.4f;
	private float distanceX = 1f;
	private float distanceY = 1.1f;
	private int levelNum;
	// Use this for initialization
	void Start () {
		// The page width is twice the right anchor's x.
		screenWidth = anchorRight.position.x*2f;
		rowMax = 4;

		buttonCount = 0;
		startY = 1.3f;
		rowMax = Mathf.Min(10,Main.instance.levels.Length);
		// Centres the row. With 4 per row, initPos is -2 + 0.5 = -1.5, so the columns sit at -1.5,
		// -0.5, 0.5 and 1.5.
		initPos = (rowMax/2) * -distanceX;

		if (rowMax%2==0) {
			initPos+=distanceX/2f;
		}

		if (Main.instance.levels.Length>0) {
								
				for(int i=0; i<Main.instance.levels.Length;i++) {
						addLevelButton(i,false);
				}
			
				for(int i=0; i<Main.instance.levels.Length;i++) {
						addLevelButton(i,true);
				}
				
		}
		
		moreGames.transform.localPosition = new Vector3(page*screenWidth,-1.3f,0);
		// page ends as the last index the page buttons can reach, dropping by one when the final
		// page got no buttons.
		if (buttonCount==0) {
			page--;
		}
	}

	void addLevelButton(int lvl, bool isReverse) {
		// The column is buttonCount mod rowMax and the row is buttonCount / rowMax, shifted by
		// whole page widths. With rowMax 4, count 5 lands in column 1, row 1.
		float ex = initPos + ((buttonCount%rowMax)*distanceX)+(page*screenWidth);
		float ey = startY - (distanceY * Mathf.FloorToInt(buttonCount/rowMax));
		levelSelectObject button = (levelSelectObject) Instantiate(selectLevel,new Vector3(ex,ey,0), Quaternion.identity);
		// levelNum keeps counting across both passes, so reverse buttons get numbers after the
		// forward ones and read levelStates at those later indices.
		button.assign(lvl,levelNum,levelNum,isReverse);
		button.transform.parent = levelButtonHolder;
		levelButtons.Add(button);

		buttonCount++;
		levelNum++;
		// After 31 buttons a new page starts and the count resets.
		if (buttonCount==31) {
			page++;
			buttonCount = 0;
		}
	}

	public void updateStar(int num) {
		if (levelButtons.Count > num) {
				levelButtons[num].updateStar();
		}
	}


	public void prevPage(){
		currentPage--;
		if (currentPage<0) {
			currentPage = page;
		}
		moveToPage(currentPage);
	}

	public void nextPage() {
		currentPage++;
		if (currentPage>page) {
			currentPage = 0;
		}
		moveToPage(currentPage);
	}

	void moveToPage(int targetPage) {
		targetPos = new Vector3(-targetPage*screenWidth,0,0);
		originPos = levelButtonHolder.position;
		// The slide lasts distance / 25 seconds, so a 10-unit move takes 0.4 s.
		moveTimer = Mathf.Abs(targetPos.x-originPos.x)/25f;
		timer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// This runs only until the slide time is used up; Vector3.Lerp clamps a last-frame
		// fraction above 1 onto the target.
		if (moveTimer>timer) {
			timer+=Time.deltaTime;
			levelButtonHolder.position = Vector3.Lerp(originPos,targetPos,timer/moveTimer);
		}
	}
}
