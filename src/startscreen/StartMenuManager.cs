/*
 * Runs the start menu's single actions as public methods, while Start subscribes to the
 * EtceteraAndroidManager alert and review events. Update waits a few seconds, then records an
 * internet-updates choice when none is stored, or when the stored "false" is older than
 * m_iAskAfterMinutes of play time. deleteSaves wipes local, cloud and preference saves but keeps
 * the play-time keys, and a coroutine waits for cloud activity to stop before reloading the start
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartMenuManager : MonoBehaviour
{
	public ToggleButton soundButton;

	public GameObject m_goUIRoot;
	public Reaction m_reactionTryDeleteWindow;

	private bool m_bIsAskForInternetAlert = false;							//status for internet alert
	private bool m_bAsking = false;											//status for asking question

	public int m_iAskAfterMinutes = 30;										//time after we ask again if user does not want to get internet updates
	public float m_fWaitSecondsAskForInternet = 3.0f;						//initial wait time for dialog "get internet updates?"


	public int m_iLaunchCount = 5;
	public int m_iHoursAfterLastPrompt = 2;

	// Use this for initialization
	private void Start()
	{
		tryRate(false);
		EtceteraAndroidManager.alertButtonClickedEvent += ePopupButtonClickedAtStartScreen;
		
		EtceteraAndroidManager.askForReviewDontAskAgainEvent += dontAskAgain;
		

	}

	private void AskForInternetUpdates()
	{
		m_bIsAskForInternetAlert = true;
		// The flag is set first because the handler ignores calls while it is false; passing the
		// yes label stores "true" directly.
		ePopupButtonClickedAtStartScreen(MenuStrings.strYes);
	}

	private void ePopupButtonClickedAtStartScreen(string _strButton)		//called after each alert
	{
		// Other alerts raised through the same event leave the preference untouched.
		if (!m_bIsAskForInternetAlert)
			return;

		if (_strButton == MenuStrings.strYes)
		{
			PlayerPrefs.SetString("getInternetUpdates", "true");
		}
		else if (_strButton == MenuStrings.strNo)
		{
			PlayerPrefs.SetString("getInternetUpdates", "false");
		}

		// Cleared after any label, so an unrecognised button still ends this question without
		// storing a choice.
		m_bIsAskForInternetAlert = false;
	}

	public void buttonClickSound()
	{
		PlayerProfile.m_buttonClickSound.click();
	}
	public void toggleSound()
	{
		PlayerProfile.m_bSoundOn = !PlayerProfile.m_bSoundOn;
		soundButton.setState(PlayerProfile.m_bSoundOn);
		AudioListener.volume = (PlayerProfile.m_bSoundOn ? 1 : 0);
	}
	public void loadWebsite()
	{
		Application.OpenURL(MenuStrings.strWebsiteURL);
	}
	public void tryDeleteWindow()
	{
		m_reactionTryDeleteWindow.react();
	}
	public void deleteSaves()
	{
		Debug.Log("delete all");
		SaveLoad.DeleteAll(new string[] { ".sav", ".daw" });
		GPGSSaveLoad.Delete<SaveDataPlayer>(null, "PlayerProfile");
		CloudManager.s_iArea = -1;
		LoadingHandler.updatePlayTime();
		// Takes the larger of the two stored play times after updatePlayTime, so the wipe does not
		// lower the value restored below.
		float floatTime = Mathf.Max(PlayerPrefs.GetFloat("playTime"), P31Prefs.getFloat("playTime"));
		float floatLastSavedTime = PlayerPrefs.GetFloat("lastTimePoint");
		string strFirstStart = PlayerPrefs.GetString("firstStartTime");

		Debug.Log(" playerprefs delete all");
		// Set before DeleteAll so that Update, finding the internet-updates key gone, does not ask
		// again before the reload.
		m_bAsking = true;
		PlayerPrefs.DeleteAll();
		EtceteraAndroid.resetAskForReview();

		PlayerPrefs.SetFloat("playTime", floatTime);
		PlayerPrefs.SetFloat("lastTimePoint", floatLastSavedTime);
		PlayerPrefs.SetString("firstStartTime", strFirstStart);

		
		StartCoroutine(delayDelete());
	}
	IEnumerator delayDelete()
	{
		// Yields one frame at a time until cloud activity stops, so the reload does not start
		// while cloud work is running.
		while (CloudActivity.bIsActive())
		{
			yield return 0;
		}

		Debug.Log("load start screen");
		PlayerProfile.m_loadingHandler.load("StartScreen", true);

		UnityEngine.Object[] gobjAll = FindObjectsOfType(typeof(GameObject));
		for (int i = 0; i < gobjAll.Length; i++)
		{
			// Only the sound and music objects are destroyed, matched by name; everything else is
			// left to the scene reload.
			if (((GameObject)gobjAll[i]).name == "SoundManager" || ((GameObject)gobjAll[i]).name == "music")
			{
				Destroy(gobjAll[i]);
			}
		}
		StaticMusic.m_bMusicLoaded = false;


		Debug.Log("finished deleting all");
	}
	private void Update()
	{
		// Example with 30 minutes: a stored "false" is asked again once playTime exceeds
		// lastAskTime by more than 1800 seconds. While the condition fails, the else branch counts
		// the wait down by frame time.
		if (m_fWaitSecondsAskForInternet <= 0f
			&& (!PlayerPrefs.HasKey("getInternetUpdates")
				|| (PlayerPrefs.GetString("getInternetUpdates") == "false" && PlayerPrefs.GetFloat("playTime") - PlayerPrefs.GetFloat("lastAskTime") > m_iAskAfterMinutes * 60)))
		{
			if (!m_bAsking)
			{
				// lastAskTime is stamped with the current play time, and m_bAsking stops the
				// question from repeating in this scene.
				PlayerPrefs.SetFloat("lastAskTime", PlayerPrefs.GetFloat("playTime"));
				AskForInternetUpdates();
				m_bAsking = true;
			}
		}
		else
			m_fWaitSecondsAskForInternet -= Time.deltaTime;
	}

	public void mailTo()
	{
	}
	public void tryRate()
	{
		tryRate(true);
	}
	public void dontAskAgain()
	{
		PlayerPrefs.SetString("dontAskForReview", "true");
	}
	public void tryRate(bool _bForce)
	{
		if (_bForce)
		{
			// A forced rating opens the review page directly once the user has chosen not to be
			// asked again; otherwise it shows the prompt at once.
			if (PlayerPrefs.HasKey("dontAskForReview"))
				EtceteraAndroid.openReviewPageInPlayStore(false);
			else
				EtceteraAndroid.askForReviewNow(MenuStrings.strAskForReviewTitle, MenuStrings.strAskForReviewMsg, false);

			PlayerPrefs.SetString("mailwin", "false");
		}
		else
		{
			// Unforced calls pass the inspector launch count and hours to askForReview, which
			// decides whether to prompt.
			EtceteraAndroid.askForReview(m_iLaunchCount, 2, m_iHoursAfterLastPrompt, MenuStrings.strAskForReviewTitle, MenuStrings.strAskForReviewMsg, false);
		}
	}

	public void loadFacebook()
	{
		Application.OpenURL(MenuStrings.strLinkFacebook);
	}
}
