// The start: does the engine's part. It creates the objects that each scene of the boot chain holds, with the
// values the game's inspector would give them, and steps frames from StartScreen to the start menu.
using System;
using UnityEngine;

/// <summary>
/// Each private builder fills one scene. create picks one by exact, case-sensitive name, and any
/// other scene name builds nothing, so that scene loads with no objects from here.
/// </summary>
public static class Scenes
{
	// the scene objects; Engine.SceneLoader calls this for every scene that the game loads
	public static void create(string _strScene)
	{
		switch (_strScene)
		{
		case "StartScreen": startScreen(); break;
		case "AtlasSwitch": atlasSwitch(); break;
		case "Music": music(); break;
		case "StartMenu": startMenu(); break;
		}
	}

	// an object as a scene holds it: its values are set before Awake
	public static T make<T>(string _strName, Action<T> _setup = null, Transform _transParent = null) where T : Component
	{
		GameObject go = new GameObject(_strName);
		// The object is inactive before AddComponent, so the new component's Awake waits until
		// SetActive(true) below, after _setup has filled its fields.
		go.SetActive(false);
		// The parent is set while the object is inactive, so an inactive parent keeps the
		// component's Awake waiting even after the object's own activation.
		if (_transParent != null)
			go.transform.parent = _transParent;
		T component = go.AddComponent<T>();
		// A null setup leaves the fields at their defaults, as for LoadingHandler and
		// AtlasPreserve.
		if (_setup != null)
			_setup(component);
		// Awake runs here for the component and anything setup added, unless an ancestor is
		// inactive.
		go.SetActive(true);
		return component;
	}

	public static AudioClip clip(string _strName, float _fSeconds)
	{
		// Length in samples is seconds times 44100, truncated by the cast: 0.2 s gives 8820 and 1
		// s gives 44100, in two channels.
		AudioClip audioClip = AudioClip.Create(_strName, (int)(_fSeconds * 44100), 2, 44100, false, false);
		audioClip.name = _strName;
		return audioClip;
	}

	private static void startScreen()
	{
		// Each make call runs Awake before it returns, so the handler and the sound manager are
		// awake before StartScreen receives them in its setup.
		LoadingHandler loadingHandler = make<LoadingHandler>("LoadingHandler");
		ButtonClickSound buttonClickSound = make<ButtonClickSound>("SoundManager", s =>
		{
			// Added inside setup, the AudioSource is already on the object when ButtonClickSound's
			// Awake runs.
			s.gameObject.AddComponent<AudioSource>();
			s.m_audioClick = clip("click", 0.2f);
			s.m_audioError = clip("error", 0.4f);
			s.m_audioCheat = clip("cheat", 1f);
			// With an empty array, Length is 0 and loops do nothing, where null would throw.
			s.m_arraySfx = new AudioClip[0];
		});
		make<StartScreen>("StartScreen", s =>
		{
			// The chained assignment gives all four fields the same empty array instance.
			s.m_arrayFontsIPad = s.m_arrayFontsIPadRetina = s.m_arrayFontsIPhone3GS = s.m_arrayFontsIPhone4 = new Font[0];
			s.m_loadingHandler = loadingHandler;
			s.m_buttonClickSound = buttonClickSound;
		});
		make<LoadPlayerProfile>("LoadPlayerProfile", p =>
		{
			// Twelve prices, from index 0 at 0 up to index 11 at 100.
			p.m_arrayIntPriceShop = new int[] { 0, 5, 10, 15, 20, 25, 30, 40, 50, 60, 80, 100 };
			p.m_iSkinsUnlocked = 1;
			p.m_iStars = 0;
			p.m_arrayIntLevelProgress = new int[] { 0, 50 };
			// Length c_iLastBonusLevel + 1 makes indices 0 through c_iLastBonusLevel valid. The
			// times array copies that length.
			p.m_arraySaveDataLevel = new SaveDataLvl[PlayerProfile.c_iLastBonusLevel + 1];
			p.m_arrayLevelTimes = new float[p.m_arraySaveDataLevel.Length];
			for (int i = 0; i < p.m_arraySaveDataLevel.Length; ++i)
			{
				p.m_arraySaveDataLevel[i] = new SaveDataLvl();
				// Every tenth level after 0 gets twice its index: i = 10 gives 20 and i = 20 gives
				// 40. Every other level, and level 0, gives 0.
				p.m_arraySaveDataLevel[i].m_iUnlockValue = i > 0 && i % 10 == 0 ? i * 2 : 0;
				// 60 plus the index: level 0 has 60 and level 5 has 65.
				p.m_arrayLevelTimes[i] = 60f + i;
			}
			p.m_arrayAchievements = new AchievementBrabeTia[]
			{
				achievement<AchievementDistance>(MenuStrings.enumAchieve.strAchieveEdgeOfTheWorld, 100000),
				achievement<AchievementProgress>(MenuStrings.enumAchieve.strAchieveTraveler, 10),
				achievement<AchievementProgress>(MenuStrings.enumAchieve.strAchieveExplorer, 25),
				achievement<AchievementProgress>(MenuStrings.enumAchieve.strAchieveDiscoverer, 49),
				achievement<AchievementStars>(MenuStrings.enumAchieve.strAchieveStargazer, 30),
				achievement<AchievementStars>(MenuStrings.enumAchieve.strAchieveAstronomer, 70),
				achievement<AchievementStars>(MenuStrings.enumAchieve.strAchieveAstronaut, 135),
				achievement<AchievementTime>(MenuStrings.enumAchieve.strAchieveNovicePilot, 600),
				achievement<AchievementTime>(MenuStrings.enumAchieve.strAchieveExperiencedPilot, 3600),
				achievement<AchievementTime>(MenuStrings.enumAchieve.strAchieveVeteranPilot, 36000),
				achievement<AchievementWind>(MenuStrings.enumAchieve.strAchieveTradeWind, 1000),
				achievement<AchievementTwister>(MenuStrings.enumAchieve.strAchieveWhirlwind, 100),
			};
		});
	}

