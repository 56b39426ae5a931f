/*
 * Runs a shop screen where the player picks a balloon pattern, buys it with stars and tints the
 * balloon and basket materials. It then bakes the chosen colors into PNG data written to
 * persistent storage. Awake pulls prices, progress and cash from PlayerProfile, builds the preview
 * labels, restores saved colors and applies the saved pattern. Color and pattern edits only tint
 * materials and raise "not applied" flags. bSaveWithOneFrameDelay later starts a coroutine that
 * bakes and saves one frame on. m_arraySavedColors holds four colors per pattern: magenta marks an
 * unused channel and alpha 0 marks a slot not yet read from the pattern texture.
 */
using UnityEngine;
using System.Collections;

public class GUIShop : MonoBehaviour
{
  /// <summary>
  /// Replaced in Awake by PlayerProfile.m_iStars when the profile is loaded; lowered by bBuyItem.
  /// </summary>
  public int m_iPlayerCash = 1000000;
  /// <summary>
  /// A pattern is unlocked when its entry in m_arrayIntSkinProgress is less than or equal to this
  /// value.
  /// </summary>
  public int m_iPlayerProgress = 3;
  /// <summary>
  /// Cleared by notApplied on any edit and set back to true only at the end of delaySave.
  /// </summary>
  public bool m_bSaved = true;

  //public vars
  public Transform m_transBallon, m_transBasket;

  /// <summary>
  /// Filled in Awake from the renderers. Slots 0 to 3 are the four tintable channels; delaySave
  /// also uses basket slot 4, whose main texture is the basket overlay.
  /// </summary>
  private Material[] m_arrayMatBallon, m_arrayMatBasket;
  public Texture2D m_texBallonDamageOverlay, m_texBallonLight, m_texBasketMask;
  /// <summary>
  /// Set by bChangePattern: m_bBuy is true while the selected pattern still has a price above zero,
  /// and m_bCanBuy is true when cash covers that price.
  /// </summary>
  public bool m_bBuy = false;
  public bool m_bCanBuy = false;

  /// <summary>
  /// Starts at -1 so the first changeTexMaterial call loads textures whatever pattern index it
  /// gets.
  /// </summary>
  private int m_iLoadedTexIndex = -1;
  private int m_iLoadedTexBakeIndex = -1;
  public Texture[] m_arrayTexPatternsPrev;
  public int[] m_arrayIntPrice;
  /// <summary>
  /// Unlock threshold per pattern, compared with m_iPlayerProgress. Awake indexes it, and
  /// m_arrayIntPrice, by preview index, so both need at least as many entries as
  /// m_arrayTexPatternsPrev.
  /// </summary>
  public int[] m_arrayIntSkinProgress;
  /// <summary>
  /// Inspector values are discarded: Awake rebuilds both arrays with one entry per preview texture.
  /// </summary>
  public GUIContent[] m_arrayGUIContentPatternPrevs;
  public GUIContent[] m_arrayGUIContentPatternPrevsShadows;
  public string[] m_arrayStrPatternsBake;
  public string[] m_arrayStrPatternsModel;
  /// <summary>
  /// Textures of the pattern at m_iLoadedTexIndex; the bake texture doubles as the color mask when
  /// baking.
  /// </summary>
  private Texture2D m_texBaloonShopLoaded, m_texBaloonBakeLoaded;
  public Color[] m_arrayColorPattern;
  /// <summary>
  /// Current pattern; restored from the save file in loadColorSettings and updated only by
  /// bChangePattern.
  /// </summary>
  private int m_iWasSelectedPattern;
  public Texture2D m_tex2DBalloonShadow, m_tex2DBalloonShadowBlack;
  /// <summary>
  /// Keeps the first bChangePattern call from marking the balloon as unsaved.
  /// </summary>
  private bool m_bFirstCallbChangePattern = true;
  /// <summary>
  /// Number of color buttons to show: the non-magenta channel count for the balloon, a fixed 4 for
  /// the basket.
  /// </summary>
  public int m_iColorButtons = 4;
  private SaveDataShop m_saveData = new SaveDataShop();


  /// <summary>
  /// Raised by notApplied and consumed, then cleared, by delaySave.
  /// </summary>
  private bool m_bBallonNotApplied, m_bBasketNotApplied;
  //arrays describing the UI and its colorable options
  private Color[] m_arraySavedColors;
  /// <summary>
  /// The basket's four colors. Inspector values act as defaults until a save file overwrites them,
  /// so it needs at least four entries.
  /// </summary>
  public Color[] m_arraySavedColorsBasket;


