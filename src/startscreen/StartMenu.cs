/*
 * Draws the start menu with the immediate-mode GUI. It has a main button column and either an
 * options panel or a map-choice panel that slides in as the main group slides down, plus a modal
 * prompt that wipes save data. Start places and scales the button rectangles once through
 * GUIHelpers, and OnGUI redraws everything on each call from that state. m_bHideMainMenu moves the
 * main group toward m_fYOffsetForGroups, and m_bShowMaps picks which panel follows it. While the
 * delete prompt is open, bClickable discards clicks on the buttons routed through it, and scene
 * changes go through the loading handler held on PlayerProfile.
 */
using UnityEngine;
using System.Collections;

public class StartMenu : MonoBehaviour
{

	/// <summary>
	/// Each button pairs an inspector texture with a position vector, and setRectangles derives the
	/// private rect from both through GUIHelpers, so to move a button you edit the vector, not the
	/// rect.
	/// </summary>
	public Texture2D m_tex2DStart;
	public Vector2 m_v2Start;
	private Rect m_rectStart;

	public Texture2D m_tex2DShop;
	public Vector2 m_v2Shop;
	private Rect m_rectShop;

	public Texture2D m_tex2DAchievementscreen;
	public Vector2 m_v2Achievementscreen;
	private Rect m_rectAchievementscreen;

	public Texture2D m_tex2DOptions;
	public Vector2 m_v2Options;
	private Rect m_rectOptions;

	public Texture2D m_tex2DWebsite;
	public Vector2 m_v2Website;
	private Rect m_rectWebsite;

	public Texture2D m_tex2DCredits;
	public Vector2 m_v2Credits;
	private Rect m_rectCredits;

	public Texture2D m_tex2DMail;
	public Texture2D m_tex2DMailInactive;
	public Vector2 m_v2Mail;
	private Rect m_rectMail;

	public Texture2D m_tex2DReview;
	public Texture2D m_tex2DReviewInactive;
	public Vector2 m_v2Review;
	private Rect m_rectReview;

	public Texture2D m_tex2DDelete;
	public Vector2 m_v2Delete;
	private Rect m_rectDelete;

	public Texture2D m_tex2DSound;
	public Texture2D m_tex2DSoundOff;
	public Vector2 m_v2Sound;
	private Rect m_rectSound;
	/// <summary>
	/// Shares m_v2Sound with m_rectSound but takes its size from the off texture; showOptions picks
	/// one of the pair from PlayerProfile.m_bSoundOn.
	/// </summary>
	private Rect m_rectSoundOff;

	public Texture2D m_tex2DFaceBook;
	public Texture2D m_tex2DFaceBookInactive;
	public Texture2D m_tex2DFaceBookLoggedIn;
	public Vector2 m_v2FaceBook;
	private Rect m_rectFaceBook;

	public Texture2D m_tex2DBack;
	public Vector2 m_v2Back;
	private Rect m_rectBack;

	/// <summary>
	/// m_bHideMainMenu slides the main group down and brings a panel up; m_bShowMaps chooses the
	/// map panel over the options panel. Button handlers set both flags, and every OnGUI call reads
	/// them.
	/// </summary>
	private bool m_bHideMainMenu = false;
	private bool m_bShowMaps = false;

	public Texture2D m_tex2DWindow;
	private Rect m_rectWindow;
	public Texture2D m_tex2DShadow;
	public Texture2D m_tex2DBtnYes;
	public Vector2 m_v2BtnYes;
	private Rect m_rectBtnYes;
	public Texture2D m_tex2DBtnNo;
	public Vector2 m_v2BtnNo;
	private Rect m_rectBtnNo;

	public Texture2D m_tex2DWorldmap;
	public Vector2 m_v2Worldmap;
	private Rect m_rectWorldmap;
	private GUIContent m_guiConWorldmap;

	public Texture2D m_tex2DBonusmap;
	public Vector2 m_v2Bonusmap;
	private Rect m_rectBonusmap;
	private GUIContent m_guiConBonusmap;



