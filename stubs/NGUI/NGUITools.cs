// Stands in for NGUI's NGUITools helpers that the game calls (destroy, child layers, next depth).
using UnityEngine;

public static class NGUITools
{
	// A game object leaves its parent at once, so the parent stops counting it before it is gone.
	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		GameObject go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		Object.Destroy(obj);
	}

	// Sets the layer of every object under t, not t itself.
	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	// One above the highest depth of the widgets on go and under it.
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			depth = System.Math.Max(depth, w.depth);
		return depth + 1;
	}
}
