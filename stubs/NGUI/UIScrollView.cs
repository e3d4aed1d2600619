// Stands in for NGUI's UIPanel, UIScrollView, UIDragScrollView and UICenterOnChild: a clipped view that keeps its scroll position.
using UnityEngine;

public class UIPanel : UIRect
{
	float _alpha = 1f;
	Vector4 _baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	public override float alpha { get { return _alpha; } set { _alpha = value; } }

	// Centre (x, y) and size (z, w) of the clipped area in the panel's space.
	public Vector4 baseClipRegion { get { return _baseClipRegion; } set { _baseClipRegion = value; } }

	// How far the clipped area has been scrolled from its base.
	public Vector2 clipOffset { get; set; }

	public Vector2 GetViewSize()
	{
		return new Vector2(_baseClipRegion.z, _baseClipRegion.w);
	}
}

public class UIScrollView : MonoBehaviour
{
	bool _started;
	Vector3 _startPos;
	Vector2 _startOffset;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// Only a finger drags a scroll view; the stand-in gets none.
	public bool isDragging { get { return false; } }

	// Scrolls back to the start of the content.
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	// Scrolls so that x = 0 puts the content's left edge at the view's left (1: right at right) and
	// y = 0 its top edge at the view's top (1: bottom at bottom).
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(false);
		if (widgets.Length == 0) return;
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		for (int i = 0; i < widgets.Length; i++)
		{
			Vector3 p = UIFind.PositionIn(widgets[i].transform, transform);
			float hw = widgets[i].width * 0.5f, hh = widgets[i].height * 0.5f;
			if (p.x - hw < minX) minX = p.x - hw;
			if (p.x + hw > maxX) maxX = p.x + hw;
			if (p.y - hh < minY) minY = p.y - hh;
			if (p.y + hh > maxY) maxY = p.y + hh;
		}
		Vector4 region = panel.baseClipRegion;
		float cx = minX + region.z * 0.5f + x * (maxX - minX - region.z);
		float cy = maxY - region.w * 0.5f - y * (maxY - minY - region.w);
		MoveTo(new Vector2(cx - region.x, cy - region.y));
	}

	// Moves the view so its clip offset becomes offset; the content stays where it is on screen.
	internal void MoveTo(Vector2 offset)
	{
		UIPanel p = panel;
		if (!_started)
		{
			_started = true;
			_startPos = transform.localPosition;
			_startOffset = p.clipOffset;
		}
		p.clipOffset = offset;
		transform.localPosition = new Vector3(_startPos.x - (offset.x - _startOffset.x), _startPos.y - (offset.y - _startOffset.y), _startPos.z);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	// Without one set, it drags the scroll view it sits in.
	void Start()
	{
		if (scrollView == null) scrollView = UIFind.InParents<UIScrollView>(transform);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	GameObject _centeredObject;

	public GameObject centeredObject { get { return _centeredObject; } }

	// Scrolls the view that holds this object so that target sits in the middle of it, then reports it.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = UIFind.InParents<UIScrollView>(transform);
		// The stand-in's scenes put each field beside the others: then the scroll view of the same scene root.
		if (sv == null)
		{
			Transform root = transform;
			while (root.parent != null) root = root.parent;
			UIScrollView[] all = root.GetComponentsInChildren<UIScrollView>(true);
			if (all.Length > 0) sv = all[0];
		}
		if (target != null && sv != null)
		{
			Vector3 p = UIFind.PositionIn(target, sv.transform);
			Vector4 region = sv.panel.baseClipRegion;
			sv.MoveTo(new Vector2(p.x - region.x, p.y - region.y));
			_centeredObject = target.gameObject;
		}
		else
		{
			_centeredObject = null;
		}
		if (onCenter != null) onCenter(_centeredObject);
	}
}
