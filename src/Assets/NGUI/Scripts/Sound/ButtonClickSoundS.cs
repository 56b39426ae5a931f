/*
 * A Reaction that plays the shared UI click sound whenever it reacts.
 */
using UnityEngine;

public class ButtonClickSoundS : Reaction 
{
	public override void react()
	{
		PlayerProfile.m_buttonClickSound.click();
	}
}
