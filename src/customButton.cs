/*
 * Hooks a tk2dButton's down, up and press events to Main, reporting this button's ID; on press, an
 * optional callback set by other code runs first.
 */
using UnityEngine;


[RequireComponent(typeof(tk2dButton))]

public class customButton : MonoBehaviour
{

		public string ID;
		public System.Action actionPress;
		// Use this for initialization
		void Start ()
		{
				tk2dButton button = GetComponent<tk2dButton>();
				button.ButtonDownEvent+=new tk2dButton.ButtonHandlerDelegate(buttonDownHandler);
				button.ButtonUpEvent+=new tk2dButton.ButtonHandlerDelegate(buttonUpHandler);
				button.ButtonPressedEvent+=new tk2dButton.ButtonHandlerDelegate(buttonPressHandler);
		}
	
		void buttonDownHandler (tk2dButton but)
		{
				Main.instance.registerDown (ID);
		}
	
		void buttonUpHandler (tk2dButton but)
		{
				Main.instance.registerUp (ID);
		}
	
		void buttonPressHandler (tk2dButton but)
		{
				// actionPress runs before registerPress, so values it writes into Main are in
				// place when Main handles the press.
				if (actionPress!=null) {
						actionPress ();
				}
				Main.instance.registerPress (ID);
		}
	
	
		// Update is called once per frame
		void Update ()
		{
		
		}
}
