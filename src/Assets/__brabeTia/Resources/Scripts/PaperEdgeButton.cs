/*
 * Draws a clickable paper-corner button at the top-right of the screen and, depending on
 * m_bOpenMenuInsteadOfLoad, either leaves the scene or opens a pause menu. In load mode a click
 * asks the linked shop to leave or loads m_strSceneToLoad. In menu mode a click calls switchPause,
 * which sets the global time scale to 0 and makes OnGUI draw a shadow, level and time labels, and
 * a window whose buttons close it, go to the map, restart or toggle sound. Clicks act only once
 * the profile's loading handler reports Finished.
 */
using UnityEngine;

public class PaperEdgeButton : MonoBehaviour {
	public Texture2D m_tex2D;
	public Texture2D m_tex2DHover;
	public Texture2D m_tex2DShadow;
	
	public Texture2D m_tex2DBackToMap;
	public Vector2   m_v2BackToMap;  
	private Rect     m_rectBackToMap;
	private GUIStyle m_guiStyleEmpty = new GUIStyle();
	public Texture2D m_tex2DClose;
	public Vector2   m_v2Close;
	private Rect     m_rectClose;
	public Texture2D m_tex2DSoundOn;
	public Texture2D m_tex2DSoundOff;
	public Vector2   m_v2Sound;  
	private Rect     m_rectSoundOn;
	private Rect     m_rectSoundOff;
	public Texture2D m_tex2DRestart;
	public Vector2   m_v2Restart;
	private Rect     m_rectRestart;
	public Texture2D m_tex2DWindow;
	private Rect     m_rectWindow;
	public bool      m_bOpenMenuInsteadOfLoad;
	
	public string    m_strSceneToLoad = "StartMenu"; // default, cane be overwritten in inspector
	
	private GUIStyle m_guiStylePaperEdge;
	private Rect     m_rectPos;  
	
	private bool     m_bPaused;
	private bool     m_bEscapeLastState;
	public  GUIShopNew m_guiShopNew;

	private Rect m_rectItemCount;
	private Rect m_rectLevelName;
	private Rect m_rectYourTime;
	private Rect m_rectTargetTime;
	private GUIStyle m_guiStyleWhite;
	
	public void Awake() {		
		m_guiStylePaperEdge = new GUIStyle();
		m_guiStylePaperEdge.normal.background = m_tex2D;
		m_guiStylePaperEdge.hover.background  = m_tex2DHover;
		
		// The button is anchored at the top-right corner and scaled by the HD divisor; e.g. a
		// 200-pixel texture with divisor 2 becomes a 100 by 100 button at x = Screen.width - 100.
		m_rectPos = new Rect(Screen.width - m_tex2D.width/GUIHelpers.m_fHDDivisor, 0, m_tex2D.width/GUIHelpers.m_fHDDivisor, m_tex2D.height/GUIHelpers.m_fHDDivisor);
		
		if (GUIHelpers.m_guiStyleTextMedium != null) {
			m_guiStyleWhite = new GUIStyle(GUIHelpers.m_guiStyleTextMedium); // main menu must have been loaded
		} else {
			m_guiStyleWhite = new GUIStyle();
		}
		m_guiStyleWhite.alignment = TextAnchor.MiddleLeft;
		m_guiStyleWhite.normal.textColor = Color.white;
		
		// Coming from the stats menu into the achievements menu makes the button return to
		// LevelStatsMenu once; clearing the flag lets later visits use the default scene.
		if (Application.loadedLevelName == "AchievementsMenu" && PlayerProfile.m_bWasInStatsMenu) {
			m_strSceneToLoad = "LevelStatsMenu";
			PlayerProfile.m_bWasInStatsMenu = false;
		}
		setRectangles();
	}
	
	/// <summary>
	/// Rounds to two decimals for display, e.g. 3.14159 becomes 314.159, then 314, then 3.14.
	/// </summary>
	private float fTwoDigits(float _fValue) {
		return Mathf.RoundToInt (_fValue*100f) / 100f;
	}
	
	private void setRectangles() {
		if (m_bOpenMenuInsteadOfLoad) {
			m_rectClose       = GUIHelpers.rectFromVectorTex(m_v2Close, m_tex2DClose);
			m_rectBackToMap   = GUIHelpers.rectFromVectorTex(m_v2BackToMap, m_tex2DBackToMap);
			// The window rectangle is set before the text rectangles because their widths use
			// m_rectWindow.x, the space to the left of the centred window.
			m_rectWindow      = GUIHelpers.rectCenter(m_tex2DWindow);
			m_rectRestart     = GUIHelpers.rectFromVectorTex(m_v2Restart, m_tex2DRestart);
			// The labels stack downward from y = 500 / divisor, each one starting where the
			// previous one ends and each one medium font size tall.
			m_rectLevelName   = new Rect(25f/GUIHelpers.m_fHDDivisor, 500f/GUIHelpers.m_fHDDivisor,               m_rectWindow.x, GUIHelpers.m_iMediumFontSize);
			m_rectItemCount   = new Rect(25f/GUIHelpers.m_fHDDivisor, m_rectLevelName.y  + m_rectLevelName.height, m_rectWindow.x, GUIHelpers.m_iMediumFontSize);
			m_rectYourTime    = new Rect(25f/GUIHelpers.m_fHDDivisor, m_rectItemCount.y  + m_rectItemCount.height,  m_rectWindow.x*2, GUIHelpers.m_iMediumFontSize);
			m_rectTargetTime  = new Rect(25f/GUIHelpers.m_fHDDivisor, m_rectYourTime.y   + m_rectYourTime.height,   m_rectWindow.x, GUIHelpers.m_iMediumFontSize);
			m_rectSoundOn       = GUIHelpers.rectFromVectorTex(m_v2Sound, m_tex2DSoundOn);
			m_rectSoundOff       = GUIHelpers.rectFromVectorTex(m_v2Sound, m_tex2DSoundOff);			
		} else {
			m_tex2DBackToMap = null;
			m_tex2DRestart   = null;
			m_tex2DClose     = null;
			m_tex2DShadow    = null;
			m_tex2DWindow    = null;	
		}
	}
	
