/*
 * Turns a vertical touch offset into throttle or brake on the shared AdvanceCarController and
 * moves an on-screen pointer to match; init shows the control and places the pointer from the
 * current throttle input.
 */
using UnityEngine;

public class accelInterface : MonoBehaviour
{
		public GameObject pointer;

		// Use this for initialization
		void Start ()
		{
		
		}
	
		public void init ()
		{
				gameObject.SetActive (true);
				float input = AdvanceCarController.instance.throttleInput;
		
				pointer.transform.localPosition = new Vector3 (0, input * 1.5f, -1);
		}

		public void updateTouch (Vector3 pos)
		{
				// The offset is capped at one unit either side of this object, so the pointer
				// travels at most 1.5 units.
				float input = Mathf.Clamp (pos.y - transform.position.y, -1f, 1f);

				pointer.transform.localPosition = new Vector3 (0, input * 1.5f, -1);

				bool throttlePress = false;
				bool brakePress = true;
		
				if (input > 0) {
						throttlePress = true;
						brakePress = false;
				} 

				// In gear 0 the pair is swapped, so dragging up brakes and dragging down
				// throttles.
				if (AdvanceCarController.instance.CarEngine.CurrentGear == 0) {
						throttlePress = !throttlePress;
						brakePress = !brakePress;
				}
		
		
				AdvanceCarController.instance.ThrottlePressed = throttlePress;
				AdvanceCarController.instance.BrakePressed = brakePress;
				AdvanceCarController.instance.throttleInput = input;
		}



		// Update is called once per frame
		void Update ()
		{
		
		}
}