	private static AchievementBrabeTia achievement<T>(MenuStrings.enumAchieve _enumTitle, int _iCondition) where T : AchievementBrabeTia
	{
		// The GameObject takes the enum member's name, such as strAchieveTraveler.
		T achievement = Engine.Prefab(new GameObject(_enumTitle.ToString())).AddComponent<T>();
		achievement.m_enumStringTitle = _enumTitle;
		// _enumTitle + 1 is the next enum member, so each title in MenuStrings.enumAchieve must be
		// followed directly by its description.
		achievement.m_enumStringDesc = _enumTitle + 1;
		achievement.m_iCondition = _iCondition;
		return achievement;
	}

	private static void atlasSwitch()
	{
		AtlasPreserve atlasPreserve = make<AtlasPreserve>("AtlasPreserve");
		make<ReferenceSwitcher>("AtlasSwitch", r =>
		{
			// The resources and conditions below are parented here. While the switcher is still
			// inactive in its own setup, their Awake waits until its make call activates it.
			Transform trans = r.transform;
			r.m_strBasePath = "Atlases/";
			r.m_arBasePath = new BasePathSwitch[0];
			r.m_atlasPreserve = atlasPreserve;
			ReferenceSwitch referenceSwitch = new ReferenceSwitch();
			referenceSwitch.name = "GUI";
			// Each of these is built and woken as a child, which defers its Awake, and is then
			// stored in the plain ReferenceSwitch object.
			referenceSwitch.m_atlasResource = make<UIAtlasResource>("GUIAtlas", null, trans);
			referenceSwitch.m_uiFontResource = make<UIFontResource>("GUIFont", null, trans);
			referenceSwitch.m_strBasePath = "GUI/";
			referenceSwitch.m_strAtlasDefaultPath = "SD/GUIAtlas";
			referenceSwitch.m_strFontDefaultPath = "SD/GUIFont";
			Replacement replacement = new Replacement();
			replacement.name = "HD";
			replacement.m_strReplacementAtlasPath = "HD/GUIAtlas";
			replacement.m_strReplacementFontPath = "HD/GUIFont";
			replacement.m_arConditions = new PlatformCondition[]
			{
				make<ResolutionCondition>("HD", c =>
				{
					c.m_platform = PlatformSwitch.Platform.Android;
					c.m_iHeight = 720;
					// The height has to be 720 or more.
					c.m_heightCondition = ConditionOperator.GreaterEqual;
					c.m_widthCondition = ConditionOperator.Greater;
				}, trans),
				make<IPhoneGenerationCondition>("Retina", c => c.m_arIphoneGeneration = new iPhoneGeneration[0], trans),
			};
			referenceSwitch.m_arReplaceWith = new Replacement[] { replacement };
			r.m_arSwitches = new ReferenceSwitch[] { referenceSwitch };
		});
	}

	private static void music()
	{
		make<PreserveMusic>("music", m =>
		{
			// The same AudioSource is added to the object and stored in the field before
			// PreserveMusic's Awake.
			m.m_audioSource = m.gameObject.AddComponent<AudioSource>();
			m.m_StartMusic = clip("StartMusic", 30f);
			m.m_bDebug = false;
			// Two groups, with two and three tracks. All are children of the music object, which
			// is still inactive, so their Awake runs only once it is activated.
			m.m_arrayMusicFileArray = new MusicFileArray[]
			{
				musicFileArray(m.transform, "Calm", "calm_a", "calm_b"),
				musicFileArray(m.transform, "Lively", "lively_a", "lively_b", "lively_c"),
			};
		});
	}