	void Awake()
  {
	  // Materials must be fetched first, because loadColorSettings and changeTexMaterial below
	  // write to them.
	  m_arrayMatBallon = m_transBallon.renderer.materials;
    m_arrayMatBasket = m_transBasket.renderer.materials;
    
    // load from savegame
    m_arrayGUIContentPatternPrevs = new GUIContent[m_arrayTexPatternsPrev.Length];
    m_arrayGUIContentPatternPrevsShadows = new GUIContent[m_arrayTexPatternsPrev.Length];

    // Profile values override the inspector. The price array is taken by reference, so later
    // writes to m_arrayIntPrice also land in PlayerProfile.m_arrayIntPrice.
    if(PlayerProfile.m_bLoaded)
    {
      if (PlayerProfile.m_arrayIntPrice != null)
        m_arrayIntPrice = PlayerProfile.m_arrayIntPrice;
      if (PlayerProfile.m_arrayIntSkinProgress != null)
        m_arrayIntSkinProgress = PlayerProfile.m_arrayIntSkinProgress;
 
      m_iPlayerCash = PlayerProfile.m_iStars;
      m_iPlayerProgress = PlayerProfile.m_iSkinsUnlocked;
    }

    // Example: price 200 with requirement 2 and progress 3 gives a preview labelled "200" over the
    // normal shadow. Price 0 gives an empty label and empty shadow (owned). Requirement 5 above
    // progress 3 gives an empty label and a black shadow showing "5".
    for(int i = 0; i<m_arrayTexPatternsPrev.Length; i++)
    {
      string strPrice = string.Empty;

      if (m_arrayIntSkinProgress[i] <= m_iPlayerProgress)
      {
        if (m_arrayIntPrice[i] > 0)
        {
          strPrice = (m_arrayIntPrice[i]).ToString();
          m_arrayGUIContentPatternPrevsShadows[i] = new GUIContent(string.Empty, m_tex2DBalloonShadow);
        }
        else//choose
          m_arrayGUIContentPatternPrevsShadows[i] = new GUIContent();
      }
      else//seal
        m_arrayGUIContentPatternPrevsShadows[i] = new GUIContent(m_arrayIntSkinProgress[i].ToString(), m_tex2DBalloonShadowBlack);

      m_arrayGUIContentPatternPrevs[i] = new GUIContent(strPrice, m_arrayTexPatternsPrev[i]);
    }

    // Four slots per pattern. Alpha 0 tells getDefaultColors the slot still needs its defaults
    // from the texture.
    m_arraySavedColors = new Color[m_arrayStrPatternsBake.Length * 4];

    for (int i = 0; i < m_arraySavedColors.Length; i++)
      m_arraySavedColors[i].a = 0f;

    // Must run before the next line, since it may change m_iWasSelectedPattern and restore that
    // pattern's colors.
    loadColorSettings();

    // Passing true pushes the restored or default colors onto the balloon materials.
    m_iColorButtons = changeTexMaterial(m_iWasSelectedPattern, true);

    //save default colors
    saveToDiscBallonSettings(m_arrayMatBallon[0].color, m_arrayMatBallon[1].color, m_arrayMatBallon[2].color, m_arrayMatBallon[3].color);
  }

  /// <summary>
  /// Returns true when a bake is pending and the coroutine has been started; m_bSaved only turns
  /// true a frame later. Returns false when nothing changed.
  /// </summary>
  public bool bSaveWithOneFrameDelay()
  {
    if(m_bBallonNotApplied || m_bBasketNotApplied)
    {
      StartCoroutine(delaySave());
      return true;
    }

    return false;
  }

	private IEnumerator delaySave()
  {
    yield return null;//wait for frame to be rendered

    // Bakes from the colors currently on the materials, with the loaded pattern's bake texture as
    // mask.
    if (m_bBallonNotApplied)
    {
      texCreateTexture(m_texBaloonBakeLoaded, m_texBallonLight,
        m_arrayMatBallon[0].color, m_arrayMatBallon[1].color, m_arrayMatBallon[2].color, m_arrayMatBallon[3].color);
      m_bBallonNotApplied = false;
    }

    if (m_bBasketNotApplied)
    {
      // The basket mask field is the mask; material slot 4's main texture is the overlay.
      texCreateTextureBasket(m_texBasketMask, m_arrayMatBasket[4].mainTexture,
        m_arrayMatBasket[0].color, m_arrayMatBasket[1].color, m_arrayMatBasket[2].color, m_arrayMatBasket[3].color);
      m_bBasketNotApplied = false;
    }

    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();
    m_bSaved = true;
  }

