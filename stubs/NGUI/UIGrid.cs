// Replacement for NGUI's UIGrid (UI package): Reposition lays the active children out in cells, line by line.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		Transform trans = transform;
		int x = 0;
		int y = 0;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform child = trans.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
