// Stand-in for NGUI's UIGrid and UITable: Reposition lays the active children out in one row (grid: 200-wide cells, table: each child's widget width).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	void Start() { Reposition(); }

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(i * 200f, 0f, t.localPosition.z);
			i++;
		}
	}
}

public class UITable : MonoBehaviour
{
	void Start() { Reposition(); }

	public void Reposition()
	{
		float x = 0f;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			UIWidget w = t.GetComponent<UIWidget>();
			t.localPosition = new Vector3(x, 0f, t.localPosition.z);
			x += w != null ? w.width : 0;
		}
	}
}
