/*
 * Formats a time in seconds as zero-padded minutes, seconds and a third field for the HUD text
 * mesh.
 */
using UnityEngine;

public class gameInterfaces : MonoBehaviour {

	public tk2dTextMesh timeText;
	public GameObject steerButtons;
	// Use this for initialization
	void Start () {
		timeText.text = string.Empty;
	}

	public void setHealthBar(float num) {}
	
	public void setTimerText(float time) {
		int min = Mathf.FloorToInt(time/60f);
		int sec = Mathf.FloorToInt(time%60f);
		// The third field counts sixtieths of a second. For example, 75.5 gives min 1, sec 15,
		// mili 30, shown as 01:15:30.
		int mili = Mathf.FloorToInt((time-(min*60)-sec)*60f);

		string text = string.Empty;
		if (min<10) {
			text = "0"+min+":";
		} else {
			text = ""+min+":";
		}

		if (sec<10) {
			text += "0"+sec+":";
		} else {
			text += ""+sec+":";
		}
		if (mili<10) {
			text += "0"+mili;
		} else {
			text += ""+mili;
		}

		timeText.text = text;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
