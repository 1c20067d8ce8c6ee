/*
 * Switches the menu overlay between screens chosen by the id constants, and keeps the game camera
 * orbiting a focus point while a menu is shown. setupMenu aims the camera at the background when
 * no level is loaded and at the car otherwise. It then hides every panel, shows the panels for the
 * requested screen and may flag an advert. Update rotates the camera around that focus each frame.
 */
using UnityEngine;

public class menuInterfaces : MonoBehaviour {

	public GameObject levelComplete;
	public GameObject levelFailed;
	public GameObject background;
	public GameObject mainMenu;
	public GameObject controlSelect;

	public GameObject advertsPanel;

	public GameObject exitGame;

	public levelSelectHandler levelSelect;

	public DynamicAds dynamicAds;
	public  MoreGamesPage moreGamesPage;

	public const int LEVEL_COMPLETED = 0;
	public const int LEVEL_FAILED = 1;
	public const int LEVEL_SELECT = 2;
	public const int MAIN_MENU = 3;
	public const int CONTROL  = 4;
	public const int EXITGAME = 5;

	private Transform lookAt;
	private int failNum;

	void Start () {
	}

	public void setupMenu(int id){
		Transform lookAt;
		Vector3 targetPosition;
		if(Main.instance.currentLevel==null){
			targetPosition = background.transform.position + Vector3.forward - Vector3.up*.1f;
			lookAt =background.transform;
		}else{
			targetPosition = Main.instance.currentLevel.carControl.transform.position + Vector3.forward*9 + Vector3.up*2.4f;
			lookAt = Main.instance.currentLevel.carControl.gameObject.transform;
		}

		// The camera is moved only when the focus changes, so repeated menu calls keep the current
		// orbit angle; the local lookAt shadows the field.
		if(this.lookAt!=lookAt){
			this.lookAt=lookAt;
			Main.instance.gameCam.transform.position =  targetPosition;
		}

		this.gameObject.SetActive(true);
		levelComplete.SetActive(false);
		levelFailed.SetActive(false);
		background.SetActive(false);
		levelSelect.gameObject.SetActive(false);
		mainMenu.SetActive(false);
		controlSelect.SetActive(false);
		advertsPanel.SetActive(false);
		exitGame.SetActive(false);
		moreGamesPage.gameObject.SetActive(false);

		dynamicAds.refreshAdvert();

		// An id outside these constants leaves every panel hidden.
		switch(id){
			case MAIN_MENU:
				mainMenu.SetActive(true);
				advertsPanel.SetActive(true);
				initBackground();
				break;
			case CONTROL:
				controlSelect.SetActive(true);
				advertsPanel.SetActive(true);
				initBackground();
				break;

			case LEVEL_COMPLETED:
				Main.instance.showAdvertNow=true;
				advertsPanel.SetActive(true);
				levelComplete.SetActive(true);
				break;

			case LEVEL_FAILED:
				// An advert is flagged on every third failure: the count goes 1, 2, 3, then flags
				// and resets to 0.
				failNum++;

				if(failNum>=3){
					Main.instance.showAdvertNow=true;
					failNum =0;
				}

				advertsPanel.SetActive(true);
				levelFailed.SetActive(true);
				break;
			case LEVEL_SELECT:
				Main.instance.showAdvertNow=true;
				levelSelect.gameObject.SetActive(true);
				initBackground();
				break;
			case EXITGAME:
				Main.instance.showAdvertNow=true;
				exitGame.SetActive(true);
				initBackground();
				break;
		}
	}

	private void initBackground(){
		Main.instance.swapMusic(Main.instance.menuTune);
		background.SetActive(true);
	}

	void Update () {
		if(lookAt!=null){
			// Turns 0.5 degrees per frame, so the orbit speed depends on the frame rate.
			Main.instance.gameCam.transform.RotateAround(lookAt.position, Vector3.up, 0.5f);
			Main.instance.gameCam.transform.LookAt(lookAt.position);
		}
	}
}
