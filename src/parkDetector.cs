/*
 * Tracks whether this trigger overlaps a collider tagged Parking: set on enter, cleared on exit.
 */
using UnityEngine;

public class parkDetector : MonoBehaviour {
	public bool inside;

	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag=="Parking") {
			inside = true;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other.tag=="Parking") {
			inside = false;
		}
	}

	
	void Update () {
	}

}
