// Replacement for NGUI's UIGrid (UI package): Reposition lays the active children out in cells, line by line.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;

	public void Reposition()
	{
		Transform trans = transform;
		List<Transform> listChildren = new List<Transform>();
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform child = trans.GetChild(i);
			if (child.gameObject.activeSelf) listChildren.Add(child);
		}
		if (sorted) listChildren.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0;
		int y = 0;
		foreach (Transform child in listChildren)
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * x, -cellHeight * y, z) :
				new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
