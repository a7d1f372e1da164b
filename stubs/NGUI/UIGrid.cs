// Stand-in for NGUI's UIGrid and UITable: Reposition lays the active children out in rows (grid: fixed cells, table: each child's widget size).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Children per row; 0 puts them all in one row.
	public int maxPerLine = 0;

	void Start() { Reposition(); }

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			int col = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			t.localPosition = new Vector3(col * cellWidth, -row * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

public class UITable : MonoBehaviour
{
	// Children per row; 0 puts them all in one row.
	public int columns = 0;
	public Vector2 padding = Vector2.zero;

	void Start() { Reposition(); }

	public void Reposition()
	{
		float x = 0f, y = 0f, rowHeight = 0f;
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			if (columns > 0 && i > 0 && i % columns == 0)
			{
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
			UIWidget w = t.GetComponent<UIWidget>();
			float cw = (w != null ? w.width : 0) + padding.x * 2f;
			float ch = (w != null ? w.height : 0) + padding.y * 2f;
			t.localPosition = new Vector3(x + padding.x, y - padding.y, t.localPosition.z);
			x += cw;
			if (ch > rowHeight) rowHeight = ch;
			i++;
		}
	}
}
