/*
 * Follows the race camera one unit above it, flashes a light and spawns raindrop objects on random
 * timers.
 */
using UnityEngine;

public class rainHandler : MonoBehaviour {

	public GameObject rainDrop;
	public Light light;

	float intensity=0;
	private float delay;
	private float dropDelay;
	// Use this for initialization
	void Start () {
		light.intensity = intensity;
		delay = 10f+ Random.value *2f;

		dropDelay = 4f+Random.value*15f;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Main.instance.raceCam.transform.position+Vector3.up;


		if (delay <= 0) {
				// A flash raises intensity to a random 1.6 to about 1.93 but never lowers a
				// brighter one. Every frame then multiplies it by 0.94, so it fades toward zero.
				intensity = Mathf.Max(Random.value/3f+1.6f,intensity);
				delay = Random.value * 12f;
		} else {
			delay -= Time.deltaTime;
		}

		if (dropDelay <=0) {
				Instantiate(rainDrop);
				dropDelay = 8f+Random.value*5f;
		} else {
			dropDelay -= Time.deltaTime;
		}

		if (intensity>0) {
			intensity*=0.94f;
		light.intensity = intensity;
		}
	}
}
