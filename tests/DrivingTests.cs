/*
 * Drives the car through scripted player input and checks its motion, gears, lights, steering
 * inputs, camera presets, traction control and screenshot. Each test builds a scene with Play.Run,
 * which replays newline-separated commands against a save folder, and may continue the same scene
 * with Play.More. Play.Screens cuts the captured output into the blocks printed by each look, in
 * order. Between commands the tests read live objects through Main.instance or Play.Find, so they
 * see the state left by the last command.
 */
using System.IO;
using System.Linq;
using RacingGameKit.RGKCar;
using UnityEngine;
using Xunit;

public class DrivingTests
{
	/// <summary>
	/// Unity reports Euler angles from 0 to 360, so a left turn reads just under 360: a turn of
	/// about 20 degrees left reads 340, which is why the left-turn ranges below sit near 340.
	/// </summary>
	static float Heading() => Main.instance.currentLevel.carControl.transform.eulerAngles.y;

	[Fact]
	public void PadDrivesForwardBrakesIntoReverseAndBrakesBackIntoForward()
	{
		string output = Play.Run("game", Play.ToLevel1 + "\ndown accel\nwait 1\nlook\nup accel\ndown brake\nwait 0.3\nlook\nwait 1.5\nlook\nup brake\ndown accel\nwait 0.3\nlook\nwait 1\nlook");
		string[] screens = Play.Screens(output);
		// Both the z position and the speed must start with a digit from 1 to 9, so a car still at
		// its spawn z of 0, or standing still, fails the match.
		Assert.Matches("car: at \\(0.0, 1.7, [1-9][0-9.]*\\) heading 0, [1-9][0-9.]* km/h, gear 1\n", screens[0]);
		Assert.Contains("gear 1, brake lights", screens[1]);
		Assert.Contains("gear 0, reverse lights", screens[2]);
		// Accel is already held again here, yet the car is still in gear 0 and shows brake lights
		// along with the reverse lights.
		Assert.Contains("gear 0, brake lights, reverse lights", screens[3]);
		// The z pattern has no minus sign, so the car must still be at a non-negative z after
		// reversing; only the nonzero speed and gear 1 show that it drives forward again.
		Assert.Matches("car: at \\(0.0, 1.7, [0-9.]+\\) heading 0, [1-9][0-9.]* km/h, gear 1\n", screens[4]);
	}

	[Fact]
	public void SteeringWheelTurnedAQuarterSteersAFifthEachWay()
	{
		string output = Play.Run("wheel", Play.ToLevel1 + "\nlook\ndown accel\nwait 0.5\nfinger 1 340 160\nwait 0.1\nfinger 1 240 260\nwait 0.2");
		Assert.DoesNotContain("steer_left", Play.Screens(output)[0]);
		// Precision 1 rounds both values to one decimal, so any steering from -6.05 to -5.95
		// passes.
		Assert.Equal(-6, Play.Find<RGKCar_Wheel>().steering, 1);
		Play.More("wait 0.8");
		// 338 to 346 degrees is 14 to 22 degrees left of the start heading, after 0.8 s more of
		// driving with the wheel held.
		Assert.InRange(Heading(), 338, 346);
		// The same finger grabs the same point and is dragged to a y of 60 instead of 260,
		// mirroring the first drag.
		Play.More("finger 1 340 160\nwait 0.1\nfinger 1 240 60\nwait 0.2");
		Assert.Equal(6, Play.Find<RGKCar_Wheel>().steering, 1);
		Play.More("wait 1");
		// The heading has swung from just under 360 past 0, to 15 to 35 degrees right.
		Assert.InRange(Heading(), 15, 35);
		// Grabbed again while it turns back, the wheel is held where the finger finds it.
		Play.More("lift 1\nwait 0.05\nfinger 1 240 60\nwait 0.3");
		// 3 lies between full lock at 6 and straight at 0, so the wheel had partly returned during
		// the 0.05 s with no finger on it.
		Assert.Equal(3, Play.Find<RGKCar_Wheel>().steering, 1);
	}

	[Fact]
	public void TiltSteersWhenChosen()
	{
		// Tilt is chosen on the control menu before the level starts; a tilt of -0.5 ends 17 to 25
		// degrees left after one second of accel.
		Play.Run("game", "tap control\ntap tilt\ntap level\ntilt -0.5\ndown accel\nwait 1");
		Assert.InRange(Heading(), 335, 343);
	}

	[Fact]
	public void SteerButtonsTurnTheCarWhileHeld()
	{
		Play.Run("game", Play.ToLevel1 + "\ndown steer_right\ndown accel\nwait 1");
		Assert.InRange(Heading(), 36, 44);
		Play.More("up steer_right\nwait 0.5");
		// The heading is sampled 0.5 s after release and must match to two decimals one second
		// later, so the car stops turning once the button is up.
		float turned = Heading();
		Play.More("wait 1");
		Assert.Equal(turned, Heading(), 2);
	}

