/*
 * Plays the shared click sound on click, and skips it when PlayerProfile has no click-sound object
 * assigned.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour 
{


	#region Variables
	#endregion Variables

	
	#region Functions
	//- public -----------------------------------------------------------------
	//- private ----------------------------------------------------------------
	void OnClick()
	{
        if ( PlayerProfile.m_buttonClickSound )
        PlayerProfile.m_buttonClickSound.click();
	}


	#endregion Functions
}
