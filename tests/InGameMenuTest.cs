// in a level the launcher adds the in-game menu; a collected star shows in the HUD; pause, sound, resume, restart and the map.
using UnityEngine;
using Xunit;

public class InGameMenuTest : GameTest
{
	/// <summary>
	/// The star trigger of the level built most recently. It is replaced each time level() runs,
	/// and tests send trigger messages to it by hand.
	/// </summary>
	public static ReactOnTrigger s_triggerStar;

	// the map and the boot chain of WorldMapTest; a level scene (any name of the level order) and the additive in-game menu
	internal static void createScene(string _strScene)
	{
		// WorldMapTest's objects are built for every scene first. Then the menu or level objects
		// are added. A scene that is neither gets only the map's objects.
		WorldMapTest.createScene(_strScene);
		if (_strScene == "InGameMenu")
			inGameMenu();
		else if (System.Array.IndexOf(WorldMapTest.s_arStrLevels, _strScene) >= 0)
			level();
	}

	private static void level()
	{
		Scenes.make<GlobalConstants>("GlobalConstants");
		// what the level's input (SphericalMouseInputEx) does in its Awake
		InGameStats.reset();
		InGameStats.m_strCurrentLevel = Application.loadedLevelName;
		// The launcher is told to load "InGameMenu", which this loader sends to inGameMenu().
		// playCanyon waits for the GameObject of that name.
		Scenes.make<InGameMenuLauncher>("InGameMenuLauncher", l => l.m_strInGameMenuLevelName = "InGameMenu");
		ReactionIncreaseBonusCount count = Scenes.make<ReactionIncreaseBonusCount>("Count");
		ReactionPlayCollectableSound sound = Scenes.make<ReactionPlayCollectableSound>("Sound");
		// One trigger fires both the bonus count and the collect sound. The HUD test expects one
		// star and the "collect" clip after a single entry.
		s_triggerStar = Scenes.make<ReactOnTrigger>("Star", t => t.m_arrayReactions = new Reaction[] { count, sound });
	}

