// Stands in for NGUI's TweenPosition, TweenAlpha, TweenScale, TweenRotation, TweenHeight and TweenWidth.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = Lerp(from, to, f);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// Alpha of the widget or panel on this object.
	public float value
	{
		get { UIRect r = UIFind.On<UIRect>(gameObject); return r != null ? r.alpha : 1f; }
		set { UIRect r = UIFind.On<UIRect>(gameObject); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float f)
	{
		value = Lerp(from, to, f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f)
	{
		transform.localScale = Lerp(from, to, f);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localEulerAngles = Lerp(from, to, f);
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float f)
	{
		GetComponent<UIWidget>().height = (int)System.Math.Round(Lerp(from, to, f));
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	// Width of the widget on this object.
	public int value
	{
		get { return GetComponent<UIWidget>().width; }
		set { GetComponent<UIWidget>().width = value; }
	}

	protected override void OnUpdate(float f)
	{
		value = (int)System.Math.Round(Lerp(from, to, f));
	}
}
