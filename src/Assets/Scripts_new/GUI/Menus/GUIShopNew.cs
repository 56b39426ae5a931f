/*
 * Runs the Unity IMGUI screen where the player colours a balloon and a basket and picks a skin
 * pattern, passing every change on to the GUIShop component on the same object. Awake looks up
 * that component, loads its colour arrays and builds the screen rectangles; Start scrolls the skin
 * list, FixedUpdate eases that scroll, and OnGUI draws and handles everything else each call.
 * Capsule buttons choose which colour slot (m_selectedCapsule) later preset, palette or intensity
 * input writes, and each write is pushed through changeColor. The save/buy button, the
 * confirmation window and tryToLeave share m_bWindowIsOpen, which the bClickable family uses to
 * discard input beneath the window. The GUI slides off-screen or back in according to the
 * photo-mode flag.
 */
using UnityEngine;
using System.Collections;

public class GUIShopNew : MonoBehaviour {

	/// <summary>
	/// Only switching on does work here: particles alive now get a short remaining energy and
	/// emission stops. Switching off just sets the field, and OnGUI turns emission back on once the
	/// GUI has slid fully back in.
	/// </summary>
	public bool m_bGUIFotoMode {
		get { return m_bGUIFotoModeEnabled;  }
		set { 
			m_bGUIFotoModeEnabled = value;
			if (value) {
				for (int i = 0; i<m_particleEmitter.Length;i++) {
						// The legacy particles array is read, edited and then assigned back,
						// because edits to the returned array only take effect once it is written
						// back.
						Particle[] ps = m_particleEmitter[i].particles;
						for (int j = 0; j < ps.Length; j++){
							// A remaining energy of 0.1 makes each particle alive now expire
							// within a tenth of a second.
							ps[j].energy = 0.1f;
						}
						m_particleEmitter[i].particles = ps;
						if (value)
							m_particleEmitter[i].emit = false;
				}
			}
		}
	}

	/// <summary>
	/// Read only by scrollSkins, where it is doubled, so the skin list closes 2 percent of its
	/// remaining gap each fixed step.
	/// </summary>
	public float m_fGUIMoveSpeed = 0.01f;
	public bool m_bGUIFotoModeEnabled = false;
	/// <summary>
	/// Horizontal shift of the first HUD group; the second group moves by the negated value, so the
	/// two slide out to opposite sides. Runs from -Screen.width (hidden) to 0 (fully shown).
	/// </summary>
	private float m_fGUIOffset;
	public Transform m_transBalloon, m_transBasket;
	/// <summary>
	/// Snap distance in pixels for the GUI slide and the skin scroll: once the gap is below it, the
	/// value jumps straight to its target.
	/// </summary>
	private float m_fSmallNum = 1.0f;
	private SelectedCapsule m_selectedCapsule = SelectedCapsule.CapsuleR;
	/// <summary>
	/// These defaults are replaced in Awake by the arrays GUIShop returns. Entries 0 to 3 match the
	/// SelectedCapsule values.
	/// </summary>
	[HideInInspector]
	public Color[] m_arrayBalloonColors = new Color[]{Color.red,Color.green,Color.blue,Color.white};
	[HideInInspector]
	public Color[] m_arrayBasketColors = new Color[]{Color.magenta,Color.yellow,Color.cyan,Color.black};
	/// <summary>
	/// Entry i is the colour that preset button Pref i writes and the tint that button is drawn
	/// with.
	/// </summary>
	[HideInInspector]
	public Color[] m_arrayPrefColors = new Color[]{Color.black,Color.white,Color.red,Color.yellow,Color.blue,Color.green};

	/// <summary>
	/// Palette colour under the picker before intensity scaling; it tints the slider track.
	/// </summary>
	private Color m_colorPickedPure = Color.white;
	
	private PossibleActionState m_currentPossibleActionState;
	
	/// <summary>
	/// While true, the bClickable helpers swallow clicks, grid picks and slider moves, and the
	/// palette ignores the mouse.
	/// </summary>
	private bool m_bWindowIsOpen = false;
	
	public Material m_matParticles;
	public ParticleEmitter[] m_particleEmitter;

