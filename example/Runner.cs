// The host: builds a scene, plays it frame by frame and takes the player's input as typed commands,
// one a line. `look` prints what the player would see.
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using RacingGameKit;
using RacingGameKit.RGKCar;
using RacingGameKit.RGKCar.CarControllers;

public static class Runner
{
	/// <summary>
	/// Takes a scene name and an optional commands file, and returns 1 with the usage text when the
	/// name is missing or unknown. With no file it reads commands from the console until input
	/// ends. Example: `game cmds.txt` builds the game scene and then runs each line of cmds.txt.
	/// </summary>
	public static int Main(string[] args)
	{
		// The `||` short-circuits, so args[0] is read only when at least one argument was given.
		if (args.Length == 0 || !Build(args[0]))
		{
			Console.WriteLine("usage: dotnet run --project example -- game|wheel|touchdrive|ads [COMMANDS-FILE]");
			return 1;
		}
		using TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
		// ReadLine gives null at the end of the input, which ends the loop. Each line is one
		// command and runs its own frames.
		for (string line; (line = input.ReadLine()) != null;) Run(line);
		return 0;
	}

	/// <summary>Builds the named scene, starts it and plays its first frame.</summary>
	public static bool Build(string scene)
	{
		PlayLoop.Clear();
		switch (scene)
		{
			case "game": Scenes.Game(); break;
			case "wheel": Scenes.Game(wheel: true); break;
			case "touchdrive": Scenes.TouchDrive(); break;
			case "ads": Scenes.Ads(); break;
			// An unknown name returns before Begin or any frame runs, which is what makes Main
			// print the usage text.
			default: return false;
		}
		// Begin comes only after the Scenes builder has wired every field. The single Frame after
		// it means the first `look` sees a frame that has already been played.
		PlayLoop.Begin();
		PlayLoop.Frame();
		return true;
	}

	static void Frames(float seconds)
	{
		// Converts seconds into frames at 60 per second, rounded, and plays at least one. For
		// example, `wait 0.5` plays 30 frames, and `wait 0.001` rounds to 0 frames, so Max raises
		// it to 1.
		for (int i = Mathf.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--) PlayLoop.Frame();
	}

	/// <summary>Runs one command line.</summary>
	public static void Run(string line)
	{
		// Text after '#' is a comment. Runs of spaces collapse because empty entries are dropped.
		string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank and comment-only lines are not echoed and play no frame.
		if (words.Length == 0) return;
		Console.WriteLine("> " + string.Join(" ", words));
		string command = words[0];
		string[] rest = words.Skip(1).ToArray();
		// A trailing integer counts as a K only when at least two words follow the command. So
		// `tap play 2` means the second "play", while `tap 2` looks for an object named "2".
		// `finger` and `lift` read rest directly, so for them name and count are ignored.
		bool counted = rest.Length > 1 && int.TryParse(rest[^1], out int _);
		int count = counted ? int.Parse(rest[^1]) : 1;
		string name = string.Join(" ", counted ? rest[..^1] : rest);
		// Parses with the invariant culture, so "0.5" reads the same under any locale.
		float Number(int i) => float.Parse(rest[i], CultureInfo.InvariantCulture);
		switch (command)
		{
			// The press result is passed as the release's target, so the release reaches the same
			// object even if the press changed which objects are named that way. When the press
			// found no object, for example a GUI button, the release searches again by name.
			case "tap": Press(name, count, "OnMouseUp", Press(name, count, "OnMouseDown")); break;
			case "down": Press(name, count, "OnMouseDown"); break;
			case "up": Press(name, count, "OnMouseUp"); break;
			case "finger": Input.SetTouch(int.Parse(rest[0]), new Vector2(Number(1), Number(2))); break;
			case "lift": Input.LiftTouch(int.Parse(rest[0])); break;
			case "key":
				// Key names match KeyCode members case-insensitively, so `key escape` works.
				KeyCode key = Enum.Parse<KeyCode>(name, true);
				// The key is held for exactly one frame and then released. A second frame is
				// played so the release is seen too.
				Input.SetKey(key, true);
				PlayLoop.Frame();
				Input.SetKey(key, false);
				PlayLoop.Frame();
				break;
			// Only the x axis of the tilt is set; y and z are reset to 0 on every tilt.
			case "tilt": Input.acceleration = new Vector3(Number(0), 0, 0); break;
			case "wait": Frames(Number(0)); break;
			case "look": Look(); break;
			default: Console.WriteLine("unknown command: " + command); break;
		}
	}