	/// <summary>
	/// Holds an inspector value in unscaled units; setRectangles divides it in place by
	/// GUIHelpers.m_fHDDivisor, so after Start it is the scaled slide distance shared by all three
	/// groups.
	/// </summary>
	public float m_fYOffsetForGroups = 200.0f;

	private Rect m_rectMainGroup;
	private Rect m_rectOptionGroup;
	private Rect m_rectMapGroup;

	/// <summary>
	/// While true, bClickable turns every gated click into false and showDeletePrompt draws the
	/// modal window; only the No button sets it back to false.
	/// </summary>
	private bool m_bShowDeletePrompt = false;

	/// <summary>
	/// Inspector rectangle for the prompt label in window coordinates; setRectangles replaces it
	/// with each component divided by the HD divisor.
	/// </summary>
	public Rect m_rectWindowText;

	private GUIStyle m_guiStyleEmpty = new GUIStyle();
	private GUIStyle m_guiStyleMaps = new GUIStyle();

	/// <summary>
	/// Lerp factor applied on each OnGUI call; 0.01 moves the main group one hundredth of the
	/// remaining distance per call.
	/// </summary>
	public float m_fGUIMoveSpeed = 0.01f;
	/// <summary>
	/// Snap threshold: once the group is closer than this to its target, it is set exactly and the
	/// easing stops.
	/// </summary>
	private float m_fSmallNum = 1f;



	public int m_iLaunchCount = 5;
	public int m_iHoursAfterLastPrompt = 2;

	public void Start()
	{
		// Unloading, collecting, waiting for finalizers and then unloading again lets the second
		// unload release assets that were freed only by finalizers.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		Resources.UnloadUnusedAssets();



		tryRate(false);

		// Must run before the first OnGUI, because every draw call reads the rectangles computed
		// here.
		setRectangles();
	}