  public int iSelectedPattern { get { return m_iWasSelectedPattern; } }

  /// <summary>
  /// For the balloon it only recounts buttons without touching colors (false). The basket always
  /// offers four.
  /// </summary>
  public void selectionChanged(GUIShopNew.SelectedDrawItem _selectedItem)
  {
    if(_selectedItem == GUIShopNew.SelectedDrawItem.Balloon)
      m_iColorButtons = changeTexMaterial(m_iWasSelectedPattern, false);
    else//set default for basket
    {
      m_iColorButtons = 4;
    }
  }

  /// <summary>
  /// Loads the model and bake textures from Resources only when the index differs from the cached
  /// one, then fills default colors if needed. It reads the four saved colors with alpha forced to
  /// 1 and turns magenta into black. It returns how many are not magenta. Example: saved red, blue,
  /// magenta, magenta returns 2; with _bResetColors the last two materials become black. With false
  /// only the count is computed, which is how the save and bake paths use it.
  /// </summary>
  public int changeTexMaterial(int _iSelectedPattern, bool _bResetColors)
  {
    int iNewButtons = 0;

    if (m_iLoadedTexIndex != _iSelectedPattern)
    {
      m_texBaloonShopLoaded = loadTexture(m_arrayStrPatternsModel[_iSelectedPattern]);
      m_texBaloonBakeLoaded = loadTexture(m_arrayStrPatternsBake[_iSelectedPattern]);

      getDefaultColors(m_texBaloonBakeLoaded, _iSelectedPattern);

      Resources.UnloadUnusedAssets();

      m_iLoadedTexIndex = _iSelectedPattern;

      // All four balloon channel materials share the same model texture and differ only in tint.
      m_arrayMatBallon[0].mainTexture = m_texBaloonShopLoaded;
      m_arrayMatBallon[1].mainTexture = m_texBaloonShopLoaded;
      m_arrayMatBallon[2].mainTexture = m_texBaloonShopLoaded;
      m_arrayMatBallon[3].mainTexture = m_texBaloonShopLoaded;
    }

    if (m_arrayStrPatternsBake[_iSelectedPattern] != null)
    {
      Color colorR, colorG, colorB, colorA;
      colorR = m_arraySavedColors[_iSelectedPattern * 4];
      // Alpha is set before the compare so only RGB decides whether the slot equals magenta
      // (1,0,1).
      colorR.a = 1f;

      if (colorR == Color.magenta)//magenta ist ungenutzt
      {
        colorR = Color.black;
      }
      else
        iNewButtons++;

      colorG = m_arraySavedColors[_iSelectedPattern * 4 + 1];
      colorG.a = 1f;

      if (colorG == Color.magenta)//magenta ist ungenutzt
      {
        colorG = Color.black;
      }
      else
        iNewButtons++;

      colorB = m_arraySavedColors[_iSelectedPattern * 4 + 2];
      colorB.a = 1f;

      if (colorB == Color.magenta)//magenta ist ungenutzt
      {
        colorB = Color.black;
      }
      else
        iNewButtons++;

      colorA = m_arraySavedColors[_iSelectedPattern * 4 + 3];
      colorA.a = 1f;

      if (colorA == Color.magenta)//magenta ist ungenutzt
      {
        colorA = Color.black;
      }
      else
        iNewButtons++;

      if (_bResetColors)
      {
        m_arrayMatBallon[0].color = colorR;
        m_arrayMatBallon[1].color = colorG;
        m_arrayMatBallon[2].color = colorB;
        m_arrayMatBallon[3].color = colorA;
      }
    }

    return iNewButtons;
  }

  /// <summary>
  /// Runs only while the pattern's first slot still has alpha 0. It then samples four pixels of row
  /// 254 at columns 2, 5, 7 and 10 of the bake texture. Setting alpha to 1 keeps later calls from
  /// overwriting edited colors.
  /// </summary>
  private void getDefaultColors(Texture2D _tex, int _iIndex)//tex has to have 512*512
  {
    _iIndex= _iIndex * 4;
    

    if (m_arraySavedColors[_iIndex].a == 0f)
    {
      m_arraySavedColors[_iIndex] = _tex.GetPixel(2, 254);
      m_arraySavedColors[_iIndex].a = 1f;
      m_arraySavedColors[_iIndex + 1] = _tex.GetPixel(5, 254);
      m_arraySavedColors[_iIndex + 1].a = 1f;
      m_arraySavedColors[_iIndex + 2] = _tex.GetPixel(7, 254);
      m_arraySavedColors[_iIndex + 2].a = 1f;
      m_arraySavedColors[_iIndex + 3] = _tex.GetPixel(10, 254);
      m_arraySavedColors[_iIndex + 3].a = 1f;
    }
  }

