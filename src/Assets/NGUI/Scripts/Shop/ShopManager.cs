using UnityEngine;

// the NGUI shop: the skin of the balloon, the colours of the capsules of balloon and basket, buying skins with stars, leaving
public class ShopManager : MonoBehaviour
{
	public enum PaintMode
	{
		Balloon,
		Basket
	}

	// where the four capsule colours of a skin are stored in its bake texture
	private static readonly int[] c_arIntDefaultColorX = { 2, 5, 7, 10 };
	private const int c_iDefaultColorY = 254;

	public static ShopManager instance;

	public ShopCapsuleManager m_shopCapsuleManager;
	public ShopColorPicker m_colorPicker;
	public UISlider m_sliderBrightness;
	public ShopSaveLoad m_shopSaveLoad;
	public Renderer m_rendererBalloon;		// materials 0..3: the capsule colours
	public Renderer m_rendererBasket;		// materials 0..3: the capsule colours, 4: the overlay
	public UILabel m_uiLblPlayerCash;
	public GameObject m_goSaveButton;
	public GameObject m_goBuyButton;
	public int[] m_arIntSkinProgress;		// skins unlocked the player needs for each skin

	private PaintMode m_ePaintMode = PaintMode.Balloon;
	private Material[] m_arMatBalloon;
	private Material[] m_arMatBasket;
	private Texture2D m_texBalloonBakeLoaded;
	private bool m_bBalloonUseSingleColor;
	private int m_iPlayerCash;
	private int m_iPlayerProgress;
	private int[] m_arIntPrice;
	private int m_iSavedSkinIndex = -1;
	private Color m_selectedPureColor = Color.white;
	private Color m_selectedMixedColor = Color.white;
	private float m_fBrightness = 0.5f;

	public PaintMode ePaintMode { get { return m_ePaintMode; } }
	public Color selectedPureColor { get { return m_selectedPureColor; } }
	public Color selectedMixedColor { get { return m_selectedMixedColor; } }
	public float fBrightness { get { return m_fBrightness; } }
	public Material[] arBasketMaterials { get { return m_arMatBasket; } }
	public Texture2D texBaloonBakeLoaded { get { return m_texBalloonBakeLoaded; } }
	public bool bBallonUseSingleColor { get { return m_bBalloonUseSingleColor; } }
	public int iPlayerProgress { get { return m_iPlayerProgress; } set { m_iPlayerProgress = value; } }

	public Color[] arColorsBalloon
	{
		get
		{
			Color[] arColors = new Color[m_arMatBalloon.Length];
			for(int i = 0; i < arColors.Length; i++)
			{
				arColors[i] = m_arMatBalloon[i].color;
			}
			return arColors;
		}
	}

	private ShopSelectBalloonSkin[] m_arSkins { get { return m_shopCapsuleManager.m_shopCapsuleSaveLoadTemp.m_arBalloonSkins; } }

	private void Awake()
	{
		instance = this;
		m_arMatBalloon = m_rendererBalloon.materials;
		m_arMatBasket = m_rendererBasket.materials;
	}

	public void setPlayerCash(int _iCash)
	{
		m_iPlayerCash = _iCash;
		m_uiLblPlayerCash.text = m_iPlayerCash.ToString();
	}

