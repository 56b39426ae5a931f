/*
 * Provides six preset color buttons for the shop color picker. Each ShopPredefindedColor holds a
 * button sprite, its color, a picker marker position and a brightness. On Awake every sprite is
 * tinted with its own color. Each setColorN handler applies entry N-1 through ShopManager: it sets
 * the brightness slider, the brightness sprite and the picker marker, then colors the selected
 * capsule.
 */
using UnityEngine;

[System.Serializable]
public class ShopPredefindedColor
{
	public UISprite		m_uiSprite;
	public Color		m_color;
	public Transform	m_transPickerPosition;
	public float		m_fBrightness;
	
	public ShopPredefindedColor(Color _color) { m_color = _color; }
}

public class ShopPredefinedColors : MonoBehaviour 
{
	public UISprite				m_uiSpriteBrightness;
	public ShopCapsuleManager	m_shopCapsuleManager;
	
	/// <summary>
	/// These defaults set only the color; the sprite and picker transform must be assigned in the
	/// inspector, because colorizeButtons and setSelectedColor read them. Brightness stays 0 unless
	/// it is set there.
	/// </summary>
	public ShopPredefindedColor[] m_arColors =
	{
		new ShopPredefindedColor(Color.black),
		new ShopPredefindedColor(Color.white),
		new ShopPredefindedColor(Color.red),
		new ShopPredefindedColor(Color.yellow),
		new ShopPredefindedColor(Color.blue),
		new ShopPredefindedColor(Color.green)
	};

	private void Awake()
	{
		colorizeButtons();
	}
	
	private void colorizeButtons()
	{
		for(int i = 0; i < m_arColors.Length; i++)
		{
			m_arColors[i].m_uiSprite.color = m_arColors[i].m_color;
		}
	}
	
	public void setColor1()
	{
		setSelectedColor(0);
	}
	
	public void setColor2()
	{
		setSelectedColor(1);
	}
	
	public void setColor3()
	{
		setSelectedColor(2);
	}
	
	public void setColor4()
	{
		setSelectedColor(3);
	}
	
	public void setColor5()
	{
		setSelectedColor(4);
	}
	
	public void setColor6()
	{
		setSelectedColor(5);
	}

	/// <summary>
	/// _index must lie in 0..5. Black is passed on as white to the brightness sprite and to
	/// colorizeAndSavePickerPos, while the entry's own brightness goes to the slider and the same
	/// call; for example, black with m_fBrightness 0 sends white plus 0.
	/// </summary>
	private void setSelectedColor(int _index)
	{
		Color colorWhiteBecauseOfWhiteSlider = m_arColors[_index].m_color;
		if(colorWhiteBecauseOfWhiteSlider == Color.black)
		{
			colorWhiteBecauseOfWhiteSlider = Color.white;
		}
		
		ShopManager.instance.m_sliderBrightness.value = m_arColors[_index].m_fBrightness;
		m_uiSpriteBrightness.color = colorWhiteBecauseOfWhiteSlider;
		ShopManager.instance.m_colorPicker.m_transPicker.position = m_arColors[_index].m_transPickerPosition.position;
		
		ShopManager.instance.colorizeAndSavePickerPos(colorWhiteBecauseOfWhiteSlider, m_arColors[_index].m_fBrightness, m_shopCapsuleManager.iSelectedCapsuleIndex);
		ShopManager.instance.setColorNotApplied();
		PlayerProfile.m_buttonClickSound.click();
	}
}
