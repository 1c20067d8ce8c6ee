/*
 * Plays levels through to their end and checks the timer, failing and restarting, parking, stars
 * and saved progress, reversed levels, crashes and adverts, the trailer, falling blocks, traffic
 * and the rainy level's effects. Progress is seeded with Play.SaveWith, which writes its
 * space-separated pairs as lines of playerprefs.txt in a new save folder. In those pairs, lvlN
 * holds the state of level N+1. From the star counts shown, 0 is locked, 1 is unlocked with no
 * stars, 2 is one star and 4 is three stars. Persistence is tested by passing one folder from
 * Play.NewSave to two runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void LevelStartsAtSpawnCountsDownFailsOnTimeAndRestarts()
	{
		string output = Play.Run("game", Play.ToLevel1 + "\nlook\nwait 21\nlook\nwait 10\nlook\ntap restart\nlook\ntap level select\nlook");
		string[] screens = Play.Screens(output);
		// This full ordered list also shows that choosing touch control turns on the steer_left
		// and steer_right buttons.
		Assert.Contains("buttons: accel, brake, switchCam, screenshot, restart, level select, steer_left, steer_right", screens[0]);
		Assert.Contains("text time: 00:29:", screens[0]);
		Assert.Contains("car: at (0.0, 1.7, 0.0) heading 0, 0.0 km/h, gear 1", screens[0]);
		Assert.Contains("following the car", screens[0]);
		// At 21 s the bayTimer text reads 8; the look after 10 s more finds the level failed on
		// time.
		Assert.Contains("text bayTimer: 8", screens[1]);
		Assert.Contains("text title: Level failed", screens[2]);
		// Restart sets the time text back to 00:29 and leaves no menu open.
		Assert.Contains("text time: 00:29:", screens[3]);
		Assert.DoesNotContain("menu:", screens[3]);
		Assert.Contains("menu: background, levelSelect", screens[4]);
	}

	[Fact]
	public void ParkingCompletesTheLevelUnlocksTheNextAndSavesProgress()
	{
		string save = Play.NewSave();
		// Play.Park has no wait before driving, so the level ends with most of its time left and
		// earns 3 stars. The same folder is reused in the second run below.
		string output = Play.Run("game", Play.ToLevel1 + "\nlook\n" + Play.Park + "\nlook\ntap next_level\nlook\ntap level select\nlook", save);
		string[] screens = Play.Screens(output);
		Assert.Contains("bay: guide shown", screens[0]);
		Assert.Contains("text title: Level complete", screens[1]);
		Assert.Contains("bay: parked", screens[1]);
		Assert.Contains("music: victoryTune", screens[1]);
		// next_level loads level 2, recognised by its hint text.
		Assert.Contains("text hint: Mind the traffic in the rain", screens[2]);
		// Finishing level 1 unlocks only level 2; level 3 stays locked.
		Assert.Contains("level button 1: 3 stars\nlevel button 2: 0 stars\nlevel button: locked", screens[3]);

		// A new run on the same folder shows the same stars, so the progress was written to disk
		// and read back at start.
		string again = Play.Run("game", "tap control\ntap touch\nlook", save);
		Assert.Contains("level button 1: 3 stars\nlevel button 2: 0 stars\nlevel button: locked", Play.Screens(again)[0]);
	}

	[Fact]
	public void StarsFollowTheTimeLeftAndKeepTheBest()
	{
		// Waiting 20 s before parking leaves little time, which earns 1 star.
		string slow = Play.ToLevel1 + "\nwait 20\n" + Play.Park + "\ntap level select\nlook";
		Assert.Contains("level button 1: 1 stars", Play.Screens(Play.Run("game", slow))[0]);
		// A saved lvl0=4 (3 stars) is not lowered by the slower 1-star finish, so the best result
		// is kept.
		Assert.Contains("level button 1: 3 stars", Play.Screens(Play.Run("game", slow, Play.SaveWith("haveSave=1 lvl0=4")))[0]);
	}

	[Fact]
	public void ReverseModeSwapsSpawnAndBayOrTurnsTheCar()
	{
		string save = Play.SaveWith("haveSave=1 lvl0=1 lvl3=1 lvl5=1");
		string output = Play.Run("game", "tap control\ntap touch\ntap level 4\nlook", save);
		// Level 4 spawns the car at z 10 while the parking detector sits at the origin, where
		// level 1 spawns the car.
		Assert.Contains("car: at (0.0, 1.7, 10.0) heading 0", Play.Screens(output)[0]);
		Assert.Equal(Vector3.zero, Play.Find<carParkDetector>().transform.position);

		output = Play.Run("game", "tap control\ntap touch\ntap level 6\nlook", save);
		// Level 6 keeps the origin spawn but faces the car 180 degrees.
		Assert.Contains("car: at (0.0, 1.7, 0.0) heading 180", Play.Screens(output)[0]);
	}

	[Fact]
	public void CrashingIntoAnObstacleFailsOnceAndEveryThirdFailureAsksForAnAdvert()
	{
		// Holding brake from a standstill drives the car backwards for 2.5 s, long enough for it
		// to crash behind the spawn.
		string fail = "down brake\nwait 2.5\nup brake\n";
		string output = Play.Run("game", Play.ToLevel1 + "\nwait 3\nlook\n" + fail + "wait 30\nlook\ntap restart\n" + fail + "tap restart\nwait 3\nlook\n" + fail + "wait 3");
		// Cut at each look: part 0 is startup and the menus, part 1 the first crash and its 30 s
		// wait, part 2 a restart with the second crash, and part 3 the third crash.
		string[] parts = output.Split("> look");
		Assert.Contains("text title: Level failed", Play.Screens(output)[1]);
		// The one interstitial before the first look comes while passing the menus, not from a
		// crash.
		Assert.Single(parts[0].Split('\n'), l => l == "[ads] interstitial shown");
		Assert.DoesNotContain("interstitial shown", parts[1] + parts[2]);
		// Only the third failure brings an interstitial, none after the first or second.
		Assert.Contains("[ads] interstitial shown", parts[3]);
	}

	[Fact]
	public void TrailerHitchesItsLightsFollowTheBrakeAndItPassesOnDamage()
	{
		// Level 3, unlocked by lvl2=1, starts with a trailer to hitch; braking for 0.8 s backs the
		// car onto it.
		string output = Play.Run("game", "tap control\ntap touch\ntap level 3\nwait 2\nlook\ndown brake\nwait 0.8\nup brake\nlook\ndown accel\nwait 0.2\nlook\nup accel\nlook",
			Play.SaveWith("haveSave=1 lvl0=1 lvl2=1"));
		string[] screens = Play.Screens(output);
		Assert.Contains("text hitchHelp(Clone): Back onto the trailer", screens[0]);
		Assert.Contains("text hitchDone(Clone): Trailer hitched", screens[1]);
		// Just after hitching, the trailer lights are off.
		Assert.Contains("light trailerLightL: off\nlight trailerLightR: off", screens[1]);
		Assert.Contains("brake lights", screens[2]);
		// Accel pressed while rolling back shows the car's brake lights, and the trailer lights
		// come on at full 1.00 with them.
		Assert.Contains("light trailerLightL: 1.00\nlight trailerLightR: 1.00", screens[2]);
		// Releasing accel turns the trailer lights off again.
		Assert.Contains("light trailerLightL: off", screens[3]);

		// The joint would drag the trailer; here it is put onto the wall behind.
		Play.Find<snapHandler>().transform.position = new Vector3(0, 1.73f, -8.6f);
		// Putting the hitched trailer's snapHandler there fails the level within 0.1 s.
		output = Play.More("wait 0.1\nlook");
		Assert.Contains("text title: Level failed", Play.Screens(output)[0]);
	}

	[Fact]
	public void BlocksDropBeforeControlAndLeaveWhenTheLevelIsCleared()
	{
		string output = Play.Run("game", "tap control\ntap touch\ntap level 3\nlook\nwait 2\nlook\n" + Play.Park + "\nwait 1.5\nlook",
			Play.SaveWith("haveSave=1 lvl0=1 lvl2=1"));
		string[] screens = Play.Screens(output);
		// At the first look the pad is hidden and no blocks are counted, but the camera already
		// follows the car; 2 s later control and 6 blocks are there.
		Assert.DoesNotContain("buttons: accel", screens[0]);
		Assert.Contains("following the car", screens[0]);
		Assert.DoesNotContain("blocks: ", screens[0]);
		Assert.Contains("buttons: accel", screens[1]);
		Assert.Contains("blocks: 6", screens[1]);
		Assert.Contains("text title: Level complete", screens[2]);
		// After the level is complete, no blocks are left.
		Assert.DoesNotContain("blocks: ", screens[2]);
	}

	[Fact]
	public void TrafficCarsSpawnWithModelsAndFollowTheirWaypoints()
	{
		Play.Run("game", "tap control\ntap touch\ntap level 2\nwait 1", Play.SaveWith("haveSave=1 lvl0=1 lvl1=1"));
		AnimatedVehicle[] cars = Object.FindObjectsOfType<AnimatedVehicle>();
		Assert.Equal(2, cars.Length);
		// Unity names instantiated copies with a "(Clone)" suffix, so each traffic car holds a
		// model created at spawn.
		Assert.All(cars, car => Assert.Contains(car.GetComponentsInChildren<Transform>(), t => t.name.EndsWith("Model(Clone)")));
		float before = cars[0].transform.position.z;
		// Runner.Run is called directly rather than through Play.More, so this output is neither
		// captured nor checked for exceptions.
		Runner.Run("wait 1");
		// The first car must move more than 2 units along z in one second.
		Assert.True(cars[0].transform.position.z > before + 2);
		Play.More("tap restart\nwait 1");
		// After restart there are still exactly two cars, so the old traffic was replaced, not
		// added to.
		Assert.Equal(2, Object.FindObjectsOfType<AnimatedVehicle>().Length);
	}

	[Fact]
	public void RainyLevelHasRaindropsFlashingLightsFadingTextAndSignsFacingTheCamera()
	{
		// The looks fall at 0.2, 0.5, 4.0, 6.0 and 24.0 s into level 2.
		string output = Play.Run("game", "tap control\ntap touch\ntap level 2\nwait 0.2\nlook\nwait 0.3\nlook\nwait 3.5\nlook\nwait 2\nlook\nwait 18\nlook",
			Play.SaveWith("haveSave=1 lvl0=1 lvl1=1"));
		string[] screens = Play.Screens(output);
		// Across the first two looks the emergency light is seen at 1.00 and at 0.20, in either
		// order.
		Assert.Contains(screens.Take(2), s => s.Contains("light emergencyLight: 1.00"));
		Assert.Contains(screens.Take(2), s => s.Contains("light emergencyLight: 0.20"));
		Assert.Contains("effect Bloom", screens[0]);
		// At 4 s the hint is fading, and by 6 s it is gone.
		Assert.Contains("text hint: Mind the traffic in the rain (fading", screens[2]);
		Assert.DoesNotContain("text hint", screens[3]);
		Assert.DoesNotContain("raindrops: 0", screens[4]);
		Transform sign = Play.Find<facingCamera>().transform;
		// For two unit vectors, a dot product above 0.99 means an angle under about 8 degrees, so
		// the sign must point almost straight at the race camera.
		Assert.True(Vector3.Dot(sign.forward, (Main.instance.raceCam.transform.position - sign.position).normalized) > 0.99f);
	}
}
