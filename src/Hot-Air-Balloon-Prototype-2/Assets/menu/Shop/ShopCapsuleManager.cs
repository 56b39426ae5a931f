/*
 * Drives the four colour capsules of the shop painter: selecting one highlights it, enables the
 * colour picker and restores that capsule's saved picker state. Values are saved to and loaded
 * from ShopCapsuleSaveLoadTemp. ShopManager's paint mode picks the store: per skin index for the
 * balloon, or by capsule index alone for the basket. A capsule is active only when a colour other
 * than clear is stored for it, and updateActiveCapsuleCountAndIndex moves the selection to the
 * highest active capsule at or below the current one. Awake must run before any index-based call,
 * since it builds the capsule array.
 */
using UnityEngine;

public class ShopCapsuleManager : MonoBehaviour
{
	[System.Serializable]
	public class ShopCapsule
	{
		public UIButtonColorless m_uiButtonColorless;
		public UISprite m_uiSprite;
		public ShopBlinking m_shopBlinking;
		
		public string m_strCapsuleOn;
		public string m_strCapsuleOff;
		
		private bool m_bActive = true;
		
		/// <summary>
		/// Setting it enables or disables the capsule's button and sprite together with the flag.
		/// </summary>
		public bool bActive
		{
			get
			{
				return m_bActive;
			}
			
			set
			{
				m_uiButtonColorless.isEnabled = value;
				m_uiSprite.enabled = value;
				
				m_bActive = value;
			}
		}
		
	}
	
	 
	public ShopCapsuleManager.ShopCapsule m_shopCapsuleR;
	public ShopCapsuleManager.ShopCapsule m_shopCapsuleG;
	public ShopCapsuleManager.ShopCapsule m_shopCapsuleB;
	public ShopCapsuleManager.ShopCapsule m_shopCapsuleA;
	
	
	 
	/// <summary>
	/// 0 to 3 for R, G, B, A; it keeps its last value when the selection is cleared and can become
	/// -1 in updateActiveCapsuleCountAndIndex.
	/// </summary>
	private int m_iSelectedCapsuleIndex;
	public  int iSelectedCapsuleIndex
	{
		get
		{
			return m_iSelectedCapsuleIndex;
		}
	}
	
	
	 
	private ShopCapsuleManager.ShopCapsule m_shopCapsuleSelected;
	public ShopCapsuleManager.ShopCapsule shopCapsuleSelected
	{
		get
		{
			return m_shopCapsuleSelected;
		}
	}
	
	 
	public ShopColorPicker m_shopColorPicker;
	public Transform m_transColorPicker;
	
	private ShopCapsuleManager.ShopCapsule[] m_arCapsules;
	public ShopCapsuleManager.ShopCapsule[] arCapsules
	{
		get
		{
			return m_arCapsules;
		}
		
		set
		{
			m_arCapsules = value;
		}
	}
	
	#region save and load
	 
	public ShopCapsuleSaveLoadTemp m_shopCapsuleSaveLoadTemp;
	
	
	/// <summary>
	/// Index of the balloon skin whose capsule set ShopCapsuleSaveLoadTemp reads and writes; starts
	/// at -1 until set.
	/// </summary>
	private int m_iCurrentSkinIndex = -1;
	public int iCurrentSkinIndex
	{
		get
		{
			return m_iCurrentSkinIndex;
		}
		set
		{
			m_iCurrentSkinIndex = value;
		}
	}
	#endregion
	 
	private int m_iActiveCapsulesCount;
	public  int iActiveCapsulesCount
	{
		get
		{
			return m_iActiveCapsulesCount;
		}
	}
	
	 
	private void Awake()
	{
		// Order matters: positions 0 to 3 must match the indices updateSelectedCapsule assigns.
		m_arCapsules = new ShopCapsuleManager.ShopCapsule[]{m_shopCapsuleR,m_shopCapsuleG,m_shopCapsuleB,m_shopCapsuleA};
	}
	
	#region setter methods coupled through UIButtons
	
