/*
 * Keeps a tk2d text unchanged for life seconds, fades its colours toward transparent white over
 * fade seconds, then destroys the object.
 */
using UnityEngine;

public class textFader : MonoBehaviour {

	public float life = 3;
	public float fade = 1f;
	private float fadeMax;

	private tk2dTextMesh text;
	private Color initColor1;
	private Color initColor2;

	private static Color fadeTarget = new Color(1, 1, 1,0);
	void Start () {
		// The full fade length is saved so that fade / fadeMax runs from 1 down to 0.
		fadeMax = fade;

		text = GetComponent<tk2dTextMesh>();
		initColor1 = text.color;
		if (text.useGradient) {
			initColor2 = text.color2;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (life>0) {
			life-=Time.deltaTime;
		} else if (fade>0) {
			fade-=Time.deltaTime;
			text.color = Color.Lerp(fadeTarget,initColor1,fade/fadeMax);
			if (text.useGradient) {
				text.color2 = Color.Lerp(fadeTarget,initColor2,fade/fadeMax);
			}
		} else {
			Destroy(gameObject);
		}
	}
}
