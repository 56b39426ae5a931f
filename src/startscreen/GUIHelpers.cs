using UnityEngine;

// the fonts and the scale of the OnGUI menus; their layout is made for a screen 768 pixels high (iPad)
public static class GUIHelpers
{
	public enum DeviceType
	{
		iPhone3GS,
		iPhone4,
		iPad,
		iPadRetina
	}

	private const float c_fLayoutHeight = 768f;
	private const int c_iSmallFontSize = 24;
	private const int c_iMediumFontSize = 32;
	private const int c_iLargeFontSize = 48;

	public static DeviceType m_deviceType = DeviceType.iPad;
	public static float m_fHDDivisor = 1f;		// layout pixels per screen pixel
	public static int m_iSmallFontSize = c_iSmallFontSize;
	public static int m_iMediumFontSize = c_iMediumFontSize;
	public static int m_iLargeFontSize = c_iLargeFontSize;
	public static GUIStyle m_guiStyleTextSmall;
	public static GUIStyle m_guiStyleTextMedium;
	public static GUIStyle m_guiStyleTextLarge;

	// each font array holds the small, medium and large font for its device
	public static void init(Font[] _arFontsIPhone3GS, Font[] _arFontsIPhone4, Font[] _arFontsIPad, Font[] _arFontsIPadRetina)
	{
		float fHeight = Mathf.Min(Screen.width, Screen.height);
		Font[] arFonts;
		if(fHeight <= 320f)
		{
			m_deviceType = DeviceType.iPhone3GS;
			arFonts = _arFontsIPhone3GS;
		}
		else if(fHeight <= 640f)
		{
			m_deviceType = DeviceType.iPhone4;
			arFonts = _arFontsIPhone4;
		}
		else if(fHeight <= c_fLayoutHeight)
		{
			m_deviceType = DeviceType.iPad;
			arFonts = _arFontsIPad;
		}
		else
		{
			m_deviceType = DeviceType.iPadRetina;
			arFonts = _arFontsIPadRetina;
		}

		m_fHDDivisor = c_fLayoutHeight / fHeight;
		m_iSmallFontSize = Mathf.RoundToInt(c_iSmallFontSize / m_fHDDivisor);
		m_iMediumFontSize = Mathf.RoundToInt(c_iMediumFontSize / m_fHDDivisor);
		m_iLargeFontSize = Mathf.RoundToInt(c_iLargeFontSize / m_fHDDivisor);
		m_guiStyleTextSmall = guiStyleText(arFonts, 0);
		m_guiStyleTextMedium = guiStyleText(arFonts, 1);
		m_guiStyleTextLarge = guiStyleText(arFonts, 2);
	}

	private static GUIStyle guiStyleText(Font[] _arFonts, int _iIndex)
	{
		GUIStyle guiStyle = new GUIStyle();
		if(_arFonts != null && _arFonts.Length > 0)
		{
			guiStyle.font = _arFonts[Mathf.Min(_iIndex, _arFonts.Length - 1)];
		}
		guiStyle.normal.textColor = Color.white;
		guiStyle.wordWrap = true;
		return guiStyle;
	}

	// layout rect scaled to the screen and centred in x, moved by _fOffsetX layout pixels
	public static Rect rectResizedCentered(Rect _rect, float _fOffsetX)
	{
		float fWidth = _rect.width / m_fHDDivisor;
		return new Rect((Screen.width - fWidth) * 0.5f + (_rect.x + _fOffsetX) / m_fHDDivisor, _rect.y / m_fHDDivisor, fWidth, _rect.height / m_fHDDivisor);
	}

	// a texture's rect in the middle of the screen
	public static Rect rectCenter(Texture2D _tex)
	{
		float fWidth = _tex.width / m_fHDDivisor;
		float fHeight = _tex.height / m_fHDDivisor;
		return new Rect((Screen.width - fWidth) * 0.5f, (Screen.height - fHeight) * 0.5f, fWidth, fHeight);
	}

	public static Rect rectFromVectorTex(Vector2 _v2Pos, Texture2D _tex)
	{
		return rectFromVectorTex(_v2Pos, new Vector2(_tex.width, _tex.height));
	}

	public static Rect rectFromVectorTex(Vector2 _v2Pos, Vector2 _v2Size)
	{
		return new Rect(_v2Pos.x / m_fHDDivisor, _v2Pos.y / m_fHDDivisor, _v2Size.x / m_fHDDivisor, _v2Size.y / m_fHDDivisor);
	}

	public static Rect rectFromVectorTexCenteredX(Vector2 _v2Pos, Texture2D _tex)
	{
		return rectFromVectorTexCenteredX(_v2Pos, new Vector2(_tex.width, _tex.height));
	}

	// centred in x, _v2Pos.x moves it from the centre
	public static Rect rectFromVectorTexCenteredX(Vector2 _v2Pos, Vector2 _v2Size)
	{
		float fWidth = _v2Size.x / m_fHDDivisor;
		return new Rect((Screen.width - fWidth) * 0.5f + _v2Pos.x / m_fHDDivisor, _v2Pos.y / m_fHDDivisor, fWidth, _v2Size.y / m_fHDDivisor);
	}
}
