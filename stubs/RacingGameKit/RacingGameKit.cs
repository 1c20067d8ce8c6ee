// Stand-in for the racing kit: a chase camera, the car's engine and wheels, and the car controller
// base, which drives the car in a plane through its Rigidbody. Not a vehicle simulation: throttle
// speeds the car up in the gear's direction, the brake slows it, steering turns it with its speed.
using System;
using UnityEngine;
using RacingGameKit.RGKCar;

namespace RacingGameKit
{
	public class Race_Camera : MonoBehaviour
	{
		[Serializable]
		public class CameraSettings
		{
			public float Distance = 4;
			public float Height = 1.2f;
			public float RotationDamping = 2;
		}

		public Transform target;
		public CameraSettings GameCameraSettings = new CameraSettings();
		Transform followed;
		float yaw;

		void LateUpdate()
		{
			if (target == null) return;
			float wanted = target.eulerAngles.y;
			if (target != followed) { followed = target; yaw = wanted; }
			float delta = ((wanted - yaw) % 360 + 540) % 360 - 180;
			yaw += delta * Mathf.Clamp01(GameCameraSettings.RotationDamping * Time.deltaTime);
			transform.position = target.position - Quaternion.Euler(0, yaw, 0) * Vector3.forward * GameCameraSettings.Distance + Vector3.up * GameCameraSettings.Height;
			transform.LookAt(target.position);
		}
	}
}

namespace RacingGameKit.RGKCar
{
	public class RGKCar_Engine : MonoBehaviour
	{
		/// <summary>Above 0 drives forward, 0 or below backward.</summary>
		public int CurrentGear = 1;
		public float SpeedAsKM => GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
	}

	public class RGKCar_Wheel : MonoBehaviour
	{
		public float wheelGrip = 1;
		public float sideGrip = 1;
		public float steering;
		public float slipRatio;
		public float slipVelo;
	}
}

namespace RacingGameKit.RGKCar.CarControllers
{
	public class RGKCar_C2_ControllerControllerBase : MonoBehaviour
	{
		const float Acceleration = 6, BrakeDeceleration = 12, RollDeceleration = 2, TopSpeed = 16, TopReverseSpeed = 6;
		const float SteerRate = 4, TurnPerMetre = 0.23f, MaxWheelAngle = 30, StandStill = 0.1f;

		public float throttleInput;
		public float steerInput;
		public float steer;
		public float brake;
		public float handbrake;
		public bool ThrottlePressed;
		public bool BrakePressed;
		public RGKCar_Engine CarEngine;
		public bool isBrakeLightsOn => BrakePressed;
		public bool isReverseLightsOn => CarEngine.CurrentGear <= 0;
		RGKCar_Wheel[] wheels;

		protected void Start()
		{
			CarEngine = GetComponent<RGKCar_Engine>();
			wheels = GetComponentsInChildren<RGKCar_Wheel>();
		}

		protected void Update()
		{
			Rigidbody body = rigidbody;
			Vector3 forward = transform.forward, right = transform.right;
			float speed = Vector3.Dot(body.velocity, forward), side = Vector3.Dot(body.velocity, right);
			float dt = Time.deltaTime;

			if (Mathf.Abs(speed) < StandStill && BrakePressed)
			{
				if (throttleInput > 0) CarEngine.CurrentGear = 1;
				else if (throttleInput < 0) CarEngine.CurrentGear = 0;
				else if (handbrake > 0) CarEngine.CurrentGear = CarEngine.CurrentGear > 0 ? 0 : 1;
			}

			if (BrakePressed)
				speed = Mathf.MoveTowards(speed, 0, BrakeDeceleration * dt);
			else if (ThrottlePressed)
			{
				float amount = throttleInput == 0 ? 1 : Mathf.Abs(throttleInput);
				speed = Mathf.Clamp(speed + (CarEngine.CurrentGear > 0 ? 1 : -1) * Acceleration * amount * dt, -TopReverseSpeed, TopSpeed);
			}
			else
				speed = Mathf.MoveTowards(speed, 0, RollDeceleration * dt);

			// The sideways slide left by turning dies away with the tyres' grip.
			side *= 0.9f;
			body.velocity = forward * speed + right * side;
			// The car turns by the steer held now, so a script that writes steer is obeyed as
			// written; then steer moves toward steerInput.
			body.angularVelocity = Vector3.up * (steer * speed * TurnPerMetre);
			foreach (RGKCar_Wheel wheel in wheels)
			{
				wheel.steering = steer * MaxWheelAngle;
				wheel.slipVelo = side;
			}
			steer = Mathf.MoveTowards(steer, steerInput, SteerRate * dt);
		}
	}
}
