// Stands in for NGUI's widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture): they keep the values set on them.
using UnityEngine;

/// <summary>
/// Widgets here only store the values set on them and draw nothing, unlike NGUI, whose widgets
/// render what they are given.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	Color _color = Color.white;
	int _width = 100;
	int _height = 100;

	public Color color { get { return _color; } set { _color = value; } }

	public int width { get { return _width; } set { _width = value; } }

	public int height { get { return _height; } set { _height = value; } }

	public override float alpha
	{
		get { return _color.a; }
		set { Color c = _color; c.a = value; _color = c; }
	}

	public void SetDimensions(int w, int h)
	{
		_width = w;
		_height = h;
	}
}

public abstract class UIBasicSprite : UIWidget
{
	float _fillAmount = 1f;

	public float fillAmount
	{
		get { return _fillAmount; }
		set { _fillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}
