/*
 * Drives an RGK car from steer buttons or device tilt plus accel and brake flags, turning them
 * each frame into throttle, brake and handbrake before base.Update runs. Obstacle collisions, on
 * this body or forwarded in through checkImpact, cost health and report to Main's health bar and
 * failure handler. addLights ties extra lights to the brake lights, and stopCar halts the car by
 * cutting input and raising drag.
 */
using UnityEngine;
using RacingGameKit.RGKCar;
using RacingGameKit.RGKCar.CarControllers;


[RequireComponent(typeof(RGKCar_Engine))]

public class carController : RGKCar_C2_ControllerControllerBase
{

		public bool useAcceleroMeter;
		public GameObject brakeLightObject;
		public GameObject reverseLightObject;

		public bool enableInput = true;

		private bool accelMode ;
		private bool brakeMode;

		private bool steerLeft;
		private bool steerRight;
		private float steerCurrent;
 
		public float speed;
		private float health;
		private float maxHealth = 1f;
		private float prevSpeed;

		private bool isCollision;

		public parkDetector[] detectors;
		public Transform cameraAnchor;
		private float rainBrakeAlter = 1f;
		private Light[] addedLights = new Light[0];

		// Use this for initialization
		void Start ()
		{

				base.Start ();	
				health = maxHealth;
				
				// The accelerometer choice is read from Main once here and overrides the inspector
				// value.
				useAcceleroMeter = Main.instance.useAccelerometer;
		}

		void Awake ()
		{
      
		}

		public void setSteerLeft (bool value)
		{
				steerLeft = value;
		}

		public void setSteerRight (bool value)
		{
				steerRight = value;
		}

		// Lights of a hitched trailer, lit with the car's brake lights.
		public void addLights (Light[] lights)
		{
				addedLights = lights;
		}

		public void setBrake (bool value)
		{
				brakeMode = value;
		}

		public void setAccel (bool value)
		{
				accelMode = value;
		}
  
		public void OnCollisionEnter (Collision col)
		{
				checkImpact (col);
		}
		public void OnCollisionStay (Collision col)
		{
		}
		public void checkImpact (Collision col)
		{
				// Hits are ignored once health reaches 0, so initFailed is called once. With
				// maxHealth 1, a single obstacle hit takes health to 0 and the bar to 0.
				if (health > 0) {
						if (col.gameObject.tag == "Obstacle") {
								health--;
					
								prevSpeed = rigidbody.velocity.magnitude;
								// The flag makes the next Update skip refreshing prevSpeed, so the
								// speed saved at impact survives one frame.
								isCollision = true;
					
								Main.instance.gamePad.setHealthBar (health / maxHealth);
								if (health <= 0) {
										Main.instance.initFailed ();
								}
						}
				}	
		}

		public void stopCar ()
		{
				enableInput = false;
				throttleInput = 0;
				brake = 1;
				handbrake = 1;
				ThrottlePressed = false;
				BrakePressed = true;
				// The very high drag halts the rigidbody. With enableInput false, Update no longer
				// sets throttle or brake.
				rigidbody.drag = 10000;
		}

		public float getHealth ()
		{
				return health / maxHealth;
		}

		// Update is called once per frame
		void Update ()
		{
				// The flags are cleared every frame and only set again while input is enabled, so
				// letting go of a button stops its effect on the next frame.
				BrakePressed = false;
				ThrottlePressed = false;
				handbrake = 0;
					
				if (enableInput) {
						if (useAcceleroMeter) {
								steerInput = Mathf.Clamp (Input.acceleration.x, -1f, 1f);
						} else {
								// With both steer buttons held the result is 0.
								steerInput = (steerRight ? 1f : 0f) - (steerLeft ? 1f : 0f);
						}
						if (brakeMode) {
								// The pedal pressed depends on gear. With brakeMode, gear 0 or
								// below presses throttle, else brake and handbrake. With
								// accelMode, gear above 0 presses throttle, else brake and
								// handbrake.
								if (CarEngine.CurrentGear <= 0) {
										ThrottlePressed = true;
								} else {
	
										BrakePressed = true;
										handbrake = 1;
								}
						} else if (accelMode) {
								if (CarEngine.CurrentGear > 0) {
										ThrottlePressed = true;
								} else {
	
										BrakePressed = true;
										handbrake = 1;
								}
						}
				}

				//restore previous speed if value has been nulled because collision
				if (isCollision) {
						isCollision = false;
				} else {
						prevSpeed = rigidbody.velocity.magnitude;	
				}
			
		

				speed = CarEngine.SpeedAsKM;

				brakeLightObject.SetActive (isBrakeLightsOn);
				reverseLightObject.SetActive (isReverseLightsOn);
				foreach (Light light in addedLights) {
						light.enabled = isBrakeLightsOn;
				}

				// The base update runs last, so it sees this frame's input.
				base.Update ();
		}
}
