// Stand-in for 2D Toolkit (tk2d) sprites, text meshes and cameras, written from the program's calls:
// plain state holders (sprite id/name, colour, scale, dimensions, text); nothing is drawn.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dFontData : MonoBehaviour
{
}

public class tk2dSpriteDefinition
{
	public Vector2 texelSize = Vector2.one;
}

public class tk2dBaseSprite : MonoBehaviour
{
	private Vector3 _scale = Vector3.one;

	public int spriteId { get; set; }
	public string spriteName { get; private set; }
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get { return _scale; } set { _scale = value; } }
	public tk2dSpriteDefinition CurrentSprite { get; } = new tk2dSpriteDefinition();

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	public bool SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
		return true;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string newSpriteName)
	{
		return SetSprite(newSpriteName);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; } = new Vector2(50, 50);

	/// <summary>Grows the sprite by the given offsets of its bottom-left and top-right corners.</summary>
	public void ReshapeBounds(Vector3 dMin, Vector3 dMax)
	{
		dimensions = new Vector2(dimensions.x + dMax.x - dMin.x, dimensions.y + dMax.y - dMin.y);
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = string.Empty;
	public Color color { get; set; } = Color.white;
	public tk2dFontData font { get; set; }

	public void Commit()
	{
	}
}

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640;

	/// <summary>The first tk2dCamera that woke.</summary>
	public static tk2dCamera Instance { get; private set; }

	public Camera ScreenCamera
	{
		get { return GetComponent<Camera>(); }
	}

	public Rect ScreenExtents
	{
		get { return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height); }
	}

	public Rect NativeScreenExtents
	{
		get { return new Rect(-nativeResolutionWidth / 2f, -nativeResolutionHeight / 2f, nativeResolutionWidth, nativeResolutionHeight); }
	}

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}

public class tk2dCameraWorldAnchor : MonoBehaviour
{
	public Camera AnchorCamera { get; set; }
	public Vector2 AnchorOffsetPixels { get; set; }
}
