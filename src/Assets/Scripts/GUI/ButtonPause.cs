/*
 * Pauses the game by setting time scale to 0 and opening the in-game menu through its reaction
 * toggle, and swaps the button sprite to match. InGameMenuManager handles closing and calls back
 * switchToOpenMenuState to restore time scale. An application pause also opens the menu.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {
	
	public UISprite m_uiSpriteMenuToggle;
	public string m_strOpenMenu;
	public string m_strCloseMenu;
	bool m_bMenuOpen = false;
	public InGameMenuManager m_ingameMenu;
	public ReactionToggle m_reactiontoggleInGameMenu;

	int m_iTimesPlayed = 0;

	public void toggleLauncher()
	{
		// The first call returns early, so only the second and later calls open or close the menu.
		m_iTimesPlayed ++;
		if(m_iTimesPlayed == 1)
			return;
		if(m_bMenuOpen == false)
			openInGameMenu();
		else
			closeInGameMenu();
	}

	void openInGameMenu()
	{
		Time.timeScale = 0.0f;
		PlayerProfile.m_buttonClickSound.click();
		if(m_reactiontoggleInGameMenu.value == false)
			m_reactiontoggleInGameMenu.react();
		m_bMenuOpen = true;
		adaptToMenuState();
	}

	void closeInGameMenu()
	{
		m_ingameMenu.closeInGameMenu();
	}

	public void switchToOpenMenuState()
	{
		Time.timeScale = 1.0f;
		m_bMenuOpen = false;
		adaptToMenuState();
	}

	void adaptToMenuState()
	{
		m_uiSpriteMenuToggle.spriteName = (m_bMenuOpen == true) ? m_strCloseMenu : m_strOpenMenu;
		m_uiSpriteMenuToggle.MakePixelPerfect();
	}

	void OnApplicationPause(bool _bPause)
	{
		if(_bPause == true)
		{
			openInGameMenu();
		}

	}

}
