using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Takes a screenshot with chosen objects shown or hidden, then restores them on the next frame.
/// </summary>
public class ScreenShooter : MonoBehaviour
{
	//pause the game for easier editing
	public bool pauseEditor;
	
	private bool recoverState;
	
	//some player objects can't be captured by camera
	public GameObject[] notIncluded;
	public GameObject[] forceIncluded;
	
	private bool doCapture;
	//record which objects needto be toggled for capturing
	private List<GameObject> toggleList = new List<GameObject>();
	
	// Use this for initialization
	void Start ()
	{
		this.tag = "EditorOnly";
	}
	
	public void capture()
	{
		doCapture = true;
	}
	
	void LateUpdate ()
	{
		if(doCapture)
		{
			doCapture = false;
			recoverState = true;
			// Only objects whose state actually differs are recorded, so toggling the same list
			// twice restores the original state.
			toggleList.Clear();
			for(int i=0;i<notIncluded.Length;i++)
			{
				if(notIncluded[i].activeSelf)
				{
					toggleList.Add(notIncluded[i]);
				}
			}
			
			for(int i=0;i<forceIncluded.Length;i++)
			{
				if(!forceIncluded[i].activeSelf)
				{
					toggleList.Add(forceIncluded[i]);
				}
			}
			
			
			//toggle them in order to make it appear in the capture
			for(int i=0;i<toggleList.Count;i++)
			{
				toggleList[i].SetActive(!toggleList[i].activeSelf);
			}
			
			// A random number in the file name keeps captures from overwriting each other.
			string name = "screen_shoot_"+Random.value+".jpg";
			Application.CaptureScreenshot(name);
		}
	}
	
	/// <summary>
	/// Update runs on the frame after the LateUpdate capture, so the objects are restored once the
	/// screenshot has been taken.
	/// </summary>
	void Update()
	{
		//recover
		if(recoverState)
		{
			for(int i=0;i<toggleList.Count;i++)
			{
				toggleList[i].SetActive(!toggleList[i].activeSelf);
			}
			recoverState = false;
		}
	}
}
