/*
 * Watches the current level's car and decides when it is parked: moving slowly with every detector
 * inside, held long enough to build timer up to idleTimer. On completion it scores the level,
 * unlocks the next one, hands control to Main.clearLevel and disables itself. It also shows a
 * countdown text once ten or fewer seconds remain.
 */
using UnityEngine;

public class carParkDetector : MonoBehaviour{
	public GameObject successObject;
	public GameObject guideObject;
	public tk2dTextMesh timerText;

	private carController carToPark;
	private float timer;
	private bool levelCompleted;
	/// <summary>
	/// Seconds the parked state must build up in timer before the level counts as complete.
	/// </summary>
	private float idleTimer=.1f;
	private bool showTime=true;

	void Start(){
		timerText.gameObject.SetActive(false);
		successObject.SetActive(false);
		guideObject.SetActive(true);
	}

	/// <summary>
	/// Returns true only if every detector reports inside; a car with no detectors counts as
	/// parked.
	/// </summary>
	bool isParked(){
		 int i = carToPark.detectors.Length;

		while(i>0){
			i--;
		 	if(!(carToPark.detectors[i].inside))
		 		return false;
		}

		return true;
	}

	// Update is called once per frame
	void Update () {
		if(carToPark==null){
			if(Main.instance.currentLevel!=null){
				carToPark=Main.instance.currentLevel.carControl;
			}
		}else{
			if(levelCompleted){
				carToPark.stopCar();
				Main.instance.swapMusic(Main.instance.victoryTune);

				var time = Main.instance.currentLevel.getTimeCount();
				var newState=0;
				var lastState = Main.instance.levelStates[Main.instance.levelNum];

				// Stars come from the time count: above .4 gives 4, above .3 gives 3, above .1
				// gives 2, otherwise 0, so .35 yields 3. Max keeps a better earlier result.
				if(time>.4f) newState= 4;
				else if(time>.3f) newState= 3;
				else if(time>.1f) newState= 2;

				Main.instance.levelStates[Main.instance.levelNum] = Mathf.Max(newState, lastState);

				Main.instance.menuInterface.levelSelect.updateStar(Main.instance.levelNum);

				// Wraps to level 0 after the last level; a next level still at state 0 is unlocked
				// to 1.
				var nextLevel =  (Main.instance.levelNum+1) % Main.instance.levelStates.Count;
				if(Main.instance.levelStates[nextLevel] == 0){
					Main.instance.levelStates[nextLevel] =1;
					Main.instance.menuInterface.levelSelect.updateStar(nextLevel);
				}
				Main.instance.clearLevel(false, menuInterfaces.LEVEL_COMPLETED);

				enabled=false;
			}else{
				if(carToPark.speed>1.6f){
					if(timer<=0){
                        guideObject.SetActive(true);
                        successObject.SetActive(false);
                        timer =0;
					}else{
						timer-=Time.deltaTime;
					}
				}else{
					if(isParked()){
						guideObject.SetActive(false);
						successObject.SetActive(true);

						if(timer>=idleTimer){
							levelCompleted=true;
						}else{
							timer+=Time.deltaTime;
						}
					}else{
						// timer counts down before the guide returns, so a brief loss of the
						// parked state does not reset progress at once.
						if(timer<=0){
                            guideObject.SetActive(true);
                            successObject.SetActive(false);
                            timer =0;
						}else
							timer-=Time.deltaTime;
					}
				}

			}
		}


		if(Main.instance.currentLevel==null)
			return;
		var leftTime = Main.instance.currentLevel.getTimeLeft();	
		if(showTime){
			if(leftTime<=10){
				timerText.gameObject.SetActive(true);
				showTime=false;
			}
		}else{
			timerText.text = leftTime.ToString();
		}


	}
}