	public Rect m_rectStarAmountText;
	public Texture2D m_tex2DShadow;
	public Texture2D m_tex2DSkinBg;
	public Vector2 m_v2SkinPreviews;
	private Rect m_rectSkinPreviews; 
	private Rect m_rectScrollbar;
	/// <summary>
	/// Only m_iPreviousSelection starts at -1; m_iSelectedItem starts at 0 until Start copies the
	/// shop's pattern into it.
	/// </summary>
	private int m_iSelectedItem, m_iPreviousSelection = -1;
	private Vector2 m_v2RectViewPos = Vector2.zero;
	private GUIStyle m_guiStyleEmpty = new GUIStyle();
	private GUIStyle m_guiStyleSkinButton = new GUIStyle();
	private GUIStyle m_guiStyleSliderThumb = new GUIStyle();
	private GUIStyle m_guiStyleSlider = new GUIStyle();
	private GUIStyle m_guiStyleSkinButtonText = new GUIStyle();
	/// <summary>
	/// Number of skin background heights that fit in the scroll viewport; also subtracted when
	/// finding the start scroll.
	/// </summary>
	public int m_iSkinCount = 4;
	public Texture2D m_tex2DMachineBG;
	public Vector2 m_v2MachineBG;
	private Rect m_rectMachineBG;
	public Texture2D m_tex2DCapsuleR, m_tex2DCapsuleROff;
	public Vector2 m_v2CapsuleR;
	private Rect m_rectCapsuleR;
	public Texture2D m_tex2DCapsuleG, m_tex2DCapsuleGOff;
	public Vector2 m_v2CapsuleG;
	private Rect m_rectCapsuleG;
	public Texture2D m_tex2DCapsuleB, m_tex2DCapsuleBOff;
	public Vector2 m_v2CapsuleB;
	private Rect m_rectCapsuleB;
	public Texture2D m_tex2DCapsuleA, m_tex2DCapsuleAOff;
	public Vector2 m_v2CapsuleA;
	private Rect m_rectCapsuleA;
	public Texture2D m_tex2DPref0;
	public Vector2 m_v2Pref0;
	private Rect m_rectPref0;
	public Texture2D m_tex2DPref1;
	public Vector2 m_v2Pref1;
	private Rect m_rectPref1;
	public Texture2D m_tex2DPref2;
	public Vector2 m_v2Pref2;
	private Rect m_rectPref2;
	public Texture2D m_tex2DPref3;
	public Vector2 m_v2Pref3;
	private Rect m_rectPref3;
	public Texture2D m_tex2DPref4;
	public Vector2 m_v2Pref4;
	private Rect m_rectPref4;
	public Texture2D m_tex2DPref5;
	public Vector2 m_v2Pref5;
	private Rect m_rectPref5;
	public Texture2D m_tex2DBtnBalloon;
	public Texture2D m_tex2DBtnBasket;
	public Texture2D m_tex2DBtnBalloonGlow;
	public Texture2D m_tex2DBtnBasketGlow;
	public Vector2 m_v2BtnBalloonBasket;
	private Rect m_rectBtnBalloonBasket;
	public Texture2D m_tex2DToggledBalloon, m_tex2DToggledBasket;
	public Vector2 m_v2ToggledPictogram;
	private Rect m_rectToggledPictogram;
	public Texture2D m_tex2DSlider, m_tex2DThumb;
	public Vector2 m_v2Slider;
	private Rect m_rectSlider;
	public Texture2D m_tex2DColorPalette, m_tex2DColorPicker;
	public Vector2 m_v2ColorPalette;
	private Rect m_rectColorPalette, m_rectColorPicker, m_rectInternalPicker;
	public Texture2D m_tex2DBtnSave, m_tex2DBtnAlreadySaved, m_tex2DBtnBuy, m_tex2DBtnCantBuy;
	public Vector2 m_v2BtnSave;
	private Rect m_rectBtnSave;
	public Texture2D m_tex2DBtnYes;
	public Vector2 m_v2BtnYes;
	private Rect m_rectBtnYes;
	public Texture2D m_tex2DBtnNo;
	public Vector2 m_v2BtnNo;
	private Rect m_rectBtnNo;
	public Texture2D m_tex2DWindow;
	public Vector2 m_v2Window;
	private Rect m_rectWindow;
	public Rect m_rectWindowText;
	public Vector2 m_v2StarText;
	public Texture2D m_tex2DGlassCapsules;
	public Vector2 m_v2GlassCapsules;
	private Rect m_rectGlassCapsules;
	public Texture2D m_tex2DGlassColorPrefabs;
	public Vector2 m_v2GlassColorPrefabs;
	private Rect m_rectGlassColorPrefabs;
	public Texture2D m_tex2DLowerPaper;
	public Vector2 m_v2LowerPaper;
	private Rect m_rectLowerPaper;
	public Texture2D m_tex2DScale;
	public Vector2 m_v2Scale;
	private Rect m_rectScale;
	public Texture2D m_tex2DUpperPaper;
	public Vector2 m_v2UpperPaper;
	private Rect m_rectUpperPaper;
	private Rect m_rectScrollView;
	private GUIShop m_guiShop;
	public AudioClip m_audioClipBuy;
	/// <summary>
	/// Non-null while the matching scale pulse runs; scaleTransform clears its own handle when it
	/// finishes.
	/// </summary>
	private Coroutine m_coroutineBasket, m_coroutineBalloon;
	private SelectedDrawItem m_selectedDrawItem = SelectedDrawItem.Balloon;
	/// <summary>
	/// Blink factor is sin(time·speed)/strength + 1; with strength 6 it swings between about 0.83
	/// and 1.17.
	/// </summary>
	public float m_fCapsuleBlinkStrength = 6.0f, m_fCapsuleBlinkSpeed = 10.0f;
	public Vector3 m_v3ScaleSizeBalloon = new Vector3(1.2f,1.2f,1.2f);
	public Vector3 m_v3ScaleSizeBasket = new Vector3(1.5f,1.5f,1.5f);
	public float m_fScaleSpeed = 0.1f;
	private float m_fSmallScaleNum = 0.005f;
	/// <summary>
	/// Counts OnGUI calls, not frames. Unity calls OnGUI several times per frame, so 10 calls can
	/// pass in fewer than 10 frames.
	/// </summary>
	private int m_iSavingFrames = 0;
	private bool m_bTryingToLeave = false;
	/// <summary>
	/// Palette colour multiplier set by the slider, range 0 to 2; the previous value is kept so a
	/// change can be detected.
	/// </summary>
	private float m_fColorIntensity = 1.0f, m_fPrevColorIntensity = 1.0f;
	/// <summary>
	/// Scroll position the view eases toward; touch input moves it and it is clamped to the
	/// scrollable range.
	/// </summary>
	private float m_fTargetYScroll;

	/// <summary>
	/// GetComponent must run before setRectangles, because the scroll content height depends on the
	/// shop's pattern preview array.
	/// </summary>
	public void Awake() {
		m_guiStyleSkinButton.normal.background = m_tex2DSkinBg;
		m_guiStyleSkinButton.imagePosition = ImagePosition.ImageOnly;

		m_guiStyleSkinButtonText.imagePosition = ImagePosition.TextOnly;
		m_guiStyleSkinButtonText.alignment = TextAnchor.MiddleCenter;
		m_guiStyleSkinButtonText.font = GUIHelpers.m_guiStyleTextMedium.font;
		m_guiStyleSkinButtonText.normal.textColor = Color.white;
		
		m_guiStyleSlider.normal.background = m_tex2DSlider;
		m_guiStyleSliderThumb.normal.background = m_tex2DThumb;
		
		// Thumb overflow is built from the thumb texture's size and divided by the HD divisor, so
		// the thumb art reaches past the slider track.
		m_guiStyleSliderThumb.overflow.left = (int)(14 / GUIHelpers.m_fHDDivisor);
		m_guiStyleSliderThumb.overflow.right = (int)(14 / GUIHelpers.m_fHDDivisor); 
		
		m_guiStyleSliderThumb.overflow.top = (int)((-m_tex2DThumb.height + 100) / GUIHelpers.m_fHDDivisor);
		m_guiStyleSliderThumb.overflow.bottom = (int)(-40f / GUIHelpers.m_fHDDivisor);
		
		// "=-" assigns the negative screen width, so the GUI starts hidden to the left and OnGUI
		// slides it in.
		m_fGUIOffset =- Screen.width;//delayen sorgt fr Animation der GUI beim Start

		m_guiShop = GetComponent<GUIShop>();
		m_arrayBalloonColors = m_guiShop.colorArray(SelectedDrawItem.Balloon);
		m_arrayBasketColors = m_guiShop.colorArray(SelectedDrawItem.Basket);
		
		setRectangles();
	}
	
	/// <summary>
	/// When skins beyond the first visible page are unlocked, the list opens already scrolled
	/// toward them and the scroll target matches, so scrollSkins does not ease it back to 0.
	/// </summary>
	public void Start() {
		
		m_iSelectedItem = m_guiShop.iSelectedPattern;
		if (iHighestSkinUnlocked() != 0) {
			// A preview row is half a skin background height, so each unit of the result scrolls
			// past two rows. Example: a result of 2 gives a scroll of 2·height/divisor, which is
			// four rows.
			m_v2RectViewPos.y = (m_tex2DSkinBg.height * (iHighestSkinUnlocked())) / GUIHelpers.m_fHDDivisor;
			m_fTargetYScroll = m_v2RectViewPos.y;
		}
		else
			m_v2RectViewPos.y = 0;
	}
	
