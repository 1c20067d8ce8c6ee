/*
 * Adjusts RGK wheel grip each frame from the car's slide angle. wheels and wheelsPair are matched
 * by index, and grips read from the first of each in Start serve as the base for all of them. When
 * a wheel's steering sign opposes the slide angle, wheel grip drops with yaw speed or rises on
 * slip, and side grip grows with slip; otherwise base values are restored.
 */
using UnityEngine;
using RacingGameKit.RGKCar;

public class tractionControl : MonoBehaviour
{
		public RGKCar_Wheel[] wheels;
		public RGKCar_Wheel[] wheelsPair;
		private float oldGrip;
		private float oldGrip2;
		private float oldSideGrip;
		private float oldSideGrip2;
		private float oldDrag;
		private float oldAngularDrag;
		private float angle;
		private float angularVelo;
		public float compensationFactor = 0.1f;

		void Start ()
		{
				oldGrip = wheels [0].wheelGrip;
				oldGrip2 = wheelsPair [0].wheelGrip;
				oldSideGrip = wheels [0].sideGrip;
				oldSideGrip2 = wheelsPair [0].sideGrip;
				oldDrag = rigidbody.drag;
				oldAngularDrag = rigidbody.angularDrag;

		}

		void Update ()
		{
				Vector3 objectFacing = transform.forward;
				Vector3 objectSpeedDir = rigidbody.velocity;
				// The vertical part of the velocity is removed so the angle is measured in the
				// car's horizontal plane.
				objectSpeedDir -= transform.up * Vector3.Dot(objectSpeedDir, transform.up);
				objectSpeedDir.Normalize ();
		
				// The asin of the cross product's component along up gives the signed angle in
				// radians between facing and travel.
				angle = -Mathf.Asin (Vector3.Dot (Vector3.Cross (objectFacing, objectSpeedDir), transform.up));
				angularVelo = Mathf.Abs (rigidbody.angularVelocity.y);



				float slipRatio = 0.0f;

				for (int i=0; i<wheels.Length; ++i) {
						RGKCar_Wheel wheel = wheels [i];
						RGKCar_Wheel wheel2 = wheelsPair [i];
						// The product is negative only when steering and angle have opposite
						// signs.
						if (angle*wheel.steering<0) {
								float slipRatio1 = Mathf.Abs (wheel.slipRatio);

								float slipRatio2 = Mathf.Abs (wheel2.slipVelo);

								slipRatio += (slipRatio1 + slipRatio2);

								// The compensation is 1 - clamp(0.1 × yaw rate). At 5 rad/s grip
								// is halved; at 10 rad/s or more it is zero.
								float wheelCompensation = 1 - Mathf.Clamp01 (compensationFactor * angularVelo);

								wheel.wheelGrip = oldGrip * wheelCompensation;
								wheel2.wheelGrip = oldGrip2 * wheelCompensation;

								// Past the slip thresholds, side grip grows by three times slip,
								// so slip 0.2 gives 1.6 times base side grip. Wheel grip is set to
								// 3 and 2 times base, replacing the compensation above.
								if (slipRatio1>0.13f) {
										wheel.sideGrip = (oldSideGrip + (slipRatio1 * oldSideGrip * 3f));
										wheel.wheelGrip = oldGrip * 3;
										wheel2.wheelGrip = oldGrip2 * 2f; 
								} else {
										wheel.sideGrip = oldSideGrip;	
								}
								if (slipRatio2>0.06f) {
										wheel2.sideGrip = (oldSideGrip2 + (slipRatio2 * oldSideGrip2 * 3f)); 
										wheel.wheelGrip = oldGrip * 3f; 
										wheel2.wheelGrip = oldGrip2 * 2f;
								} else {
										wheel2.sideGrip = oldSideGrip2;
								}
						} else {
								wheel.wheelGrip = oldGrip; 
								wheel2.wheelGrip = oldGrip2;
								wheel.sideGrip = oldSideGrip;
								wheel2.sideGrip = oldSideGrip2;
						}
				}
		}
}
