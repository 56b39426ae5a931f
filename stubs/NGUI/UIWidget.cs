// Replacement for NGUI's UIWidget (UI package): a drawn element that keeps its colour and alpha.
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// snaps the widget to whole pixels of its parent's space
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		cachedTransform.localPosition = pos;
	}
}
