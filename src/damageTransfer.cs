/*
 * Forwards collisions on this body to a car's checkImpact, so obstacle hits on an attached part
 * cost that car health; both first and ongoing contacts are passed on.
 */
using UnityEngine;

public class damageTransfer : MonoBehaviour {

	public carController transferTarget;
	void Start () {

	}
	
	public void OnCollisionEnter(Collision col) {
		transferTarget.checkImpact(col);
	}
	
	public void OnCollisionStay(Collision col) {
		transferTarget.checkImpact(col);
	}
				
	void Update () {
	}
}
