/*
 * Stores the player's balloon and basket customisation. Colors, brightness and picker positions
 * live in a SaveDataShop. On Start it is loaded, or created with defaults and written at once, and
 * pushed into ShopManager and the per-capsule store ShopCapsuleSaveLoadTemp. Setting
 * bBalloonNotApplied or bBasketNotApplied marks the state unsaved. save then waits one frame,
 * bakes the changed textures into files under persistentDataPath, writes the save data, and can
 * leave the shop afterwards.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShopSaveLoad : MonoBehaviour 
{
	public UIButton				m_uiSpriteSaveButton;
	public UISprite				m_uiSpriteSaveSymbol;
	public string				m_strSaveSymbol;
	public string				m_strAlreadySavedSymbol;
	public ShopCapsuleSaveLoadTemp m_shopCapsuleSaveLoadTemp;
	public Texture2D			m_texBalloonLight;
	public Texture2D			m_texBasketMask;
	public Texture2D			m_texBalloonDamageOverlay;
	
	/// <summary>
	/// Starts true, so the button shows the already-saved symbol until a change calls reactivate;
	/// it also decides whether save and saveAndLeave have anything to do.
	/// </summary>
	private bool				m_bSaved = true;
	private bool				m_bBalloonNotApplied = false;
	private bool				m_bBasketNotApplied	= false;
	private SaveDataShop		m_saveData;
	/// <summary>
	/// Captured when save is pressed; a value of 0 makes texCreateTexture use only the first color
	/// and index the overlay directly.
	/// </summary>
	private int					m_iActiveCapsules = 0;
	private GUIContent[] 		m_arrayGUIContentPatternPrevs;
	private bool				m_bLeaveAfterSaving = false;
	
	//optimisations so ballon doesn't update at first retrieve on game load
	private bool				m_bFirstTimeGettingSkin = false;
	
	/// <summary>
	/// Only setting true marks the state unsaved; setting false changes the flag but leaves the
	/// save button as it is.
	/// </summary>
	public bool bBalloonNotApplied { get { return m_bBalloonNotApplied; } set { m_bBalloonNotApplied = value; if(value) { reactivate(); }} }
	public bool bBasketNotApplied { get { return m_bBasketNotApplied; } set { m_bBasketNotApplied = value; if(value) { reactivate(); }} }
	public bool bFirstTimeGettingSkin { get { return m_bFirstTimeGettingSkin; } set { m_bFirstTimeGettingSkin = value; } }
    public Reaction m_reactionSavingIndicator;
    public GameObject m_goSavingIndicator;
    public GameObject m_goSavingLabel;
	
	private void Awake()
	{
		deactivate();
	}
	
	private void Start()
	{
		load();
	}
	
	public void deactivate()
	{
		adaptToSaveStatus();
	}
	
	/// <summary>
	/// Acts only on the first change after a save, so further changes leave the sprite alone.
	/// </summary>
	private void reactivate()
	{
		if(m_bSaved)
		{
			m_bSaved = false;
			adaptToSaveStatus();	
		}
	}
	
	private void adaptToSaveStatus()
	{
		m_uiSpriteSaveButton.normalSprite = m_bSaved == false ? m_strSaveSymbol : m_strAlreadySavedSymbol;
		m_uiSpriteSaveSymbol.spriteName = m_uiSpriteSaveButton.normalSprite;
	}
	
	/// <summary>
	/// m_bSaved turns true as soon as the coroutine starts, before the textures and file are
	/// written a frame later; another press in that frame gets the error sound.
	/// </summary>
	public void save()
	{
		if(!m_bSaved)
		{
			m_iActiveCapsules = ShopManager.instance.m_shopCapsuleManager.iActiveCapsulesCount;
			//smoothing on edges needs a frame to take effect so create an getting ready symbol
			Debug.Log("SaveWithOneFrameDelay");
			bSaveWithOneFrameDelay();
			m_bSaved = true;
			PlayerProfile.m_buttonClickSound.click();
			deactivate();
		}
		else
		{
			PlayerProfile.m_buttonClickSound.error();
		}
	}
	
	/// <summary>
	/// When nothing has changed, the shop is left one frame later; otherwise the flag makes
	/// delaySave leave after the write.
	/// </summary>
	public void saveAndLeave()
	{
		//nothing to save: just leave
		if(m_bSaved)
		{
			StartCoroutine(delayQuit());
			return;
		}
		m_bLeaveAfterSaving = true;
		save();
	}
	
	/// <summary>
	/// Cash, progress and prices are copied only when PlayerProfile is already loaded, while color
	/// settings are always read.
	/// </summary>
	private void load()
	{
		//if playerprofile has already been loaded set stars from there
		if(PlayerProfile.m_bLoaded)
		{
			ShopManager.instance.setPlayerCash(PlayerProfile.m_iStars);
			ShopManager.instance.iPlayerProgress = PlayerProfile.m_iSkinsUnlocked;
			if(PlayerProfile.m_arrayIntPrice != null)
			{
				ShopManager.instance.setArPricesAndArProgress(PlayerProfile.m_arrayIntPrice);
			}
		}
		loadColorSettings();
	}
	
	private void loadColorSettings()
	{
        SaveDataShop result = SaveLoad.Load<SaveDataShop>("SaveDataShop");

        // A null result is treated as a new player and handled in the else branch.
        if (result != null)
        {
		    Debug.Log("loading color settings");
			m_saveData = result;
			
			int iPattern = m_saveData.m_iPattern;
			Color[] arColorsBalloon 		= new Color[4];
			float[] arBrightnessBalloon  	= new float[4];
			Vector3[] arPosBalloon 			= new Vector3[4];
			
			Color[] arColorsBasket 			= new Color[4];
			float[] arBrightnessBasket 		= new float[4];
			Vector3[] arPosBasket 			= new Vector3[4];
			
			// The saved arrays are read at indices 0 to 3, so SaveDataShop must hold at least four
			// entries for balloon and basket each.
			for(int i = 0; i < 4; i++)
			{
				arColorsBalloon[i]		= m_saveData.m_savedColorsBallon[i];
				arPosBalloon[i]			= m_saveData.m_v3BalloonPickerPositions[i];
				arBrightnessBalloon[i]	= m_saveData.m_savedColorsBallon[i].brightness;
			}
			
			for(int i = 0; i < 4; i++)
			{
				arColorsBasket[i]		= m_saveData.m_savedColorsBasket[i];
				arPosBasket[i]			= m_saveData.m_v3BasketPickerPositions[i];
				arBrightnessBasket[i]	= m_saveData.m_savedColorsBasket[i].brightness;
			}
			
			// iPattern indexes m_arBalloonSkins directly and must be a valid index in it.
			ShopManager.instance.setBalloonSkin(m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[iPattern].m_strTextureModel, m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[iPattern].m_strTextureBake, iPattern, m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[iPattern].m_bUseSingleColor);
			ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex = iPattern;
				
			// When m_bFirstTimeGettingSkin is true, only the skin is set; colors are neither
			// applied nor copied into the temp store.
			if(!m_bFirstTimeGettingSkin)
			{
				for(int i = 0; i < 4; i++)
				{
					// For each of the four parts, the balloon color is applied and stored in the
					// temp store under the current skin, then the basket color is applied and
					// stored the same way.
					ShopManager.instance.colorizeWithoutSavingPickerPos(arColorsBalloon[i], arBrightnessBalloon[i], i);
					ShopManager.instance.toggleBalloonPartSelection(false);
					m_shopCapsuleSaveLoadTemp.saveBalloon(ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex, i, arPosBalloon[i], arBrightnessBalloon[i], arColorsBalloon[i]);	
					
					ShopManager.instance.colorizeWithoutSavingPickerPos(arColorsBasket[i], arBrightnessBasket[i], i);
					ShopManager.instance.toggleBalloonPartSelection(false);
					m_shopCapsuleSaveLoadTemp.saveBasket(i, arPosBasket[i], arBrightnessBasket[i], arColorsBasket[i]);
				}
			}
			Debug.Log("loaded color settings");
		}
		else
		{
			Debug.Log("create default color settings");
			//new player?														//load predefined default pattern
			ShopManager.instance.setBalloonSkin(m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[0].m_strTextureModel, m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[0].m_strTextureBake, 0, m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[0].m_bUseSingleColor);
			
			// The fresh data is filled from the temp store's current values and written at once,
			// so the next start takes the load branch.
			m_saveData = new SaveDataShop();
			saveBallonSettings();
			saveBasketSettings();
			saveToDisc();
		}
	}

	private void bSaveWithOneFrameDelay()
	{
        // The progress dialog stays up until delaySave hides it after writing.
        EtceteraAndroid.showProgressDialog(string.Empty, MenuStrings.strSaving);
        StartCoroutine(delaySave());
	}
	
	private IEnumerator delaySave()
	{
		// Everything below runs on the next frame, after save has already marked the state as
		// saved.
		yield return null;
		
		Color[] arColorsBalloon = ShopManager.instance.arColorsBalloon;
		Material[] arMatBasket = ShopManager.instance.arBasketMaterials;
		
		if(m_bBalloonNotApplied)
		{
			// The balloon is baked only for a skin that is Unlocked or Unlock; for a Locked skin
			// the flag stays true, so a later save tries again.
			if(ShopManager.instance.m_shopCapsuleManager.m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex].eBuyStatus == ShopSelectBalloonSkin.LockStatus.Unlocked ||
			   ShopManager.instance.m_shopCapsuleManager.m_shopCapsuleSaveLoadTemp.m_arBalloonSkins[ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex].eBuyStatus == ShopSelectBalloonSkin.LockStatus.Unlock)
			{
				texCreateTexture(ShopManager.instance.texBaloonBakeLoaded, m_texBalloonLight, arColorsBalloon[0], arColorsBalloon[1], arColorsBalloon[2], arColorsBalloon[3]);
				m_bBalloonNotApplied = false;
			}
		}
		if(m_bBasketNotApplied)
		{
			// Basket material 4 supplies the overlay texture and materials 0 to 3 supply the four
			// channel colors, so arBasketMaterials needs at least five entries.
			texCreateTextureBasket(m_texBasketMask, arMatBasket[4].mainTexture, arMatBasket[0].color, arMatBasket[1].color, arMatBasket[2].color, arMatBasket[3].color);
			m_bBasketNotApplied = false;
		}
		
		saveToDisc();
		
		//iPhones might not throw this automatically so throw it here to avoid memory leaks
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
        EtceteraAndroid.hideProgressDialog();
		if(m_bLeaveAfterSaving)
		{
			// leaveShop runs one frame after the write and the dialog have finished.
			startDelayed(ShopManager.instance.leaveShop, 1);
		}
	}
	
	private IEnumerator delayQuit()
	{
		// Yielding 0 waits one frame just like null.
		yield return 0;
		ShopManager.instance.leaveShop();
	}

	/// <summary>
	/// Writes the balloon settings into m_saveData first. It then builds a square output twice the
	/// mask width on each side; for example, a 256-wide mask gives 512×512, or 262144 pixels, while
	/// the colored image holds 256×256.
	/// </summary>
	private void texCreateTexture(Texture2D _texMask, Texture2D _texOverlay, Color _colorR, Color _colorG, Color _colorB, Color _colorA)
	{
		saveBallonSettings();
		
		Texture2D tex = new Texture2D(_texMask.width*2, _texMask.width*2, TextureFormat.RGB24, false);
		tex.hideFlags = HideFlags.HideAndDontSave;
		
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		
		Color[] pixels 					= _texMask.GetPixels(0);
		Color[] pixelsOverlay 			= _texOverlay.GetPixels(0);
		Color[] pixelsBalloonDamage 	= m_texBalloonDamageOverlay.GetPixels(0);
		Color[] pixelsBaloonFull 		= new Color[_texMask.width * _texMask.height];
		Color[] pixelsTestBaloonFull	= new Color[tex.width * tex.height];

		int iWidthFrom = _texMask.width;
		int i = 0;
		// Half of the output: 2·w·w, for example 131072 for w = 256, so rows 0 to w-1 come before
		// it and rows w to 2w-1 from it on.
		int iMaxRealPixelIndex 			= iWidthFrom*iWidthFrom*2;
		
		// Uses only the first color, and reads the overlay at the same index, so the overlay needs
		// at least as many pixels as the mask.
		if(m_iActiveCapsules == 0)
		{
			for(int k = 0; k < pixelsBaloonFull.Length; k++)
			{
				pixelsBaloonFull[k] 		= pixels[k] * _colorR;
			
				pixelsBaloonFull[k] = pixelsOverlay[k] * pixelsOverlay[k].a + pixelsBaloonFull[k] * (1f - pixelsOverlay[k].a);
				
				//make sure alpha is set to 1.0 because PNG saves it otherwise as transparent
				pixelsBaloonFull[k].a = 1f;
			}
		}
		else
		{
			//variable to not recalculate Mathf.Sqrt all the time
			int iWidthFromMaskOverlay	= (int)Mathf.Sqrt(pixelsBaloonFull.Length);
			int iWidthToMaskOverlay 	= (int)Mathf.Sqrt(pixelsOverlay.Length);
			for(int k = 0; k < pixelsBaloonFull.Length; k++)
			{
				if(ShopManager.instance.bBallonUseSingleColor)
				{
					pixelsBaloonFull[k] 		= pixels[k] * _colorR;
				}
				else
				{
					// The mask's r, g and b weights mix the first three colors and the remainder
					// 1-(r+g+b) goes to the fourth; for example, a mask pixel (0.5,0,0) gives
					// 0.5·R + 0.5·A.
					pixelsBaloonFull[k] 		= pixels[k].r * _colorR + pixels[k].g * _colorG + pixels[k].b * _colorB + (1f - (pixels[k].r + pixels[k].g + pixels[k].b)) * _colorA;
				}
				
				int iTemp = iTexIndex(k, iWidthFromMaskOverlay, iWidthToMaskOverlay);
				// Alpha-over blend: an overlay alpha of 1 replaces the color, and 0 keeps it.
				pixelsBaloonFull[k] = pixelsOverlay[iTemp] * pixelsOverlay[iTemp].a + pixelsBaloonFull[k] * (1f - pixelsOverlay[iTemp].a);
				
				//make sure alpha is set to 1.0 because PNG saves it otherwise as transparent
				pixelsBaloonFull[k].a = 1f;
			}
		}
		
		// Widths of the output and the damage overlay, used to map each output pixel into the
		// overlay through iTexIndex.
		int iWidthFromUV = (int)Mathf.Sqrt(pixelsTestBaloonFull.Length);
		int iWidthToUV = (int)Mathf.Sqrt(pixelsBalloonDamage.Length);

		// Four passes tile the w×w image into the 2w×2w output as a 2×2 grid. Whenever the index
		// hits a multiple of w it jumps w pixels, so each pass writes one half of every row. This
		// pass jumps at once from 0 to w, filling right halves of rows 0 to w-1; for w = 256 it
		// writes 256..511, then 768..1023.
		for(int iUV = 0; iUV < iMaxRealPixelIndex; iUV++)
		{
			if((float)iUV % (float)iWidthFrom == 0)
			{
				iUV += iWidthFrom;
			}
			pixelsTestBaloonFull[iUV] = pixelsBaloonFull[i];
			
			int iTemp = iTexIndex(iUV, iWidthFromUV, iWidthToUV);
			pixelsTestBaloonFull[iUV] = pixelsBalloonDamage[iTemp] * pixelsBalloonDamage[iTemp].a + pixelsTestBaloonFull[iUV] * (1f - pixelsBalloonDamage[iTemp].a);

			//make sure alpha is set to 1.0 because PNG saves it otherwise as transparent
			pixelsTestBaloonFull[iUV].a = 1f;
			if(i < pixels.Length-1)
			{
				i++;
			}
		}
		
		// Each pass restarts the source at its first pixel, so every quadrant holds the same
		// image; the source index stops advancing at the mask's end.
		i = 0;
		// There is no jump at 0 here, so this pass fills the left halves of rows 0 to w-1.
		for(int iUV = 0; iUV < iMaxRealPixelIndex-2; iUV++)
		{
			if(iUV != 0 && (float)iUV % (float)iWidthFrom == 0)
			{
				iUV += iWidthFrom;
			}
			pixelsTestBaloonFull[iUV] = pixelsBaloonFull[i];
			
			int iTemp = iTexIndex(iUV, iWidthFromUV, iWidthToUV);
			pixelsTestBaloonFull[iUV] = pixelsBalloonDamage[iTemp] * pixelsBalloonDamage[iTemp].a + pixelsTestBaloonFull[iUV] * (1f - pixelsBalloonDamage[iTemp].a);

			//make sure alpha is set to 1.0 because PNG saves it otherwise as transparent
			pixelsTestBaloonFull[iUV].a = 1f;
			if(i < pixels.Length-1)
			{
				i++;
			}
		}
		i = 0;
		// Starts at the midpoint and jumps at once, filling the right halves of rows w to 2w-1.
		for(int iUV = iMaxRealPixelIndex; iUV < pixelsTestBaloonFull.Length; iUV++)
		{
			if((float)iUV % (float)iWidthFrom == 0)
			{
				iUV += iWidthFrom;
			}
			pixelsTestBaloonFull[iUV] = pixelsBaloonFull[i];
			
			int iTemp = iTexIndex(iUV, iWidthFromUV, iWidthToUV);
			pixelsTestBaloonFull[iUV] = pixelsBalloonDamage[iTemp] * pixelsBalloonDamage[iTemp].a + pixelsTestBaloonFull[iUV] * (1f - pixelsBalloonDamage[iTemp].a);

			//make sure alpha is set to 1.0 because PNG saves it otherwise as transparent
			pixelsTestBaloonFull[iUV].a = 1f;
			if(i < pixels.Length-2)
			{
				i++;
			}
		}
		
		i = 0;
		// There is no jump at the start here, so this pass fills the left halves of rows w to
		// 2w-1.
		for(int iUV = iMaxRealPixelIndex; iUV < pixelsTestBaloonFull.Length-_texMask.width; iUV++)
		{
			if(iUV != iMaxRealPixelIndex && (float)iUV % (float)iWidthFrom == 0)
			{
				iUV += iWidthFrom;
			}
			pixelsTestBaloonFull[iUV] = pixelsBaloonFull[i];
			
			int iTemp = iTexIndex(iUV, iWidthFromUV, iWidthToUV);
			pixelsTestBaloonFull[iUV] = pixelsBalloonDamage[iTemp] * pixelsBalloonDamage[iTemp].a + pixelsTestBaloonFull[iUV] * (1f - pixelsBalloonDamage[iTemp].a);

			//make sure alpha is set to 1.0 because PNG saves it otherwise as transparent	
			pixelsTestBaloonFull[iUV].a = 1f;
			if(i < pixels.Length-2)
			{
				i++;
			}
		}

		tex.SetPixels(pixelsTestBaloonFull);
		tex.Apply();
		
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		saveTexture(tex, "Ballon");
	}
	
	/// <summary>
	/// Maps an index in a square of width _iFromWidth to the matching pixel of a wider square, and
	/// clamps it to the last pixel. For example, from 4 to 8, index 5 is row 1, column 1, which
	/// gives (1/4)·64 + 2 = 18, that is row 2, column 2. Narrower or equal targets keep the index
	/// and are only clamped.
	/// </summary>
	private int iTexIndex(int _index, int _iFromWidth, int _iToWidth)
	{
		int iReturnIndex = _index;
		if(_iToWidth > _iFromWidth)
		{
			//row of pixel in 2D pic in 1D array	(floored/int) 0.x -> 0  && 1.x -> 1
			int iRow = Mathf.FloorToInt((float)_index / (float)_iFromWidth);
			//column of pixel in 2D pic in 1D array
			int iColumn = _index % _iFromWidth;
			iReturnIndex = (int)(((float)iRow / (float)_iFromWidth) * _iToWidth * _iToWidth) + (int)((float)_iToWidth / (float)_iFromWidth * iColumn);
		}

		iReturnIndex = Mathf.Min(_iToWidth * _iToWidth - 1, iReturnIndex);
		return iReturnIndex;
	}
	
	/// <summary>
	/// The output is fixed at 128×128, and mask and overlay are read at the same index; SetPixels
	/// needs an array of exactly 16384 pixels, so both textures must be readable 128×128
	/// Texture2Ds.
	/// </summary>
	private void texCreateTextureBasket(Texture _texMask, Texture _texOverlay, Color _colorR, Color _colorG, Color _colorB, Color _colorA)
	{
		saveBasketSettings();
		Texture2D tex = new Texture2D(128, 128, TextureFormat.RGB24, false);
		tex.hideFlags = HideFlags.HideAndDontSave;
		
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();

		Texture2D texMask = (Texture2D)_texMask;
		Texture2D texOverlay = (Texture2D)_texOverlay;
		
		Color[] pixels = texMask.GetPixels(0);
		Color[] pixelsOverlay = texOverlay.GetPixels(0);
		
		for(int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = pixels[i].r * _colorR + pixels[i].g * _colorG + pixels[i].b * _colorB + (1f - (pixels[i].r + pixels[i].g + pixels[i].b)) * _colorA;
			pixels[i] = pixelsOverlay[i] * pixelsOverlay[i].a + pixels[i] * (1f - pixelsOverlay[i].a);
			//make sure alpha is set to 1.0 because PNG saves it otherwise as transparent
			pixels[i].a = 1f;
		}
		
		tex.SetPixels(pixels);
		tex.Apply();
		
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		saveTexture(tex, "Basket");
	}
	
	/// <summary>
	/// Copies the pattern index and all four part values for the current skin from the temp store
	/// into m_saveData; nothing is written to disk here.
	/// </summary>
	private void saveBallonSettings()
	{
		m_saveData.m_iPattern = ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex;
		
		for(int i = 0; i < 4; i++)
		{
			Vector3 v3Pos 	= Vector3.one;
			float 	fBright	= -1;
			Color 	color	= Color.clear;
			
			m_shopCapsuleSaveLoadTemp.loadBalloon(ShopManager.instance.m_shopCapsuleManager.iCurrentSkinIndex, i, out v3Pos, out fBright, out color);
			
			m_saveData.m_savedColorsBallon[i].brightness = fBright;
			m_saveData.m_savedColorsBallon[i].setColor(color);
			m_saveData.m_v3BalloonPickerPositions[i] = v3Pos;
		}
	}
	
	private void saveBasketSettings()
	{
		for(int i = 0; i < 4; i++)
		{
			Vector3 v3Pos 	= Vector3.one;
			float 	fBright	= -1;
			Color 	color	= Color.clear;
			
			m_shopCapsuleSaveLoadTemp.loadBasket(i, out v3Pos, out fBright, out color);
			
			m_saveData.m_savedColorsBasket[i].brightness = fBright;
			m_saveData.m_savedColorsBasket[i].setColor(color);
			m_saveData.m_v3BasketPickerPositions[i] = v3Pos;
		}
	}

	private void saveToDisc()
	{
		SaveLoad.Save<SaveDataShop>(m_saveData, "SaveDataShop", false);
	}
	
	/// <summary>
	/// The PNG bytes go to persistentDataPath under the given name with a .daw extension, for
	/// example "Ballon" becomes Ballon.daw. The texture is destroyed afterwards, since
	/// HideAndDontSave objects are not unloaded with the scene.
	/// </summary>
	private void saveTexture(Texture2D _tex, string _strName)
	{
		byte[] tBytes = _tex.EncodeToPNG();
		File.WriteAllBytes(Application.persistentDataPath + "/" + _strName + ".daw", tBytes);
		Debug.Log(Application.persistentDataPath + "/" + _strName + ".daw saved.");
		Destroy(_tex);
		
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
	}
	
	//start delay methods
	private IEnumerator delayMethod(DelayDelegate _method, int _iDelay)
	{
		for(int i = 0; i < _iDelay; i++)
		{
			yield return null;
		}
		_method();
	}
	
	private delegate void DelayDelegate();
	
	private void startDelayed(DelayDelegate _method, int _iDelay = 1)
	{
		StartCoroutine(delayMethod(_method, _iDelay));
	}
}
