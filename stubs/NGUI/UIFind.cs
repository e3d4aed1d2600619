// Helper of the NGUI stand-in: finds components on an object or its parents without adding any (NGUITools.FindInParents in NGUI).
using UnityEngine;

internal static class UIFind
{
	// The component T on this very object, or null.
	internal static T On<T>(GameObject go) where T : Component
	{
		T[] found = go.GetComponentsInChildren<T>(true);
		for (int i = 0; i < found.Length; i++)
		{
			if (found[i].gameObject == go) return found[i];
		}
		return null;
	}

	// The component T on this object or the nearest parent that has one, or null.
	internal static T InParents<T>(Transform t) where T : Component
	{
		while (t != null)
		{
			T c = On<T>(t.gameObject);
			if (c != null) return c;
			t = t.parent;
		}
		return null;
	}

	// The active direct children of t, in hierarchy order.
	internal static System.Collections.Generic.List<Transform> ActiveChildren(Transform t)
	{
		System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
		Transform[] all = t.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < all.Length; i++)
		{
			if (all[i].parent == t && all[i].gameObject.activeInHierarchy) list.Add(all[i]);
		}
		return list;
	}

	// Position of t in the space of the ancestor root (UI objects keep scale 1 and no rotation).
	internal static Vector3 PositionIn(Transform t, Transform root)
	{
		float x = 0f, y = 0f, z = 0f;
		while (t != null && t != root)
		{
			Vector3 p = t.localPosition;
			x += p.x; y += p.y; z += p.z;
			t = t.parent;
		}
		return new Vector3(x, y, z);
	}
}
