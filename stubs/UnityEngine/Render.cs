// Stand-in for the Unity engine's rendering side. Nothing draws pixels: cameras map between world
// and screen, textures keep their PNG bytes, GUI labels and buttons become the screen's text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	/// <summary>An orthographic camera: orthographicSize world units from the screen's centre to its top.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		float UnitsPerPixel => orthographicSize / (Screen.height / 2f);

		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
			transform.position.x + (p.x - Screen.width / 2f) * UnitsPerPixel, transform.position.y + (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
			(p.x - transform.position.x) / UnitsPerPixel + Screen.width / 2f, (p.y - transform.position.y) / UnitsPerPixel + Screen.height / 2f, p.z - transform.position.z);
	}

	public class Material : Object { }
	public class RenderTexture : Object { }

	public static class Graphics
	{
		/// <summary>The material of the last full-screen effect, for the host's screen text.</summary>
		public static Material lastMaterial { get; private set; }
		public static void Blit(RenderTexture source, RenderTexture destination, Material material) { lastMaterial = material; }
	}

	public enum TextureFormat { ARGB32 }

	/// <summary>Keeps the PNG bytes; width and height come from the PNG header.</summary>
	public class Texture2D : Object
	{
		byte[] png = new byte[0];
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			png = data;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		public byte[] EncodeToPNG() => png;
	}

	public static class GUI
	{
		/// <summary>The labels and button captions shown in the last frame.</summary>
		public static readonly List<string> labels = new List<string>(), buttons = new List<string>();
		/// <summary>The host: the caption of the button the player taps in the next frame.</summary>
		public static string tap;
		static string tapNow;

		internal static void BeginFrame()
		{
			labels.Clear();
			buttons.Clear();
			tapNow = tap;
			tap = null;
		}

		public static void Label(Rect position, string text) { labels.Add(text); }

		public static bool Button(Rect position, string text)
		{
			buttons.Add(text);
			return text == tapNow;
		}
	}
}
