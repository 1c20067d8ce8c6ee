using UnityEngine;

/// <summary>
/// Steering wheel that follows a finger's angle around its screen centre and accumulates up to 450
/// degrees each way.
/// </summary>
public class SteerTouch : MonoBehaviour
{
	private Vector2 pos;
	
	private float targetAngle;
	private float prevAngle;
	private float currentAngle;
	
	private float totalRotation;
	private float maxRotation = 450;
	
	private float targetRotation;
	private float prevZ;
	
	/// <summary>
	/// The grab radius, half the screen width; Start sets it, as the screen can't be read while
	/// the script is constructed.
	/// </summary>
	private float distance;
	
	private int fingerID = -1;
	
	// Use this for initialization
	void Start ()
	{
		distance = Screen.width*0.5f;
		Vector3 screenPos = Main.instance.UICam.ScreenCamera.WorldToScreenPoint(this.transform.position);
		pos = new Vector2(screenPos.x,screenPos.y);
	}
	
	// Update is called once per frame
	void Update ()
	{
		int touchNum = Input.touchCount;
	
		if(touchNum == 0)
		{
			fingerID = -1;
			targetAngle = 0;
		}
		else
		{
			while(touchNum>0)
			{
				touchNum--;
				Touch val = Input.touches[touchNum];
				
				switch(val.phase)
				{
				case TouchPhase.Began:
					if(fingerID ==-1)
					{
						// A touch only grabs the wheel if it lands within half a screen width of
						// the wheel's centre.
						if(Vector2.Distance(val.position,pos)<distance)
						{
							fingerID = val.fingerId;
							prevAngle = Mathf.Atan2(val.position.y-pos.y,val.position.x-pos.x);
						}
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if(fingerID == val.fingerId)
					{
						fingerID =-1;
						targetAngle = 0;
					}
					break;
				case TouchPhase.Moved:
					if(fingerID == val.fingerId)
					{
						targetAngle = Mathf.Atan2(val.position.y-pos.y,val.position.x-pos.x)-prevAngle;
					}
					break;
				};
			}
		}
		
		if(fingerID ==-1)
		{
			// A new grab measures the finger from where it lands, so its first step is from 0.
			prevZ = 0;
			// Once released, the wheel turns back toward centre by 15 degrees per frame.
			totalRotation = Mathf.MoveTowards(totalRotation,0,15);
		}
		else
		{
			float z= targetAngle*Mathf.Rad2Deg;
			float amount = prevZ - z;
			// Wraps the frame delta into the range -180 to 180 so that crossing the atan2 seam
			// does not jump a full turn.
			if(amount>=180)
			{
				amount -= 360;
			}
			else if(amount <= -180)
			{
				amount += 360;					
			}
			prevZ = z;
			totalRotation = Mathf.Clamp(totalRotation-amount,-maxRotation,maxRotation);
		}

		// Smooths the displayed angle, covering 54% of the remaining gap each frame.
		targetRotation = Mathf.Lerp(targetRotation,totalRotation,0.54f);
		this.transform.rotation = Quaternion.Euler(Vector3.forward * targetRotation);
		
		// Maps the wheel angle to a steer value from -1 to 1; for example, 225 degrees gives -0.5.
		if(Main.instance.currentLevel != null && Main.instance.currentLevel.carControl != null)
			Main.instance.currentLevel.carControl.steer = -targetRotation/maxRotation;
		
	}
}
