// Stands in for NGUI's UIRoot, UISpriteAnimation, UIAtlas and UIDrawCall.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// The UI is laid out for a screen this many virtual pixels high.
	const int ManualHeight = 1080;

	// Virtual UI pixels per screen pixel for the UI root above go (1 without one).
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = UIFind.InParents<UIRoot>(go.transform);
		if (root == null) return 1f;
		return (float)ManualHeight / Screen.height;
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	// Sprites whose names start with this prefix make up the animation.
	public string namePrefix { get; set; }

	// The frame shown.
	public int frameIndex;
}

public class UIAtlas : MonoBehaviour
{
	// Material whose texture holds the atlas's sprites.
	public Material spriteMaterial { get; set; }
}

public class UIDrawCall : MonoBehaviour
{
	// Draws nothing, so it keeps no draw calls that could be released.
	public static void ReleaseInactive()
	{
	}
}
