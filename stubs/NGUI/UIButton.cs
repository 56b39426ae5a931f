// Replacement for NGUI's UIButton (UI package): keeps its enabled state and normal sprite, runs its onClick delegates when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormalSprite;

	// enabled and, when it has a collider, clickable
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite sprite = GetComponent<UISprite>();
				if (sprite != null) mNormalSprite = sprite.spriteName;
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null) sprite.spriteName = value;
		}
	}

	// message sent by UICamera / SendMessage("OnClick")
	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		EventDelegate.Execute(onClick);
	}
}
