/*
 * Moves an object through a list of waypoint objects after an optional start delay, speeding up to
 * a top speed. getNewPath aims at the next waypoint at the object's own height and records the leg
 * length. Update adds the distance travelled each frame and asks for a new leg once that length is
 * reached. In precise mode the position is interpolated exactly along the leg; otherwise the
 * object turns gradually toward the waypoint and moves along its own facing. After the last
 * waypoint it stops, starts over, or jumps back to the first one, depending on isLoop and
 * respawnAtEnd.
 */
using UnityEngine;

public class AnimatedVehicle : MonoBehaviour
{
	public float delay = 0;
	public bool precise = false;
	//the object will walk according to the given path
	public GameObject[] paths;
	public bool isLoop = false;

	public float speed = 10;
	public float acceleration = 0.4f;

	public bool respawnAtEnd = false;

	private int currentPathID = 0;	
	private Vector3 origin;
	private Vector3 destination;
	private float targetDistance = 1.0f;
	private float currentDistance = 1.0f;
	
	Quaternion destinationAngle;
	
	private float _speed;
	// Use this for initialization
	void Start () 
	{
		// With no waypoints there is nothing to follow, so the component switches itself off.
		if(paths.Length == 0)
		{
			this.enabled = false;
		}
		else
		{
			if(paths.Length == 1)
			{
				isLoop = false;
			}
			getNewPath();
		}

		Main.instance.getCarModel(this.transform);
	}
	
	private void getNewPath()
	{
		// currentPathID equals the list length once the leg to the last waypoint has finished.
		if(paths.Length == currentPathID)
		{
			if(isLoop)
			{
				if(respawnAtEnd)
				{
					// Teleports onto waypoint 0, so the next leg heads for waypoint 1.
					this.transform.position = paths[0].transform.position;
					currentPathID = 1;
				}
				else
				{
					currentPathID = 0;
				}
			}
			else
			{
				this.enabled = false;
				return;
			}
		}
			
		origin = this.transform.position;
		
		destination = paths[currentPathID].transform.position;
		// Flattening the height keeps every leg horizontal.
		destination.y = origin.y;
		
		Vector3 fromDestination = origin - destination;
		targetDistance = fromDestination.magnitude;
		
		// fromDestination points from the destination back to the origin, so forward faces away from
		// the target and movement subtracts forward.
		destinationAngle = Quaternion.LookRotation(fromDestination);
		
		currentDistance = 0;
		currentPathID ++;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(delay <= 0)
		{
			if(currentDistance >= targetDistance)
			{
				getNewPath();
			}
			else
			{
				// Acceleration is added per frame, not per second: with acceleration 0.4 and speed
				// 10, top speed is reached after 25 frames.
				_speed = Mathf.Min(_speed+acceleration,speed);
				float amount = _speed*Time.deltaTime;
				currentDistance += amount;
				if(precise)
				{
					this.transform.position = Vector3.Lerp(origin,destination,currentDistance/targetDistance);
					this.transform.rotation = Quaternion.Lerp(this.transform.rotation,destinationAngle,0.03f);
				}
				else
				{
					// The heading is recomputed every frame. The leg still ends by the distance
					// counter, not by reaching the point, so a curved approach can finish short of
					// the waypoint.
					Vector3 fromDestination = this.transform.position - destination;
					fromDestination.y = 0;
					destinationAngle = Quaternion.LookRotation(fromDestination);
					
					this.transform.rotation = Quaternion.Lerp(this.transform.rotation,destinationAngle,0.03f);
					this.transform.position -= this.transform.forward*amount;
				}
			}
		}
		else
		{
			// Nothing moves until the start delay has run out.
			delay -= Time.deltaTime;
		}
	}	
}