	/// <summary>
	/// Counts the leading thresholds in the skin progress array that are at or below the unlock
	/// count and stops at the first higher one. Example: thresholds {0,2,5,9,14,20} with 20
	/// unlocked count 6. A null array counts 0.
	/// </summary>
	private int iHighestSkinUnlocked() {
		int iHighestSkin = 0;
		if (PlayerProfile.m_arrayIntSkinProgress != null) {
			for (int i = 0; i < PlayerProfile.m_arrayIntSkinProgress.Length; ++i) {
				if (PlayerProfile.m_arrayIntSkinProgress[i] <= PlayerProfile.m_iSkinsUnlocked)
					++iHighestSkin;
				else
					break;
			}
		}
		// Removes one viewport's worth so the last unlocked skins land inside the view; results
		// below 0 become 0.
		iHighestSkin -= m_iSkinCount;
		if (iHighestSkin < 0)
			iHighestSkin = 0;
		return iHighestSkin;
	}
	
	/// <summary>
	/// The window-text and star-text rects are divided in place from their inspector values, so a
	/// second call would divide them again.
	/// </summary>
	private void setRectangles() {
		m_rectMachineBG = GUIHelpers.rectFromVectorTex(m_v2MachineBG, new Vector2(783,768));
		m_rectCapsuleR = GUIHelpers.rectFromVectorTex(m_v2CapsuleR, m_tex2DCapsuleR);
		m_rectCapsuleG = GUIHelpers.rectFromVectorTex(m_v2CapsuleG, m_tex2DCapsuleG);
		m_rectCapsuleB = GUIHelpers.rectFromVectorTex(m_v2CapsuleB, m_tex2DCapsuleB);
		m_rectCapsuleA = GUIHelpers.rectFromVectorTex(m_v2CapsuleA, m_tex2DCapsuleA);
		m_rectPref0 = GUIHelpers.rectFromVectorTex(m_v2Pref0, m_tex2DPref0);
		m_rectPref1 = GUIHelpers.rectFromVectorTex(m_v2Pref1, m_tex2DPref1);
		m_rectPref2 = GUIHelpers.rectFromVectorTex(m_v2Pref2, m_tex2DPref2);
		m_rectPref3 = GUIHelpers.rectFromVectorTex(m_v2Pref3, m_tex2DPref3);
		m_rectPref4 = GUIHelpers.rectFromVectorTex(m_v2Pref4, m_tex2DPref4);
		m_rectPref5 = GUIHelpers.rectFromVectorTex(m_v2Pref5, m_tex2DPref5);
		m_rectToggledPictogram = GUIHelpers.rectFromVectorTex(m_v2ToggledPictogram, m_tex2DToggledBalloon);
		m_rectBtnBalloonBasket = GUIHelpers.rectFromVectorTex(m_v2BtnBalloonBasket, m_tex2DBtnBalloon);
		// Screen viewport of the skin list: one skin background wide and m_iSkinCount backgrounds
		// tall, in HD-divided units.
		m_rectScrollbar = new Rect(m_v2SkinPreviews.x / GUIHelpers.m_fHDDivisor, m_v2SkinPreviews.y / GUIHelpers.m_fHDDivisor, m_tex2DSkinBg.width / GUIHelpers.m_fHDDivisor, (m_tex2DSkinBg.height * m_iSkinCount) / GUIHelpers.m_fHDDivisor);
		// Each preview cell is half the skin background in both directions.
		m_rectSkinPreviews = new Rect(0, 0, (m_tex2DSkinBg.width / GUIHelpers.m_fHDDivisor) * 0.5f , (m_tex2DSkinBg.height / GUIHelpers.m_fHDDivisor) * 0.5f);
		m_rectSlider = GUIHelpers.rectFromVectorTex(m_v2Slider, m_tex2DSlider);
		m_rectColorPalette = GUIHelpers.rectFromVectorTex(m_v2ColorPalette, m_tex2DColorPalette);
		// Places the picker marker so its centre sits on the centre of the palette before the
		// first touch.
		Vector2 vPickerHelper = new Vector2(m_rectColorPalette.x + m_rectColorPalette.width / 2 - m_tex2DColorPicker.width / 2f / GUIHelpers.m_fHDDivisor, m_rectColorPalette.y + m_rectColorPalette.height / 2 - m_tex2DColorPicker.height / 2f / GUIHelpers.m_fHDDivisor);
		m_rectColorPicker = GUIHelpers.rectFromVectorTex(vPickerHelper, m_tex2DColorPicker);
		m_rectBtnSave = GUIHelpers.rectFromVectorTex(m_v2BtnSave, m_tex2DBtnSave);
		m_rectBtnYes = GUIHelpers.rectFromVectorTex(m_v2BtnYes, m_tex2DBtnYes);
		m_rectBtnNo = GUIHelpers.rectFromVectorTex(m_v2BtnNo, m_tex2DBtnNo);
		m_rectWindow = GUIHelpers.rectCenter(m_tex2DWindow);
		// Converts the inspector rect to screen units by dividing every component by the HD
		// divisor.
		m_rectWindowText = new Rect(m_rectWindowText.x / GUIHelpers.m_fHDDivisor, m_rectWindowText.y / GUIHelpers.m_fHDDivisor, m_rectWindowText.width / GUIHelpers.m_fHDDivisor, m_rectWindowText.height / GUIHelpers.m_fHDDivisor);
		m_rectStarAmountText = new Rect (m_rectStarAmountText.x / GUIHelpers.m_fHDDivisor, m_rectStarAmountText.y / GUIHelpers.m_fHDDivisor, m_rectStarAmountText.width / GUIHelpers.m_fHDDivisor, m_rectStarAmountText.height / GUIHelpers.m_fHDDivisor);

		m_rectGlassCapsules = GUIHelpers.rectFromVectorTex(m_v2GlassCapsules, m_tex2DGlassCapsules);
		m_rectGlassColorPrefabs = GUIHelpers.rectFromVectorTex(m_v2GlassColorPrefabs, new Vector2(344,406));
		m_rectLowerPaper = GUIHelpers.rectFromVectorTex(m_v2LowerPaper, m_tex2DLowerPaper);
		m_rectScale = GUIHelpers.rectFromVectorTex(m_v2Scale, m_tex2DScale);
		m_rectUpperPaper = GUIHelpers.rectFromVectorTex(m_v2UpperPaper, m_tex2DUpperPaper);
		
		// Content is one cell per pattern preview plus half a cell of slack at the bottom, which
		// sets how far scrollSkins may scroll.
		m_rectScrollView = new Rect(0, 0, m_rectSkinPreviews.width, m_rectSkinPreviews.height * m_guiShop.m_arrayGUIContentPatternPrevs.Length + (m_rectSkinPreviews.height * 0.5f));
	}
	
	/// <summary>
	/// Returns false while the window is open, so a button underneath reports no click even when
	/// pressed.
	/// </summary>
	public bool bClickable(bool _bValue) {
		if (m_bWindowIsOpen)
			return false;
		else
			return _bValue;
	}
	
