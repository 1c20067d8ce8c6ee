/*
 * Hitches this trailer to the level's car once their snap points come within 0.4 units. Start
 * takes the car's camera anchor, transform and controller, raises the camera anchor, freezes the
 * trailer body and shows the first connect interface. doJoint then joins the bodies with a
 * CharacterJoint, restores the camera, shows the park area and the next interface, re-enables
 * damage forwarding, and disables this component.
 */
using UnityEngine;

public class snapHandler : MonoBehaviour
{
		public damageTransfer damage;
		public carParkDetector parkArea;
		public Transform cameraAnchor;
		public Transform snapA;
		public Transform snapB;
		public Rigidbody bodyOther;
		public GameObject connectInitInterface;
		public GameObject connectInterface;
		private Vector3 defaultPos;
		public Light[] addedLight;

		// Use this for initialization
		void Start ()
		{
				// The level spawns the car, so the car's side of the hitch is handed on here.
				carController car = Main.instance.currentLevel.carControl;
				cameraAnchor = car.cameraAnchor;
				snapA = car.transform;
				damage.transferTarget = car;
				parkArea.GetComponent<Renderer>().enabled = false;
				defaultPos = cameraAnchor.localPosition;
				Vector3 pos = cameraAnchor.localPosition;
				pos.y = 2f;
				pos.z = 0f;
				cameraAnchor.localPosition = pos;
				damage.enabled = false;
				// The kinematic trailer stays put until the joint exists.
				bodyOther.isKinematic = true;
				GameObject go = (GameObject)Instantiate (connectInitInterface);
				go.transform.parent = Main.instance.currentLevel.transform;
		}
	
		void doJoint ()
		{
				parkArea.GetComponent<Renderer>().enabled = true;
				cameraAnchor.localPosition = defaultPos;
				// The trailer lights now follow the car's brake lights.
				Main.instance.currentLevel.carControl.addLights(addedLight);
				GameObject go = (GameObject)Instantiate (connectInterface);
				go.transform.parent = Main.instance.currentLevel.transform;
				CharacterJoint joint = gameObject.AddComponent<CharacterJoint> ();
				joint.connectedBody = bodyOther;
				// Automatic anchors are off, so the two snap points decide where the bodies join.
				joint.autoConfigureConnectedAnchor = false;
				joint.anchor = snapA.localPosition;
				joint.connectedAnchor = snapB.localPosition;
				bodyOther.isKinematic = false;
				damage.enabled = true;
				// Disabling this component stops Update, so the joint is added only once.
				this.enabled = false;
		}

		// Update is called once per frame
		void Update ()
		{
				float distance = (snapA.position - snapB.position).magnitude;
		
				if (distance <= 0.4f) {
						doJoint ();
				}
		}
}
