using UnityEngine;

public class facingCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns this object toward the race camera every frame, billboard style.
		transform.LookAt(Main.instance.raceCam.transform.position);
	}
}
