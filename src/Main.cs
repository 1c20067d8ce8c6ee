/*
 * Central controller reached through the static instance: it routes menu button IDs and pad
 * presses to the menus, the camera and the current level's car, creates and removes level
 * instances, and keeps per-level progress in PlayerPrefs. Awake sets instance and loads the saved
 * states before any Start runs. A level is played by instantiating levels[levelActive] in
 * loadLevel and is ended through clearLevel or initFailed, which stop the car and switch screens.
 * Update shows a queued interstitial advert once one is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour {

	public static Main instance=null;
	public carController vehicle;
	public GameObject nextPoint;
	public GameObject skidMarks;
	public GameObject gameScreen;
	public gameInterfaces gamePad;
	public menuInterfaces menuInterface;
	public GameCam gameCam;
	
	public tk2dCamera UICam;
	public RacingGameKit.Race_Camera raceCam;
	
	public LevelHandler[] levels;
	public LevelHandler currentLevel;
	public List <int> levelStates=new List<int>();
	public int levelActive=0;
	public int levelNum=0;
	public bool reverse=false;
	
	public static bool inGame=false;
	private float raceCamReset=0;
	
	public AudioSource menuTune;
	public AudioSource victoryTune;
	private AudioSource currentMusic;
	private bool canRestart=true;
	
	public bool useAccelerometer=false;
	
	public GameObject[] models;
	public ScreenShooter screenShooter;
	
	public bool showAdvertNow=true;
	private float advertDelay=2;
	// Use this for initialization
	
	void Start () {
		
		
		AVAdMobManager.Instance.SetBannerConfiguration(AVAdPositionConfiguration.eAdConfigTopCenter);
		
		
		AVAdMobManager.Instance.ShowBanner();
		
		AVAdMobManager.Instance.CreateAdMobInterstitials();
		InHouseAds.instance.GetXMLFromServer();
		// currentMusic must be set before swapMusic or loadLevel stop it.
		currentMusic=menuTune;
		
		if (currentLevel==null){
			registerPress("main menu");
		}
	}
	
	void Awake()
	{
		instance=this;
		loadData();
	}
	
	void loadData(){
		int haveSave=PlayerPrefs.GetInt("haveSave");
		if (haveSave==1){
			// Only indexes already present in levelStates are read, so its length comes from the
			// component's setup; without the haveSave flag the default values stay.
			for (int i=0;i<levelStates.Count;i++){
				levelStates[i]=PlayerPrefs.GetInt("lvl"+i);
			}
		}
	}
	public void getCarModel(Transform carParent)
	{
		int i=Random.Range(0,models.Length);
		GameObject temp=(GameObject)GameObject.Instantiate(models[i]);
		temp.transform.parent=carParent;
		temp.transform.localPosition=Vector3.zero;
		// The model sits at the parent's origin with a fixed 270, 180, 0 rotation.
		temp.transform.localRotation=Quaternion.Euler(new Vector3(270.0f,180.0f,0.0f));
	}
	public void saveData(){
		
		// The flag tells loadData that the lvl keys exist; each entry is stored as lvl0, lvl1 and
		// so on.
		PlayerPrefs.SetInt("haveSave",1);
		for (int i=0;i<levelStates.Count;i++){
			PlayerPrefs.SetInt("lvl"+i,levelStates[i]);
		}
		
	}
	
	public void swapMusic(AudioSource music)
	{
		// Asking for the current track only restarts it if it has stopped; otherwise the old track
		// stops and the new one plays.
		if (currentMusic==music){
			if (!currentMusic.isPlaying){
				currentMusic.Play();
			}
			return;
		}
		
		currentMusic.Stop();
		currentMusic=music;
		music.Play();
	}
	
	//interface clicks
	public void registerPress(string buttonID)
	{
		switch (buttonID){
		case "main menu":
			menuInterface.setupMenu(menuInterfaces.MAIN_MENU);
			break;
		case "control":
			menuInterface.setupMenu(menuInterfaces.CONTROL);
			break;
		case "level select":
			// Going to level select ends any running level, hides the play screens and queues an
			// interstitial advert.
			if (currentLevel!=null){
				currentLevel.exitGame();
			}
			showAdvertNow=true;
			gameScreen.SetActive(false);
			gamePad.gameObject.SetActive(false);
			menuInterface.setupMenu(menuInterfaces.LEVEL_SELECT);
			break;
		
		case "start game":
			gameScreen.SetActive(true);
			loadLevel();
			break;
		case "next_level":
			if (menuInterface.levelSelect.levelButtons.Count>0){
				// Wraps after the last button: with 3 buttons, levelNum 2 becomes 0.
				levelNum=(levelNum+1)%(menuInterface.levelSelect.levelButtons.Count);
				menuInterface.levelSelect.levelButtons[levelNum].updateLevel();
			}
			loadLevel();
			break;
		case "restart":
			clearLevel(true,-1);
			loadLevel();
			
			break;
		case "switchCam":
			gameCam.updateCam();
			break;
		case "moreGames":
			menuInterface.moreGamesPage.init();
			break;
		case "next_page":
			menuInterface.levelSelect.nextPage();
			break;
		case "prev_page":
			menuInterface.levelSelect.prevPage();
			break;
		case "tilt":
			useAccelerometer=true;
			gamePad.steerButtons.SetActive(false);
			// Choosing a control scheme sets the steering input, then goes on to level select
			// through this same switch.
			registerPress("level select");
			break;
		case "touch":
			useAccelerometer=false;
			gamePad.steerButtons.SetActive(true);
			registerPress("level select");
			break;
		case "exit game":
			showAdvertNow=true;
			menuInterface.setupMenu(menuInterfaces.EXITGAME);
			break;
		case "screenshot":
			screenShooter.capture();
			break;
		case "quitapp":
		   Application.Quit ();	
		   break;
		case "shareButton":
			AVAndroidInterface.sendTextMessage(			
				"Check out this game I think you will LOVE it! 'Formula Parking 3D'\n" + 
				"https://play.google.com/store/apps/details?id=com.evratro.formulaparking3d");
			break;
		}
	}
	System.Collections.IEnumerator ReloadLevel()
	{
		// Waits 2.1 seconds, then loads the level again.
		yield return new WaitForSeconds(2.1f);
		loadLevel();
	}
	public void loadLevel()
	{
		currentMusic.Stop();
		
		gameCam.closeView(false);
		gameScreen.SetActive(true);
		
		
		menuInterface.gameObject.SetActive(false);
		// The old level is told to exit before its reference is replaced by a new instance of
		// levels[levelActive].
		if (currentLevel!=null){
			currentLevel.exitGame();
		}
		currentLevel=(LevelHandler)GameObject.Instantiate(levels[levelActive]);
	}
	
	public void clearLevel(bool isRestart,int screenID)
	{
		raceCam.enabled=false;
		gameCam.enabled=false;
		currentLevel.enabled=false;
		currentLevel.carControl.stopCar();
		if (currentLevel.blockDropper!=null){
			currentLevel.blockDropper.exit();
		}
		// On restart the game screen stays up and screenID is not used; otherwise menu screen
		// screenID is shown. Progress is saved in both cases.
		if (isRestart){
			
		}
		else{
			gameScreen.SetActive(false);
			menuInterface.setupMenu(screenID);
		}
		saveData();
	}
	// the car has crashed; the level's countdown stops with it
	public void initFailed()
	{
		currentLevel.enabled=false;
		menuInterface.setupMenu(menuInterfaces.LEVEL_FAILED);
		gamePad.gameObject.SetActive(false);
		currentLevel.carControl.stopCar();
	}
	
	//after button pushed release
	public void registerUp(string buttonID)
	{
		// Releases map onto the car's setters; currentLevel must exist, and unknown IDs do
		// nothing.
		switch (buttonID){
		case "accel":
			currentLevel.carControl.setAccel(false);
			break;
		case "brake":
			currentLevel.carControl.setBrake(false);
			break;
		case "steer_left":
			currentLevel.carControl.setSteerLeft(false);
			break;
		case "steer_right":
			currentLevel.carControl.setSteerRight(false);
			break;
		}
	}
	//after button pushed down
	public void registerDown(string buttonID)
	{
		switch (buttonID){
		case "accel":
			currentLevel.carControl.setAccel(true);
			break;
		case "brake":
			currentLevel.carControl.setBrake(true);
			break;
		case "steer_left":
			currentLevel.carControl.setSteerLeft(true);
			break;
		case "steer_right":
			currentLevel.carControl.setSteerRight(true);
			break;
		}
	}
	
	
	
	void Update()
	{
		
		if(showAdvertNow){
			// advertDelay starts at 2, so the first check comes two seconds after the flag is set;
			// if no advert is ready, the check repeats every 2.5 seconds until one is shown.
			if (advertDelay<=0){
				if(AVAdMobManager.Instance.IsAdMobInterstitialReady())
				{
					AVAdMobManager.Instance.ShowAbMobIntersitial();
					showAdvertNow=false;
				}
				advertDelay=2.50f;
			}
			else{
				advertDelay-=Time.deltaTime;
			}
		}
	}
	
}
