using UnityEngine;

public class joystickControl : MonoBehaviour {

	private float prevX;
	private float prevY;

	private bool ButtonSquare;
	private bool ButtonTriangle;
	private bool ButtonCircle;
	private bool ButtonX;

	private string joystickName;
	private bool haveJoystick;

	// Use this for initialization
	void Start () {
		// Disabled at start, so Update never runs.
		enabled = false;
	}
	
	
	// Update is called once per frame
	void Update () {

	}
}