	/// <summary>
	/// While the window is open, returns the previous value, which throws away the widget's new
	/// result.
	/// </summary>
	public int iClickable(int _iValue, int _iOriginalValue) {
		if (m_bWindowIsOpen)
			return _iOriginalValue;
		else
			return _iValue;
	}
	public float fClickable(float _fValue, float _fOriginalValue) {
		if (m_bWindowIsOpen)
			return _fOriginalValue;
		else
			return _fValue;
	}

	/// <summary>
	/// Coroutine that pulses a transform's scale: unless _bOrgSizeOnly is set, it eases toward the
	/// target scale, then eases back to one. Each phase stops after at most 50 frames.
	/// </summary>
	private IEnumerator scaleTransform(Transform _transform, Vector3 _v3ScaleTarget, bool _bOrgSizeOnly) {
		int iCounter = 0;
		if (!_bOrgSizeOnly) {
			while (_transform.localScale != _v3ScaleTarget && iCounter < 50) {
				// Snaps once the magnitudes differ by less than 0.005. Example: going from one to
				// 1.2 at speed 0.1, the gap shrinks by a tenth each frame and snaps after about 41
				// frames.
				if (Mathf.Abs(_transform.localScale.magnitude - _v3ScaleTarget.magnitude) < m_fSmallScaleNum)
					_transform.localScale = _v3ScaleTarget;
				else
					_transform.localScale = Vector3.Lerp(_transform.localScale, _v3ScaleTarget, m_fScaleSpeed);
				++iCounter;
				yield return new WaitForEndOfFrame();
			}
		}
		// The return to unit scale always runs, even when the grow phase was skipped.
		iCounter = 0;
		while (_transform.localScale != Vector3.one && iCounter < 50) {
			if (Mathf.Abs(_transform.localScale.magnitude - Vector3.one.magnitude) < m_fSmallScaleNum)
				_transform.localScale = Vector3.one;
			else
				_transform.localScale = Vector3.Lerp(_transform.localScale, Vector3.one, m_fScaleSpeed);
			++iCounter;
			yield return new WaitForEndOfFrame();
		}
		// Clearing the handle tells selectBalloon and selectBasket that no shrink-back is needed
		// for this transform.
		if (_transform == m_transBalloon)
			m_coroutineBalloon = null;
		if (_transform == m_transBasket)
			m_coroutineBasket = null;
	}
	
	/// <summary>
	/// Runs in FixedUpdate, so the easing advances once per physics step whatever the frame rate.
	/// </summary>
	public void FixedUpdate() {
		scrollSkins();
	}
	