	private void setRectangles()
	{
		m_rectStart = GUIHelpers.rectFromVectorTexCenteredX(m_v2Start, m_tex2DStart);
		m_rectShop = GUIHelpers.rectFromVectorTexCenteredX(m_v2Shop, m_tex2DShop);
		m_rectAchievementscreen = GUIHelpers.rectFromVectorTexCenteredX(m_v2Achievementscreen, m_tex2DAchievementscreen);
		m_rectWebsite = GUIHelpers.rectFromVectorTexCenteredX(m_v2Website, m_tex2DWebsite);
		m_rectOptions = GUIHelpers.rectFromVectorTexCenteredX(m_v2Options, m_tex2DOptions);
		m_rectReview = GUIHelpers.rectFromVectorTexCenteredX(m_v2Review, m_tex2DReview);
		m_rectMail = GUIHelpers.rectFromVectorTexCenteredX(m_v2Mail, m_tex2DMail);
		m_rectCredits = GUIHelpers.rectFromVectorTexCenteredX(m_v2Credits, m_tex2DCredits);
		m_rectDelete = GUIHelpers.rectFromVectorTexCenteredX(m_v2Delete, m_tex2DDelete);
		m_rectSound = GUIHelpers.rectFromVectorTexCenteredX(m_v2Sound, m_tex2DSound);
		m_rectSoundOff = GUIHelpers.rectFromVectorTexCenteredX(m_v2Sound, m_tex2DSoundOff);
		m_rectFaceBook = GUIHelpers.rectFromVectorTexCenteredX(m_v2FaceBook, m_tex2DFaceBook);
		m_rectBack = GUIHelpers.rectFromVectorTexCenteredX(m_v2Back, m_tex2DBack);





		// The map buttons get a rect twice the texture size so that the caption, which
		// m_guiStyleMaps draws below the image, fits inside the button.
		m_rectWorldmap = GUIHelpers.rectFromVectorTexCenteredX(m_v2Worldmap, new Vector2(m_tex2DWorldmap.width * 2, m_tex2DWorldmap.height * 2));
		m_guiConWorldmap = new GUIContent(MenuStrings.strNormalWorld, m_tex2DWorldmap);

		m_rectBonusmap = GUIHelpers.rectFromVectorTexCenteredX(m_v2Bonusmap, new Vector2(m_tex2DBonusmap.width * 2, m_tex2DBonusmap.height * 2));
		m_guiConBonusmap = new GUIContent(MenuStrings.strBonusWorld, m_tex2DBonusmap);

		m_guiStyleMaps = new GUIStyle(GUIHelpers.m_guiStyleTextMedium);
		m_guiStyleMaps.stretchWidth = true;
		m_guiStyleMaps.stretchHeight = true;
		m_guiStyleMaps.imagePosition = ImagePosition.ImageAbove;
		m_guiStyleMaps.wordWrap = false;
		m_guiStyleMaps.clipping = TextClipping.Overflow;
		m_guiStyleMaps.alignment = TextAnchor.LowerCenter;
		m_guiStyleMaps.normal.textColor = Color.black;




		// Scales the offset in place; the option and map groups start one offset below the top,
		// while the main group starts at zero.
		m_fYOffsetForGroups = m_fYOffsetForGroups / GUIHelpers.m_fHDDivisor;
		m_rectMainGroup = new Rect(0, 0, Screen.width, Screen.height);
		m_rectOptionGroup = new Rect(0, m_fYOffsetForGroups, Screen.width, Screen.height);
		m_rectMapGroup = new Rect(0, m_fYOffsetForGroups, Screen.width, Screen.height);


		// The confirm window is centred on screen, while Yes and No use uncentred placement
		// because GUI.Window content is laid out in the window's own coordinates.
		m_rectWindow = GUIHelpers.rectCenter(m_tex2DWindow);
		m_rectBtnYes = GUIHelpers.rectFromVectorTex(m_v2BtnYes, m_tex2DBtnYes);
		m_rectBtnNo = GUIHelpers.rectFromVectorTex(m_v2BtnNo, m_tex2DBtnNo);

		m_rectWindowText = new Rect(m_rectWindowText.x / GUIHelpers.m_fHDDivisor, m_rectWindowText.y / GUIHelpers.m_fHDDivisor, m_rectWindowText.width / GUIHelpers.m_fHDDivisor, m_rectWindowText.height / GUIHelpers.m_fHDDivisor);

	}

	private void tryRate(bool _bForce)
	{
	}
	IEnumerator showMailWin(int _iSeconds)
	{
		yield return new WaitForSeconds(_iSeconds);
	}

	/// <summary>
	/// The button call is evaluated as the argument, so each button is still drawn while the delete
	/// prompt is open; only its click result is discarded.
	/// </summary>
	public bool bClickable(bool _bValue)
	{
		if (m_bShowDeletePrompt)
			return false;

		return _bValue;
	}



	public void OnGUI()
	{
		GUI.contentColor = Color.black;
		GUILayout.Label(Screen.width.ToString() + " - " + Screen.height.ToString());
		GUI.contentColor = Color.white;

		// This fixed-position button sits outside bClickable and the slide groups, so it stays
		// active behind the delete prompt and loads the level directly rather than through the
		// loading handler.
		if (GUI.Button(new Rect(10, 10, 200, 200), "Start"))
		{
			Application.LoadLevel("level_00_00");
		}

		if (m_bHideMainMenu)
		{
			// Eases toward the offset, and CeilToInt keeps each step at least one pixel upward.
			// Example with offset 200 and speed 0.01: y 0 gives Lerp 2.0, y 2 gives 3.98 rounded
			// to 4, and once y is within m_fSmallNum it snaps to 200.
			if (m_rectMainGroup.y != m_fYOffsetForGroups)
			{
				m_rectMainGroup.y = Mathf.CeilToInt(Mathf.Lerp(m_rectMainGroup.y, m_fYOffsetForGroups, m_fGUIMoveSpeed));
				if (Mathf.Abs(m_rectMainGroup.y - m_fYOffsetForGroups) < m_fSmallNum)
					m_rectMainGroup.y = m_fYOffsetForGroups;
			}
		}
		else
		{
			if (m_rectMainGroup.y != 0f)
			{
				// FloorToInt mirrors the ceiling above, so the return trip also moves at least one
				// pixel per call toward zero.
				m_rectMainGroup.y = Mathf.FloorToInt(Mathf.Lerp(m_rectMainGroup.y, 0f, m_fGUIMoveSpeed));
				if (Mathf.Abs(m_rectMainGroup.y) < m_fSmallNum)
					m_rectMainGroup.y = 0f;
			}
		}
		// Draw order matters: the main menu comes first, then the chosen panel, and the delete
		// prompt last so its shadow covers the buttons drawn before it.
		GUI.depth = 10;
		showMenu();

		if (!m_bShowMaps)
			showOptions();
		else
			showMaps();

		showDeletePrompt();
	}

