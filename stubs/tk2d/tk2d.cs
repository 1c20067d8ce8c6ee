// Stand-in for 2D Toolkit (tk2d): buttons raised by a click on their object, text meshes and
// sprites that hold what they show, and the UI camera. Nothing is drawn.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;
	public event ButtonHandlerDelegate ButtonPressedEvent;
	public float targetScale = 1.1f;
	public GameObject targetObject;
	public string messageName = "";

	void OnMouseDown()
	{
		ButtonDownEvent?.Invoke(this);
	}

	void OnMouseUp()
	{
		ButtonUpEvent?.Invoke(this);
		ButtonPressedEvent?.Invoke(this);
		if (targetObject != null && messageName != "") targetObject.SendMessage(messageName);
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
	public bool useGradient;
}

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter;
	public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) => new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter };
}

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color = Color.white;
	public tk2dSpriteCollectionData Collection;
	public Texture2D texture;

	/// <summary>A new object with a sprite of the texture, and a new object holding its collection.</summary>
	public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
	{
		GameObject sprite = new GameObject("Sprite");
		tk2dSprite component = sprite.AddComponent<tk2dSprite>();
		component.texture = texture;
		component.Collection = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
		return sprite;
	}
}

public class tk2dCamera : MonoBehaviour
{
	public Camera ScreenCamera => GetComponent<Camera>();
}

public class tk2dCameraAnchor : MonoBehaviour { }