  /// <summary>
  /// A locked pattern returns false and changes nothing. Example: price 300 with cash 250 sets
  /// m_bBuy true and m_bCanBuy false; price 0 sets m_bBuy false and m_bCanBuy true.
  /// </summary>
  public bool bChangePattern(int _iSelectedPattern)
  {
    if (m_arrayIntSkinProgress[_iSelectedPattern] <= m_iPlayerProgress)
    {
      if (m_arrayIntPrice[_iSelectedPattern] > 0)
        m_bBuy = true;
      else
        m_bBuy = false;

      if (m_arrayIntPrice[_iSelectedPattern] <= m_iPlayerCash)
        m_bCanBuy = true;
      else
        m_bCanBuy = false;
      
      if (!m_bFirstCallbChangePattern)//not done on start script
        notApplied(GUIShopNew.SelectedDrawItem.Balloon);
        else
          m_bFirstCallbChangePattern = false;

      // Passing true replaces the material tints with the new pattern's saved or default colors.
      m_iColorButtons = changeTexMaterial(_iSelectedPattern, true);
      m_iWasSelectedPattern = _iSelectedPattern;

      return true;
    }

    return false;
  }

  /// <summary>
  /// Returns a fresh array for the UI. For the balloon, unused channels come back as magenta; an
  /// unknown item gets an empty array.
  /// </summary>
  public Color[] colorArray(GUIShopNew.SelectedDrawItem _selectedItem)
  {
    switch(_selectedItem)
    {

    case GUIShopNew.SelectedDrawItem.Balloon:
      return new Color[4] { m_arraySavedColors[m_iWasSelectedPattern * 4], m_arraySavedColors[m_iWasSelectedPattern * 4 + 1], m_arraySavedColors[m_iWasSelectedPattern * 4 + 2], m_arraySavedColors[m_iWasSelectedPattern * 4 + 3] };

    case GUIShopNew.SelectedDrawItem.Basket:
      return new Color[4] { m_arraySavedColorsBasket[0], m_arraySavedColorsBasket[1], m_arraySavedColorsBasket[2], m_arraySavedColorsBasket[3] };

    default:
      return new Color[0];
    }
 
  }

  /// <summary>
  /// Marks the item unsaved before tinting, so a later bSaveWithOneFrameDelay bakes it. The picked
  /// color is stored with its own alpha, while changeTexMaterial forces alpha 1 when reapplying.
  /// </summary>
  public void changeColor(Color _colorPicked, GUIShopNew.SelectedCapsule _selectedColor, GUIShopNew.SelectedDrawItem _selectedItem)
  {

  notApplied(_selectedItem);
  switch (_selectedItem)
    {
    case GUIShopNew.SelectedDrawItem.Balloon:
      switch (_selectedColor)
      {
        case GUIShopNew.SelectedCapsule.CapsuleR:
        m_arrayMatBallon[0].SetColor("_Color", _colorPicked);
          m_arraySavedColors[m_iWasSelectedPattern * 4] = _colorPicked;
          break;
        case GUIShopNew.SelectedCapsule.CapsuleG:
        m_arrayMatBallon[1].SetColor("_Color", _colorPicked);
          m_arraySavedColors[m_iWasSelectedPattern * 4 + 1] = _colorPicked;
          break;
        case GUIShopNew.SelectedCapsule.CapsuleB:
        m_arrayMatBallon[2].SetColor("_Color", _colorPicked);
          m_arraySavedColors[m_iWasSelectedPattern * 4 + 2] = _colorPicked;
          break;
        case GUIShopNew.SelectedCapsule.CapsuleA:
        m_arrayMatBallon[3].SetColor("_Color", _colorPicked);
          m_arraySavedColors[m_iWasSelectedPattern * 4 + 3] = _colorPicked;
          break;
      }
        break;
    case GUIShopNew.SelectedDrawItem.Basket:
        switch (_selectedColor)
        {
          case GUIShopNew.SelectedCapsule.CapsuleR:
            m_arrayMatBasket[0].SetColor("_Color", _colorPicked);
            m_arraySavedColorsBasket[0] = _colorPicked;
            break;
          case GUIShopNew.SelectedCapsule.CapsuleG:
            m_arrayMatBasket[1].SetColor("_Color", _colorPicked);
            m_arraySavedColorsBasket[1] = _colorPicked;
            break;
          case GUIShopNew.SelectedCapsule.CapsuleB:
            m_arrayMatBasket[2].SetColor("_Color", _colorPicked);
            m_arraySavedColorsBasket[2] = _colorPicked;
            break;
          case GUIShopNew.SelectedCapsule.CapsuleA:
            m_arrayMatBasket[3].SetColor("_Color", _colorPicked);
            m_arraySavedColorsBasket[3] = _colorPicked;
            break;
        }
      break;
    }
  }