	private static MusicFileArray musicFileArray(Transform _transParent, string _strName, params string[] _arStrTracks)
	{
		// The setup runs inside make before it returns, so every MusicFile is built and parented
		// during this call.
		return make<MusicFileArray>(_strName, a =>
		{
			a.m_arrayMusicFilesDontAllow = new MusicFileArray[0];
			a.m_arrayMusicFiles = new MusicFile[_arStrTracks.Length];
			for (int i = 0; i < _arStrTracks.Length; ++i)
			{
				string strTrack = _arStrTracks[i];
				// Each track gets a 120-second clip named after it, under the group object.
				a.m_arrayMusicFiles[i] = make<MusicFile>(strTrack, f => f.m_audioClip = clip(strTrack, 120f), a.transform);
			}
		}, _transParent);
	}

	// the NGUI start menu: its buttons call StartMenuManager, the delete window opens by a reaction
	private static void startMenu()
	{
		Transform transRoot = new GameObject("UI Root").transform;
		// The window stays inactive once built. Its buttons are still created under it, and their
		// Awake waits until something activates it.
		GameObject goDeleteWindow = new GameObject("DeleteWindow");
		goDeleteWindow.transform.parent = transRoot;
		goDeleteWindow.SetActive(false);
		// The manager is awake before any button exists.
		StartMenuManager manager = make<StartMenuManager>("StartMenuManager", m =>
		{
			m.m_goUIRoot = transRoot.gameObject;
			// The reaction sits under the manager and targets the inactive window.
			m.m_reactionTryDeleteWindow = make<ReactionEnableGameObject>("TryDeleteWindow", r => r.m_gameObject = goDeleteWindow, m.transform);
			m.soundButton = make<ToggleButton>("Sound", b => { b.strButtonStateA = "sound_on"; b.strButtonStateB = "sound_off"; }, transRoot);
		});
		// ButtonSound is added after make has activated the button, so its Awake runs at once.
		Action<string, Transform, EventDelegate> button = (strName, transParent, eventDelegate) =>
			make<UIButton>(strName, b => b.onClick.Add(eventDelegate), transParent).gameObject.AddComponent<ButtonSound>();
		// NGUI's EventDelegate finds toggleSound on the manager by name when it is called.
		manager.soundButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(manager, "toggleSound"));
		manager.soundButton.gameObject.AddComponent<ButtonSound>();
		// Each button object is named after the manager method it calls.
		foreach (string strMethod in new[] { "loadWebsite", "loadFacebook", "tryRate", "tryDeleteWindow" })
			button(strMethod, transRoot, new EventDelegate(manager, strMethod));
		button("Yes", goDeleteWindow.transform, new EventDelegate(manager, "deleteSaves"));
		// No closes the window directly, without going through the manager.
		button("No", goDeleteWindow.transform, new EventDelegate(() => goDeleteWindow.SetActive(false)));
	}
}

public static class Program
{
	public static void Main()
	{
		Console.WriteLine("data folder: " + Engine.DataPath);
		// Reset comes before the loader is set. The loader must be set before LoadLevel, or
		// StartScreen gets no objects.
		Engine.Reset();
		Engine.SceneLoader = Scenes.create;
		Application.LoadLevel("StartScreen");
		// Runs frames until StartMenu is the loaded level, with 600 as the limit.
		Engine.RunUntil(() => Application.loadedLevelName == "StartMenu", 600);
		// Ten more frames after that, before any state is printed.
		Engine.Frames(10);

		Console.WriteLine("scenes loaded: " + string.Join(", ", Engine.LoadedScenes));
		// "(new)" depends only on that text appearing in the log.
		Console.WriteLine("profile: " + (System.IO.File.Exists(SaveLoad.strPathForFile("PlayerProfile")) ? "PlayerProfile.sav" : "not saved")
			+ (Engine.Log.Contains("create new Player Profile") ? " (new)" : " (loaded from the last start)")
			+ ", loaded " + PlayerProfile.m_bLoaded + ", stars " + PlayerProfile.m_iStars + ", level progress " + PlayerProfile.m_arrayIntLevelProgress[0]
			+ ", language " + PlayerProfile.m_strLanguage);
		// Missing keys print the PlayerPrefs defaults, 0 for floats and an empty string.
		Console.WriteLine("PlayerPrefs: playTime " + PlayerPrefs.GetFloat("playTime") + ", lastTimePoint " + PlayerPrefs.GetFloat("lastTimePoint")
			+ ", firstStartTime " + PlayerPrefs.GetString("firstStartTime"));
		Console.WriteLine("strings: " + MenuStrings.strTitle + " / " + MenuStrings.strAchievements);
		// Exceptions that Engine gathered are printed last. None means no lines.
		foreach (Exception exception in Engine.Exceptions)
			Console.WriteLine("exception: " + exception.Message);
	}
}
