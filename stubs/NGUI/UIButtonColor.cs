// Replacement for NGUI's UIButtonColor (UI package): keeps the colour a button's target widget has in its normal state.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
	public GameObject tweenTarget;
	Color mDefaultColor = Color.white;
	bool mInitDone = false;

	public Color defaultColor
	{
		get { InitColor(); return mDefaultColor; }
		set { InitColor(); mDefaultColor = value; }
	}

	protected GameObject target { get { if (tweenTarget == null) tweenTarget = gameObject; return tweenTarget; } }

	void InitColor()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget widget = target.GetComponent<UIWidget>();
		if (widget != null) mDefaultColor = widget.color;
	}
}