  /// <summary>
  /// Zero means owned or free.
  /// </summary>
  public int iPrice(int _iSelectedPattern)
  {
    return m_arrayIntPrice[_iSelectedPattern];
  }

  /// <summary>
  /// Example: cash 500 and price 300 leave 200 in both the local cash and the profile stars.
  /// Zeroing the price turns the preview into the owned style and makes later bChangePattern calls
  /// set m_bBuy false; the profile is then saved to disc.
  /// </summary>
  public bool bBuyItem(int _iSelectedPattern)
  {
    if(m_iPlayerCash >= m_arrayIntPrice[_iSelectedPattern])
    {
      m_iPlayerCash -= m_arrayIntPrice[_iSelectedPattern];
      PlayerProfile.m_iStars -= m_arrayIntPrice[_iSelectedPattern];
      m_arrayGUIContentPatternPrevs[_iSelectedPattern].text = string.Empty;
      m_arrayGUIContentPatternPrevsShadows[_iSelectedPattern] = new GUIContent();
      m_arrayIntPrice[_iSelectedPattern] = 0;
      m_bBuy = false;
      PlayerProfile.m_arrayIntPrice[_iSelectedPattern] = 0;
      PlayerProfile.saveToDisc();

      return true;
    }

    return false;
  }

  /// <summary>
  /// Paths are relative to a Resources folder under "Skins/".
  /// </summary>
  private Texture2D loadTexture(string _strName)
  {
    return (Texture2D)Resources.Load("Skins/" + _strName, typeof(Texture2D));
  }

