// Stands in for NGUI's input controls (UIInput, UIButtonColor, UIButton, UIProgressBar, UISlider, UIToggle): they keep their values.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
	string _value = "";

	// The text typed into the field.
	public string value { get { return _value; } set { _value = value ?? ""; } }

	// The hint shown while the field is empty.
	public string defaultText { get; set; }
}

public class UIButtonColor : UIWidgetContainer
{
	Color _defaultColor = Color.white;

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	// Colour of the button's widget in its normal state.
	public Color defaultColor
	{
		get { return _defaultColor; }
		set
		{
			_defaultColor = value;
			UIWidget w = UIFind.On<UIWidget>(gameObject);
			if (w != null) w.color = value;
		}
	}
}

public class UIButton : UIButtonColor
{
	string _normalSprite;

	// Sprite the button shows in its normal state.
	public string normalSprite
	{
		get { return _normalSprite; }
		set
		{
			_normalSprite = value;
			UISprite s = UIFind.On<UISprite>(gameObject);
			if (s != null) s.spriteName = value;
		}
	}
}

public class UIProgressBar : UIWidgetContainer
{
	float _value = 1f;

	// With more than one step, the value reads back snapped to the nearest step.
	public int numberOfSteps;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return (float)System.Math.Round(_value * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return _value;
		}
		set { _value = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : UIWidgetContainer
{
	public bool value { get; set; }
}