	public void setSelectedCapsuleR()
	{
		updateSelectedCapsule(m_shopCapsuleR);
	}
	public void setSelectedCapsuleG()
	{
		updateSelectedCapsule(m_shopCapsuleG);
	}
	public void setSelectedCapsuleB()
	{
		updateSelectedCapsule(m_shopCapsuleB);
	}
	public void setSelectedCapsuleA()
	{
		updateSelectedCapsule(m_shopCapsuleA);
	}
	public void setSelectedCapsuleNull()
	{
		updateSelectedCapsule(null);
	}
	
	/// <summary>
	/// Passing null unhighlights the old capsule and disables the picker, but leaves the index
	/// unchanged and loads nothing.
	/// </summary>
	public void updateSelectedCapsule(ShopCapsuleManager.ShopCapsule _shopCapsule)
	{
		if(m_shopCapsuleSelected != null)
		{
			turnSpriteOnOff(m_shopCapsuleSelected, false);
		}
		
		if(_shopCapsule != null)
			m_shopColorPicker.bIsEnabled = true;
		else
			m_shopColorPicker.bIsEnabled = false;
		
		m_shopCapsuleSelected = _shopCapsule;
		
		if(m_shopCapsuleSelected != null)
		{
			turnSpriteOnOff(m_shopCapsuleSelected, true);
		}
		
		
		if(m_shopCapsuleSelected == m_shopCapsuleR)
			m_iSelectedCapsuleIndex = 0;
		else if(m_shopCapsuleSelected == m_shopCapsuleG)
			m_iSelectedCapsuleIndex = 1;
		else if(m_shopCapsuleSelected == m_shopCapsuleB)
			m_iSelectedCapsuleIndex = 2;
		else if(m_shopCapsuleSelected == m_shopCapsuleA)
			m_iSelectedCapsuleIndex = 3;
	
		
		if(m_shopCapsuleSelected != null)
			loadCapsuleValues();
	}
	
	/// <summary>
	/// The on or off sprite name goes into the button's normal sprite and is copied to the sprite
	/// itself; the blinker runs only while the capsule is selected.
	/// </summary>
	private void turnSpriteOnOff(ShopCapsuleManager.ShopCapsule _shopCapsule, bool _bTurnOn)
	{
		_shopCapsule.m_uiButtonColorless.normalSprite = _bTurnOn ? _shopCapsule.m_strCapsuleOn : _shopCapsule.m_strCapsuleOff;
		_shopCapsule.m_uiSprite.spriteName = _shopCapsule.m_uiButtonColorless.normalSprite;
		_shopCapsule.m_shopBlinking.enabled = _bTurnOn;
		
	}
	#endregion
	
	#region save and load values with ShopCapsuleSaveLoadTemp
	
	/// <summary>
	/// Paints the capsule with the mixed colour but stores the pure colour, brightness and picker
	/// position, so a later load rebuilds the mixed colour from those parts.
	/// </summary>
	public void saveCapsulesValues(ShopCapsuleManager.ShopCapsule _capsule)
	{
		changeCapsuleColor(_capsule, ShopManager.instance.selectedMixedColor);
		switch(ShopManager.instance.ePaintMode)
		{
			case ShopManager.PaintMode.Balloon:
			{
				m_shopCapsuleSaveLoadTemp.saveBalloon(
				iCurrentSkinIndex,
				iSelectedCapsuleIndex, 
				m_shopColorPicker.m_transPicker.localPosition,
				ShopManager.instance.fBrightness,
				ShopManager.instance.selectedPureColor);
			}break;
			case ShopManager.PaintMode.Basket:
			{
				m_shopCapsuleSaveLoadTemp.saveBasket(
				iSelectedCapsuleIndex,
				m_shopColorPicker.m_transPicker.localPosition,
				ShopManager.instance.fBrightness,
				ShopManager.instance.selectedPureColor);
			}break;
		}
	}
	
	public void changeCapsuleColor(ShopCapsuleManager.ShopCapsule _capsule, Color _color)
	{
		if(_capsule.m_uiSprite != null)
			_capsule.m_uiSprite.color = _color;
		_capsule.m_shopBlinking.updateSavedColor(_color);
	}
	
	private void loadCapsuleValues()
	{
		loadCapsuleValues(m_iSelectedCapsuleIndex);	
	}
	
