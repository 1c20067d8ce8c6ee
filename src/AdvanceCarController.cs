/*
 * Turns touch input into steering and throttle for a car whose driving logic lives in the base
 * controller. A touch that begins on the left half of the screen claims the steering widget and
 * one on the right half claims the accelerator widget; each widget is placed under its finger and
 * tracks that finger id until it lifts. With no accelerator finger the throttle decays and the
 * brake flag is set, and with no steering finger the steering input is zeroed after a short grace
 * time. base.Update runs last, so it sees the inputs set this frame.
 */
using UnityEngine;
using RacingGameKit;

public class AdvanceCarController : RacingGameKit.RGKCar.CarControllers.RGKCar_C2_ControllerControllerBase
{
	public static AdvanceCarController instance;
	public Camera cam;
	public Race_Camera raceCam;
	
	public steerInterface steerGUI;
	public accelInterface accelGUI;
	
	private float steerCounter = 0;
	private float reverseTimeCounter = 0;
	
	private Vector3 steerInit;
	
	private int steerTouchID = -1;
	private int accelTouchID = -1;
	
	[HideInInspector]
	public static float maxSteerAngle =30.0f;
	// Use this for initialization
	void Start ()
	{
		Debug.Log (this.name);
		instance = this;
		// Both widgets start hidden, and they are hidden again whenever their finger lifts or no
		// touches remain.
		steerGUI.gameObject.SetActive(false);
		accelGUI.gameObject.SetActive(false);
		base.Start();
	}
	
	// Update is called once per frame
	void Update ()
	{
		int touchNum = Input.touchCount;
		if(touchNum == 0)
		{
			steerGUI.gameObject.SetActive(false);
			accelGUI.gameObject.SetActive(false);
			
			accelTouchID = -1;
			steerTouchID = -1;
		}
		else
		{
			// Walks the touches from last to first; each touch is matched to a widget by finger
			// id.
			while(touchNum>0)
			{
				touchNum--;
				Touch val = Input.touches[touchNum];
				Vector2 pos = val.position;
				switch(val.phase)
				{
				case TouchPhase.Began:
					if(pos.x <= Screen.width/2)
					{
						// A finger that already holds the accelerator cannot also claim steering.
						if(steerTouchID < 0 && val.fingerId != accelTouchID)
						{
							Vector3 transPos = cam.ScreenToWorldPoint(new Vector3(pos.x,pos.y,0));
							// Shifts the widget by the current steer value, so the finger lands
							// where the present steering already sits: with steer 0.4 the widget
							// is placed 0.4 world units left of the finger.
							transPos.x -= this.steer;
							transPos.z = 0;
							steerGUI.transform.position = transPos;
							steerGUI.init ();
							steerTouchID = val.fingerId;
							// Half-second grace period: after the steering finger lifts,
							// steerInput holds until this counts down to zero.
							steerCounter = 0.5f;
						}
					}
					else
					{
						if(accelTouchID < 0 && val.fingerId != steerTouchID)
						{
							Vector3 transPos = cam.ScreenToWorldPoint(new Vector3(pos.x,pos.y,0));
							transPos.y -=  this.throttleInput;
							transPos.z = 0;
							accelGUI.transform.position = transPos;
							accelGUI.init ();
							accelTouchID = val.fingerId;
						}
					}
					break;
				case TouchPhase.Moved:
					if(val.fingerId == steerTouchID)
					{
						Vector3 transPos = cam.ScreenToWorldPoint(new Vector3(pos.x,pos.y,0));
						steerGUI.updateTouch(transPos);
					}
					else if(val.fingerId == accelTouchID)
					{
						Vector3 transPos = cam.ScreenToWorldPoint(new Vector3(pos.x,pos.y,0));
						accelGUI.updateTouch(transPos);
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if(val.fingerId == steerTouchID)
					{
						steerGUI.gameObject.SetActive(false);
						steerTouchID = -1;
					}
					else if(val.fingerId == accelTouchID)
					{
						accelGUI.gameObject.SetActive(false);
						accelTouchID = -1;
					}
					break;
					
				};
			}
		}
		
		if(accelTouchID < 0)
		{
			// Runs every frame with no accelerator finger, so throttle falls 1.0, 0.3, 0.09, 0.027
			// over successive frames.
			throttleInput *= 0.3f;
			BrakePressed = true;
		}
		
		if(steerTouchID < 0)
		{
			// The counter only runs down while steering is free, and steering is cleared only once
			// it has elapsed.
			if(steerCounter <= 0)
			{
				this.steerInput = 0.0f;
			}
			else
			{
				steerCounter -= Time.deltaTime;
			}
		}
		

		base.Update ();
	}
}
