/*
 * Switches the shop between its normal view and a photo mode. Each togglePhotoMode call flips the
 * flag, swaps the button sprite, and tells the balloon and camera to switch. It then swaps which
 * key-navigation components are enabled, and parks or restores the selected capsule through
 * ShopManager. The capsule stored on entry is handed back on exit, so calls are expected to
 * alternate starting from the normal view.
 */
using UnityEngine;

public class ShopPhotoModeManager : MonoBehaviour 
{
	public UIButton				m_uiButton;
	public UISprite				m_uiSprite;
	public string				m_strToPhoto;
	public string				m_strFromPhotoBack;
	
	public TouchBalloon			m_touchBalloon;
	public ShopPhotoModeCamera	m_shopPhotoModeCamera;
	
	public UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton	m_exitUIButtonKeysShopMode;
	public UIButtonKeys												m_exitUIButtonKeysPhotoMode;
	public UIButtonKeysToMostRightActiveCapsuleOrSaveOrBuyButton	m_photoUIButtonKeysShopMode;
	public UIButtonKeys												m_photoUIButtonKeysPhotoMode;
	
	private ShopCapsuleManager.ShopCapsule	m_shopCapsule;
	private bool							m_bPhotoMode = false;
	private GameObject						m_goCachedObject;
	
	public bool bPhotoMode { get { return m_bPhotoMode; } }
	
	private void Awake()
	{
		m_goCachedObject = gameObject;
	}

	public void togglePhotoMode()
	{
		m_bPhotoMode = !m_bPhotoMode;
		toggleSprite();
		
		m_touchBalloon.switchFotoMode();
		if(m_bPhotoMode)
		{
			m_shopPhotoModeCamera.moveToPhotoPos();
			// The exit key components are optional and are checked before use; the photo button's
			// pair below is used without a check and must be assigned.
			if(m_exitUIButtonKeysShopMode)
			{
				m_exitUIButtonKeysShopMode.enabled = false;
			}
			if(m_exitUIButtonKeysPhotoMode)
			{
				m_exitUIButtonKeysPhotoMode.enabled = true;
			}
			
			m_photoUIButtonKeysShopMode.enabled = false;
			m_photoUIButtonKeysPhotoMode.enabled = true;
			// The current selection is kept and then cleared for the length of photo mode; leaving
			// hands this same capsule back to updateSelectedCapsule.
			m_shopCapsule = ShopManager.instance.m_shopCapsuleManager.shopCapsuleSelected;
			ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleNull();
		}
		else
		{
			m_shopPhotoModeCamera.moveToStandardPos();
			if(m_exitUIButtonKeysShopMode)
			{
				m_exitUIButtonKeysShopMode.enabled = true;
			}
			if(m_exitUIButtonKeysPhotoMode)
			{
				m_exitUIButtonKeysPhotoMode.enabled = false;
			}
			m_photoUIButtonKeysShopMode.enabled = true;
			m_photoUIButtonKeysPhotoMode.enabled = false;
			ShopManager.instance.m_shopCapsuleManager.updateSelectedCapsule(m_shopCapsule);
		}
		// Focus goes back to this button in both directions, so key navigation continues from it.
		UICamera.selectedObject = m_goCachedObject;
	}
		
	private void toggleSprite()
	{
		// The sprite shows what the next press does: the back symbol while in photo mode, the
		// photo symbol otherwise.
		m_uiSprite.spriteName = m_bPhotoMode ? m_strFromPhotoBack : m_strToPhoto;
		m_uiButton.normalSprite = m_uiSprite.spriteName;
	}
}
