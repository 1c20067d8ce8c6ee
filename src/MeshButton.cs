/*
 * Forwards a mouse press on this object's collider to Main.instance as the message.
 */
using UnityEngine;
public class MeshButton : MonoBehaviour {
	Main trigger;
	public string message;
	// Use this for initialization
	void Start () {
		trigger=Main.instance;
	}
	
	void OnMouseDown(){
		trigger.registerPress(message);
	}
	
	void Update(){}
}
