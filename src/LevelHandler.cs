/*
 * Sets up a level: it may reverse the course, spawns the player's car at the spawn point, points
 * the race camera at it, and then either runs the block drop or gives control at once.
 * controlStarted marks the game as running, enables the car and swaps the menu for the gamepad;
 * the BlockDropper calls it when its drops end. When levelTimer is positive, Update counts down
 * only while Main.inGame is set, refreshes the gamepad display, and at zero clears the level as
 * failed. exitGame stops the car and destroys the level object.
 */
using UnityEngine;

public class LevelHandler : MonoBehaviour 
{
	public Transform carSpawn;
	public carParkDetector parkSpot;

	public carController carControl;
	public bool startReverse = false;
	//drops the level's blocks before the player gets control
	public BlockDropper blockDropper;
	
	//if the level have a timer
	public float levelTimer = -1;
	
	private float timer;
	private bool haveTimer;

	// Use this for initialization
	void Start () 
	{
		if(Main.instance.reverse)
		{
			// Turns the car 180 degrees in place at the same spawn point.
			if(startReverse)
			{
				carSpawn.transform.rotation = carSpawn.transform.rotation * Quaternion.Euler(new Vector3(0,180,0));
			}
			else
			{
				// Otherwise the spawn point and parking spot swap places and rotations, so the car
				// starts where it would have parked.
				Vector3 spotPos = parkSpot.transform.position;
				Quaternion spotRot = parkSpot.transform.rotation;
				
				Vector3 spawnPos = carSpawn.transform.position;
				Quaternion spawnRot = carSpawn.transform.rotation;
				
				// Fixed heights after the swap: the car spawns at 1.73 and the parking spot sits
				// at 0.
				spotPos.y = 1.73f;
				spawnPos.y = 0;
				
				parkSpot.transform.position = spawnPos;
				parkSpot.transform.rotation = spawnRot;
				
				carSpawn.transform.position = spotPos;
				carSpawn.transform.rotation = spotRot;
			}
		}
		
		//generate car model
		carControl = (carController)GameObject.Instantiate(Main.instance.vehicle,carSpawn.transform.position,carSpawn.transform.rotation);
		
		// Parenting the car to the level means exitGame's Destroy removes the car too.
		carControl.transform.parent = this.transform;
		
		startGame();
	}
	
	//Finally we can start the game
	private void startGame()
	{
		// The default of -1 means no timer, so haveTimer stays false.
		if(levelTimer > 0)
		{
			Main.instance.gamePad.setTimerText(levelTimer);
			timer = levelTimer;
			haveTimer = true;
		}
		Main.instance.raceCam.target = carControl.cameraAnchor;
		Main.instance.raceCam.enabled = true;
		if(blockDropper != null)
		{
			blockDropper.init();
		}
		else
		{
			controlStarted();
		}
	}
	
	public void exitGame()
	{
		Main.inGame = false;
		carControl.enabled = false;
		GameObject.Destroy(this.gameObject);
	}
	
	//Give the control to player
	public void controlStarted()
	{
		Main.inGame = true;
		carControl.enabled = true;
		Main.instance.menuInterface.gameObject.SetActive(false);
		Main.instance.gamePad.gameObject.SetActive(true);
		Main.instance.gameCam.enabled = true;
	}
	
	
	public float getTimeCount()
	{
		// Fraction of time left: 15 seconds remaining of 60 gives 0.25.
		return timer/levelTimer;
	}
	
	public int getTimeLeft()
	{
		// The cast truncates, so 4.9 seconds shows as 4.
		return (int)timer;
	}
	
	void Update () 
	{
		if(haveTimer && Main.inGame)
		{
			if(timer <= 0)
			{
				// Clamping to zero and clearing haveTimer means clearLevel runs only once.
				timer = 0;
				haveTimer = false;
				Main.instance.clearLevel(false, menuInterfaces.LEVEL_FAILED);
			}
			else
			{
				timer -= Time.deltaTime;
			}
			Main.instance.gamePad.setTimerText(timer);
		}
	}
}