  /// <summary>
  /// Saves the color settings first, then tints the mask per pixel, lays the overlay on top and
  /// writes the result. With one button, the mask is multiplied by the first color. Otherwise the
  /// mask's R, G and B weight the first three colors and the remainder goes to the fourth: a pixel
  /// (0.5,0.5,0) yields half R plus half G, and a black pixel yields the fourth color.
  /// </summary>
  private void texCreateTexture(Texture2D _texMask, Texture2D _texOverlay, Color _colorR, Color _colorG, Color _colorB, Color _colorA)
  {
    saveToDiscBallonSettings(_colorR, _colorG, _colorB, _colorA);
    // Fixed 512x512 output; the damage overlay is indexed by output pixel, so it must match this
    // size.
    Texture2D texEndResult = new Texture2D(512, 512, TextureFormat.RGB24, false);
    texEndResult.hideFlags = HideFlags.DontUnloadUnusedAsset;
    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();

    Color[] arrayColorMask = _texMask.GetPixels(0);
    Color[] arrayColorOverlay = _texOverlay.GetPixels(0);
    Color[] arrayColorOverlayDamage = m_texBallonDamageOverlay.GetPixels(0);
    Color[] arrayColorShopped = new Color[_texMask.width * _texMask.height];
    Color[] arrayColorEndResult = new Color[texEndResult.width * texEndResult.height];
    int iTexWidth = _texMask.width;
    int iIAdd = 0;
    // For every index to stay in range, the mask must be half the output's width. Example: width
    // 256 gives 131072, exactly the top half of the 262144 output pixels.
    int iTexLengthX2 = iTexWidth * iTexWidth * 2;
    int iColorButtons = changeTexMaterial(m_iWasSelectedPattern, false);//the balloon's, also while the basket is selected

    if(iColorButtons==1)//single button coloring
    {
      for (int i = 0; i < arrayColorShopped.Length; i++)
      {
        arrayColorShopped[i] = arrayColorMask[i] * _colorR;
        arrayColorShopped[i] = arrayColorOverlay[i] * arrayColorOverlay[i].a + arrayColorShopped[i] * (1f - arrayColorOverlay[i].a);
        arrayColorShopped[i].a = 1f;
      }
    }
    else
    {

      for (int i = 0; i < arrayColorShopped.Length; i++)
      {
        arrayColorShopped[i] = arrayColorMask[i].r * _colorR + arrayColorMask[i].g * _colorG + arrayColorMask[i].b * _colorB + (1f - (arrayColorMask[i].r + arrayColorMask[i].g + arrayColorMask[i].b)) * _colorA;
        arrayColorShopped[i] = arrayColorOverlay[i] * arrayColorOverlay[i].a + arrayColorShopped[i] * (1f - arrayColorOverlay[i].a);
        arrayColorShopped[i].a = 1f;
      }
    }



    // Each of the four passes restarts at mask pixel 0 and writes one 256-pixel half of each
    // output row, skipping the other half when i lands on a multiple of the width. This pass
    // covers the right halves of the top half.
    for(int i=0; i<iTexLengthX2; i++)
    {
      if (((float)i % iTexWidth) == 0f)
        i = i + iTexWidth;
      arrayColorEndResult[i] = arrayColorShopped[iIAdd];
      arrayColorEndResult[i] = arrayColorOverlayDamage[i] * arrayColorOverlayDamage[i].a + arrayColorEndResult[i] * (1f - arrayColorOverlayDamage[i].a);
      arrayColorEndResult[i].a = 1f;
      if (iIAdd < arrayColorMask.Length)
        iIAdd++;
    }

    iIAdd = 0;

    // Same as the first pass but without the skip at 0, so it fills the left halves of the top
    // half.
    for (int i = 0; i < iTexLengthX2 - 2; i++)
    {
      if ((i != 0) && (((float)i % iTexWidth) == 0f))
        i = i + iTexWidth;

      arrayColorEndResult[i] = arrayColorShopped[iIAdd];
      arrayColorEndResult[i] = arrayColorOverlayDamage[i] * arrayColorOverlayDamage[i].a + arrayColorEndResult[i] * (1f - arrayColorOverlayDamage[i].a);
      arrayColorEndResult[i].a = 1f;
      if (iIAdd < arrayColorMask.Length-1)
        iIAdd++;
    }

    iIAdd = 0;

    // Starts at the lower half and fills its right halves.
    for (int i = iTexLengthX2; i < arrayColorEndResult.Length; i++)
    {
      if (((float)i % iTexWidth) == 0f)
        i = i + iTexWidth;

      arrayColorEndResult[i] = arrayColorShopped[iIAdd];
      arrayColorEndResult[i] = arrayColorOverlayDamage[i] * arrayColorOverlayDamage[i].a + arrayColorEndResult[i] * (1f - arrayColorOverlayDamage[i].a);
      arrayColorEndResult[i].a = 1f;
      if (iIAdd < arrayColorMask.Length - 2)
        iIAdd++;
    }

    iIAdd = 0;

    // Fills the left halves of the lower half, so the mask ends up tiled two by two.
    for (int i = iTexLengthX2; i < arrayColorEndResult.Length - iTexWidth; i++)
    {
      if ((i != iTexLengthX2) && (((float)i % iTexWidth) == 0f))
        i = i + iTexWidth;
      arrayColorEndResult[i] = arrayColorShopped[iIAdd];
      arrayColorEndResult[i] = arrayColorOverlayDamage[i] * arrayColorOverlayDamage[i].a + arrayColorEndResult[i] * (1f - arrayColorOverlayDamage[i].a);
      arrayColorEndResult[i].a = 1f;
      if (iIAdd < arrayColorMask.Length - 2)
        iIAdd++;
    }

    // Apply uploads the pixels before saveTexture encodes and then destroys the texture.
    texEndResult.SetPixels(arrayColorEndResult);
    texEndResult.Apply();
    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();
	
	saveTexture(texEndResult, "Ballon");
  }

