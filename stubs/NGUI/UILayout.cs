// Stands in for NGUI's UIGrid and UITable: Reposition lays out the active children.
using UnityEngine;
using System.Collections.Generic;

public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Cells per row before the next row starts; 0 keeps all in one row.
	public int maxPerLine = 0;

	void Start()
	{
		Reposition();
		enabled = false;
	}

	// Turning the grid back on lays it out again on the next frame.
	void Update()
	{
		Reposition();
		enabled = false;
	}

	// Places the active children left to right, cellWidth apart, and rows downward, cellHeight apart.
	public virtual void Reposition()
	{
		List<Transform> children = UIFind.ActiveChildren(transform);
		int x = 0, y = 0;
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UITable : UIWidgetContainer
{
	void Start()
	{
		Reposition();
	}

	// Stacks the active children downward, one per row, each row as tall as the widgets in that child.
	public virtual void Reposition()
	{
		List<Transform> children = UIFind.ActiveChildren(transform);
		float top = 0f;
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			UIWidget[] widgets = t.GetComponentsInChildren<UIWidget>(false);
			float max = 0f, min = 0f;
			for (int j = 0; j < widgets.Length; j++)
			{
				float y = UIFind.PositionIn(widgets[j].transform, t).y;
				float hh = widgets[j].height * 0.5f;
				if (j == 0 || y + hh > max) max = y + hh;
				if (j == 0 || y - hh < min) min = y - hh;
			}
			t.localPosition = new Vector3(0f, top - max, t.localPosition.z);
			top -= max - min;
		}
	}
}