	// the prices of the skins; with the progress they give each skin its lock status, skins just unlocked show it
	public void setArPricesAndArProgress(int[] _arIntPrice)
	{
		m_arIntPrice = _arIntPrice;
		if(PlayerProfile.m_arrayIntSkinProgress != null)
		{
			m_arIntSkinProgress = PlayerProfile.m_arrayIntSkinProgress;
		}
		for(int i = 0; i < m_arSkins.Length && i < m_arIntPrice.Length; i++)
		{
			if(m_arIntSkinProgress[i] > m_iPlayerProgress)
			{
				m_arSkins[i].adaptToBuyStatus(ShopSelectBalloonSkin.LockStatus.Locked, m_arIntSkinProgress[i]);
			}
			else if(m_arIntPrice[i] > 0)
			{
				m_arSkins[i].adaptToBuyStatus(ShopSelectBalloonSkin.LockStatus.Unlock, m_arIntPrice[i]);
			}
			else if(PlayerProfile.m_lUnlockedSkins.Contains(i))
			{
				m_arSkins[i].unlock();
			}
			else
			{
				m_arSkins[i].adaptToBuyStatus(ShopSelectBalloonSkin.LockStatus.Unlocked, 0);
			}
		}
		PlayerProfile.m_lUnlockedSkins.Clear();
		adaptSaveAndBuyButton();
	}

	// the skin's textures on the balloon and its capsule colours (from the bake texture while none are saved)
	public void setBalloonSkin(string _strTextureModel, string _strTextureBake, int _iIndex, bool _bUseSingleColor)
	{
		Texture2D texModel = (Texture2D)Resources.Load("Skins/" + _strTextureModel, typeof(Texture2D));
		m_texBalloonBakeLoaded = (Texture2D)Resources.Load("Skins/" + _strTextureBake, typeof(Texture2D));
		for(int i = 0; i < m_arMatBalloon.Length; i++)
		{
			m_arMatBalloon[i].mainTexture = texModel;
		}
		m_bBalloonUseSingleColor = _bUseSingleColor;
		m_shopCapsuleManager.iCurrentSkinIndex = _iIndex;
		if(m_iSavedSkinIndex == -1)
		{
			m_iSavedSkinIndex = _iIndex;
		}

		ShopCapsuleSaveLoadTemp shopCapsuleSaveLoadTemp = m_shopCapsuleManager.m_shopCapsuleSaveLoadTemp;
		if(shopCapsuleSaveLoadTemp.bBalloonNoSingleSaveYet(_iIndex))
		{
			for(int i = 0; i < c_arIntDefaultColorX.Length; i++)
			{
				Color color = m_texBalloonBakeLoaded.GetPixel(c_arIntDefaultColorX[i], c_iDefaultColorY);
				color.a = 1f;
				if(color == Color.magenta || (_bUseSingleColor && i > 0))	// magenta: capsule unused
				{
					color = Color.clear;
				}
				shopCapsuleSaveLoadTemp.saveBalloon(_iIndex, i, Vector3.one, -1, color);
			}
		}

		PaintMode ePaintMode = m_ePaintMode;
		m_ePaintMode = PaintMode.Balloon;
		m_shopCapsuleManager.loadAllCapsuleValuesToBalloonSkin();
		m_ePaintMode = ePaintMode;
		if(m_ePaintMode == PaintMode.Basket)
		{
			m_shopCapsuleManager.loadAllCapsuleValuesToBasket();
		}
		m_shopCapsuleManager.updateActiveCapsuleCountAndIndex();
		adaptSaveAndBuyButton();
	}

	// switches between painting balloon and basket; _bUpdateCapsules: show the capsules of the part now painted
	public void toggleBalloonPartSelection(bool _bUpdateCapsules)
	{
		m_ePaintMode = m_ePaintMode == PaintMode.Balloon ? PaintMode.Basket : PaintMode.Balloon;
		if(_bUpdateCapsules)
		{
			m_shopCapsuleManager.setSelectedCapsuleNull();
			if(m_ePaintMode == PaintMode.Balloon)
			{
				m_shopCapsuleManager.loadAllCapsuleValuesToBalloonSkin();
			}
			else
			{
				m_shopCapsuleManager.loadAllCapsuleValuesToBasket();
			}
			m_shopCapsuleManager.updateActiveCapsuleCountAndIndex();
		}
	}

