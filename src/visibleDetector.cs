/*
 * A collider entering this trigger calls closeView(true) on Main's game camera, and leaving calls
 * closeView(false); tags are not checked.
 */
using UnityEngine;

public class visibleDetector : MonoBehaviour {

	void Start () {
	
	}
	
	public void OnTriggerEnter(Collider col) {
		Main.instance.gameCam.closeView(true);
	}
	
	public void OnTriggerExit(Collider col) {
		Main.instance.gameCam.closeView(false);
	}

	void Update () {
	}
}
