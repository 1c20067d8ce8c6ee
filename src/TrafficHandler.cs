using UnityEngine;

/// <summary>
/// Spawns carCopyNum clones of the template vehicle from its starting pose, one every delay
/// seconds.
/// </summary>
public class TrafficHandler : MonoBehaviour
{
	public AnimatedVehicle vehicle;
	
	public int carCopyNum = 2;
	public float delay = 0.4f;
	
	private float timer;
	
	private Vector3 originPos;
	private Quaternion originRot;
	// Use this for initialization
	void Start ()
	{
		// The pose is captured in Start, before the template itself can move.
		originPos = vehicle.transform.position;
		originRot = vehicle.transform.rotation;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		//spawn copies of the vehicle one after another
		if(carCopyNum > 0)
		{
			if(timer<=0)
			{
				AnimatedVehicle car = (AnimatedVehicle)GameObject.Instantiate(vehicle,originPos,originRot);
				car.transform.parent = this.transform;
				
				// Clones are activated explicitly, so the template may be left inactive in the
				// scene.
				car.gameObject.SetActive(true);

				carCopyNum -= 1;
				
				timer = delay;
			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
	}
}
