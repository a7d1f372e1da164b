// Stand-in for NGUITools: the one helper the code calls.
using UnityEngine;

public static class NGUITools
{
	// Children are detached at once and destroyed at the end of the frame.
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount > 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}
}