  /// <summary>
  /// Same blend as the multi-button balloon path but with no tiling or damage layer. The mask has
  /// to be 128x128 so the pixel array fits the output, and both textures must be Texture2D for the
  /// casts.
  /// </summary>
  private void texCreateTextureBasket(Texture _texMask, Texture _texOverlay, Color _colorR, Color _colorG, Color _colorB, Color _colorA)
  {
    saveToDiscBasketSettings(_colorR, _colorG, _colorB, _colorA);
    Texture2D texEndResult = new Texture2D(128, 128, TextureFormat.RGB24, false);
    texEndResult.hideFlags = HideFlags.DontUnloadUnusedAsset;
    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();

    Texture2D texMask = (Texture2D)_texMask;
    Texture2D texOverlay = (Texture2D)_texOverlay;
    Color[] arrayColorMask = texMask.GetPixels(0);
    Color[] arrayColorOverlay = texOverlay.GetPixels(0);
    Color[] arrayColorShopped = new Color[texMask.width * texMask.height];

    for (int i = 0; i < arrayColorShopped.Length; i++)
    {
      arrayColorShopped[i] = arrayColorMask[i].r * _colorR + arrayColorMask[i].g * _colorG + arrayColorMask[i].b * _colorB + (1f - (arrayColorMask[i].r + arrayColorMask[i].g + arrayColorMask[i].b)) * _colorA;
      arrayColorShopped[i] = arrayColorOverlay[i] * arrayColorOverlay[i].a + arrayColorShopped[i] * (1f - arrayColorOverlay[i].a);
      arrayColorShopped[i].a = 1f;
    }

    texEndResult.SetPixels(arrayColorShopped);
    texEndResult.Apply();
    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();

    saveTexture(texEndResult, "Basket");
  }

  /// <summary>
  /// Channel n is stored only when the balloon has more than n buttons; otherwise magenta is
  /// written. Example: two buttons keep R and G and store B and A as magenta, which
  /// changeTexMaterial later reads back as unused.
  /// </summary>
  private void saveToDiscBallonSettings(Color _colorR, Color _colorG, Color _colorB, Color _colorA)
  {
    m_saveData.m_iPattern = m_iWasSelectedPattern;
    int iColorButtons = changeTexMaterial(m_iWasSelectedPattern, false);//the balloon's, also while the basket is selected

    if(iColorButtons > 0)
      m_saveData.m_savedColorsBallon[0].setColor(_colorR.r, _colorR.g, _colorR.b, _colorR.a);
    else
      m_saveData.m_savedColorsBallon[0].setColor(1f, 0f, 1f, 1f);

    if (iColorButtons > 1)
      m_saveData.m_savedColorsBallon[1].setColor(_colorG.r, _colorG.g, _colorG.b, _colorG.a);
    else
      m_saveData.m_savedColorsBallon[1].setColor(1f, 0f, 1f, 1f);
    if (iColorButtons > 2)
      m_saveData.m_savedColorsBallon[2].setColor(_colorB.r, _colorB.g, _colorB.b, _colorB.a);
    else
      m_saveData.m_savedColorsBallon[2].setColor(1f, 0f, 1f, 1f);
    if (iColorButtons > 3)
      m_saveData.m_savedColorsBallon[3].setColor(_colorA.r, _colorA.g, _colorA.b, _colorA.a);
    else
      m_saveData.m_savedColorsBallon[3].setColor(1f, 0f, 1f, 1f);
  
    SaveLoad.Save(m_saveData, "SaveDataShop", true);
  }

  /// <summary>
  /// All four basket colors are stored unconditionally, together with the balloon data already held
  /// in m_saveData.
  /// </summary>
  private void saveToDiscBasketSettings(Color _colorR, Color _colorG, Color _colorB, Color _colorA)
  {
    m_saveData.m_savedColorsBasket[0].setColor(_colorR.r, _colorR.g, _colorR.b, _colorR.a);
    m_saveData.m_savedColorsBasket[1].setColor(_colorG.r, _colorG.g, _colorG.b, _colorG.a);
    m_saveData.m_savedColorsBasket[2].setColor(_colorB.r, _colorB.g, _colorB.b, _colorB.a);
    m_saveData.m_savedColorsBasket[3].setColor(_colorA.r, _colorA.g, _colorA.b, _colorA.a);
    
    SaveLoad.Save(m_saveData, "SaveDataShop", true);
  }

