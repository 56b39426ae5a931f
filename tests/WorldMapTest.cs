// the world map shows stars and locks from the profile, a lock opens with enough stars, a click loads the level, the unlock path plays.
using UnityEngine;
using Xunit;

public class WorldMapTest : GameTest
{
	/// <summary>
	/// Map button i loads the level named at index i: button 2 loads "Canyon" and button 10 loads
	/// "Storm" in the tests below.
	/// </summary>
	public static readonly string[] s_arStrLevels = { "Tutorial", "Meadow", "Canyon", "Forest", "River", "Hills", "Lake", "Village", "Mill", "Castle", "Storm", "Peak" };

	// the scenes of these tests: the boot chain, the map, and empty level scenes
	internal static void createScene(string _strScene)
	{
		// Every scene is created, but only WorldMap is filled with the map.
		Scenes.create(_strScene);
		if (_strScene == "WorldMap")
			worldMap();
	}

	// boots to the start menu; the profile has the first _iPlayed levels played with these highscores
	internal static void bootWithLevelsPlayed(int _iPlayed, int _iStars, params int[] _arIHighscores)
	{
		bootToStartMenu(createScene);
		// Only the first progress entry is set. Highscores beyond those given are 0, and every
		// played level gets its star bonus.
		PlayerProfile.m_arrayIntLevelProgress[0] = _iPlayed;
		for (int i = 0; i < _iPlayed; ++i)
		{
			PlayerProfile.m_arraySaveDataLevel[i].m_iHighscore = i < _arIHighscores.Length ? _arIHighscores[i] : 0;
			PlayerProfile.m_arraySaveDataLevel[i].m_bStarBonus = true;
		}
		// Both star counts take the same value. The last level is index _iPlayed - 1 unless a test
		// sets another.
		PlayerProfile.m_iStars = PlayerProfile.m_iTotalStars = _iStars;
		PlayerProfile.setLastLevel(_iPlayed - 1);
	}

	// the WorldMap scene: level order, area colours, the camera over the board, the clouds and the buttons under the line drawer
	private static void worldMap()
	{
		Scenes.make<LevelOrder>("LevelOrder", o =>
		{
			o.m_arStrLevels = s_arStrLevels;
			// Five areas of ten levels each get one colour: buttons 0 to 9 are green and 10 to 19
			// yellow.
			o.m_arIntAreaLength = new int[] { 10, 10, 10, 10, 10 };
		});
		Scenes.make<AreaColors>("AreaColors", a => a.m_arColors = new Color[] { Color.green, Color.yellow, Color.red, Color.blue, Color.white });
		// The 160 by 80 board serves as every camera area and point of interest.
		Transform transBoard = Scenes.make<MeshRenderer>("Board", r => r.transform.localScale = new Vector3(160f, 1f, 80f)).transform;
		Scenes.make<MapCamController>("MapCamera", c =>
		{
			c.gameObject.AddComponent<UICamera>();
			// The camera stands 60 above the board, looking straight down.
			c.transform.position = new Vector3(0f, 60f, 0f);
			c.transform.eulerAngles = new Vector3(90f, 0f, 0f);
			c.m_transNotZoomedArea = c.m_transZoomInArea = c.m_transBoardPOILandscape = c.m_transBoardPOIPortrait = transBoard;
			c.m_fDefaultDistance = 30f;
		});
		GameObject goLine = new GameObject("Line");
		new GameObject("LineSprite").AddComponent<UISprite>().transform.parent = goLine.transform;
		// The line prefab holds one sprite child.
		Engine.Prefab(goLine);
		Scenes.make<DrawMapButtonLines>("Map", d =>
		{
			d.m_transLineBetweenButtons = goLine.transform;
			for (int i = 0; i < s_arStrLevels.Length; ++i)
				mapButton(i, d.transform);
		});
		Scenes.make<CloudManager>("Clouds", m =>
		{
			// Five cloud groups, one per area, each hold one cloud with its own fade target; the
			// cloud material has no shader.
			m.m_arGoCloudGroups = new GameObject[5];
			for (int i = 0; i < 5; ++i)
			{
				m.m_arGoCloudGroups[i] = new GameObject("CloudGroup" + i);
				Transform transTarget = new GameObject("FadeTarget").transform;
				Scenes.make<Cloud>("Cloud", c =>
				{
					c.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
					c.m_transFadeTarget = transTarget;
				}, m.m_arGoCloudGroups[i].transform);
			}
		});
	}

