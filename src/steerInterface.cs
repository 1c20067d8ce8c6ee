/*
 * Turns a horizontal touch offset into steering input on the shared AdvanceCarController and
 * rotates two wheel graphics and a steering-wheel graphic to match; init shows the control posed
 * from the current steer value.
 */
using UnityEngine;

public class steerInterface : MonoBehaviour
{

		public GameObject pointer;
		public GameObject wheelLeft;
		public GameObject wheelRight;
		public GameObject steeringWheel;

		// Use this for initialization
		void Start ()
		{
		}
	
		public void init ()
		{
				gameObject.SetActive (true);

				float steer = AdvanceCarController.instance.steer;
				
				Quaternion rot = Quaternion.Euler (new Vector3 (0, 0, AdvanceCarController.maxSteerAngle * -steer));
				wheelLeft.transform.rotation = rot;
				wheelRight.transform.rotation = rot;
				steeringWheel.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, AdvanceCarController.maxSteerAngle * -steer * 12f));
		}

		public void updateTouch (Vector3 pos)
		{
				// The offset is capped at one unit either side. At a value of 1 the wheels turn by
				// -maxSteerAngle and the steering wheel by twelve times that.
				float value = Mathf.Clamp (pos.x - transform.position.x, -1f, 1f);
				pointer.transform.localPosition = new Vector3 (value * 1.5f, 0, -2);
		
				AdvanceCarController.instance.steerInput = value;
		
				Quaternion rot = Quaternion.Euler (new Vector3 (0, 0, AdvanceCarController.maxSteerAngle * -value));
				wheelLeft.transform.rotation = rot;
				wheelRight.transform.rotation = rot;
				steeringWheel.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, AdvanceCarController.maxSteerAngle * -value * 12f));
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
}
