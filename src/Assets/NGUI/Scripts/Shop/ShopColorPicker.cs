using UnityEngine;

// the picker on the colour palette and the brightness slider: moving either colours the selected capsule
public class ShopColorPicker : MonoBehaviour
{
	public Transform m_transPicker;			// child of the palette, local position measured from the palette's centre
	public UISlider m_uiSliderBrightness;
	public Texture2D m_texPalette;
	public Vector2 m_v2PaletteSize = new Vector2(256f, 256f);	// the palette's size in the picker's local units

	private bool m_bIsEnabled;
	private Vector3 m_v3PickerPos;
	private float m_fBrightness;

	public bool bIsEnabled
	{
		get
		{
			return m_bIsEnabled;
		}
		set
		{
			m_bIsEnabled = value;
			keepPickerState();
		}
	}

	// colours the selected capsule with the colour under the picker and the slider's brightness
	public void updateSelectedColor()
	{
		ShopManager.instance.colorizeWithoutSavingPickerPos(colorUnderPicker(), m_uiSliderBrightness.value, ShopManager.instance.m_shopCapsuleManager.iSelectedCapsuleIndex);
	}

	// picker and slider as they are now count as applied
	public void keepPickerState()
	{
		m_v3PickerPos = m_transPicker.localPosition;
		m_fBrightness = m_uiSliderBrightness.value;
	}

	private Color colorUnderPicker()
	{
		Vector3 v3Pos = m_transPicker.localPosition;
		float fU = Mathf.Clamp01(v3Pos.x / m_v2PaletteSize.x + 0.5f);
		float fV = Mathf.Clamp01(v3Pos.y / m_v2PaletteSize.y + 0.5f);
		Color color = m_texPalette.GetPixel(Mathf.RoundToInt(fU * (m_texPalette.width - 1)), Mathf.RoundToInt(fV * (m_texPalette.height - 1)));
		color.a = 1f;
		return color;
	}

	// a moved picker or slider colours and keeps the selected capsule
	private void Update()
	{
		if(m_bIsEnabled && (m_transPicker.localPosition != m_v3PickerPos || m_uiSliderBrightness.value != m_fBrightness))
		{
			ShopManager.instance.colorizeAndSavePickerPos(colorUnderPicker(), m_uiSliderBrightness.value, ShopManager.instance.m_shopCapsuleManager.iSelectedCapsuleIndex);
			ShopManager.instance.setColorNotApplied();
		}
	}
}
