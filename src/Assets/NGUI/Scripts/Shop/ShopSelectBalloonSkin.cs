/*
 * Represents one entry in the shop's balloon skin list. Its skin index is parsed from the first
 * two characters of the GameObject name and compared with iCurrentSkinIndex. adaptToBuyStatus sets
 * the lock state, overlay and price. buy and unlock set the entry to Unlocked; unlock also plays
 * particles and hides the overlay 0.3 s later. A click applies the skin unless it is Locked, then
 * centers the entry.
 */
using UnityEngine;

public class ShopSelectBalloonSkin : MonoBehaviour 
{
	public enum LockStatus
	{
		Unlocked = 0,
		Locked = 1,
		/// <summary>
		/// Unlock shows the buyable sprite with a price; ShopSaveLoad bakes textures for Unlock as
		/// well as Unlocked.
		/// </summary>
		Unlock = 2
	}
	
	public string m_strAvailableToBuySprite = "balloon_prev_shadow";
	public string m_strLockedSprite = "balloon_prev_shadow_black";
	
	public bool				m_bUseSingleColor;
	public ParticleSystem	m_psUnlock;
	public UILabel			m_uiLblCondition;
	public UISprite			m_uiLockSprite;
	
	public string			m_strTextureModel;
	public string			m_strTextureBake;

	private int				m_iIndex;
	private LockStatus		m_eBuyStatus;

	private GameObject			m_goCachedGameObject;
	private Transform			m_transCachedTransform;
	private Vector3				m_v3InitalLocalScale;
	
	private CoroWait.delegateCall m_delWaitHideOverlay;
	private CoroWait m_cwWaitHideOverlay;

	public LockStatus eBuyStatus { get { return m_eBuyStatus; } }

	private void Awake()
	{
		m_goCachedGameObject = gameObject;
		m_transCachedTransform = transform;
		m_v3InitalLocalScale = m_transCachedTransform.localScale;
		// The name must begin with two digits; for example "07..." gives 7, and other names make
		// int.Parse throw.
		m_iIndex = int.Parse(name.Substring(0, 2));
		
		m_delWaitHideOverlay = new CoroWait.delegateCall(hideOverlay);
		m_cwWaitHideOverlay = new CoroWait();
	}

	public void buy()
	{
		m_eBuyStatus = LockStatus.Unlocked;
		m_uiLockSprite.enabled = false;
		m_uiLblCondition.text = string.Empty;
	}
	
	public void adaptToBuyStatus(LockStatus _buyStatus, int _iPrice)
	{
		m_eBuyStatus = _buyStatus;
		
		switch(m_eBuyStatus)
		{
		case LockStatus.Unlocked:
			hideOverlay();
			break;
		case LockStatus.Locked:
			adaptSprite(m_strLockedSprite);
			m_uiLblCondition.text = _iPrice.ToString();
			break;
		case LockStatus.Unlock:
			adaptSprite(m_strAvailableToBuySprite);
			m_uiLblCondition.text = _iPrice.ToString();
			break;
		}
	}

	public void unlock()
	{
		m_psUnlock.Simulate(0.005f);
		m_psUnlock.Play();
		m_cwWaitHideOverlay.start(this, m_delWaitHideOverlay, 0.3f, MiTime.TimeMode.deltaTime);
		// The status changes right away, while the overlay stays visible until the 0.3 s wait
		// ends.
		m_eBuyStatus = LockStatus.Unlocked;
	}

	private void hideOverlay()
	{
		m_uiLockSprite.enabled = false;
		m_uiLblCondition.text = string.Empty;
	}
	
	private void adaptSprite(string _strSpriteName)
	{
		m_uiLockSprite.spriteName = _strSpriteName;
	}
	
	private void OnClick()
	{
		setSelectedBalloonSkin();	
	}
	
	public void setSelectedBalloonSkin()
	{
		// Locked entries are still centered but are not applied.
		if(m_eBuyStatus != LockStatus.Locked)
		{
			applySkin();
		}
		UICenterHelper.center(m_goCachedGameObject);
	}

	private void applySkin()
	{
		// Choosing the skin that is already current plays the error sound and changes nothing.
		// Otherwise the selected capsule is cleared, the skin is set and the colors are marked not
		// applied.
		if(ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex != m_iIndex)
		{
			ShopManager.instance.m_shopCapsuleManager.setSelectedCapsuleNull();
			
			ShopManager.instance.setBalloonSkin(m_strTextureModel, m_strTextureBake, m_iIndex, m_bUseSingleColor);
			ShopManager.instance.setColorNotApplied();
			PlayerProfile.m_buttonClickSound.click();
		}
		else
		{
			PlayerProfile.m_buttonClickSound.error();
		}
	}
}