	private void showMenu()
	{
		// All main button rects are relative to this group, so changing m_rectMainGroup.y moves
		// the whole column at once.
		GUI.BeginGroup(m_rectMainGroup);

		if (bClickable(GUI.Button(m_rectOptions, m_tex2DOptions, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			m_bHideMainMenu = true;
			m_bShowMaps = false;
		}
		if (bClickable(GUI.Button(m_rectWebsite, m_tex2DWebsite, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			Application.OpenURL(MenuStrings.strWebsiteURL);
		}

		if (bClickable(GUI.Button(m_rectStart, m_tex2DStart, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			m_bShowMaps = true;
			m_bHideMainMenu = true;
		}
		if (bClickable(GUI.Button(m_rectShop, m_tex2DShop, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			loadLevelSoon("Shop");
		}
		if (bClickable(GUI.Button(m_rectAchievementscreen, m_tex2DAchievementscreen, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			loadLevelSoon("AchievementsMenu");
		}




		GUI.EndGroup();
	}

	private void showOptions()
	{
		// Subtracting the main group's y makes this panel move against it: with the main group at
		// 0 the panel sits at the offset, and with the main group at the offset the panel sits at
		// 0.
		Rect rectNew = new Rect(m_rectOptionGroup);
		rectNew.y -= m_rectMainGroup.y;
		GUI.BeginGroup(rectNew);

		// Review, mail and the social button are drawn with inactive textures and only play the
		// error sound.
		if (bClickable(GUI.Button(m_rectReview, m_tex2DReviewInactive, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.error();
		}
		if (bClickable(GUI.Button(m_rectMail, m_tex2DMailInactive, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.error();
		}
		if (bClickable(GUI.Button(m_rectCredits, m_tex2DCredits, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			loadLevelSoon("Credits");
		}
		if (bClickable(GUI.Button(m_rectDelete, m_tex2DDelete, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			m_bShowDeletePrompt = true;
		}
		// Both the rect and the texture follow the current sound flag; a click flips the shared
		// flag and sets the global listener volume to 1 or 0 to match.
		if (bClickable(GUI.Button(PlayerProfile.m_bSoundOn ? m_rectSound : m_rectSoundOff, PlayerProfile.m_bSoundOn ? m_tex2DSound : m_tex2DSoundOff, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			PlayerProfile.m_bSoundOn = !PlayerProfile.m_bSoundOn;
			AudioListener.volume = (PlayerProfile.m_bSoundOn ? 1 : 0);
		}
		if (bClickable(GUI.Button(m_rectFaceBook, m_tex2DFaceBookInactive, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.error();
		}

		if (bClickable(GUI.Button(m_rectBack, m_tex2DBack, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			m_bHideMainMenu = false;
		}

		GUI.EndGroup();
	}

	private void showMaps()
	{
		Rect rectNew = new Rect(m_rectMapGroup);
		rectNew.y -= m_rectMainGroup.y;
		GUI.BeginGroup(rectNew);

		// Each map button is a GUIContent with an image and a caption, styled by m_guiStyleMaps;
		// the back button reuses m_rectBack, so it appears in the same place in both panels.
		if (bClickable(GUI.Button(m_rectWorldmap, m_guiConWorldmap, m_guiStyleMaps)))
		{
			PlayerProfile.m_buttonClickSound.click();
			loadLevelSoon("WorldMap");
		}

		if (bClickable(GUI.Button(m_rectBack, m_tex2DBack, m_guiStyleEmpty)))
		{
			PlayerProfile.m_buttonClickSound.click();
			m_bHideMainMenu = false;
		}

		if (bClickable(GUI.Button(m_rectBonusmap, m_guiConBonusmap, m_guiStyleMaps)))
		{
			PlayerProfile.m_buttonClickSound.click();
			loadLevelSoon("BonusMap");
		}



		GUI.EndGroup();
	}

	private void showDeletePrompt()
	{
		if (m_bShowDeletePrompt)
		{
			// The shadow texture is stretched over the whole screen before the window to cover the
			// menu. The rect that GUI.Window returns is stored back, and showWindow draws the
			// content.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_tex2DShadow);
			m_rectWindow = GUI.Window(1, m_rectWindow, showWindow, m_tex2DWindow, m_guiStyleEmpty);
		}
	}


	private void showWindow(int _iWindowID)
	{
		GUI.Label(m_rectWindowText, MenuStrings.strDelete, GUIHelpers.m_guiStyleTextMedium);

		if (GUI.Button(m_rectBtnYes, m_tex2DBtnYes, m_guiStyleEmpty))
		{
			// Removes the save files under the persistent data path; deleteFile skips any file
			// that is missing.
			deleteFile("PlayerProfile.sav");
			deleteFile("SaveDataShop.sav");
			deleteFile("Ballon.daw");
			deleteFile("Basket.daw");

			// Play time is brought up to date, read out and written back after DeleteAll so it
			// survives the wipe. Example: stored playTime 100, lastTimePoint 20 and 50 seconds
			// since startup give 130, and lastTimePoint becomes 50.
			PlayerPrefs.SetFloat("playTime", PlayerPrefs.GetFloat("playTime") + Time.realtimeSinceStartup - PlayerPrefs.GetFloat("lastTimePoint"));
			PlayerPrefs.SetFloat("lastTimePoint", Time.realtimeSinceStartup);
			float floatTime = PlayerPrefs.GetFloat("playTime");
			float floatLastSavedTime = PlayerPrefs.GetFloat("lastTimePoint");

			PlayerPrefs.DeleteAll();

			PlayerPrefs.SetFloat("playTime", floatTime);
			PlayerPrefs.SetFloat("lastTimePoint", floatLastSavedTime);

			// The start screen is reloaded through the loading handler. Then every GameObject
			// without a LoadingHandler component is destroyed, so the handler object itself is
			// kept.
			PlayerProfile.m_loadingHandler.load("StartScreen", true);

			UnityEngine.Object[] gobjAll = FindObjectsOfType(typeof(GameObject));
			for (int i = 0; i < gobjAll.Length; i++)
			{
				if (!((GameObject)gobjAll[i]).GetComponent<LoadingHandler>())
					Destroy(gobjAll[i]);
			}
			// Resets the shared music flag after the music objects were destroyed along with the
			// rest.
			StaticMusic.m_bMusicLoaded = false;
		}
		if (GUI.Button(m_rectBtnNo, m_tex2DBtnNo, m_guiStyleEmpty))
		{
			m_bShowDeletePrompt = false;
		}
	}

	public static void deleteFile(string _strFileName)
	{
		// Paths resolve inside Application.persistentDataPath, and the existence check makes
		// deleting an absent file a no-op.
		string strPath = Application.persistentDataPath + "/" + _strFileName;
		if (System.IO.File.Exists(strPath))
		{
			System.IO.File.Delete(strPath);
		}
	}


	/// <summary>
	/// Menu navigation passes false to the loading handler, while the delete path passes true.
	/// </summary>
	private void loadLevelSoon(string _strLevel)
	{
		PlayerProfile.m_loadingHandler.load(_strLevel, false);
	}
}