	// the colour, darkened below brightness 0.5 and lightened above it, on capsule _iCapsuleIndex of the part painted
	public void colorizeWithoutSavingPickerPos(Color _pureColor, float _fBrightness, int _iCapsuleIndex)
	{
		if(_iCapsuleIndex < 0)
		{
			return;
		}
		m_selectedPureColor = _pureColor;
		m_fBrightness = _fBrightness < 0f ? 0.5f : _fBrightness;	// -1: none chosen yet (ShopCapsuleSaveLoadTemp)
		m_selectedMixedColor = m_fBrightness < 0.5f ? Color.Lerp(Color.black, _pureColor, m_fBrightness * 2f) : Color.Lerp(_pureColor, Color.white, (m_fBrightness - 0.5f) * 2f);
		m_selectedMixedColor.a = _pureColor.a;

		Material[] arMaterials = m_ePaintMode == PaintMode.Balloon ? m_arMatBalloon : m_arMatBasket;
		arMaterials[_iCapsuleIndex].color = m_selectedMixedColor;
		m_shopCapsuleManager.changeCapsuleColor(m_shopCapsuleManager.arCapsules[_iCapsuleIndex], m_selectedMixedColor);
		m_colorPicker.keepPickerState();
	}

	// the same, and the capsule keeps the colour with the picker's position
	public void colorizeAndSavePickerPos(Color _pureColor, float _fBrightness, int _iCapsuleIndex)
	{
		colorizeWithoutSavingPickerPos(_pureColor, _fBrightness, _iCapsuleIndex);
		if(_iCapsuleIndex >= 0)
		{
			m_shopCapsuleManager.saveCapsulesValues(m_shopCapsuleManager.arCapsules[_iCapsuleIndex]);
		}
	}

	// the changes are to be baked and saved
	public void setColorNotApplied()
	{
		if(m_ePaintMode == PaintMode.Basket)
		{
			m_shopSaveLoad.bBasketNotApplied = true;
		}
		if(m_ePaintMode == PaintMode.Balloon || m_shopCapsuleManager.iCurrentSkinIndex != m_iSavedSkinIndex)
		{
			m_shopSaveLoad.bBalloonNotApplied = true;
			m_iSavedSkinIndex = m_shopCapsuleManager.iCurrentSkinIndex;
		}
	}

	// the buy button: the skin shown costs its price in stars
	public void buy()
	{
		int iIndex = m_shopCapsuleManager.iCurrentSkinIndex;
		if(m_arSkins[iIndex].eBuyStatus == ShopSelectBalloonSkin.LockStatus.Unlock && m_iPlayerCash >= m_arIntPrice[iIndex])
		{
			setPlayerCash(m_iPlayerCash - m_arIntPrice[iIndex]);
			PlayerProfile.m_iStars -= m_arIntPrice[iIndex];
			m_arIntPrice[iIndex] = 0;
			PlayerProfile.m_arrayIntPrice[iIndex] = 0;
			PlayerProfile.saveToDisc();
			m_arSkins[iIndex].buy();
			adaptSaveAndBuyButton();
			PlayerProfile.m_buttonClickSound.click();
		}
		else
		{
			PlayerProfile.m_buttonClickSound.error();
		}
	}

	// the save button for a skin owned, the buy button for one to buy
	private void adaptSaveAndBuyButton()
	{
		int iIndex = m_shopCapsuleManager.iCurrentSkinIndex;
		if(iIndex < 0)
		{
			return;
		}
		bool bOwned = m_arSkins[iIndex].eBuyStatus == ShopSelectBalloonSkin.LockStatus.Unlocked;
		m_goSaveButton.SetActive(bOwned);
		m_goBuyButton.SetActive(!bOwned);
	}

	// back to the level's stats after a level, else to the start menu
	public void leaveShop()
	{
		if(PlayerProfile.m_bWasInStatsMenu)
		{
			PlayerProfile.m_bWasInStatsMenu = false;
			PlayerProfile.m_loadingHandler.load("LevelStatsMenu", false);
		}
		else
		{
			PlayerProfile.m_loadingHandler.load("StartMenu", false);
		}
	}
}
