/*
 * Blinks a Light between on and off intensities, first after initialTimer seconds and then every
 * delay seconds.
 */
using UnityEngine;

public class emergencyLight : MonoBehaviour {

	public float initialTimer;
	public float delay =0.3f;
	public float offIntensity = 0.2f;
	public float onIntensity = 1f;
	public bool isOn = true;
	private float timer;

	Light light;
	// Use this for initialization
	void Start () {
		timer = initialTimer;
		light = GetComponent<Light>();
		updateLightState();
	}
	
	/// <summary>
	/// isOn names the state to apply now and is flipped afterwards, so between calls it holds the
	/// next state, not the current one.
	/// </summary>
	void updateLightState() {
		if (isOn) {
			light.intensity = onIntensity;
		} else {
			light.intensity = offIntensity;
		}
		
		isOn = !isOn;
	}
	// Update is called once per frame
	void Update () {
		if (timer<=0) {
			updateLightState();
			timer = delay;
		} else {
			timer-=Time.deltaTime;
		}
	}
}
