/*
 * Boots the start scene. Awake hands the fonts to GUIHelpers, publishes the scene's loading
 * handler and click sound through PlayerProfile statics that the menu classes read, and seeds the
 * play-time keys. After the first frame has ended, Update asks the loading handler for the next
 * scene whenever its status is Finished. The static achievement methods reconcile platform
 * achievements with the local list.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System;
using System.Collections.Generic;

public class StartScreen : MonoBehaviour
{
	public Font[] m_arrayFontsIPad;
	public Font[] m_arrayFontsIPhone3GS;
	public Font[] m_arrayFontsIPhone4;
	public Font[] m_arrayFontsIPadRetina;
	
	public LoadingHandler m_loadingHandler;

	public ButtonClickSound m_buttonClickSound;

	private bool m_bWaited;
	
	private void Awake()
	{
		GUIHelpers.init(m_arrayFontsIPhone3GS, m_arrayFontsIPhone4, m_arrayFontsIPad, m_arrayFontsIPadRetina);
		PlayerProfile.m_loadingHandler = m_loadingHandler;
		PlayerProfile.m_buttonClickSound = m_buttonClickSound;
		
		connectGameCenter();
		
		// lastTimePoint is reset to this session's time, playTime is set to 0 only when it is
		// missing or negative, and firstStartTime is written once in a culture-invariant format.
		PlayerPrefs.SetFloat("lastTimePoint", Time.time);
		if (!PlayerPrefs.HasKey("playTime") || PlayerPrefs.GetFloat("playTime") < 0)
			PlayerPrefs.SetFloat("playTime", 0);
		if (!PlayerPrefs.HasKey("firstStartTime"))
			PlayerPrefs.SetString("firstStartTime", DateTimeOffset.Now.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));

		DisplayTraces.addMessage("PlayTime: " + PlayerPrefs.GetFloat("playTime"));
	}

	private void connectGameCenter()
	{
	}

	static private void processUserAuthentication(bool _bSuccess)
	{
		if (_bSuccess)
		{
			Debug.Log ("Authenticated, checking achievements");

			// Request loaded achievements, and register a callback for processing them
			Social.LoadAchievements(processLoadedAchievements);
		}
		else
			Debug.Log("Failed to authenticate");
	}

	static public void processLoadedAchievements(IAchievement[] _arAchievements)
	{
		List<MenuStrings.enumAchieve> arAchievementsComplete = new List<MenuStrings.enumAchieve>(12);
		if (_arAchievements.Length != 0)
		{
			Debug.Log("Got " + _arAchievements.Length + " achievements");
			for (int i = 0; i < _arAchievements.Length; i++)
			{
				// Completed platform achievements are recorded locally with their report date and
				// kept for the comparison below.
				MenuStrings.enumAchieve enumAchieve = (MenuStrings.enumAchieve)MenuStrings.iIndexFromAndroidAchieveID(_arAchievements[i].id);
				if (_arAchievements[i].completed)
				{
					arAchievementsComplete.Add(enumAchieve);
					PlayerProfile.setAchievement((int)enumAchieve, _arAchievements[i].lastReportedDate);
				}
			}
		}
		
		if(PlayerProfile.m_arrayAchievements != null)
		{
			for (int iListAchievements = 0; iListAchievements < PlayerProfile.m_arrayAchievements.Length; iListAchievements++)
			{
				AchievementBrabeTia achievementInList = PlayerProfile.m_arrayAchievements[iListAchievements];
				if (achievementInList.bAchieved)
				{
					// Locally achieved entries that the platform did not list as complete are
					// reported at 100 percent; with an empty platform list, every achieved entry
					// is reported.
					if(!arAchievementsComplete.Contains(achievementInList.m_enumStringTitle))
					{
						string achieveId = achievementInList.strID();
						Social.ReportProgress(achieveId, 100.0, (bool result) => {
							if (result)
								Debug.Log("Refreshed " + achieveId);
							else
								Debug.Log("Failed to report "+ achieveId);
						});
					}
				}
			}
		}
		else
		{
			Debug.LogError("PlayerProfile.m_arrayAchievements not initialized!");
		}
	}
	
	private IEnumerator Start()
	{
		// m_bWaited holds Update back until the first frame has ended.
		yield return new WaitForEndOfFrame();
		m_bWaited = true;
	}
	
	private void Update()
	{
		if (m_bWaited)
		{
			if (Application.isEditor)
				PlayerPrefs.SetString("getInternetUpdates", "true");
			
			// Runs every frame while the handler reports Finished; in the editor the
			// internet-updates preference is forced to "true" first.
			if (PlayerProfile.m_loadingHandler.m_handlerStatus == LoadingHandler.HandlerStatus.Finished)
				PlayerProfile.m_loadingHandler.load("AtlasSwitch", false);
		}
	}
}
