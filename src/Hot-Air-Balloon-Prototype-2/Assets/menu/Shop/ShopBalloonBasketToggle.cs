/*
 * Button handler that switches the shop between painting the balloon and the basket, then sets its
 * two sprites to match the new mode. The first call is swallowed by a counter. Every later call
 * toggles through ShopManager and plays the click sound.
 */
using UnityEngine;

public class ShopBalloonBasketToggle : MonoBehaviour
{
	
	 
	public UISprite m_uiSpriteBalloon;
	
	public string m_strBalloonSelectedSprite;
	public string m_strBasketSelectedSprite;
	
	public UISprite m_uiSpriteArrows;
	public string m_strBalloonArrowSprite;
	public string m_strBasketArrowSprite;
	
	private int m_iTimesPlayed;
	
	 
	private GameObject m_goCachedGameObject;
	public GameObject m_goToggle;
	
	public Transform m_transToggle;
	
	private Vector3 m_initialLocalScale;
	
	 
	private void Awake()
	{
		m_goCachedGameObject = this.gameObject;
		m_initialLocalScale = m_transToggle.localScale;
	}
	
	 
	public void toggleBalloonPartSelection()
	{
		// The counter is never reset, so only the very first call in this component's lifetime is
		// ignored.
		m_iTimesPlayed++;
		if(m_iTimesPlayed != 1)
		{
			ShopManager.instance.toggleBalloonPartSelection(true);
			// The mode is read after the toggle call, so the sprites show the part that is now
			// being painted.
			switch(ShopManager.instance.ePaintMode)
			{
				case ShopManager.PaintMode.Balloon:
				{
					changeSprite(m_uiSpriteBalloon, m_strBalloonSelectedSprite);
					changeSprite(m_uiSpriteArrows, m_strBalloonArrowSprite);
				} break;
				case ShopManager.PaintMode.Basket:
				{
					changeSprite(m_uiSpriteBalloon, m_strBasketSelectedSprite);
					changeSprite(m_uiSpriteArrows, m_strBasketArrowSprite);
				} break;
			}
			PlayerProfile.m_buttonClickSound.click();
		}
	}
	

	private void changeSprite(UISprite _uiSprite, string _strSpriteName)
	{
		_uiSprite.spriteName = _strSpriteName;
	}
	
	/// <summary>
	/// Restores the scale captured in Awake and sends OnSelect(true) to this object through
	/// UICamera.
	/// </summary>
	private void continueScalePingPong()
	{
		m_transToggle.localScale = m_initialLocalScale;
		UICamera.Notify(m_goCachedGameObject, "OnSelect", true);
	}
}
