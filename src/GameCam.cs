/*
 * Lets the player override a following race camera: a key or button switches between a near chase
 * preset and a high overhead preset, a two-finger drag pans the camera within limits, and close
 * view swaps in a tighter preset. Panning works by disabling the race camera and moving its
 * transform directly. Update counts raceCamReset down and turns the race camera back on about five
 * seconds after the last pan.
 */
using UnityEngine;

public class GameCam : MonoBehaviour {
	public RacingGameKit.Race_Camera cam;
	
	private float raceCamReset = 0.000f;
	int currentCam=0;
	float currentX=0;
	float currentY=0;
	bool closeViewMode=false;
	float camLimit=5;
	void Start () {
	
	}
	public void updateCam()
	{
		  Debug.Log("update cam");
		
		if (!closeViewMode ){
		// Alternates between 0 and 1 and does nothing while close view is on; zeroing raceCamReset
		// drops any pan countdown, so the race camera keeps following.
		currentCam=(currentCam+1)%2;
		cam.enabled=true;
		raceCamReset=0;
		updateCamSetting();
		
		}
	}
	void updateCamSetting()
	{
		if (currentCam==0){
			camLimit=5;
			cam.GameCameraSettings.Distance = 4.04f; 
			cam.GameCameraSettings.Height = 1.16f; 
			cam.GameCameraSettings.RotationDamping = 2f; 	
		}
		else if (currentCam==1){
			camLimit=14;
			cam.GameCameraSettings.Distance = 3f; 
			cam.GameCameraSettings.RotationDamping = 3f;
			cam.GameCameraSettings.Height = 25f;	
		}
	}

	public void shiftCam(Vector2 deltaTranslation)
	{
		if (!closeViewMode){
			if (cam.enabled){
				// A pan that starts while the race camera is following begins again from zero
				// offset.
				currentX=0;
				currentY=0;
			}
			// Touch pixels become world units here: a 120 by -30 pixel drag moves 2 right and 0.5
			// down. With camLimit 5, a third such drag gives currentX 6, which is clamped to 5,
			// and that axis stops moving.
			Vector2 deltaMove=deltaTranslation/60.0f;
			Vector3 tempCamPos=cam.transform.position;
			Vector3 tempCarPos=Main.instance.currentLevel.carControl.transform.position;
			currentX+=deltaMove.x;
			currentY+=deltaMove.y;
			if (currentX>=camLimit){
				deltaMove.x=0;
				currentX=camLimit;
			}
			else if (currentX<=-camLimit){
				currentX=-camLimit;
				deltaMove.x=0;
			}
			
			if (currentY>=camLimit){
				deltaMove.y=0;
				currentY=camLimit;
			}
			else if (currentY<=-camLimit){
				currentY=-camLimit;
				deltaMove.y=0;
			}
			tempCamPos+=cam.transform.right*deltaMove.x;
			tempCamPos+=cam.transform.up*deltaMove.y;
			// Height is also held relative to the car: with the car at y 0, the overhead view
			// keeps the camera between 6 and 30 and the chase view between 3 and 10.
			if (currentCam==1){
				tempCamPos.y=Mathf.Clamp(tempCamPos.y,tempCarPos.y+6f,tempCarPos.y+30.0f);
			}
			else{
				tempCamPos.y=Mathf.Clamp(tempCamPos.y,tempCarPos.y+3.0f,tempCarPos.y+10.0f);
			}
			cam.enabled=false;
			cam.transform.position=tempCamPos;
			raceCamReset=5;
		}
	
	}
	public void closeView(bool state)
	{
		// Acts only on a change of state; leaving close view restores the preset of the current
		// camera.
		if (closeViewMode!=state){
			closeViewMode=state;
			if (closeViewMode){
				cam.GameCameraSettings.Distance = 1f; 
				cam.GameCameraSettings.Height = 0.5f; 
				cam.GameCameraSettings.RotationDamping = 2f; 	

			}
			else{
				updateCamSetting();
			}
		}
	}
	void Update () {
		  if(Input.GetKeyUp(KeyCode.Space))
		  {
			  updateCam();
		  }
		  if (Main.inGame){
			// Two fingers dragging together pan by their mean movement; a resting finger (a held
			// pedal) beside a moving one doesn't pan.
			if (Input.touchCount==2 && Input.touches[0].phase==TouchPhase.Moved && Input.touches[1].phase==TouchPhase.Moved){
				Vector2 delta=(Input.touches[0].deltaPosition+Input.touches[1].deltaPosition)/2;
				if (delta!=Vector2.zero){
					shiftCam(delta);
				}
			}
			if (raceCamReset<=0){
				cam.enabled=true;
			}
			else{
				raceCamReset-=Time.deltaTime;	
			}
		  }
	}
}