  /// <summary>
  /// With a save file, only the saved pattern's four slots and the basket are restored. Other
  /// patterns keep alpha 0 and get defaults from their texture on first visit, as does a restored
  /// slot whose alpha is 0. Without a file, defaults come from the textures and a fresh file is
  /// written; it returns false.
  /// </summary>
  private bool loadColorSettings()
  {
    SaveDataShop saveData = SaveLoad.Load<SaveDataShop>("SaveDataShop");

    if(saveData != null)
    {
      Debug.Log("loading color settings");
      m_saveData = saveData;
      m_iWasSelectedPattern = m_saveData.m_iPattern;
      m_arraySavedColors[m_iWasSelectedPattern * 4] = new Color(m_saveData.m_savedColorsBallon[0].r, m_saveData.m_savedColorsBallon[0].g, m_saveData.m_savedColorsBallon[0].b, m_saveData.m_savedColorsBallon[0].a);
      m_arraySavedColors[m_iWasSelectedPattern * 4 + 1] = new Color(m_saveData.m_savedColorsBallon[1].r, m_saveData.m_savedColorsBallon[1].g, m_saveData.m_savedColorsBallon[1].b, m_saveData.m_savedColorsBallon[1].a);
      m_arraySavedColors[m_iWasSelectedPattern * 4 + 2] = new Color(m_saveData.m_savedColorsBallon[2].r, m_saveData.m_savedColorsBallon[2].g, m_saveData.m_savedColorsBallon[2].b, m_saveData.m_savedColorsBallon[2].a);
      m_arraySavedColors[m_iWasSelectedPattern * 4 + 3] = new Color(m_saveData.m_savedColorsBallon[3].r, m_saveData.m_savedColorsBallon[3].g, m_saveData.m_savedColorsBallon[3].b, m_saveData.m_savedColorsBallon[3].a);
      m_arraySavedColorsBasket[0] = new Color(m_saveData.m_savedColorsBasket[0].r, m_saveData.m_savedColorsBasket[0].g, m_saveData.m_savedColorsBasket[0].b, m_saveData.m_savedColorsBasket[0].a);
      m_arraySavedColorsBasket[1] = new Color(m_saveData.m_savedColorsBasket[1].r, m_saveData.m_savedColorsBasket[1].g, m_saveData.m_savedColorsBasket[1].b, m_saveData.m_savedColorsBasket[1].a);
      m_arraySavedColorsBasket[2] = new Color(m_saveData.m_savedColorsBasket[2].r, m_saveData.m_savedColorsBasket[2].g, m_saveData.m_savedColorsBasket[2].b, m_saveData.m_savedColorsBasket[2].a);
      m_arraySavedColorsBasket[3] = new Color(m_saveData.m_savedColorsBasket[3].r, m_saveData.m_savedColorsBasket[3].g, m_saveData.m_savedColorsBasket[3].b, m_saveData.m_savedColorsBasket[3].a);

      m_arrayMatBasket[0].SetColor("_Color", m_arraySavedColorsBasket[0]);
      m_arrayMatBasket[1].SetColor("_Color", m_arraySavedColorsBasket[1]);
      m_arrayMatBasket[2].SetColor("_Color", m_arraySavedColorsBasket[2]);
      m_arrayMatBasket[3].SetColor("_Color", m_arraySavedColorsBasket[3]);
      Debug.Log("loaded color settings");
      return true;
    }

    Debug.Log("create default color settings");
    changeTexMaterial(m_iWasSelectedPattern, true);
    saveToDiscBallonSettings(m_arrayMatBallon[0].color, m_arrayMatBallon[1].color, m_arrayMatBallon[2].color, m_arrayMatBallon[3].color);
    saveToDiscBasketSettings(m_arrayMatBasket[0].color, m_arrayMatBasket[1].color, m_arrayMatBasket[2].color, m_arrayMatBasket[3].color);
    return false;
  }

  /// <summary>
  /// Writes PNG bytes to persistentDataPath as &lt;name&gt;.daw. A write failure is only reported,
  /// and the texture is destroyed either way.
  /// </summary>
  private void saveTexture(Texture2D _tex, string _strName)
  {
	  byte[] bytes = _tex.EncodeToPNG();

    try
    {
      System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + _strName + ".daw", bytes);
    }
    catch
    {
      DisplayTraces.addMessage("not saved");
      Debug.Log("not saved");
    }
    Destroy(_tex);
    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();
    
  }

  /// <summary>
  /// Selections other than balloon or basket raise no flag but still clear m_bSaved.
  /// </summary>
  private void notApplied(GUIShopNew.SelectedDrawItem _Selection)
  {
    if (_Selection == GUIShopNew.SelectedDrawItem.Balloon)
      m_bBallonNotApplied = true;
    else
      if (_Selection == GUIShopNew.SelectedDrawItem.Basket)
        m_bBasketNotApplied = true;

    m_bSaved = false;
  }

}