	// a button of the map: "level_00_NN" holds the button with its balloon, its stars, number, lock and the area below it
	private static void mapButton(int _i, Transform _transMap)
	{
		// The name pads the index to two digits, as button() and the tests' Find paths expect.
		Transform transLevel = new GameObject("level_00_" + _i.ToString("00")).transform;
		transLevel.parent = _transMap;
		// Buttons step 6 along x from -33 and zigzag 6 in z: button 0 is at x -33, button 10 at 27
		// and button 11 at 33.
		transLevel.position = new Vector3(_i * 6f - 33f, 0f, (_i % 2) * 6f);
		MapButtonNGUI button = Scenes.make<MapButtonNGUI>("Button", b =>
		{
			b.transform.localPosition = Vector3.zero;
			b.gameObject.AddComponent<UISprite>().spriteName = "button";
			// The 4 by 1 by 4 collider is what map clicks hit.
			b.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
			b.m_uiButton = b.gameObject.AddComponent<UIButton>();
			b.m_strSpriteInaccessable = "button_grey";
			b.m_particleUnlock = b.gameObject.AddComponent<ParticleSystem>();
			b.m_particleSub = new GameObject("Sub").AddComponent<ParticleSystem>();
			b.m_goFinished = new GameObject("Finished");
			b.m_goFinished.transform.parent = b.transform;
			b.m_audioSource = b.gameObject.AddComponent<AudioSource>();
			b.m_audioClipUnlock = Scenes.clip("unlock", 1f);
			b.gameObject.AddComponent<MapButtonKeys>().m_mapButton = b;
			b.m_gobjBalloon = Scenes.make<HoveringY>("Balloon", h =>
			{
				// The balloon rests 2 above the button, which is the base for the hovering check.
				h.transform.localPosition = new Vector3(0f, 2f, 0f);
				h.m_transShadow = new GameObject("Shadow").transform;
			}, b.transform).gameObject;
		}, transLevel);
		for (int i = 1; i <= 3; ++i)
		{
			// The value is copied because the for variable is shared across iterations, so each
			// lambda captures its own star count of 1, 2 or 3.
			int iStars = i;
			Scenes.make<LevelStar>("Star" + i, s =>
			{
				s.gameObject.AddComponent<UISprite>().spriteName = "star_empty";
				s.m_mapButton = button;
				s.m_strSpriteGotStar = "star_got";
				s.m_iStars = iStars;
			}, transLevel);
		}
		Scenes.make<LevelNumber>("Number", n => { n.gameObject.AddComponent<UILabel>(); n.m_mapButton = button; }, transLevel);
		MapButtonBelow below = Scenes.make<MapButtonBelow>("Below", b =>
		{
			// The area below sits 4 behind the button in z and has the button as its target.
			b.transform.localPosition = new Vector3(0f, 0f, -4f);
			b.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
			b.target = button.gameObject;
		}, transLevel);
		GameObject goStars = new GameObject("StarsScore");
		goStars.transform.parent = transLevel;
		Scenes.make<MapButtonLock>("Lock", l =>
		{
			// The lock sits 1 above the button, where the tests click it.
			l.transform.localPosition = new Vector3(0f, 1f, 0f);
			l.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 4f);
			l.m_uiLabel = l.gameObject.AddComponent<UILabel>();
			l.m_mapButton = button;
			l.m_mapButtonBelow = below;
			l.m_goStarsScore = goStars;
			// The lock holds the button's collider; a locked button's collider stays off until the
			// lock opens.
			l.m_colMapButton = button.GetComponent<Collider>();
			l.m_particle = l.gameObject.AddComponent<ParticleSystem>();
			l.m_particleIdle = new GameObject("Idle").AddComponent<ParticleSystem>();
			l.m_audioSource = l.gameObject.AddComponent<AudioSource>();
		}, transLevel);
	}

	public static MapButtonNGUI button(int _i)
	{
		// Find needs an active object of that name; if none exists, the call throws.
		return GameObject.Find("level_00_" + _i.ToString("00")).GetComponentInChildren<MapButtonNGUI>();
	}

	// a player's click at a point of the map, through the map camera's UICamera
	internal static void click(Vector3 _v3World)
	{
		// This needs the map camera's instance, so a WorldMap must be loaded.
		clickScreen(MapCamController.s_instance.cam.WorldToScreenPoint(_v3World));
	}

	[Fact]
	public void mapShowsStarsAndLocksAndAClickLoadsTheLevel()
	{
		// Highscores 3, 2 and 1 for levels 0 to 2 show 3, 2 and 1 stars got.
		bootWithLevelsPlayed(10, 6, 3, 2, 1);
		PlayerProfile.setLastLevel(2);
		Application.LoadLevel("WorldMap");
		Engine.Frames(3);

		string[] arStrSprites = new string[9];
		// Entry i reads star i % 3 + 1 of level i / 3, so the expected array runs level by level.
		for (int i = 0; i < 9; ++i)
			arStrSprites[i] = GameObject.Find("level_00_0" + (i / 3) + "/Star" + (i % 3 + 1)).GetComponent<UISprite>().spriteName;
		Assert.Equal(new[] { "star_got", "star_got", "star_got", "star_got", "star_got", "star_empty", "star_got", "star_empty", "star_empty" }, arStrSprites);
		// The number label of index 2 reads "1-3".
		Assert.Equal("1-3", GameObject.Find("level_00_02/Number").GetComponent<UILabel>().text);
		// The balloon appears over the last level only.
		Assert.True(button(2).m_gobjBalloon.activeSelf);
		Assert.False(button(3).m_gobjBalloon.activeSelf);
		// Played levels have no lock. Level 10's lock asks for 20 stars while 6 are owned, its
		// button's collider is off, and button 11 is greyed.
		Assert.Null(GameObject.Find("level_00_02").GetComponentInChildren<MapButtonLock>());
		MapButtonLock lockTen = GameObject.Find("level_00_10").GetComponentInChildren<MapButtonLock>();
		Assert.Equal("20", lockTen.m_uiLabel.text);
		Assert.False(button(10).GetComponent<Collider>().enabled);
		Assert.Equal("button_grey", button(11).GetComponent<UISprite>().spriteName);

		// A click on button 2 loads its level.
		click(button(2).transform.position);
		Engine.Frames(3);
		Assert.Equal("Canyon", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void lockRefusesTooFewStarsAndOpensWithEnoughThenTheAreaBelowLeadsToTheLevel()
	{
		// With 6 stars the lock refuses: the error sound plays and level 10 stays locked.
		bootWithLevelsPlayed(10, 6);
		PlayerProfile.setLastLevel(8);
		Application.LoadLevel("WorldMap");
		Engine.Frames(3);
		Vector3 v3Lock = button(10).transform.position + Vector3.up;
		click(v3Lock);
		Assert.Equal("error", clickSound().lastOneShotClip.name);
		Assert.False(PlayerProfile.bLevelUnlocked("level_00_10"));

		// The map is reloaded so the lock reads the 25 stars; its idle particles show it can open.
		PlayerProfile.m_iStars = 25;
		Application.LoadLevel("WorldMap");
		Engine.Frames(3);
		MapButtonLock lockTen = GameObject.Find("level_00_10").GetComponentInChildren<MapButtonLock>();
		Assert.True(lockTen.m_particleIdle.isPlaying);
		click(v3Lock);
		Assert.True(PlayerProfile.bLevelUnlocked("level_00_10"));
		Assert.True(button(10).GetComponent<Collider>().enabled);
		// 80 frames let the opening finish: the lock hides, the star score shows and the cheat
		// sound plays.
		Engine.Frames(80);
		Assert.False(lockTen.gameObject.activeSelf);
		Assert.True(lockTen.m_goStarsScore.activeSelf);
		Assert.Equal("cheat", clickSound().lastOneShotClip.name);

		// a mouse press on the area below the button reaches the button
		GameObject.Find("level_00_10/Below").SendMessage("OnMouseDown");
		Engine.Frames(3);
		Assert.Equal("Storm", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void afterANewLevelTheMapDrawsThePathMovesTheBalloonAndTheCameraAndPansWithADrag()
	{
		// 11 levels are played with 25 stars and level 10 unlocked, so the path from button 10 to
		// 11 is still to be shown.
		bootWithLevelsPlayed(11, 25, 3);
		PlayerProfile.unlockLevel("level_00_10");
		PlayerProfile.setLastLevel(10);
		Application.LoadLevel("WorldMap");
		Engine.Frames(2);
		MapButtonNGUI buttonNext = button(11);
		Assert.Equal("button_grey", buttonNext.GetComponent<UISprite>().spriteName);
		// At first the balloon stays over button 10, to within 2 decimals.
		Assert.Equal(button(10).transform.position.x, buttonNext.m_gobjBalloon.transform.position.x, 2);
		// After 150 frames, button 11 is open and its particles play. Button 10's unlock sound
		// plays, and both the balloon and the camera are over button 11.
		Engine.Frames(150);
		Assert.Equal("button", buttonNext.GetComponent<UISprite>().spriteName);
		Assert.True(buttonNext.m_particleUnlock.isPlaying);
		Assert.Equal("unlock", button(10).m_audioSource.lastOneShotClip.name);
		Assert.Equal(buttonNext.transform.position.x, buttonNext.m_gobjBalloon.transform.position.x, 2);
		Assert.True(buttonNext.m_gobjBalloon.GetComponent<HoveringY>().enabled);
		Transform transCam = MapCamController.s_instance.transform;
		Assert.Equal(buttonNext.transform.position.x, transCam.position.x, 1);

		// zoomed in on the new button, a finger drags the map 200 px to the left: the map follows the finger (2.28 units at this height)
		Vector3 v3Cam = transCam.position;
		Engine.SetTouches(new Touch(0, new Vector2(600f, 400f), TouchPhase.Began));
		Engine.Frame();
		Engine.SetTouches(new Touch(0, new Vector2(400f, 400f), TouchPhase.Moved));
		Engine.Frames(30);
		Assert.InRange(transCam.position.x - v3Cam.x, 2f, 2.4f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void arrowKeysMoveTheBalloonOnlyToReachableButtonsItHoversAndTwoFingersZoomWithinTheMaximum()
	{
		// With levels 0 to 3 played, button 4 is the farthest reachable. Two presses move from
		// button 2 to 4; a third gives the error sound, and the balloon stays.
		bootWithLevelsPlayed(4, 6);
		PlayerProfile.setLastLevel(2);
		Application.LoadLevel("WorldMap");
		Engine.Frames(3);
		// Selection starts at button 2, the last level.
		UICamera.selectedObject = button(2).gameObject;
		pressKey(KeyCode.RightArrow);
		pressKey(KeyCode.RightArrow);
		Assert.Same(button(4).gameObject, UICamera.selectedObject);
		Assert.True(button(4).m_gobjBalloon.activeSelf && !button(2).m_gobjBalloon.activeSelf && !button(3).m_gobjBalloon.activeSelf);
		pressKey(KeyCode.RightArrow);
		Assert.Equal("error", clickSound().lastOneShotClip.name);
		Assert.True(button(4).m_gobjBalloon.activeSelf);
		Assert.False(button(5).m_gobjBalloon.activeSelf);

		// the balloon bobs 0.85 up and down around its place
		Transform transBalloon = button(4).m_gobjBalloon.transform;
		float fMax = 0f;
		// Takes one reading per frame, then advances a frame, 100 times.
		for (int i = 0; i < 100; ++i, Engine.Frame())
			fMax = Mathf.Max(fMax, transBalloon.localPosition.y);
		// From its rest at 2, the highest point lies between 2.8 and 2.85.
		Assert.InRange(fMax, 2.8f, 2.85f);

		// two fingers moving apart lower the camera; moving together raise it up to the whole map's height, no further
		MapCamController cam = MapCamController.s_instance;
		float fZoom = cam.fRelativeZoom();
		// The fingers first go from 200 to 400 px apart, then close to 100 px apart for 150
		// frames; the zoom ends at 0 to 3 decimals.
		Engine.SetTouches(new Touch(0, new Vector2(400f, 400f), TouchPhase.Began), new Touch(1, new Vector2(600f, 400f), TouchPhase.Began));
		Engine.Frame();
		Engine.SetTouches(new Touch(0, new Vector2(300f, 400f), TouchPhase.Moved), new Touch(1, new Vector2(700f, 400f), TouchPhase.Moved));
		Engine.Frames(30);
		Assert.True(cam.fRelativeZoom() > fZoom + 0.1f);
		Engine.SetTouches(new Touch(0, new Vector2(450f, 400f), TouchPhase.Moved), new Touch(1, new Vector2(550f, 400f), TouchPhase.Moved));
		Engine.Frames(150);
		Assert.Equal(0f, cam.fRelativeZoom(), 3);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void theSecondStickMovesTheCameraAndAfterAStopAtAPointContinueGivesTheControlBack()
	{
		bootWithLevelsPlayed(4, 6);
		PlayerProfile.setLastLevel(2);
		Application.LoadLevel("WorldMap");
		Engine.Frames(3);
		MapCamController cam = MapCamController.s_instance;
		Vector3 v3Cam = cam.transform.position;
		// The stick is held right for 10 frames and then released; x grows by more than 1 and z
		// stays the same.
		Engine.SetAxis("Horizontal2", 1f);
		Engine.Frames(10);
		Engine.SetAxis("Horizontal2", 0f);
		Assert.True(cam.transform.position.x > v3Cam.x + 1f);	// the stick to the right, no finger on the screen
		Assert.Equal(v3Cam.z, cam.transform.position.z, 2);

		// The stop flag is set before moving, so the camera ends in stop mode at button 1.
		// Continue then gives user control back at once.
		cam.bStopAfterReachedPOI = true;
		cam.moveCamToPOI(button(1).transform);
		Assert.True(Engine.RunUntil(() => cam.eCamMode == MiCamController.enumMode.stop, 200));
		cam.continueCam();
		Assert.Equal(MiCamController.enumMode.userControlls, cam.eCamMode);
		Assert.Empty(Engine.Exceptions);
	}

	// the map of two areas: 20 buttons in place of the 12
	private static void twoAreaMap()
	{
		GameObject goMap = GameObject.Find("Map");
		// The old map is deactivated first, so Find, which sees only active objects, finds just
		// the new buttons while Destroy waits for the frame's end. Its line prefab can still be
		// read.
		goMap.SetActive(false);
		Object.Destroy(goMap);
		Scenes.make<DrawMapButtonLines>("Map", d =>
		{
			d.m_transLineBetweenButtons = goMap.GetComponent<DrawMapButtonLines>().m_transLineBetweenButtons;
			// The 20 buttons reach x 81, since the last sits at -33 + 19 * 6.
			for (int i = 0; i < 20; ++i)
				mapButton(i, d.transform);
		});
	}

	[Fact]
	public void reachingANewAreaZoomsOutOverItsButtonsAndFadesItsCloudsAwayTheButtonsWearTheirAreasColour()
	{
		bootWithLevelsPlayed(9, 30);
		// Every WorldMap load, here and below, gets the 20-button map.
		Engine.SceneLoader = s => { createScene(s); if (s == "WorldMap") twoAreaMap(); };
		Application.LoadLevel("WorldMap");
		Engine.Frames(2);
		// With 9 levels played the clouds are ready, and buttons 9 and 10 wear the colours of
		// areas 0 and 1.
		Assert.True(CloudManager.instance.bZoomReady);
		Assert.Equal(Color.green, button(9).GetComponent<UISprite>().color);
		Assert.Equal(Color.yellow, button(10).GetComponent<UISprite>().color);

		// level 10 played: the first visit since opens area 1
		PlayerProfile.m_arrayIntLevelProgress[0] = 10;
		PlayerProfile.setLastLevel(9);
		Application.LoadLevel("WorldMap");
		Engine.Frames(2);
		MapCamController cam = MapCamController.s_instance;
		Vector3 v3Start = cam.transform.position;
		Cloud cloud = CloudManager.instance.m_arGoCloudGroups[0].GetComponentInChildren<Cloud>();
		// The camera starts stopped, moves right by more than 10 and up by more than 5 over the
		// new area, then hands back control.
		Assert.Equal(MiCamController.enumMode.stop, cam.eCamMode);
		Assert.True(Engine.RunUntil(() => cam.eCamMode == MiCamController.enumMode.userControlls, 200));
		Assert.True(cam.transform.position.x > v3Start.x + 10f && cam.transform.position.y > v3Start.y + 5f);
		Assert.False(CloudManager.instance.bZoomReady);
		// Area 0's clouds fade to an alpha of at most 0.05 and their group is switched off, while
		// group 1 stays on.
		Assert.True(Engine.RunUntil(() => CloudManager.instance.bZoomReady, 100));
		Assert.False(CloudManager.instance.m_arGoCloudGroups[0].activeSelf);
		Assert.True(CloudManager.instance.m_arGoCloudGroups[1].activeSelf);
		Assert.InRange(cloud.GetComponent<MeshRenderer>().material.color.a, 0f, 0.05f);

		// then the path opens to the area's first button
		Engine.Frames(150);
		// Within 150 more frames, the camera is over button 10, at x 27.
		Assert.Equal(button(10).transform.position.x, cam.transform.position.x, 1);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void anAreaOfOtherThanTenLevelsZoomsOverItsOwnButtons()
	{
		bootWithLevelsPlayed(7, 30);
		Engine.SceneLoader = s => { createScene(s); if (s == "WorldMap") twoAreaMap(); };
		Application.LoadLevel("WorldMap");
		Engine.Frames(2);

		// areas of 8, 6 and 6 levels: the 8th level played opens area 1, buttons 8 to 13 (x 15 to 45)
		LevelOrder.instance.m_arIntAreaLength = new int[] { 8, 6, 6 };
		PlayerProfile.m_arrayIntLevelProgress[0] = 8;
		PlayerProfile.setLastLevel(7);
		Application.LoadLevel("WorldMap");
		Engine.Frames(2);
		MapCamController cam = MapCamController.s_instance;
		Assert.True(Engine.RunUntil(() => cam.eCamMode == MiCamController.enumMode.userControlls, 200));
		// The middle of x 15 and 45 is 30, where the camera ends, checked to whole units.
		Assert.Equal(30f, cam.transform.position.x, 0);
		Assert.Empty(Engine.Exceptions);
	}
}
