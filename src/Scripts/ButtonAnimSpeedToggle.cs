/*
 * Each click flips between two frame rates on the UISpriteAnimation of the same object; the state
 * starts as A, so the first click applies m_fFPSB.
 */
using UnityEngine;

public class ButtonAnimSpeedToggle : MonoBehaviour
{
	
	
	#region Variables
	private UISpriteAnimation m_uispriteAnimation  = null;
    public int m_fFPSA;
    public int m_fFPSB;
    private bool m_bStateA = true;
	#endregion Variables

	
	#region Functions
	//- public -----------------------------------------------------------------
	//- private ----------------------------------------------------------------
    void Awake()
    {
        m_uispriteAnimation = GetComponent<UISpriteAnimation>();
    }

	void OnClick()
	{
        m_bStateA = !m_bStateA;

        // Without an animation found in Awake only the flag flips, so later clicks still alternate
        // in step.
        if ( m_uispriteAnimation )
            m_uispriteAnimation.framesPerSecond = ( m_bStateA ) ? m_fFPSA : m_fFPSB;
	}


	#endregion Functions
}
