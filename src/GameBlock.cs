using UnityEngine;

/// <summary>
/// Slides a block vertically between its resting height and an off-screen height, either to enter
/// or to leave.
/// </summary>
public class GameBlock : MonoBehaviour 
{
	//blocks usually have a rigidbody at the top for collider detection
	//we need to make sure it doesn't give any force to the player car during the drop
	public Rigidbody[] rigidBodies;
	public bool fromBottom = true;
	public float forceDropTime = -99;
	//start position
	private float dropTargetInit;
	//end position
	private float dropTarget;
	//left the arena if droped from outside
	private float dropTargetExit;
	
	private float dropTimerMax;
	private float dropTimer;
	private bool enter = true;
	private bool reEnableRigidBody = false;
	
	// Use this for initialization
	void Start ()
	{	
		
	}
	
	void Awake()
	{
		// Awake records the placed height as the resting target before anything moves the block.
		dropTarget = this.transform.position.y;
		if(fromBottom)
		{
			// Blocks from below start 60 units under their resting height; the others start 20
			// units above it.
			dropTargetExit = dropTarget - 60;
		}
		else
		{
			dropTargetExit = dropTarget + 20;
		}
	}
	
	public void startDrop()
	{
		Vector3 pos = this.transform.position;
		dropTargetInit = dropTargetExit;
		pos.y = dropTargetInit;
		this.transform.position = pos;
		enter = true;
		
		this.gameObject.SetActive(true);
	}
	//make it idle to the start position
	public void init()
	{	
		this.enabled = true;
		enter = false;
		dropTimer = 0.0f;
		Vector3 pos = this.transform.position;
		dropTargetInit = pos.y;
		// A positive forceDropTime sets a fixed duration; otherwise the drop takes between 0.1 and
		// 0.225 s.
		if(forceDropTime >0)
		{
			dropTimerMax = forceDropTime;
		}
		else
		{
			dropTimerMax = 0.1f + (Random.value/8);
		}
		// The block is hidden until startDrop shows it at its start height.
		this.gameObject.SetActive(false);
		
		// Only a body that was non-kinematic is restored after landing, so a body that began
		// kinematic stays kinematic.
		if(rigidbody != null && !rigidbody.isKinematic)
		{
			reEnableRigidBody = !rigidbody.isKinematic;
			rigidbody.isKinematic = true;
		}
		
		
		foreach(Rigidbody body in rigidBodies)
		{
			body.isKinematic = true;
		}
	}
	
	public void exit()
	{
		this.enabled = true;
		dropTimer = 0.0f;
		Vector3 pos = this.transform.position;
		dropTargetInit = pos.y;
		// Leaving takes between 0.3 and 1.3 s.
		dropTimerMax = 0.3f+Random.value;
		
		if(rigidbody != null)
		{
			rigidbody.isKinematic = true;
		}
		
		foreach(Rigidbody body in rigidBodies)
		{
			body.isKinematic = true;
		}
		
		enter = false;
	}
	
	void Update () 
	{
		//moving...
		if(dropTimer < dropTimerMax)
		{
			dropTimer += Time.deltaTime;
			
			Vector3 pos = this.transform.position;
			
			if(enter)
			{
				// dropTimer/dropTimerMax can go slightly above 1 on the last frame; Lerp clamps
				// it, so the block ends exactly on its target.
				pos.y = Mathf.Lerp(dropTargetInit,dropTarget,dropTimer/dropTimerMax);
			}
			else
			{
				pos.y = Mathf.Lerp(dropTargetInit,dropTargetExit,dropTimer/dropTimerMax);
			}
			
			this.transform.position = pos;
			
		}
		else
		{
			if(enter)
			{
				if(reEnableRigidBody)
				{
					// Physics is switched back on only after landing, and the bodies are put to
					// sleep so they push nothing on the first frame.
					rigidbody.isKinematic = false;
					rigidbody.Sleep();
				}
				foreach(Rigidbody body in rigidBodies)
				{
					body.isKinematic = false;
					body.Sleep();
				}
			}
			else
			{
				this.gameObject.SetActive(false);	
			}
			this.enabled = false;
		}
		
	}
}