	/// <summary>
	/// Sends a click's message to the K-th active object of that name (or to the object pressed
	/// before, as the release goes where the press went), or taps a GUI button with that caption.
	/// </summary>
	static GameObject Press(string name, int k, string message, GameObject target = null)
	{
		PlayLoop.Frame(); // what has just appeared starts before the finger reaches it
		// `??=` keeps a target passed in from the press. Otherwise it takes the K-th object with
		// that name, counting from 1: K = 1 skips none. A K of 0 or below also skips none and
		// gives the first.
		target ??= Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).Skip(k - 1).FirstOrDefault();
		if (target != null) target.SendMessage(message);
		else if (GUI.buttons.Contains(name)) { if (message == "OnMouseUp") GUI.tap = name; }
		else { Console.WriteLine("nothing to tap named " + name); return null; }
		// A second frame lets the effects of the message show before the next command or `look`.
		PlayLoop.Frame();
		return target;
	}

	/// <summary>
	/// One decimal per axis, for example (0.0, 1.7, 10.0).
	/// </summary>
	static string Format(Vector3 v) => $"({v.x:0.0}, {v.y:0.0}, {v.z:0.0})";

	static T[] Shown<T>() where T : UnityEngine.Object => Object.FindObjectsOfType<T>();

	/// <summary>Prints the screen: panels, buttons, texts, level buttons, car, camera, music, adverts, lights.</summary>
	static void Look()
	{
		Console.WriteLine("---- screen ----");
		global::Main main = global::Main.instance;
		// Lists only the menu's direct children that are themselves active, which are its open
		// panels.
		if (main != null && main.menuInterface.gameObject.activeInHierarchy)
			Console.WriteLine("menu: " + string.Join(", ", main.menuInterface.GetComponentsInChildren<Transform>()
				.Where(t => t.parent == main.menuInterface.transform && t.gameObject.activeSelf).Select(t => t.name)));
		// The "level" and "Sprite" names are dropped here. Level buttons get their own line below,
		// and Scenes names every level button's trigger "level".
		var buttons = Shown<tk2dButton>().Select(b => b.name).Concat(Shown<MeshButton>().Select(b => b.name)).Where(n => n != "level" && n != "Sprite")
			.Concat(GUI.buttons).Concat(Shown<steerInterface>().Select(w => w.name)).Concat(Shown<accelInterface>().Select(w => w.name)).ToList();
		if (buttons.Count > 0) Console.WriteLine("buttons: " + string.Join(", ", buttons));
		// Hides empty texts, fully transparent texts and the "number" texts, which appear in the
		// level button lines. A text with alpha below 1 is reported as fading.
		foreach (tk2dTextMesh text in Shown<tk2dTextMesh>().Where(t => t.text != "" && t.color.a > 0 && t.name != "number"))
			Console.WriteLine($"text {text.name}: {text.text}" + (text.color.a < 1 ? $" (fading, {text.color.a:0.00})" : ""));
		foreach (string label in GUI.labels) Console.WriteLine("label: " + label.Replace("\n", " | "));
		foreach (levelSelectObject level in Shown<levelSelectObject>())
		{
			int stars = new[] { level.star1, level.star2, level.star3 }.Count(s => s.spriteId == 11);
			Console.WriteLine(level.lockAsset.activeSelf ? "level button: locked" : $"level button {level.numAsset.text}: {stars} stars");
		}
		foreach (RGKCar_C2_ControllerControllerBase car in Shown<RGKCar_C2_ControllerControllerBase>())
		{
			RGKCar_Engine engine = car.GetComponent<RGKCar_Engine>();
			// Reverse lights are judged from the gear, with 0 or below meaning reverse. Brake
			// lights come from the controller.
			Console.WriteLine($"car: at {Format(car.transform.position)} heading {car.transform.eulerAngles.y:0}, {engine.SpeedAsKM:0.0} km/h, gear {engine.CurrentGear}"
				+ (car.isBrakeLightsOn ? ", brake lights" : "") + (engine.CurrentGear <= 0 ? ", reverse lights" : ""));
		}
		foreach (Race_Camera camera in Object.FindObjectsOfType<Race_Camera>())
			Console.WriteLine($"camera: at {Format(camera.transform.position)}, " + (camera.enabled && camera.target != null ? "following the car" : "free")
				+ $", height {camera.GameCameraSettings.Height:0.0}" + (Graphics.lastMaterial != null ? ", effect " + Graphics.lastMaterial.name : ""));
		foreach (AudioSource music in Shown<AudioSource>().Where(m => m.isPlaying)) Console.WriteLine("music: " + music.name);
		FieldInfo advert = typeof(AdvertDisplay).GetField("ad", BindingFlags.Instance | BindingFlags.NonPublic);
		// Only displays that already hold a sprite child are reported, with the URL read from
		// their private "ad" field.
		foreach (AdvertDisplay display in Shown<AdvertDisplay>().Where(d => d.GetComponentsInChildren<tk2dSprite>().Length > 0))
			Console.WriteLine($"advert Sprite: {((AdvertData)advert.GetValue(display)).adURL} at {Format(display.transform.position)}");
		foreach (DynamicAds ads in Shown<DynamicAds>().Where(a => a.defaultAd.activeSelf)) Console.WriteLine("advert: default " + ads.defaultPackage);
		foreach (carParkDetector bay in Shown<carParkDetector>()) Console.WriteLine("bay: " + (bay.successObject.activeSelf ? "parked" : "guide shown"));
		foreach (Light light in Shown<Light>()) Console.WriteLine($"light {light.name}: " + (light.enabled ? $"{light.intensity:0.00}" : "off"));
		int drops = Shown<waterDropHandler>().Length, blocks = Shown<GameBlock>().Length, traffic = Shown<AnimatedVehicle>().Length;
		// Prints the counts only when at least one of them is above zero.
		if (drops + blocks + traffic > 0) Console.WriteLine($"raindrops: {drops}, blocks: {blocks}, traffic cars: {traffic}");
		Console.WriteLine("----------------");
	}
}