	// the UI camera the HUD buttons are clicked through
	internal static void uiCamera()
	{
		// The camera sits 10 units behind the buttons, which all lie at z 0, so each button's
		// world position maps to a distinct screen point.
		Scenes.make<UICamera>("UICamera", c => c.gameObject.AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f));
	}

	// a HUD button at a point in front of the UI camera, calling _strMethod of _target
	public static T hudButton<T>(string _strName, float _fX, MonoBehaviour _target, string _strMethod, System.Action<T> _setup = null) where T : Component
	{
		// Each button gets a box collider for hit tests, a sprite and a UIButton. A null target
		// leaves onClick empty, and _setup runs last so it can adjust the finished component.
		return Scenes.make<T>(_strName, c =>
		{
			c.transform.position = new Vector3(_fX, 0f, 0f);
			c.gameObject.AddComponent<BoxCollider>();
			c.gameObject.AddComponent<UISprite>();
			UIButton uiButton = c.gameObject.AddComponent<UIButton>();
			if (_target != null)
				uiButton.onClick.Add(new EventDelegate(_target, _strMethod));
			if (_setup != null)
				_setup(c);
		});
	}

	private static void inGameMenu()
	{
		uiCamera();
		// Both reactions drive the same tween, forward for in and backward for out. The toggle's
		// value is later read as whether the menu is open.
		UIPlayTween tweenMenu = Scenes.make<UIPlayTween>("MenuTween");
		ReactionPlayUITween tweenIn = Scenes.make<ReactionPlayUITween>("MenuIn", r => { r.m_uiTweener = tweenMenu; r.m_bForward = true; });
		ReactionPlayUITween tweenOut = Scenes.make<ReactionPlayUITween>("MenuOut", r => r.m_uiTweener = tweenMenu);
		ReactionToggle toggleMenu = Scenes.make<ReactionToggle>("MenuToggle", r => { r.m_reactionTrue = tweenIn; r.m_reactionFalse = tweenOut; });
		// The pause button swaps its sprite between "menu_open" and "menu_close", and opens or
		// closes the menu through the shared toggle.
		ButtonPause pause = Scenes.make<ButtonPause>("Pause", p =>
		{
			p.m_uiSpriteMenuToggle = p.gameObject.AddComponent<UISprite>();
			p.m_strOpenMenu = "menu_open";
			p.m_strCloseMenu = "menu_close";
			p.m_reactiontoggleInGameMenu = toggleMenu;
		});
		InGameMenuManager menu = Scenes.make<InGameMenuManager>("InGameMenu", m =>
		{
			m.m_strSpriteSoundOn = "sound_on";
			m.m_strSpriteSoundOff = "sound_off";
			m.m_uiLabelLevelName = m.gameObject.AddComponent<UILabel>();
			m.m_uiLabelTime = new GameObject("Time").AddComponent<UILabel>();
			m.m_particleSystemCompass = m.gameObject.AddComponent<ParticleSystem>();
			m.m_reactiontoggleInGameMenu = toggleMenu;
			m.m_buttonPause = pause;
			// The sound button is made without a target, because its click handler needs the menu
			// that is still being built. The handler is added once the menu exists.
			m.m_soundUIButton = hudButton<UIButton>("SoundButton", 2f, null, null);
			m.m_soundUISprite = m.m_soundUIButton.GetComponent<UISprite>();
			m.m_goSoundButton = m.m_soundUIButton.gameObject;
		});
		// The pause button and the menu refer to each other, so this link can only be set after
		// both exist.
		pause.m_ingameMenu = menu;
		// Buttons sit at x -4, -2, 0, 2 and 4 (restart, close, pause, sound, map), so every click
		// hits only one of them.
		hudButton<UIButton>("PauseButton", 0f, pause, "toggleLauncher");
		menu.m_soundUIButton.onClick.Add(new EventDelegate(menu, "toggleSoundState"));
		hudButton<UIButton>("CloseButton", -2f, menu, "closeInGameMenu");
		hudButton<UIButton>("RestartButton", -4f, menu, "restart");
		hudButton<UIButton>("MapButton", 4f, menu, "worldMap");
		Scenes.make<StarsManager>("Stars", s =>
		{
			s.gameObject.AddComponent<AudioSource>();
			s.m_uiSpriteStar1 = new GameObject("Star1").AddComponent<UISprite>();
			s.m_uiSpriteStar2 = new GameObject("Star2").AddComponent<UISprite>();
			s.m_uiSpriteStar3 = new GameObject("Star3").AddComponent<UISprite>();
			s.m_psStarsCollect = new ParticleSystem[] { s.m_uiSpriteStar1.gameObject.AddComponent<ParticleSystem>(), s.m_uiSpriteStar2.gameObject.AddComponent<ParticleSystem>(), s.m_uiSpriteStar3.gameObject.AddComponent<ParticleSystem>() };
			// The "##" in the name is replaced by the star count: one star is expected to give
			// "star_1".
			s.m_starCollectedSpriteName = "star_##";
			s.m_audioClipCollectable = Scenes.clip("collect", 0.5f);
			s.m_AudioClip1Star = Scenes.clip("star1", 1f);
		});
		// the launcher's intro tween reports its end once when it has slid in
		pause.toggleLauncher();
	}

	internal static void click(string _strButton)
	{
		// Uses the first UICamera found. The button's world position is turned into a screen point
		// and clicked there.
		Camera cam = ((UICamera)Object.FindObjectsOfType(typeof(UICamera))[0]).GetComponent<Camera>();
		clickScreen(cam.WorldToScreenPoint(GameObject.Find(_strButton).transform.position));
	}

	// into the third level from the map, through the map button
	internal static void playCanyon(System.Action<string> _sceneLoader = null)
	{
		// Boots with WorldMapTest's setup of already played levels and then switches to this
		// file's scene loader.
		WorldMapTest.bootWithLevelsPlayed(2, 5, 3, 2);
		Engine.SceneLoader = _sceneLoader ?? createScene;
		Application.LoadLevel("WorldMap");
		Engine.Frames(3);
		// Button 2 is the third level, Canyon. The wait gives it 10 frames to load with its
		// additive menu, then one more frame so both can start.
		WorldMapTest.click(WorldMapTest.button(2).transform.position);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Canyon" && GameObject.Find("InGameMenu") != null, 10));
		Engine.Frame();
	}

	[Fact]
	public void pauseStopsTheTimeTheMenuTogglesSoundAndResumesAndTheHudCountsStars()
	{
		playCanyon();
		InGameMenuManager menu = InGameMenuManager.instance;
		// The label is "Level 1-3: " followed by the level name at index 2.
		Assert.Equal("Level 1-3: " + MenuStrings.strArrayLevelNames[2], menu.m_uiLabelLevelName.text);

		GameObject goBalloon = new GameObject("Balloon");
		goBalloon.layer = (int)GameLayer.Player;
		// A collider on the Player layer is what the star trigger reacts to.
		s_triggerStar.gameObject.SendMessage("OnTriggerEnter", goBalloon.AddComponent<SphereCollider>());
		Engine.Frame();
		Assert.Equal(1, InGameStats.iStarsCollected);
		Assert.Equal("collect", StarsManager.instance.GetComponent<AudioSource>().lastOneShotClip.name);
		Assert.Equal("star_1", StarsManager.instance.m_uiSpriteStar1.spriteName);

		// Pausing is expected to stop time (scale 0), set the toggle to open and show
		// "menu_close". Sound off sets the listener volume to 0, and a second pause restores all
		// three.
		click("PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(menu.m_reactiontoggleInGameMenu.value);
		Assert.Equal("menu_close", menu.m_buttonPause.m_uiSpriteMenuToggle.spriteName);
		click("SoundButton");
		Assert.False(PlayerProfile.m_bSoundOn);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound_off", menu.m_soundUISprite.spriteName);
		click("PauseButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(menu.m_reactiontoggleInGameMenu.value);
		Assert.Equal("menu_open", menu.m_buttonPause.m_uiSpriteMenuToggle.spriteName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void fromThePausedMenuRestartReloadsTheLevelAndTheMapButtonLoadsTheMap()
	{
		playCanyon();
		click("PauseButton");
		click("RestartButton");
		Assert.Equal(1f, Time.timeScale);
		// Restart should resume time and reload Canyon, so the loaded scenes list Canyon twice
		// before the menu is back.
		Assert.True(Engine.RunUntil(() => Engine.LoadedScenes.FindAll(s => s == "Canyon").Count == 2 && GameObject.Find("InGameMenu") != null, 10));
		Engine.Frame();
		click("PauseButton");
		// The map button is expected to resume time (scale 1) before the map loads.
		click("MapButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "WorldMap", 10));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void theOnGuiPaperEdgePausesWithItsWindowWhichResumesOrGoesToTheMapAndTheBonusBarSoundsEachStar()
	{
		playCanyon();
		Texture2D tex = new Texture2D(100, 50);
		Scenes.make<PaperEdgeButton>("PaperEdge", p =>
		{
			// One texture serves every paper-edge image. The three window buttons are spaced 120
			// apart: back to map at 120, restart at 240, sound at 360.
			p.m_tex2D = p.m_tex2DHover = p.m_tex2DShadow = p.m_tex2DBackToMap = p.m_tex2DClose = p.m_tex2DSoundOn = p.m_tex2DSoundOff = p.m_tex2DRestart = tex;
			p.m_tex2DWindow = new Texture2D(600, 400);
			p.m_bOpenMenuInsteadOfLoad = true;
			p.m_v2BackToMap = new Vector2(120f, 0f);
			p.m_v2Restart = new Vector2(240f, 0f);
			p.m_v2Sound = new Vector2(360f, 0f);
		});
		BonusItemDisplay bonus = Scenes.make<BonusItemDisplay>("BonusItems", b =>
		{
			b.gameObject.AddComponent<AudioSource>();
			b.m_tex2DPencil = b.m_tex2DCompass = b.m_tex2DTriangle = tex;
			b.m_fYOffset = -60f;
			b.m_audioClipOneItem = Scenes.clip("one", 0.2f);
			b.m_audioClipTwoItems = Scenes.clip("two", 0.2f);
		});
		GameObject goBalloon = new GameObject("Balloon");
		goBalloon.layer = (int)GameLayer.Player;
		Collider colBalloon = goBalloon.AddComponent<SphereCollider>();
		// The first star plays "one". After an exit and a new entry, the second star plays "two".
		s_triggerStar.gameObject.SendMessage("OnTriggerEnter", colBalloon);
		Engine.Frame();
		Assert.Equal("one", bonus.GetComponent<AudioSource>().lastOneShotClip.name);
		s_triggerStar.gameObject.SendMessage("OnTriggerExit", colBalloon);
		Engine.Frame();
		s_triggerStar.gameObject.SendMessage("OnTriggerEnter", colBalloon);
		Engine.Frame();
		Assert.Equal("two", bonus.GetComponent<AudioSource>().lastOneShotClip.name);

		// the paper edge at the top right pauses and slides the bonus bar down; the window's close button (top left of the centred window) resumes
		clickScreen(new Vector3(1000f, 750f, 0f));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(BonusItemDisplay.DisplayState.GoingDown, BonusItemDisplay.m_displayState);
		clickScreen(new Vector3(230f, 570f, 0f));
		Assert.Equal(1f, Time.timeScale);
		// After resuming, the bonus bar is expected to slide back to Closed within 400 frames.
		Assert.True(Engine.RunUntil(() => BonusItemDisplay.m_displayState == BonusItemDisplay.DisplayState.Closed, 400));
		clickScreen(new Vector3(1000f, 750f, 0f));
		// This click lies 120 to the right of the close click at 230, matching the back-to-map
		// offset of 120. The map is expected to load with time running.
		clickScreen(new Vector3(350f, 570f, 0f));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "WorldMap", 10));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void theSkipButtonLivesOnlyInDebugBuildsAndBackFromAchievementsLeadsToTheResultOnlyWhenComingFromIt()
	{
		playCanyon();
		// Made while isDebugBuild is false, the skip button is inactive. Made again with it true,
		// it works and leads to LevelStatsMenu.
		Assert.False(hudButton<ButtonSkipLevel>("Skip", 6f, null, null).gameObject.activeSelf);
		Debug.isDebugBuild = true;
		hudButton<ButtonSkipLevel>("Skip", 6f, null, null);
		click("Skip");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "LevelStatsMenu", 10));

		uiCamera();
		// The button carries the stats-menu flag into the profile. The back button aims at
		// StartMenu, but because the flag is set it leads to LevelStatsMenu and clears the flag.
		hudButton<LoadLevelSoonOnClick>("Achievements", 0f, null, null, l => { l.levelName = "AchievementsMenu"; l.m_bWasInStatsMenu = true; });
		click("Achievements");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "AchievementsMenu", 10));
		Assert.True(PlayerProfile.m_bWasInStatsMenu);
		uiCamera();
		hudButton<ButtonBack>("Back", 0f, null, null, b => b.m_strSceneToLoad = "StartMenu");
		click("Back");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "LevelStatsMenu", 10));
		Assert.False(PlayerProfile.m_bWasInStatsMenu);

		// the OnGUI back button: from the result, then without it
		PlayerProfile.m_bWasInStatsMenu = true;
		// On the first pass the flag is set, so the paper edge leads back to LevelStatsMenu. On
		// the second pass the test expects StartMenu, the flag having been cleared by then.
		for (int i = 0; i < 2; ++i)
		{
			Application.LoadLevel("AchievementsMenu");
			Engine.Frame();
			// Only the normal and hover textures are set, since this paper edge opens no window.
			Scenes.make<PaperEdgeButton>("PaperEdge", p => p.m_tex2D = p.m_tex2DHover = new Texture2D(100, 50));
			clickScreen(new Vector3(1000f, 750f, 0f));
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == (i == 0 ? "LevelStatsMenu" : "StartMenu"), 10));
		}
		Assert.Empty(Engine.Exceptions);
	}
}