	/// <summary>
	/// Time.timeScale is global, so pausing here stops scaled time for every script until this
	/// toggles back or another call resets it to 1.
	/// </summary>
	public void switchPause() {
		m_bPaused = !m_bPaused;
		if (m_bPaused == true) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	private float m_fActualTime;
	
	public void OnGUI() {
		
		GUI.depth = 1;

		if (m_bPaused) {
			
			BonusItemDisplay.openBonusView();			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_tex2DShadow);
			
			// Level numbers below 50 are shown one higher, e.g. 0 as 1; 50 and above are shown
			// unchanged.
			int iLevelID = new LevelID(Application.loadedLevelName, false).iLevelNumber;
			if (iLevelID < 50)
				iLevelID++;
		
			GUI.Label(m_rectLevelName, MenuStrings.strLevel + ": " + iLevelID.ToString (), m_guiStyleWhite);
			
			// The shown time updates only while loading is finished. It uses the stored finish
			// time when one is set and otherwise the time since the level start, and it keeps the
			// last value in between.
			if (PlayerProfile.m_loadingHandler.m_handlerStatus == LoadingHandler.HandlerStatus.Finished) {
				m_fActualTime = (InGameStats.m_fLevelTimeNeeded == 0f) ? fTwoDigits (Time.timeSinceLevelLoad - InGameStats.m_fLevelTimeStart) : fTwoDigits (InGameStats.m_fLevelTimeNeeded);
			}
			
			GUI.Label(m_rectYourTime,   MenuStrings.strYourTime  + ": " + m_fActualTime, m_guiStyleWhite);
			GUI.Label(m_rectTargetTime, MenuStrings.strTargetTime + ": " + InGameStats.m_fDefaultLevelTime, m_guiStyleWhite);
			
			m_rectWindow      = GUI.Window(1, m_rectWindow, showWindow, m_tex2DWindow, m_guiStyleEmpty);	
		}	
		
		// GUI.Button is evaluated first, so the button is still drawn while loading, but clicks do
		// nothing until loading is finished.
		if (GUI.Button(m_rectPos, string.Empty, m_guiStylePaperEdge) && PlayerProfile.m_loadingHandler.m_handlerStatus == LoadingHandler.HandlerStatus.Finished) {			
			
			PlayerProfile.m_buttonClickSound.click();			
			if (!m_bOpenMenuInsteadOfLoad) {
				// A linked shop handles leaving itself, in place of a direct scene load.
				if (m_guiShopNew) {
					m_guiShopNew.tryToLeave();
				} else {
					if (Application.loadedLevelName == "LevelStatsMenu") {
						PlayerProfile.m_bWasInStatsMenu = false;
					}
					PlayerProfile.m_loadingHandler.load(m_strSceneToLoad, false);
				}
			} else {
				switchPause();
			}
		}
		
	}
		
	// Make the contents of the window	 
	private void showWindow(int _iWindowID) {
		
		if (GUI.Button(m_rectClose, m_tex2DClose, m_guiStyleEmpty)) {
			PlayerProfile.m_buttonClickSound.click();
			switchPause();
		}
		
		if (GUI.Button(m_rectBackToMap, m_tex2DBackToMap, m_guiStyleEmpty)) {
			PlayerProfile.m_buttonClickSound.click();
			// Leaving while paused resets the global time scale, which switchPause left at 0.
			Time.timeScale = 1f;
			PlayerProfile.m_loadingHandler.load (LevelID.strMapName(Application.loadedLevelName), false);
		}
		
		if (GUI.Button(m_rectRestart, m_tex2DRestart, m_guiStyleEmpty)) {
			PlayerProfile.m_buttonClickSound.click();
			Time.timeScale = 1f;
			PlayerProfile.m_loadingHandler.load (Application.loadedLevelName, false);
		}
		
		// The rectangle and texture follow the current sound state, and the toggle mutes or
		// restores all audio through the listener volume.
		bool bButtonDown = GUI.Button(PlayerProfile.m_bSoundOn ? m_rectSoundOn : m_rectSoundOff, PlayerProfile.m_bSoundOn ? m_tex2DSoundOn : m_tex2DSoundOff, m_guiStyleEmpty);
		if (bButtonDown) {
			PlayerProfile.m_buttonClickSound.click();
			PlayerProfile.m_bSoundOn = !PlayerProfile.m_bSoundOn;
			AudioListener.volume = PlayerProfile.m_bSoundOn ? 1 : 0;
		}
		
	}
}
