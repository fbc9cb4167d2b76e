// Stand-in for NGUI's NGUITools: DestroyChildren only.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static void DestroyChildren(this Transform t)
	{
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < t.childCount; ++i) children.Add(t.GetChild(i).gameObject);
		foreach (GameObject child in children)
		{
			child.transform.parent = null;
			// Always Destroy, even outside play mode, where NGUI uses DestroyImmediate.
			Object.Destroy(child);
		}
	}
}