	[Fact]
	public void CameraPresetsSwapPanWithTwoFingersAndCloseInInsideTheTunnel()
	{
		string output = Play.Run("game", Play.ToLevel1 + "\ntap restart\ntap switchCam\nlook\nkey Space\nlook\nfinger 1 600 300\nfinger 2 800 300\nwait 0.1\n"
			+ "finger 1 700 400\nfinger 2 900 400\nwait 0.1\nlook\nlift 1\nlift 2\nwait 5.1\nlook\nfinger 2 1100 200\nfinger 1 600 300\nwait 0.1\nfinger 1 700 400\nwait 0.1\nlook");
		string[] screens = Play.Screens(output);
		Assert.Contains("following the car, height 25.0", screens[0]);
		Assert.Contains("following the car, height 1.2", screens[1]);
		// Both fingers move by the same 100 by 100 pixel step, which leaves the camera free
		// instead of following the car.
		Assert.Contains("camera: at (1.7, 5.5, -3.6), free", screens[2]);
		// 5.1 s after both fingers lift, the camera is following the car again.
		Assert.Contains("camera: at (0.0, 3.9, -4.0), following the car", screens[3]);
		// With finger 2 held still and only finger 1 dragged, the camera keeps following the car.
		Assert.Contains("following the car", screens[4]);

		// In the save, lvl1=1 unlocks level 2. The follow height reads 0.5 after 1.3 s of driving
		// there, and 1.2 again 1.5 s later.
		output = Play.Run("game", "tap control\ntap touch\ntap level 2\ndown accel\nwait 1.3\nlook\nwait 1.5\nlook", Play.SaveWith("haveSave=1 lvl0=1 lvl1=1"));
		Assert.Contains("height 0.5", Play.Screens(output)[0]);
		Assert.Contains("height 1.2", Play.Screens(output)[1]);
	}

	[Fact]
	public void TractionControlChangesGripWhileTheCarSlides()
	{
		// Full tilt one way while accelerating for 1.5 s, then full tilt the other way, is meant
		// to make the car slide.
		Play.Run("game", "tap control\ntap tilt\ntap level\ntilt 1\ndown accel\nwait 1.5\ntilt -1");
		tractionControl traction = Play.Find<tractionControl>();
		bool changed = false;
		// Polls every 0.01 s for at most 60 steps, 0.6 s of game time, and stops once any wheel in
		// either list has a grip other than 1.
		for (int i = 0; i < 60 && !changed; i++)
		{
			Play.More("wait 0.01");
			changed = traction.wheels.Concat(traction.wheelsPair).Any(w => w.wheelGrip != 1);
		}
		Assert.True(changed);
	}

	[Fact]
	public void ScreenshotHidesThePadForOneFrame()
	{
		// The look straight after the tap sees no pad buttons; after a 0.02 s wait they are back.
		string output = Play.Run("game", Play.ToLevel1 + "\ntap screenshot\nlook\nwait 0.02\nlook");
		string[] screens = Play.Screens(output);
		Assert.DoesNotContain("buttons: accel", screens[0]);
		Assert.Contains("buttons: accel", screens[1]);
		// Play.Run gave this test a fresh save folder, so exactly one matching file there means
		// this tap wrote one screenshot.
		Assert.Single(Directory.GetFiles(Application.persistentDataPath, "screen_shoot_*.jpg"));
	}

	[Fact]
	public void TouchDriveSteersOnTheLeftAndDrivesOnTheRight()
	{
		// Finger 2 on the right is pressed and dragged 100 px down, and finger 1 on the left is
		// dragged 100 px right. Then finger 1 lifts and finger 2 is moved above its start, to y
		// 260 and then 250.
		string output = Play.Run("touchdrive", "finger 2 1000 360\nwait 0.1\nfinger 2 1000 460\nwait 1\nlook\nfinger 1 300 360\nwait 0.1\nfinger 1 400 360\nwait 1\nlook\n"
			+ "lift 1\nfinger 2 1000 260\nwait 2\nfinger 2 1000 250\nwait 1\nlook");
		string[] screens = Play.Screens(output);
		Assert.Contains("buttons: accelWidget", screens[0]);
		Assert.Matches("car: at \\(0.0, 1.7, [1-9][0-9.]*\\) heading 0, [1-9]", screens[0]);
		Assert.Contains("buttons: steerWidget, accelWidget", screens[1]);
		Assert.DoesNotContain("heading 0,", screens[1]);
		Assert.NotEqual(Quaternion.identity, Play.Find<RotationError>().transform.rotation);
		Assert.Contains("gear 0, reverse lights", screens[2]);
		// Reverse gear alone does not pass: the speed must also be nonzero.
		Assert.DoesNotContain(" 0.0 km/h", screens[2]);
	}
}