	/// <summary>
	/// The current picker position and slider value remain as fallbacks if the paint mode matches
	/// neither case.
	/// </summary>
	public void loadCapsuleValues(int _iCapsuleIndex)
	{
		Vector3 v3PointerPosLoaded 			= m_transColorPicker.localPosition;
		float fBrightnessLoaded 			= m_shopColorPicker.m_uiSliderBrightness.value;
		Color colorLoaded 					= Color.clear;
		
		
		switch(ShopManager.instance.ePaintMode)
		{
			case ShopManager.PaintMode.Balloon:
			{
				m_shopCapsuleSaveLoadTemp.loadBalloon(m_iCurrentSkinIndex, _iCapsuleIndex, out v3PointerPosLoaded, out fBrightnessLoaded, out colorLoaded);
			}break;
			case ShopManager.PaintMode.Basket:
			{
				m_shopCapsuleSaveLoadTemp.loadBasket(_iCapsuleIndex, out v3PointerPosLoaded, out fBrightnessLoaded, out colorLoaded);
			}break;
		}
		
		// Vector3.one is what ShopCapsuleSaveLoadTemp returns for a slot never saved. Then the
		// stored pure colour is applied at brightness 0.5 without moving the picker. Otherwise
		// picker and slider are restored and the colour is recomputed from them.
		if(v3PointerPosLoaded == Vector3.one)
		{
			ShopManager.instance.colorizeWithoutSavingPickerPos(colorLoaded, 0.5f, _iCapsuleIndex);
		}
		else
		{
			m_transColorPicker.localPosition = v3PointerPosLoaded;
			m_shopColorPicker.m_uiSliderBrightness.value = fBrightnessLoaded;
			m_shopColorPicker.updateSelectedColor();
		}
		// if there is no color saved at the capsule position, the capsule should be inactive
		m_arCapsules[_iCapsuleIndex].bActive = (colorLoaded != Color.clear) ? true : false;
	}
	
	/// <summary>
	/// Loads each capsule in turn by temporarily rewriting the selected index that
	/// loadCapsuleValues reads, then restores the real selection; each pass also refreshes that
	/// capsule's bActive.
	/// </summary>
	public void loadAllCapsuleValuesToBalloonSkin()
	{
		int iRealSelectedCapsuleIndex = m_iSelectedCapsuleIndex;
		
		for (int i = 0; i < c_iCapsuleCount; i++) 
		{
			m_iSelectedCapsuleIndex = i;
			
			loadCapsuleValues();
		}
		m_iSelectedCapsuleIndex = iRealSelectedCapsuleIndex;
	}
	
	/// <summary>
	/// Same loop as for the balloon; which store is read depends on ShopManager's paint mode, not
	/// on this method.
	/// </summary>
	public void loadAllCapsuleValuesToBasket()
	{
		int iRealSelectedCapsuleIndex = m_iSelectedCapsuleIndex;
		for (int i = 0; i < c_iCapsuleCount; i++) 
		{
			m_iSelectedCapsuleIndex = i;
			
			loadCapsuleValues();
		}
		m_iSelectedCapsuleIndex = iRealSelectedCapsuleIndex;
	}
	const int c_iCapsuleCount = 4;
	/// <summary>
	/// Scans from the last capsule down. Example: active flags T, T, F, F with index 3. At i=3 the
	/// index drops to 2, at i=2 to 1, and i=1 is active, so the count becomes 2 and capsule 1 is
	/// reselected. If none is active, the index ends at -1 and the count and selection are left as
	/// they were.
	/// </summary>
	public void updateActiveCapsuleCountAndIndex()
	{
		for (int i = c_iCapsuleCount-1; i >= 0; i--) 
		{
			if(m_arCapsules[i].bActive == false)
			{
				if(m_iSelectedCapsuleIndex >= i) // "="(happens if selecting the first capsule to reset) and ">"(previously selected capsule deactivated)
					m_iSelectedCapsuleIndex = i-1;
			}
			else
			{
				m_iActiveCapsulesCount = (i+1);
				// Reselecting loads this capsule's values, which sets its bActive again.
				updateSelectedCapsule(m_arCapsules[m_iSelectedCapsuleIndex]);
				break;
			}
		}
	}
	#endregion
}
