// Replacement for NGUI's UIPanel (UI package): groups widgets, keeps its alpha and clipping mode.
using UnityEngine;

public class UIPanel : UIRect
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	[SerializeField] float mAlpha = 1f;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
