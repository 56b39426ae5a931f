/*
 * Runs the in-game menu. It registers itself as a static instance, shows the level name and the
 * player's time against the target time, and handles the sound, restart, world map and close
 * buttons. Every button that leaves or hides the menu plays a click and calls
 * ButtonPause.switchToOpenMenuState, which restores time scale and the sprite, before it loads a
 * scene or fires the toggle. Closing fires the reaction toggle only while it reports the menu as
 * open.
 */
using UnityEngine;
using System.Collections;

public class InGameMenuManager : MonoBehaviour {

	//Static Member
	private static InGameMenuManager m_instance = null;
	public static InGameMenuManager instance
	{
		get{return m_instance;}
	}

	public string m_strSpriteSoundOn;
	public string m_strSpriteSoundOff;
	public UISprite m_soundUISprite;
	public UIButton m_soundUIButton;
	public GameObject m_goSoundButton;

	public ReactionToggle m_reactiontoggleInGameMenu;

	public UILabel m_uiLabelLevelName;
	public UILabel m_uiLabelTime;

	public ParticleSystem m_particleSystemCompass;

	public ButtonPause m_buttonPause;

	//private members
	float m_fActualTime;

	/// <summary>
	/// Clears the static instance; the next Awake sets it again.
	/// </summary>
	public void Reset()
	{
		m_instance = null;
	}

	void Awake()
	{
		m_instance = this;
		adaptToSoundState();
		m_uiLabelLevelName.text = getLevelName();
	}

	void OnEnable()
	{
		m_uiLabelTime.text = getTime();
	}
	
	#region button Functions

	public void toggleSoundState()
	{
		PlayerProfile.m_buttonClickSound.click();
		PlayerProfile.m_bSoundOn = !PlayerProfile.m_bSoundOn;
		// Muting uses the global AudioListener volume, set to 1 or 0 from the flag after it has
		// been flipped.
		AudioListener.volume = (PlayerProfile.m_bSoundOn == true ? 1 : 0);
		adaptToSoundState();
	}
	
	public void restart()
	{
		clickAndContinue();
		PlayerProfile.m_loadingHandler.load(Application.loadedLevelName, false);
	}
	
	public void worldMap()
	{
		clickAndContinue();
		PlayerProfile.m_loadingHandler.load(LevelID.strMapName(Application.loadedLevelName), false);
	}

	public void closeInGameMenu()
	{
		clickAndContinue();
		if(m_reactiontoggleInGameMenu.value == true)
			m_reactiontoggleInGameMenu.react();
	}
	
	public void focusSoundSymbol()
	{
		StartCoroutine(waitAFrameAndFocus());
	}

	#endregion

	IEnumerator waitAFrameAndFocus()
	{
		// Controller focus moves to the sound button only at the end of the frame.
		yield return new WaitForEndOfFrame();
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.selectedObject = m_goSoundButton;
	}

	void clickAndContinue()
	{
		PlayerProfile.m_buttonClickSound.click();
		m_buttonPause.switchToOpenMenuState();
	}

	void adaptToSoundState()
	{
		m_soundUIButton.normalSprite = (PlayerProfile.m_bSoundOn == true) ? m_strSpriteSoundOn : m_strSpriteSoundOff;
		m_soundUISprite.spriteName = m_soundUIButton.normalSprite;
		m_soundUISprite.MakePixelPerfect();
	}

	string getLevelName()
	{
		
		return 
		MenuStrings.strLevel + " " +
		LevelNumber.strLevelNumber(LevelOrder.strLevelOrderName(InGameStats.m_strCurrentLevel)) + ": " +
		MenuStrings.strArrayLevelNames[new LevelID(InGameStats.m_strCurrentLevel, false).iLevelNumber];
	}

	string getTime()
	{
		// The time is recomputed only after loading has finished; otherwise the previously stored
		// value is shown again.
		if(PlayerProfile.m_loadingHandler.m_handlerStatus == LoadingHandler.HandlerStatus.Finished)
		{
			// When no needed time is stored (it is zero), the live time since level start is shown
			// instead.
			m_fActualTime = (InGameStats.m_fLevelTimeNeeded == 0 
			                 ? fTwoDigits(Time.timeSinceLevelLoad - InGameStats.m_fLevelTimeStart) 
			                 : fTwoDigits(InGameStats.m_fLevelTimeNeeded));
		}
		
		return (
			MenuStrings.strYourTime + ": " + m_fActualTime + "\n" +
			MenuStrings.strTargetTime + ": " + InGameStats.m_fDefaultLevelTime
		);
	}

	float fTwoDigits(float _fValue)
	{
		// Rounds to two decimals: 3.14159 gives 314.159, which rounds to 314 and then becomes
		// 3.14.
		return (Mathf.RoundToInt(_fValue * 100) / 100.0f);
	}

}