	/// <summary>
	/// Draws, in order: the sliding colour group, the opposite-sliding button group, the modal
	/// window and the saving overlay. It then tints the particle material with the active colour
	/// slot.
	/// </summary>
	public void OnGUI() {
		// The mode is read from the shop every call, so the button art and the window text follow
		// the shop's buy flag live.
		m_currentPossibleActionState = m_guiShop.m_bBuy ? PossibleActionState.Buy : PossibleActionState.Save;//ButtonText
		
		//GUI Moven realisieren
		if (m_bGUIFotoModeEnabled) {
			if (m_fGUIOffset != -Screen.width) {
				// Flooring makes each step move at least one pixel. Example with width 1000: from
				// -999, the lerp gives -999.025 and the floor gives -1000, so the offset reaches
				// the target exactly.
				m_fGUIOffset = Mathf.FloorToInt(Mathf.Lerp(m_fGUIOffset, -Screen.width, 0.025f));
				if (Mathf.Abs(m_fGUIOffset - Screen.width) < m_fSmallNum) {
					
					m_fGUIOffset =- Screen.width;
				}
			}
			
		} 
		else {
			if(m_fGUIOffset != 0){
				// Ceiling is the mirror case. Example: -1 lerps to -0.975 and rounds up to 0,
				// which then passes the snap test and turns every emitter back on.
				m_fGUIOffset = Mathf.CeilToInt(Mathf.Lerp(m_fGUIOffset, 0, 0.025f));
				if (Mathf.Abs(m_fGUIOffset) < m_fSmallNum){
					m_fGUIOffset = 0;
					for (int i = 0; i < m_particleEmitter.Length; i++) {
						m_particleEmitter[i].emit = true;
					}
				}
			}
		}
		// Once the GUI is fully shown, particles emit only while the shop reports unsaved changes.
		if (m_fGUIOffset == 0) {
			for (int i = 0; i < m_particleEmitter.Length; i++) {
				m_particleEmitter[i].emit = !m_guiShop.m_bSaved;
			}
		}

		
		// Every rect in this group is shifted by m_fGUIOffset, so the whole colour machine slides
		// as one.
		GUI.BeginGroup(new Rect(m_fGUIOffset, 0, Screen.width, Screen.height));//3rd HUD
			//MachineBackground
			GUI.DrawTexture(m_rectMachineBG, m_tex2DMachineBG);
			//CapsuleButton
			float fCapsuleBlinkStrength = Mathf.Sin (Time.realtimeSinceStartup * m_fCapsuleBlinkSpeed) / m_fCapsuleBlinkStrength + 1;
			Color colorHelper = (m_selectedDrawItem == SelectedDrawItem.Balloon ? m_arrayBalloonColors[0] : m_arrayBasketColors[0]) * (m_selectedCapsule == SelectedCapsule.CapsuleR ? fCapsuleBlinkStrength : 1);
			// Scaling a Color also scales its alpha, so alpha is reset to keep the capsule opaque.
			colorHelper.a = 1.0f;
			// Capsule buttons appear only up to the shop's colour-slot count, from one to four; G,
			// B and A each need a higher count.
			if (m_guiShop.m_iColorButtons >= 1) {
				GUI.contentColor = colorHelper;
				if (bClickable(GUI.Button(m_rectCapsuleR, m_selectedCapsule == SelectedCapsule.CapsuleR ? m_tex2DCapsuleR : m_tex2DCapsuleROff, m_guiStyleEmpty))) {
					PlayerProfile.m_buttonClickSound.click();
					m_selectedCapsule = SelectedCapsule.CapsuleR;
				}
			}
			if (m_guiShop.m_iColorButtons >= 2) {
				colorHelper = (m_selectedDrawItem == SelectedDrawItem.Balloon ? m_arrayBalloonColors[1] : m_arrayBasketColors[1]) * (m_selectedCapsule == SelectedCapsule.CapsuleG ? fCapsuleBlinkStrength : 1);
				colorHelper.a = 1.0f;
				GUI.contentColor = colorHelper;
				if (bClickable(GUI.Button(m_rectCapsuleG, m_selectedCapsule == SelectedCapsule.CapsuleG ? m_tex2DCapsuleG : m_tex2DCapsuleGOff, m_guiStyleEmpty))) {
					PlayerProfile.m_buttonClickSound.click();
					m_selectedCapsule = SelectedCapsule.CapsuleG;
				}
			}
			if (m_guiShop.m_iColorButtons >= 3) {
				colorHelper = (m_selectedDrawItem == SelectedDrawItem.Balloon ? m_arrayBalloonColors[2] : m_arrayBasketColors[2]) * (m_selectedCapsule == SelectedCapsule.CapsuleB ? fCapsuleBlinkStrength : 1);
				colorHelper.a = 1.0f;
				GUI.contentColor = colorHelper;
				if (bClickable(GUI.Button(m_rectCapsuleB, m_selectedCapsule == SelectedCapsule.CapsuleB ? m_tex2DCapsuleB : m_tex2DCapsuleBOff, m_guiStyleEmpty))){
					PlayerProfile.m_buttonClickSound.click();
					m_selectedCapsule = SelectedCapsule.CapsuleB;
				}
			}
			if (m_guiShop.m_iColorButtons >= 4) {
				colorHelper = (m_selectedDrawItem == SelectedDrawItem.Balloon ? m_arrayBalloonColors[3] : m_arrayBasketColors[3]) * (m_selectedCapsule == SelectedCapsule.CapsuleA ? fCapsuleBlinkStrength : 1);
				colorHelper.a = 1.0f;
				GUI.contentColor = colorHelper;
				if (bClickable(GUI.Button(m_rectCapsuleA, m_selectedCapsule == SelectedCapsule.CapsuleA ? m_tex2DCapsuleA : m_tex2DCapsuleAOff, m_guiStyleEmpty))){
					PlayerProfile.m_buttonClickSound.click();
					m_selectedCapsule = SelectedCapsule.CapsuleA;
				}
			}
			//ColorPreset
			
			bool bPreset = false;
			// Each preset button is tinted with its own preset colour; a click copies that colour
			// into the active slot of the item being edited.
			GUI.contentColor = m_arrayPrefColors[0];
			if (bClickable(GUI.Button(m_rectPref0, m_tex2DPref0, m_guiStyleEmpty))){
				switch (m_selectedDrawItem) {
				case SelectedDrawItem.Balloon:
					// The capsule enum value is the slot index into the colour array.
					m_arrayBalloonColors[(int)m_selectedCapsule] = m_arrayPrefColors[0];
					break;
				case SelectedDrawItem.Basket:
					m_arrayBasketColors[(int)m_selectedCapsule] = m_arrayPrefColors[0];
					break;
				}
				bPreset = true;
			}
			GUI.contentColor = m_arrayPrefColors[1];
			if (bClickable(GUI.Button(m_rectPref1, m_tex2DPref1, m_guiStyleEmpty))){
				switch (m_selectedDrawItem) {
				case SelectedDrawItem.Balloon:
					m_arrayBalloonColors[(int)m_selectedCapsule] = m_arrayPrefColors[1];
					break;
				case SelectedDrawItem.Basket:
					m_arrayBasketColors[(int)m_selectedCapsule] = m_arrayPrefColors[1];
					break;
				}
				bPreset = true;
			}
			GUI.contentColor = m_arrayPrefColors[2];
			if (bClickable(GUI.Button(m_rectPref2, m_tex2DPref2, m_guiStyleEmpty))){
				switch (m_selectedDrawItem) {
				case SelectedDrawItem.Balloon:
					m_arrayBalloonColors[(int)m_selectedCapsule] = m_arrayPrefColors[2];
					break;
				case SelectedDrawItem.Basket:
					m_arrayBasketColors[(int)m_selectedCapsule] = m_arrayPrefColors[2];
					break;
				}
				bPreset = true;
			}
			GUI.contentColor = m_arrayPrefColors[3];
			if (bClickable(GUI.Button(m_rectPref3, m_tex2DPref3, m_guiStyleEmpty))){
				switch (m_selectedDrawItem) {
				case SelectedDrawItem.Balloon:
					m_arrayBalloonColors[(int)m_selectedCapsule] = m_arrayPrefColors[3];
					break;
				case SelectedDrawItem.Basket:
					m_arrayBasketColors[(int)m_selectedCapsule] = m_arrayPrefColors[3];
					break;
				}
				bPreset = true;
			}
			GUI.contentColor = m_arrayPrefColors[4];
			if (bClickable(GUI.Button(m_rectPref4, m_tex2DPref4, m_guiStyleEmpty))){
				switch (m_selectedDrawItem) {
				case SelectedDrawItem.Balloon:
					m_arrayBalloonColors[(int)m_selectedCapsule] = m_arrayPrefColors[4];
					break;
				case SelectedDrawItem.Basket:
					m_arrayBasketColors[(int)m_selectedCapsule] = m_arrayPrefColors[4];
					break;
				}
				bPreset = true;
			}
			GUI.contentColor = m_arrayPrefColors[5];
			if (bClickable(GUI.Button(m_rectPref5, m_tex2DPref5, m_guiStyleEmpty))){
				switch (m_selectedDrawItem) {
				case SelectedDrawItem.Balloon:
					m_arrayBalloonColors[(int)m_selectedCapsule] = m_arrayPrefColors[5];
					break;
				case SelectedDrawItem.Basket:
					m_arrayBasketColors[(int)m_selectedCapsule] = m_arrayPrefColors[5];
					break;
				}
				bPreset = true;
			}
			// The shop is notified once per OnGUI call, after whichever presets were clicked.
			if (bPreset) {
				PlayerProfile.m_buttonClickSound.click();
				m_guiShop.changeColor(m_selectedDrawItem == SelectedDrawItem.Balloon ? m_arrayBalloonColors[(int)m_selectedCapsule] : m_arrayBasketColors[(int)m_selectedCapsule], m_selectedCapsule, m_selectedDrawItem);
			}
			GUI.contentColor = Color.white;
			//ToggledPictogram
			GUI.DrawTexture(m_rectToggledPictogram, m_selectedDrawItem == SelectedDrawItem.Balloon ? m_tex2DToggledBalloon : m_tex2DToggledBasket);
			// Either the pictogram or the balloon/basket button toggles the edited item. The ||
			// short-circuit means the second button is not evaluated when the first fires.
			// Afterwards the slot index is clamped to the new item's slot count.
			if (bClickable(GUI.Button(m_rectToggledPictogram, m_selectedDrawItem == SelectedDrawItem.Balloon ? m_tex2DToggledBalloon : m_tex2DToggledBasket, m_guiStyleEmpty)) || bClickable(GUI.Button(m_rectBtnBalloonBasket, m_selectedDrawItem == SelectedDrawItem.Balloon ? m_tex2DBtnBalloon : m_tex2DBtnBasket, m_guiStyleEmpty))) {
				PlayerProfile.m_buttonClickSound.click();
				if (m_selectedDrawItem == SelectedDrawItem.Balloon) {
					selectBasket();
				} else {
					selectBalloon();
				}
				m_guiShop.selectionChanged(m_selectedDrawItem);
				correctSelectedCapsule();
			}
			// The glow pulses with the capsule blink and is hidden while the window is open.
			if (bClickable(true)) {
				GUI.color = Color.white * fCapsuleBlinkStrength;
				GUI.DrawTexture(m_rectBtnBalloonBasket, m_selectedDrawItem == SelectedDrawItem.Balloon ? m_tex2DBtnBalloonGlow : m_tex2DBtnBasketGlow);
				GUI.color = Color.white;			
			}

			//ButtonSelectionGrid
			if (m_selectedDrawItem == SelectedDrawItem.Balloon) {
#region SelectionGrid Scroll Menue

				// Hides the scrollbar by changing the shared GUI.skin, so every later scroll view
				// drawn with that skin loses its bar as well.
				GUI.skin.verticalScrollbarThumb.normal.background = null;
				GUI.skin.verticalScrollbar.fixedHeight = 0;
				GUI.skin.verticalScrollbar.fixedWidth = 0;
				
				// The returned position is overwritten by scrollSkins each fixed step, so dragging
				// is handled by touch there, not by IMGUI.
				m_v2RectViewPos = GUI.BeginScrollView(m_rectScrollbar, m_v2RectViewPos, m_rectScrollView);
					
					// Only this grid drives selection; iClickable keeps the old index while the
					// window is open.
					m_iSelectedItem = iClickable(GUI.SelectionGrid(new Rect(m_rectSkinPreviews.x, m_rectSkinPreviews.y, 
					                                                     m_rectSkinPreviews.width, m_rectSkinPreviews.height * m_guiShop.m_arrayGUIContentPatternPrevs.Length), 
				                 m_iSelectedItem,
				                 m_guiShop.m_arrayGUIContentPatternPrevs, 
				                 1, 
				                 m_guiStyleSkinButton), m_iSelectedItem);
					
					// The three grids below are decorative overlays sharing a throwaway index. One
					// draws the shadow art in place, then shadow and preview contents are drawn
					// again with the text-only style, shifted 12 right and 9 up.
					int iHelper = 0;
					iHelper = GUI.SelectionGrid(new Rect(m_rectSkinPreviews.x, m_rectSkinPreviews.y, 
					                                                m_rectSkinPreviews.width, m_rectSkinPreviews.height * m_guiShop.m_arrayGUIContentPatternPrevs.Length),
			                 iHelper, 
			                 m_guiShop.m_arrayGUIContentPatternPrevsShadows, 
			                 1, 
			                 m_guiStyleSkinButton);
					
					iHelper = GUI.SelectionGrid(new Rect(m_rectSkinPreviews.x + 12f / GUIHelpers.m_fHDDivisor, m_rectSkinPreviews.y - 9f / GUIHelpers.m_fHDDivisor, 
					                                                m_rectSkinPreviews.width, m_rectSkinPreviews.height * m_guiShop.m_arrayGUIContentPatternPrevs.Length), 
			                 iHelper, 
			                 m_guiShop.m_arrayGUIContentPatternPrevsShadows, 
			                 1, 
			                 m_guiStyleSkinButtonText);
					
					iHelper = GUI.SelectionGrid(new Rect(m_rectSkinPreviews.x + 12f / GUIHelpers.m_fHDDivisor, m_rectSkinPreviews.y - 9f / GUIHelpers.m_fHDDivisor, 
					                                                m_rectSkinPreviews.width, m_rectSkinPreviews.height * m_guiShop.m_arrayGUIContentPatternPrevs.Length), 
			                 iHelper, 
			                 m_guiShop.m_arrayGUIContentPatternPrevs, 
			                 1, 
			                 m_guiStyleSkinButtonText);
				GUI.EndScrollView();//ScrollMenue Ende
				
#endregion
			}
			// Because the previous selection starts at -1, the first OnGUI call sends the starting
			// pattern through bChangePattern too. A successful change reloads both colour arrays
			// from the shop.
			if (m_iSelectedItem != m_iPreviousSelection) {//SkinSound
				if (m_guiShop.bChangePattern(m_iSelectedItem)) {
					PlayerProfile.m_buttonClickSound.click();
					m_arrayBalloonColors = m_guiShop.colorArray(SelectedDrawItem.Balloon);
					m_arrayBasketColors = m_guiShop.colorArray(SelectedDrawItem.Basket);
					correctSelectedCapsule();
				}
				else {
					PlayerProfile.m_buttonClickSound.error();
					// A refused pattern plays the error sound and restores the last accepted
					// selection.
					m_iSelectedItem = m_iPreviousSelection;
				}
			}
			m_iPreviousSelection = m_iSelectedItem;
			
			//ColorPicker Sensor Area
			GUI.color = m_colorPickedPure;
			// The slider track is tinted with the unscaled palette colour, so its hue shows what
			// the intensity slider scales.
			GUI.DrawTexture(m_rectSlider, m_tex2DSlider);
			GUI.color = Color.white;
			GUI.DrawTexture(m_rectColorPalette, m_tex2DColorPalette);
			colorPicker();
			//ColorResultPreview
			GUI.DrawTexture(m_rectGlassCapsules, m_tex2DGlassCapsules);
			GUI.DrawTexture(m_rectGlassColorPrefabs, m_tex2DGlassColorPrefabs);
			GUI.DrawTexture(m_rectLowerPaper, m_tex2DLowerPaper);
			GUI.DrawTexture(m_rectScale, m_tex2DScale);
			GUI.DrawTexture(m_rectUpperPaper, m_tex2DUpperPaper);
			
			//ColorIntensity Slider
			m_fColorIntensity = fClickable(GUI.HorizontalSlider(new Rect(m_rectSlider.x, m_rectSlider.y, m_rectSlider.width, m_rectSlider.height * 2), m_fColorIntensity, 0.0f, 2.0f, m_guiStyleEmpty, m_guiStyleSliderThumb), m_fColorIntensity);
			GUI.DrawTexture(m_rectColorPicker, m_tex2DColorPicker);
			
			// Only a real change reapplies the palette colour, which keeps changeColor from being
			// called on every OnGUI pass.
			if (m_fColorIntensity != m_fPrevColorIntensity)
				applyColorFromTexture();
			m_fPrevColorIntensity = m_fColorIntensity;
		
			// Shows the player's cash from the shop in the star amount area.
			GUI.Label(m_rectStarAmountText, m_guiShop.m_iPlayerCash.ToString(), GUIHelpers.m_guiStyleTextLarge);		
		GUI.EndGroup();



	// Offset is negated, so this group slides out to the right while the first slides out to the
	// left.
	GUI.BeginGroup(new Rect(m_fGUIOffset * -1, 0, Screen.width, Screen.height));//2nd HUD
		//Btns OnGUI
		if (bClickable(GUI.Button(m_rectBtnSave, m_currentPossibleActionState == PossibleActionState.Save ? (m_guiShop.m_bSaved ? m_tex2DBtnAlreadySaved :  m_tex2DBtnSave) : (m_guiShop.m_bCanBuy ? m_tex2DBtnBuy : m_tex2DBtnCantBuy), m_guiStyleEmpty))) {
			switch (m_currentPossibleActionState) {
			case PossibleActionState.Save:
				m_guiShop.bSaveWithOneFrameDelay();
				// Starts the countdown that draws the dimming overlay over the screen while the
				// delayed save runs.
				m_iSavingFrames = 10;
				PlayerProfile.m_buttonClickSound.click();
				break;
			case PossibleActionState.Buy:
				if (m_guiShop.m_bCanBuy){
					PlayerProfile.m_buttonClickSound.click();
					// Buying waits for the confirmation window; the purchase itself happens in
					// showWindowHandler.
					m_bWindowIsOpen = true;
				} else
					PlayerProfile.m_buttonClickSound.error();
				break;
			}
		}
	GUI.EndGroup();
	
	//Windows
	showWindow();
	
	//loadingScreen for saving
	if (m_iSavingFrames != 0) {
		// When leaving, the overlay is skipped because showWindow already draws the shadow under
		// the open window.
		if(!m_bTryingToLeave)
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), m_tex2DShadow);
		--m_iSavingFrames;
		// When leaving, the scene changes only after the countdown ends, which gives the delayed
		// save time to run.
		if (m_bTryingToLeave && m_iSavingFrames == 0) {
			loadMenu();
		}
	}
	
	// Particles take the active slot's colour on every call; OnApplicationQuit puts the material
	// back to white.
	m_matParticles.color = m_selectedDrawItem == SelectedDrawItem.Balloon ? m_arrayBalloonColors[(int)m_selectedCapsule] : m_arrayBasketColors[(int)m_selectedCapsule];
}
	
	/// <summary>
	/// Reloads the balloon colours from the shop. If a basket pulse handle is set, it stops every
	/// coroutine, restarts the basket as a shrink-back only, then pulses the balloon. selectBasket
	/// mirrors this.
	/// </summary>
	public void selectBalloon() {
		if (m_selectedDrawItem != SelectedDrawItem.Balloon) {
			m_selectedDrawItem = SelectedDrawItem.Balloon;
			m_arrayBalloonColors = m_guiShop.colorArray(m_selectedDrawItem);
			if (m_coroutineBasket != null) {
				// StopAllCoroutines also stops any running balloon pulse, leaving the balloon at
				// whatever scale it had reached.
				StopAllCoroutines();
				m_coroutineBasket = StartCoroutine(scaleTransform(m_transBasket, m_v3ScaleSizeBasket, true));
			}
			m_coroutineBalloon = StartCoroutine(scaleTransform(m_transBalloon, m_v3ScaleSizeBalloon, false));;
		}
	}
	public void selectBasket() {
		if (m_selectedDrawItem != SelectedDrawItem.Basket) {
			m_selectedDrawItem = SelectedDrawItem.Basket;
			m_arrayBasketColors = m_guiShop.colorArray(m_selectedDrawItem);
			if (m_coroutineBalloon != null) {
				StopAllCoroutines();
				m_coroutineBalloon = StartCoroutine(scaleTransform(m_transBalloon, m_v3ScaleSizeBalloon, true));
			}
			m_coroutineBasket = StartCoroutine(scaleTransform(m_transBasket, m_v3ScaleSizeBasket, false));
		}
	}
	
	/// <summary>
	/// Keeps the slot index below the shop's colour-slot count, moving it to the highest valid slot
	/// when a pattern or item has fewer slots.
	/// </summary>
	private void correctSelectedCapsule() {
		if ((int)m_selectedCapsule >= m_guiShop.m_iColorButtons) {
			m_selectedCapsule = (SelectedCapsule)(m_guiShop.m_iColorButtons - 1);
		}
	}
	
	/// <summary>
	/// Unsaved changes outside Buy mode open the window in leave mode; in every other case the menu
	/// loads at once.
	/// </summary>
	public void tryToLeave() {
		if (!m_guiShop.m_bSaved && m_currentPossibleActionState != PossibleActionState.Buy) {
			m_bWindowIsOpen = true;
			m_bTryingToLeave = true;
		}
		else
			loadMenu();
	}
	
	/// <summary>
	/// Draws the full-screen shadow, then the modal window; both are outside the sliding groups, so
	/// they do not move.
	/// </summary>
	private void showWindow() {
		if (!m_bWindowIsOpen)
			return;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), m_tex2DShadow);
		// Window id 0; the handler draws the text and the yes and no buttons inside it.
		m_rectWindow = GUI.Window(0, m_rectWindow, showWindowHandler, m_tex2DWindow, m_guiStyleEmpty);
	}
	
	/// <summary>
	/// In leave mode, Yes saves and starts the countdown that ends in loadMenu, and No leaves
	/// without saving. Otherwise, Yes in Buy mode buys and closes the window, and No just closes
	/// it.
	/// </summary>
	private void showWindowHandler(int _iWindowID) {
		// "?" shows only if the mode matches neither case.
		string strTextField = "?";

		if (m_bTryingToLeave) {
			strTextField = MenuStrings.strSaveChanges;
		}
		else {
			switch (m_currentPossibleActionState) {
			case PossibleActionState.Save:
				strTextField = MenuStrings.strSaveChanges;
				break;
			case PossibleActionState.Buy:
				strTextField = MenuStrings.strDoYouWantToBuy + ": " + m_guiShop.iPrice(m_iSelectedItem);
				break;
			}
		}
		GUI.Label(m_rectWindowText, strTextField, GUIHelpers.m_guiStyleTextLarge);
		if (GUI.Button(m_rectBtnYes, m_tex2DBtnYes, m_guiStyleEmpty)) {
			PlayerProfile.m_buttonClickSound.click();
			// The window stays open during the countdown, which keeps the input underneath blocked
			// until the scene changes.
			if(m_bTryingToLeave) {
				m_guiShop.bSaveWithOneFrameDelay();
				m_iSavingFrames = 10;
			}
			else {
				switch (m_currentPossibleActionState) {
				case PossibleActionState.Save:
					loadMenu();
					break;
				case PossibleActionState.Buy:
					// The price shown and the item bought both use m_iSelectedItem, so they refer
					// to the same pattern.
					m_guiShop.bBuyItem(m_iSelectedItem);
					PlayerProfile.m_buttonClickSound.playOneShot(m_audioClipBuy);
					m_bWindowIsOpen = false;
					break;
				}
			}
		}
		// Leave mode treats No as leaving without saving; in the other modes it just closes the
		// window.
		if (GUI.Button(m_rectBtnNo, m_tex2DBtnNo, m_guiStyleEmpty)) {
			PlayerProfile.m_buttonClickSound.click();
			if (m_bTryingToLeave)
				loadMenu();
			else {
				m_bTryingToLeave = false;
				m_bWindowIsOpen = false;
			}
		}
	}
	
	/// <summary>
	/// Writes the palette colour, scaled by intensity, into the active slot of the edited item,
	/// then sends that colour to the shop.
	/// </summary>
	private void applyColorFromTexture() {
		switch (m_selectedDrawItem) {
		case SelectedDrawItem.Balloon:
			m_arrayBalloonColors[(int)m_selectedCapsule] = colorGetColor();
			break;
		case SelectedDrawItem.Basket:
			m_arrayBasketColors[(int)m_selectedCapsule] = colorGetColor();
			break;
		}
		m_guiShop.changeColor(m_selectedDrawItem == SelectedDrawItem.Balloon ? m_arrayBalloonColors[(int)m_selectedCapsule] : m_arrayBasketColors[(int)m_selectedCapsule], m_selectedCapsule, m_selectedDrawItem);
	}
	
	/// <summary>
	/// Works only while the left mouse button is held inside the palette, with no window open and
	/// photo mode off. Input y is flipped because Input measures from the bottom and GUI from the
	/// top.
	/// </summary>
	private void colorPicker() {
		if (!m_bWindowIsOpen && !m_bGUIFotoMode)
			if (m_rectColorPalette.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))
				&& Input.GetMouseButton(0)) {
				// The picker rect's centre follows the pointer, and colorGetColor samples the
				// palette under that centre.
				m_rectInternalPicker.x = Input.mousePosition.x - m_rectColorPalette.xMin;
				m_rectInternalPicker.y = (Screen.height - Input.mousePosition.y - m_rectColorPalette.yMax) * -1;
				// Centres the picker marker on the pointer in GUI coordinates.
				m_rectColorPicker.x = Input.mousePosition.x - m_rectColorPicker.width / 2;
				m_rectColorPicker.y = -Input.mousePosition.y + Screen.height - m_rectColorPicker.height / 2;
				applyColorFromTexture();
			}
	}
	
	/// <summary>
	/// Touch drags inside the list viewport move the scroll target; the view then closes part of
	/// the gap each step and snaps within one pixel.
	/// </summary>
	private void scrollSkins() {
		if (Input.touchCount > 0)
			if (m_rectScrollbar.Contains(new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y))) {
			// Example: a 10-pixel drag over a 0.02 step adds 10·0.02·11 = 2.2, or 11 on the iPad
			// and iPhone4 types. An upward drag scrolls further down the list.
			m_fTargetYScroll += Input.touches[0].deltaPosition.y * Time.deltaTime * (GUIHelpers.m_deviceType == GUIHelpers.DeviceType.iPad || GUIHelpers.m_deviceType == GUIHelpers.DeviceType.iPhone4 ? 5 : 1) * 11;
			// The range runs from 0 to the content height minus the viewport height.
			m_fTargetYScroll = Mathf.Clamp(m_fTargetYScroll, 0, m_rectScrollView.height - m_rectScrollbar.height);
		}
		float fTempFloat;
		// The view's x is always reset to 0, so the list never scrolls sideways.
		if (Mathf.Abs(m_fTargetYScroll - m_v2RectViewPos.y) < m_fSmallNum)
			fTempFloat = m_fTargetYScroll;
		else
			fTempFloat = Mathf.Lerp(m_v2RectViewPos.y, m_fTargetYScroll, m_fGUIMoveSpeed * 2);
		m_v2RectViewPos = new Vector2(0, fTempFloat);
	}
	
	/// <summary>
	/// Maps the picker's centre to a palette texture pixel, keeps that pixel as the pure colour,
	/// then scales it by intensity and clamps it.
	/// </summary>
	private Color colorGetColor() {
		Vector2 vReturn;
		// Subtracts the palette origin scaled by the texture-to-rect ratio, then converts to
		// texture pixels with the HD divisor and a factor of two.
		vReturn.x = (m_rectColorPicker.x + m_rectColorPicker.width / 2 - (m_rectColorPalette.x * (m_tex2DColorPalette.width / (m_rectColorPalette.width * GUIHelpers.m_fHDDivisor)))) * GUIHelpers.m_fHDDivisor * 2 - 148;
		vReturn.y = (m_rectColorPicker.y + m_rectColorPicker.height / 2 - (m_rectColorPalette.y * (m_tex2DColorPalette.height / (m_rectColorPalette.height * GUIHelpers.m_fHDDivisor)))) * GUIHelpers.m_fHDDivisor * 2;
		
		//switch verticalmirroring in landscape mode
		vReturn.x = m_tex2DColorPalette.width + vReturn.x;
		
		Color colorHelper = Color.black;
		// The y value is negated before the lookup, and the x value was shifted by the texture
		// width just above.
		colorHelper = m_tex2DColorPalette.GetPixel((int)vReturn.x, -(int)vReturn.y);
		
		m_colorPickedPure = colorHelper;
		// Example: intensity 1.5 turns the pixel (0.8, 0.4, 0.2) into (1.2, 0.6, 0.3), and the
		// clamp below makes it (1.0, 0.6, 0.3).
		colorHelper *= m_fColorIntensity;
		colorHelper = colorClamp(colorHelper);
		
		return colorHelper;
	}
	
	/// <summary>
	/// Limits each channel to the range 0 to 1 and forces alpha to 1, since the intensity multiply
	/// can push channels past 1 and also scales alpha.
	/// </summary>
	private Color colorClamp(Color _colorIn) {
		_colorIn.r = Mathf.Clamp01(_colorIn.r);
		_colorIn.g = Mathf.Clamp01(_colorIn.g);
		_colorIn.b = Mathf.Clamp01(_colorIn.b);
		_colorIn.a = 1.0f;
		return _colorIn;
	}
	
	/// <summary>
	/// The material asset is recoloured directly every OnGUI call, so quitting resets it to white.
	/// </summary>
	public void OnApplicationQuit(){
		m_matParticles.color = Color.white;
	}
	
	/// <summary>
	/// Goes back to the stats menu if the player came from there, clearing that flag; otherwise it
	/// goes to the start menu.
	/// </summary>
	private void loadMenu() {
		if (PlayerProfile.m_bWasInStatsMenu) {
			PlayerProfile.m_bWasInStatsMenu = false;
			PlayerProfile.m_loadingHandler.load("LevelStatsMenu", false);
		}
		else
			PlayerProfile.m_loadingHandler.load("StartMenu", false);
	}
	
	//Enumerationen
	public enum PossibleActionState {
		Buy,
		Save
	}
	
	/// <summary>
	/// Values 0 to 3 are used as indices into both colour arrays and are compared with the shop's
	/// colour-slot count.
	/// </summary>
	public enum SelectedCapsule {
		CapsuleR,
		CapsuleG,
		CapsuleB,
		CapsuleA
	}

	/// <summary>
	/// Basket is 0 and Balloon is 1. Code here only compares these values and never casts them to
	/// numbers.
	/// </summary>
	public enum SelectedDrawItem {
		Basket,
		Balloon
	}
}
