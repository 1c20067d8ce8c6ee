// The scenes, built in code as the Unity scenes would hold them: every field the scripts read is
// wired here. Prefabs sit under an inactive "Prefabs" object, so only their clones run.
using System.Collections.Generic;
using UnityEngine;
using RacingGameKit;
using RacingGameKit.RGKCar;

public static class Scenes
{
	/// <summary>
	/// Used as the y of every car-sized body: the spawn point, the trailer and the traffic car with
	/// its waypoints.
	/// </summary>
	const float CarHeight = 1.73f;

	/// <summary>
	/// Sets the parent before localPosition, so x, y and z are relative to the parent, or world
	/// coordinates when there is no parent.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		// Activation comes last, after the object is placed under its parent.
		g.SetActive(active);
		return g;
	}

	static customButton Button(string id, Transform parent, float x = 0, float y = 0)
	{
		// The object's name and its ID are the same string, which is how `tap <id>` finds a button
		// by its ID.
		customButton button = Make(id, parent, x, y).AddComponent<customButton>();
		button.ID = id;
		return button;
	}

	static tk2dTextMesh Text(string name, Transform parent, string text = "")
	{
		tk2dTextMesh mesh = Make(name, parent).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A button whose tap sends a message to a private method, as the scene's tk2dButton would.</summary>
	static void MessageButton(GameObject button, GameObject target, string message)
	{
		// Tapping this object sends `message` to `target`.
		tk2dButton tk = button.AddComponent<tk2dButton>();
		tk.targetObject = target;
		tk.messageName = message;
	}

	static InHouseAds Adverts()
	{
		InHouseAds ads = Make("InHouseAds").AddComponent<InHouseAds>();
		// The ADVERTS_URL environment variable overrides the advert feed. The default path is
		// relative, so it resolves against the working directory, which the usage line implies is
		// the repository root.
		ads.url = System.Environment.GetEnvironmentVariable("ADVERTS_URL") ?? "stubs/ads/adverts.xml";
		return ads;
	}

	static DynamicAds IconAdvert(Transform parent, Transform prefabs)
	{
		DynamicAds icon = Make("iconAdvert", parent).AddComponent<DynamicAds>();
		// The advert icon is a template under the inactive prefabs object.
		icon.advertIcon = Make("advertIcon", prefabs).AddComponent<AdvertDisplay>();
		icon.defaultAd = Make("defaultAdvert", icon.transform);
		// Tapping the default advert sends openDefaultLink to the icon's own object.
		MessageButton(icon.defaultAd, icon.gameObject, "openDefaultLink");
		return icon;
	}

	static MoreGamesPage MoreGames(Transform parent, Transform prefabs)
	{
		MoreGamesPage page = Make("moreGamesPage", parent).AddComponent<MoreGamesPage>();
		page.advertIcon = Make("advertIcon", prefabs).AddComponent<AdvertDisplay>();
		// (-6.4, 3.6) is the top-left corner of a 12.8 by 7.2 view, which is orthographic size 3.6
		// at 16:9, the size the UI camera is given.
		page.anchor = Make("anchor", page.transform, -6.4f, 3.6f).transform;
		page.holder = Make("holder", page.transform);
		page.holder.AddComponent<tk2dCameraAnchor>();
		page.bg = Make("bg", page.transform).AddComponent<tk2dSprite>();
		return page;
	}

	static RGKCar_Wheel[] Wheels(GameObject car)
	{
		string[] names = { "wheelFL", "wheelFR", "wheelRL", "wheelRR" };
		RGKCar_Wheel[] wheels = new RGKCar_Wheel[4];
		// The order is front-left, front-right, rear-left, rear-right. Even i goes left (x -0.8)
		// and i below 2 goes front (z 1.3). For example, i = 3 gives (0.8, -0.5, -1.3), the
		// rear-right wheel.
		for (int i = 0; i < 4; i++)
			wheels[i] = Make(names[i], car.transform, i % 2 == 0 ? -0.8f : 0.8f, -0.5f, i < 2 ? 1.3f : -1.3f).AddComponent<RGKCar_Wheel>();
		return wheels;
	}

	static carController Car(Transform prefabs)
	{
		// The car is a template under the prefabs object, tagged Player.
		GameObject car = Make("Car", prefabs);
		car.tag = "Player";
		car.AddComponent<Rigidbody>();
		Box(car, 1.8f, 1.4f, 4);
		carController control = car.AddComponent<carController>();
		control.detectors = new parkDetector[4];
		for (int i = 0; i < 4; i++)
		{
			// Four small trigger boxes at the corners, at z ±1.8, just inside the ends of the 4 m
			// long body box. The same corner order as the wheels is used.
			GameObject corner = Make("detector", car.transform, i % 2 == 0 ? -0.8f : 0.8f, -0.5f, i < 2 ? 1.8f : -1.8f);
			Box(corner, 0.2f, 0.2f, 0.2f, true);
			control.detectors[i] = corner.AddComponent<parkDetector>();
		}
		// Both light objects sit at z -2, the rear face of the 4 m body.
		control.brakeLightObject = Make("brakeLights", car.transform, 0, 0, -2);
		control.reverseLightObject = Make("reverseLights", car.transform, 0, 0, -2);
		control.cameraAnchor = Make("cameraAnchor", car.transform, 0, 1, 0).transform;
		RGKCar_Wheel[] wheels = Wheels(car);
		tractionControl traction = car.AddComponent<tractionControl>();
		// The front pair is wheels and the rear pair is wheelsPair.
		traction.wheels = new[] { wheels[0], wheels[1] };
		traction.wheelsPair = new[] { wheels[2], wheels[3] };
		return control;
	}

	/// <summary>A level: spawn, a parking bay 10 m ahead and an obstacle behind the spawn.</summary>
	static LevelHandler Level(string name, Transform prefabs, float timer)
	{
		// Every level is built as a template under the prefabs object.
		GameObject level = Make(name, prefabs);
		LevelHandler handler = level.AddComponent<LevelHandler>();
		handler.levelTimer = timer;
		// The spawn is lifted by CarHeight so a car placed there starts at the same height as the
		// other car-sized bodies.
		handler.carSpawn = Make("carSpawn", level.transform, 0, CarHeight, 0).transform;
		GameObject bay = Make("ParkingBay", level.transform, 0, 0, 10);
		bay.tag = "Parking";
		// The bay is a 3 by 4 by 6 trigger centred 10 m ahead, so it spans z 7 to 13.
		Box(bay, 3, 4, 6, true);
		bay.AddComponent<Renderer>();
		handler.parkSpot = bay.AddComponent<carParkDetector>();
		handler.parkSpot.guideObject = Make("guide", bay.transform);
		handler.parkSpot.successObject = Make("success", bay.transform);
		handler.parkSpot.timerText = Text("bayTimer", bay.transform);
		// The wall is 9 m behind the spawn, so its 1 m thick box spans z -9.5 to -8.5.
		GameObject obstacle = Make("Wall", level.transform, 0, 1, -9);
		obstacle.tag = "Obstacle";
		Box(obstacle, 6, 2, 1);
		return handler;
	}

	static LevelHandler RainyLevel(Transform prefabs)
	{
		// The rainy level allows 60 seconds, against 30 for Level1 and 90 for the trailer level.
		LevelHandler handler = Level("Level2", prefabs, 60);
		Transform level = handler.transform;
		TrafficHandler traffic = Make("traffic", level).AddComponent<TrafficHandler>();
		// The traffic car is built inactive at (20, CarHeight, -20). It is tagged Obstacle like
		// the wall, and its two waypoints are built next.
		GameObject vehicle = Make("trafficCar", level, 20, CarHeight, -20, false);
		vehicle.tag = "Obstacle";
		Box(vehicle, 1.8f, 1.4f, 4);
		traffic.vehicle = vehicle.AddComponent<AnimatedVehicle>();
		traffic.vehicle.paths = new[] { Make("waypoint1", level, 20, CarHeight, 30), Make("waypoint2", level, 30, CarHeight, 30) };
		traffic.vehicle.isLoop = true;
		traffic.vehicle.respawnAtEnd = true;
		rainHandler rain = Make("rain", level).AddComponent<rainHandler>();
		rain.light = Make("lightning", rain.transform).AddComponent<Light>();
		// The raindrop is a template under the prefabs object.
		GameObject drop = Make("raindrop", prefabs);
		drop.AddComponent<tk2dSprite>();
		drop.AddComponent<waterDropHandler>();
		rain.rainDrop = drop;
		GameObject siren = Make("emergencyLight", level, -6, 2, 12);
		siren.AddComponent<Light>();
		siren.AddComponent<emergencyLight>();
		GameObject tunnel = Make("tunnel", level, 0, 1, 5);
		Box(tunnel, 4, 4, 5, true); // longer than the car, so close view holds all through
		tunnel.AddComponent<visibleDetector>();
		Make("sign", level, 4, 2, 8).AddComponent<facingCamera>();
		Text("hint", level, "Mind the traffic in the rain").gameObject.AddComponent<textFader>();
		return handler;
	}

	static LevelHandler TrailerLevel(Transform prefabs)
	{
		// This level starts in reverse, because the trailer stands behind the spawn.
		LevelHandler handler = Level("Level3", prefabs, 90);
		handler.startReverse = true;
		Transform level = handler.transform;
		// The trailer stands 6 m behind the spawn. Its hitch at local z 4 lands at world z -2,
		// where the rear face of a 4 m car standing on carSpawn would be.
		GameObject trailer = Make("Trailer", level, 0, CarHeight, -6);
		Box(trailer, 1.8f, 1.4f, 4);
		snapHandler snap = trailer.AddComponent<snapHandler>();
		snap.bodyOther = trailer.AddComponent<Rigidbody>();
		snap.damage = trailer.AddComponent<damageTransfer>();
		snap.parkArea = handler.parkSpot;
		snap.snapB = Make("hitch", trailer.transform, 0, 0, 4).transform;
		snap.addedLight = new[] { Make("trailerLightL", trailer.transform, -0.7f, 0, -2).AddComponent<Light>(), Make("trailerLightR", trailer.transform, 0.7f, 0, -2).AddComponent<Light>() };
		// Both hitch texts are templates under the inactive prefabs object, not live texts in the
		// level.
		snap.connectInitInterface = Text("hitchHelp", prefabs, "Back onto the trailer").gameObject;
		snap.connectInterface = Text("hitchDone", prefabs, "Trailer hitched").gameObject;
		BlockDropper dropper = Make("blocks", level).AddComponent<BlockDropper>();
		dropper.handler = handler;
		// Builds three layers of two blocks, at x -4 and x 4. Layers are 6 m apart in z: layer 0
		// at z 0, layer 1 at z 6, layer 2 at z 12.
		GameBlock[][] layers = new GameBlock[3][];
		for (int layer = 0; layer < 3; layer++)
		{
			layers[layer] = new GameBlock[2];
			for (int side = 0; side < 2; side++)
			{
				GameObject block = Make("block", dropper.transform, side == 0 ? -4 : 4, 1, layer * 6);
				Box(block, 1, 2, 5);
				layers[layer][side] = block.AddComponent<GameBlock>();
				// Each block gets an empty, non-null array of bodies.
				layers[layer][side].rigidBodies = new Rigidbody[0];
			}
		}
		dropper.firstLayer = layers[0];
		dropper.secondLayer = layers[1];
		dropper.lastLayer = layers[2];
		handler.blockDropper = dropper;
		return handler;
	}

	static levelSelectObject LevelButton(Transform prefabs)
	{
		levelSelectObject button = Make("levelButton", prefabs).AddComponent<levelSelectObject>();
		// Built with a null ID and then renamed "level", the name `look` leaves out of its button
		// list.
		button.triggerButton = Button(null, button.transform);
		button.triggerButton.name = "level";
		button.lockAsset = Make("lock", button.transform);
		// Named "number", which `look` skips among texts because the level button line already
		// shows it.
		button.numAsset = Text("number", button.transform);
		button.star1 = Make("star1", button.transform).AddComponent<tk2dSprite>();
		button.star2 = Make("star2", button.transform).AddComponent<tk2dSprite>();
		button.star3 = Make("star3", button.transform).AddComponent<tk2dSprite>();
		return button;
	}

	static menuInterfaces Menu(Transform prefabs)
	{
		menuInterfaces menu = Make("Menu").AddComponent<menuInterfaces>();
		Transform root = menu.transform;
		menu.levelComplete = Make("levelComplete", root);
		Text("title", menu.levelComplete.transform, "Level complete");
		// Button names repeat across panels, for example "restart" in both levelComplete and
		// levelFailed. A K on `tap` picks among the active ones with that name.
		Button("next_level", menu.levelComplete.transform);
		Button("restart", menu.levelComplete.transform);
		Button("level select", menu.levelComplete.transform);
		menu.levelFailed = Make("levelFailed", root);
		Text("title", menu.levelFailed.transform, "Level failed");
		Button("restart", menu.levelFailed.transform);
		Button("level select", menu.levelFailed.transform);
		// The background sits at z 100, behind the panels at z 0.
		menu.background = Make("background", root, 0, 0, 100);
		menu.mainMenu = Make("mainMenu", root);
		Button("control", menu.mainMenu.transform);
		Button("moreGames", menu.mainMenu.transform);
		Button("shareButton", menu.mainMenu.transform);
		Button("exit game", menu.mainMenu.transform);
		// This mesh button carries the same message as the "control" button beside it.
		Make("play", menu.mainMenu.transform).AddComponent<MeshButton>().message = "control";
		menu.controlSelect = Make("controlSelect", root);
		Button("tilt", menu.controlSelect.transform);
		Button("touch", menu.controlSelect.transform);
		menu.advertsPanel = Make("advertsPanel", root);
		menu.dynamicAds = IconAdvert(menu.advertsPanel.transform, prefabs);
		menu.exitGame = Make("exitGame", root);
		Text("question", menu.exitGame.transform, "Quit the game?");
		Button("quitapp", menu.exitGame.transform);
		Button("main menu", menu.exitGame.transform);
		levelSelectHandler select = Make("levelSelect", root).AddComponent<levelSelectHandler>();
		select.selectLevel = LevelButton(prefabs);
		select.levelButtons = new List<levelSelectObject>();
		// x 6.4 is the right edge of the same 16:9 view.
		select.anchorRight = Make("anchorRight", select.transform, 6.4f, 0).transform;
		select.levelButtonHolder = Make("levelButtons", select.transform).transform;
		select.moreGames = Button("moreGames", select.transform).gameObject;
		Button("next_page", select.transform);
		Button("prev_page", select.transform);
		Button("main menu", select.transform);
		menu.levelSelect = select;
		menu.moreGamesPage = MoreGames(root, prefabs);
		return menu;
	}

	/// <summary>The pad; under steerButtons either the two steer buttons or the steering wheel, as a scene holds one.</summary>
	static gameInterfaces GamePad(Transform gameScreen, bool wheel)
	{
		// The pad starts inactive inside the gameScreen object, which is also built inactive.
		gameInterfaces pad = Make("gamePad", gameScreen, active: false).AddComponent<gameInterfaces>();
		pad.timeText = Text("time", pad.transform);
		foreach (string id in new[] { "accel", "brake", "switchCam", "screenshot", "restart", "level select" })
			Button(id, pad.transform);
		pad.steerButtons = Make("steerButtons", pad.transform);
		// A scene holds either the steering wheel or the two steer buttons, never both.
		if (wheel)
			Make("steeringWheel", pad.steerButtons.transform, -4, -2).AddComponent<SteerTouch>();
		else
		{
			Button("steer_left", pad.steerButtons.transform, -5, -2);
			Button("steer_right", pad.steerButtons.transform, -3, -2);
		}
		return pad;
	}

	/// <summary>The game: menus, level select, game pad, cameras, music, adverts and three levels; steered by the wheel when asked.</summary>
	public static void Game(bool wheel = false)
	{
		// This is a static, so it is reset here; otherwise a value left by an earlier build in the
		// same process would carry over.
		Main.inGame = false;
		Transform prefabs = Make("Prefabs", active: false).transform;
		Adverts();
		GameObject uiCamera = Make("UICamera");
		// Orthographic size 3.6 is the half-height that the UI anchors at ±6.4 and 3.6 are placed
		// against.
		uiCamera.AddComponent<Camera>().orthographicSize = 3.6f;
		GameObject camera = Make("GameCamera", null, 0, 5, -10);
		camera.AddComponent<Camera>();
		GameCam gameCam = camera.AddComponent<GameCam>();
		gameCam.cam = camera.AddComponent<Race_Camera>();
		// The race camera starts disabled, and `look` reports it as "free" until it is enabled
		// with a target.
		gameCam.cam.enabled = false;
		camera.AddComponent<BloomShader>().bloomMaterial = new Material { name = "Bloom" };
		GameObject gameScreen = Make("gameScreen", active: false);
		gameInterfaces pad = GamePad(gameScreen.transform, wheel);
		ScreenShooter shooter = Make("ScreenShooter").AddComponent<ScreenShooter>();
		// The game pad is excluded from screenshots, and nothing is force-included.
		shooter.notIncluded = new[] { pad.gameObject };
		shooter.forceIncluded = new GameObject[0];
		menuInterfaces menu = Menu(prefabs);

		// Main is created after everything it references, and every field it reads is set before
		// the first frame.
		Main main = Make("Main").AddComponent<Main>();
		main.UICam = uiCamera.AddComponent<tk2dCamera>();
		main.gameCam = gameCam;
		main.raceCam = gameCam.cam;
		main.gameScreen = gameScreen;
		main.gamePad = pad;
		main.menuInterface = menu;
		main.screenShooter = shooter;
		main.menuTune = Make("menuTune").AddComponent<AudioSource>();
		main.victoryTune = Make("victoryTune").AddComponent<AudioSource>();
		// Both car models are templates under the prefabs object.
		main.models = new[] { Make("sedanModel", prefabs), Make("vanModel", prefabs) };
		main.vehicle = Car(prefabs);
		main.levels = new[] { Level("Level1", prefabs, 30), RainyLevel(prefabs), TrailerLevel(prefabs) };
		// Six level states are listed against three built levels. The first is 1 and the rest are
		// 0.
		main.levelStates = new List<int> { 1, 0, 0, 0, 0, 0 };
	}

	/// <summary>A car driven by touch: the left half of the screen steers, the right half is the pedal.</summary>
	public static void TouchDrive()
	{
		Camera camera = Make("UICamera").AddComponent<Camera>();
		camera.orthographicSize = 3.6f;
		// This car is active and at the root, not under a prefabs object, so it runs directly from
		// the first frame.
		GameObject car = Make("Car", null, 0, CarHeight, 0);
		car.AddComponent<Rigidbody>();
		// The engine and the wheels go on before the controller.
		car.AddComponent<RGKCar_Engine>();
		Wheels(car);
		AdvanceCarController control = car.AddComponent<AdvanceCarController>();
		control.cam = camera;
		steerInterface steer = Make("steerWidget").AddComponent<steerInterface>();
		steer.pointer = Make("pointer", steer.transform);
		steer.wheelLeft = Make("wheelLeft", steer.transform);
		steer.wheelRight = Make("wheelRight", steer.transform);
		steer.steeringWheel = Make("steeringWheel", steer.transform);
		control.steerGUI = steer;
		accelInterface accel = Make("accelWidget").AddComponent<accelInterface>();
		accel.pointer = Make("pointer", accel.transform);
		control.accelGUI = accel;
		control.raceCam = Make("ChaseCamera").AddComponent<Race_Camera>();
		// The chase camera's target is set here, so it follows the car from the first frame.
		control.raceCam.target = car.transform;
		// The display's checker is the steer widget's wheel object.
		Make("wheelDisplay").AddComponent<RotationError>().checker = steer.steeringWheel.transform;
	}

	/// <summary>The in-house adverts on their own: the icon advert, the more-games page and the demo's screen.</summary>
	public static void Ads()
	{
		// This scene has no car, menus or level. It holds only the advert feed, the icon advert,
		// the more-games page and the demo.
		Transform prefabs = Make("Prefabs", active: false).transform;
		Adverts();
		demo demo = Make("demo").AddComponent<demo>();
		demo.dynamicAds = IconAdvert(null, prefabs);
		demo.moreGames = MoreGames(null, prefabs);
		// Tapping "moreGamesButton" sends moreGamesScreen to the demo.
		MessageButton(Make("moreGamesButton"), demo.gameObject, "moreGamesScreen");
	}
}
