using UnityEngine;

/// <summary>
/// Turns this object to match checker, then spins it about its own up axis by checker's rotation
/// angle.
/// </summary>
public class RotationError : MonoBehaviour
{
	//make sure to make the steering wheel selectable in terms of rotation regardless of the 
	//initial rotation of the object
	public Transform checker;
	
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		float angle;
		Vector3 axis;
		// ToAngleAxis gives degrees, which Rotate expects.
		checker.rotation.ToAngleAxis(out angle,out axis);
		
		this.transform.rotation = checker.rotation;
		this.transform.Rotate(Vector3.up*angle);
	}
}
