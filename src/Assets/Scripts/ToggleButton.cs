using UnityEngine;

[RequireComponent (typeof (UISprite))]
[RequireComponent (typeof (UIButton))]
public class ToggleButton : MonoBehaviour
{
	private UISprite						m_uiSprite;					// the sprite of the button that gets toggled
	private UIButton						m_uiButton;					// buttons being toggled

	/// <summary>
	/// Starts in state A, so the first toggle shows state B.
	/// </summary>
	private bool							m_bState = true;			// true == alpha  false == beta
	public string							strButtonStateA;
	public string							strButtonStateB;

	/// <summary>
	/// Loads the sprite lazily, so it can be used before Awake has run.
	/// </summary>
	public UISprite sprite { get { if(m_uiSprite == null) { m_uiSprite = GetComponent<UISprite>(); } return m_uiSprite; } }

	// Use this for initialization
	void Awake()
	{
		m_uiSprite = GetComponent<UISprite>();
		m_uiButton = GetComponent<UIButton>();
	}


	/// public functions
	public void toggle()
	{
		setState(!m_bState);
	}

	/// <summary>
	/// Uses the fields set in Awake, so call it only after Awake. Sets normalSprite too, so the
	/// button's normal state shows the new sprite.
	/// </summary>
	public void setState(bool _bState)
	{
		// set our new state
		m_bState = _bState;

		// get the correct titleName for new state
		string title;
		if(_bState)
		{
			title = strButtonStateA;
		}
		else
		{
			title = strButtonStateB;
		}

		// move the sprite name
		m_uiSprite.spriteName = title;

		// switch the out in button state
		m_uiButton.normalSprite = title;

		// make the sprite look pixel perfect
		m_uiSprite.MakePixelPerfect();
	}
}
