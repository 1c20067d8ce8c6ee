// Stand-in for the Unity engine's platform side: input (fed by the example), screen, time-free
// PlayerPrefs kept in a file, Application, Debug, WWW downloads and AudioSource. What a device would
// show the player (links opened, quit, screenshots, log lines) is printed, a line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Space, Escape }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public int fingerId;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> fingers = new List<Touch>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 acceleration { get; set; }
		public static int touchCount => fingers.Count;
		public static Touch[] touches => fingers.ToArray();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		/// <summary>The host: a finger touches, or moves to, a screen point for the next frame.</summary>
		public static void SetTouch(int fingerId, Vector2 position)
		{
			int i = fingers.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) { fingers.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began }); return; }
			Touch touch = fingers[i];
			touch.deltaPosition += position - touch.position;
			touch.position = position;
			if (touch.phase != TouchPhase.Began) touch.phase = TouchPhase.Moved;
			fingers[i] = touch;
		}

		/// <summary>The host: a finger leaves the screen in the next frame.</summary>
		public static void LiftTouch(int fingerId)
		{
			int i = fingers.FindIndex(t => t.fingerId == fingerId);
			if (i < 0) return;
			Touch touch = fingers[i];
			touch.phase = TouchPhase.Ended;
			fingers[i] = touch;
		}

		/// <summary>The host: a key goes down (or up) in the next frame.</summary>
		public static void SetKey(KeyCode key, bool isDown) { (isDown ? down : up).Add(key); }

		internal static void EndFrame()
		{
			fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < fingers.Count; i++)
				fingers[i] = new Touch { fingerId = fingers[i].fingerId, position = fingers[i].position, phase = TouchPhase.Stationary };
			down.Clear();
			up.Clear();
		}

		internal static void Reset()
		{
			fingers.Clear();
			EndFrame();
			acceleration = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "carparking");

		/// <summary>Where PlayerPrefs and caches live; the host may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get => dataPath;
			set { dataPath = value; PlayerPrefs.Reload(); }
		}

		public static void Quit() { Console.WriteLine("[app] quit"); }
		public static void OpenURL(string url) { Console.WriteLine("[app] open " + url); }

		public static void CaptureScreenshot(string fileName)
		{
			string path = Path.Combine(persistentDataPath, fileName);
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(path, new byte[0]);
			Console.WriteLine("[app] screenshot " + path);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		internal static void Reload() { values = null; }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
	}

	/// <summary>File paths (relative ones also beside the program) and file:// URLs are read from disk, http(s) through HttpClient.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> download;
		byte[] data;
		string failure;

		public WWW(string url)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://")) { download = client.GetByteArrayAsync(url); return; }
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (!File.Exists(path)) path = Path.Combine(AppContext.BaseDirectory, path);
			try { data = File.ReadAllBytes(path); }
			catch (Exception e) { failure = e.Message; }
		}

		public bool isDone => download == null || download.IsCompleted;
		public string error => download != null && download.IsFaulted ? download.Exception.InnerException.Message : failure;
		public byte[] bytes => download != null && download.IsCompletedSuccessfully ? download.Result : data;
		public string text => bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes);
		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
		public void Dispose() { data = null; }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}
